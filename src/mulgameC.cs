/*
 * Runs a ten-question multiplication round. GenerateGame draws two factors whose product stays
 * below the number limit, pre-fills the hidden answer slot and four choice buttons, and slides the
 * buttons in before Update accepts a tap. Each tap lights or marks the tree light named by the
 * running count, and the end of that animation calls CheckGameEnd. CheckGameEnd either builds the
 * next question or, after ten, walks the two characters in and starts the coin reward, three coins
 * for a perfect round and one otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class mulgameC : MonoBehaviour
{
    public Transform questionTrans;
    public Transform chooseUI;
    public Transform TreeTrans;
    public Transform drgonTrans;
    int rightAnswer;
    bool gameBegin;
    /// <summary>
    /// Number of questions answered; it also names the tree light to mark, from "light/1" to
    /// "light/10".
    /// </summary>
    int completeNum;
    Vector3 firstPos = Vector2.zero;
    Vector3 tempPos = Vector2.zero;
    Transform currentTrans;
    Transform parentTrans;
    /// <summary>
    /// Factor pairs already asked this round; order matters, so (3, 4) and (4, 3) count as
    /// different questions.
    /// </summary>
    List<Vector2> allQuestions = new List<Vector2>(); 
    int allright;
    int allEat;
    Transform tipTrans;
    int limitNum;
    /// <summary>
    /// Starts at the one-coin reward and becomes 3 only after a perfect round.
    /// </summary>
    int coinNum = 1;

    // Use this for initialization
    void Start()
    {
        limitNum = GameData.instance.GetLimitNum();
        AudioPlayer.Instance.PlayBgMusic("bgm_times");
        UIManager.instance.ShowGoldPage(transform);
        GenerateGame();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameBegin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                // Only a collider whose parent is named ChooseUI counts as an answer; the flag is
                // cleared before judging so more taps cannot interrupt the feedback tweens.
                if (hit.collider != null && hit.transform.parent.name == "ChooseUI")
                {
                    gameBegin = false;
                    completeNum++;
                    if (hit.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                    {
                        allright ++;
                        AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice());
                        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        UIManager.instance.ShowParticle3D(null, new Vector3(pos.x, pos.y, 90), "Particle/Prefab/boomstar");
                        // Shows the answer pre-filled in GenerateGame and lights the current tree
                        // light; CheckGameEnd waits for the one-second background fade.
                        questionTrans.Find("3/main").gameObject.SetActive(true);
                        AudioPlayer.Instance.PlaySound("light");
                        TreeTrans.Find("light/"+completeNum+"/main").gameObject.SetActive(true);
                        transform.Find("bg").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                        {
                            questionTrans.Find("3/main").gameObject.SetActive(false);
                            CheckGameEnd();
                        });
                    }
                    else
                    {
                        AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound());
                        // A wrong tap fades in that light's "wrong" mark over half a second before
                        // moving on.
                        TreeTrans.Find("light/" + completeNum + "/wrong").GetComponent<Image>().DOFade(1, 0.5f).OnComplete(()=> {
                            CheckGameEnd();
                        });
                    }
                }
            }
        }
    }


    void GenerateGame()
    {
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        // With limitNum 20 and num1 4, the scan keeps 2, 3 and 4 and stops at 5 because 4 × 5
        // reaches 20, so every answer stays below limitNum.
        int num1 = Random.Range(2, limitNum/2);
        List<int> num2List = new List<int>();
        for (int index = 2; index < limitNum/2; index++)
        {
            if (num1*index < limitNum)
            {
                num2List.Add(index);
            }
            else
            {
                break;
            }
        }
        int randomIndex = Random.Range(0, num2List.Count);
        int num2 = num2List[randomIndex];
        rightAnswer = num1*num2;
        while (allQuestions.Contains(new Vector2(num1,num2)))
        {
            num1 = Random.Range(2, limitNum / 2);
            num2List.Clear();
            for (int index = 2; index < limitNum / 2; index++)
            {
                if (num1 * index < limitNum)
                {
                    num2List.Add(index);
                }
                else
                {
                    break;
                }
            }

            randomIndex = Random.Range(0, num2List.Count);
            num2 = num2List[randomIndex];
            rightAnswer = num1 * num2;
        }
        allQuestions.Add(new Vector2(num1, num2));
        questionTrans.Find("1/num").GetComponent<Text>().text = num1.ToString();
        questionTrans.Find("2/num").GetComponent<Text>().text = num2.ToString();
        // The answer is written into its slot now but stays hidden until a correct tap.
        questionTrans.Find("3/main/num").GetComponent<Text>().text = rightAnswer.ToString();
        List<int> allNums = new List<int>();
        allNums.Add(rightAnswer);
        // Three distinct wrong values from 1 to limitNum - 1 are drawn apart from the answer; the
        // answer is then removed so only wrong values fill the other buttons.
        for (int index = 0; index < 3; index++)
        {
            int random = Random.Range(1, limitNum);
            while (allNums.Contains(random))
            {
                random = Random.Range(1, limitNum);
            }
            allNums.Add(random);
        }
        allNums.Remove(rightAnswer);
        int answerIndex = Random.Range(1, 5);
        for (int index = 1; index < 5; index++)
        {
            if (index == answerIndex)
            {
                chooseUI.Find(index + "/num").GetComponent<UnityEngine.UI.Text>().text = rightAnswer.ToString();
            }
            else
            {
                int randomIndex1 = Random.Range(0, allNums.Count);
                chooseUI.Find(index + "/num").GetComponent<UnityEngine.UI.Text>().text = allNums[randomIndex1].ToString();
                allNums.Remove(allNums[randomIndex1]);
            }
        }
        // Input is enabled only when the half-second slide to y 160 completes.
        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(160, 0.5f).OnComplete(() => {
            gameBegin = true;
        });
    }

    void CheckGameEnd()
    {
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        if (completeNum == 10)
        {
            questionTrans.gameObject.SetActive(false);
            if (allright == 10)
            {
                TreeTrans.Find("complete").gameObject.SetActive(true);
                AudioPlayer.Instance.PlaySound("star");
                coinNum = 3;
            }
            // Both characters move for three seconds; only Coco's tween carries the callback, so
            // the happy animation, sound, two-second background fade and reward follow its
            // arrival.
            drgonTrans.Find("Nick").DOLocalMoveX(-318,3);
            drgonTrans.Find("Coco").DOLocalMoveX(348, 3).OnComplete(()=> {
                drgonTrans.Find("Nick").GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
                drgonTrans.Find("Coco").GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
                AudioPlayer.Instance.PlaySound("yeah");
                transform.Find("bg").GetComponent<Image>().DOFade(1,2).OnComplete(()=> {
                    StartCoroutine(PlayEndGameAnimation());
                });
            });
        }
        else
        {
            GenerateGame();
        }
    }

    IEnumerator PlayEndGameAnimation()
    {
        // Gold is credited first; after two seconds the coin flies to "gold/pos" and is destroyed
        // before the gold page and level-up view refresh.
        GameData.instance.AddGoldNum(coinNum);
        GameObject go = UIManager.instance.ShowCoin(transform);
        AudioPlayer.Instance.PlaySound("coin");
        yield return new WaitForSeconds(2);
        go.transform.Find("coin").DOScale(0.01f, 2).SetEase(Ease.InOutExpo);
        go.transform.Find("coin").DOMove(GameObject.Find("gold/pos").transform.position, 2).SetEase(Ease.InOutExpo).OnComplete(() =>
        {
            DestroyImmediate(go);
            UIManager.instance.ShowGoldPage(transform);
            UIManager.instance.ShowLevelUpInCanvas(transform);
        });
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        // Requests an interstitial ad, then returns to the "gamebegin" scene.
        SceneManager.LoadScene("gamebegin");
    }

    void OnDestroy()
    {
        // Stops the effect sounds this round plays once the component is destroyed.
        AudioPlayer.Instance.StopSound("light");
        AudioPlayer.Instance.StopSound("star");
        AudioPlayer.Instance.StopSound("yeah");
    }
}
