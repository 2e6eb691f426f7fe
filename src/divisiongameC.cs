/*
 * Runs a ten-question division quiz in which each correct answer fades in one plank of a bridge
 * that the character later walks across. GenerateGame makes a question with four choices and
 * slides the choice panel up. Once the panel settles, Update accepts one click, scores it and
 * calls CheckGameEnd. That method either makes the next question or, after ten, walks the
 * character as far as the planks reach and starts the coin reward. The gameBegin flag locks input
 * between these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class divisiongameC : MonoBehaviour
{
    public Transform questionTrans, chooseUI;
    public Transform bridgeTrans, drgonTrans;
    /// <summary>
    /// Stored as a number but compared against the clicked choice's text.
    /// </summary>
    private int rightAnswer;
    /// <summary>
    /// True only while a question waits for a click. It is cleared on each click and set again when
    /// the choice panel finishes sliding in.
    /// </summary>
    bool gameBegin;
    Vector3 firstPos = Vector2.zero, tempPos = Vector2.zero;
    /// <summary>
    /// Holds the (dividend, divisor) pairs already asked this session, so none repeats.
    /// </summary>
    List<Vector2> allQuestions = new List<Vector2>();
    /// <summary>
    /// completeNum counts answered questions and allright counts correct ones; allright also names
    /// the plank to light.
    /// </summary>
    private int completeNum, allright, allEat;
    /// <summary>
    /// Gold reward: 1, raised to 3 for a perfect round.
    /// </summary>
    int coinNum = 1;
    Transform currentTrans, parentTrans;
    Transform tipTrans;
    /// <summary>
    /// Upper bound from GameData. Random.Range with ints excludes it, so drawn numbers stay below
    /// it.
    /// </summary>
    private int limitNum;

    // Use this for initialization
    void Start()
    {
        // The character walks in to x = -520 over one second, then idles.
        drgonTrans.Find("Nick").DOLocalMoveX(-520, 1).OnComplete(() =>
        {
            drgonTrans.Find("Nick").GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
        });
        limitNum = GameData.instance.GetLimitNum();
        AudioPlayer.Instance.PlayBgMusic("bgm_game");
        UIManager.instance.ShowGoldPage(transform);
        GenerateGame();
    }

    void Update()
    {
        if (gameBegin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit2D.collider != null)
                {
                    // Only colliders whose parent is named ChooseUI count as answers.
                    if (hit2D.transform.parent.name == "ChooseUI")
                    {
                        gameBegin = false;
                        completeNum++;
                        if (hit2D.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                        {
                            allright++;
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice(), 1f, 0f);
                            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            UIManager.instance.ShowParticle3D(null, new Vector3(pos.x, pos.y, 90), "Particle/Prefab/boomstar");
                            questionTrans.Find("3/main").gameObject.SetActive(true);
                            AudioPlayer.Instance.PlaySound("wood", 1f, 0f);
                            // Planks are named by count, so the third right answer fades in plank
                            // "3". The next question waits until that fade ends.
                            bridgeTrans.Find(allright.ToString()).GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                            {
                                questionTrans.Find("3/main").gameObject.SetActive(false);
                                CheckGameEnd();
                            });
                        }
                        else
                        {
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound(), 1f, 0f);
                            CheckGameEnd();
                        }
                    }
                }
            }
        }
    }

    private void GenerateGame()
    {
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        // Draws a dividend and collects all its divisors from largest to smallest. For 12 that is
        // 12, 6, 4, 3, 2, 1; picking 4 gives the answer 3.
        int num1 = Random.Range(2, limitNum);
        List<int> divisorList = new List<int>();
        for (int i = num1; i > 0; i--)
        {
            if (num1 % i == 0)
            {
                divisorList.Add(i);
            }
        }
        int index = Random.Range(0, divisorList.Count);
        int divisor = divisorList[index];
        rightAnswer = num1 / divisor;
        // Redraws while the pair was already asked or the dividend has exactly two divisors, that
        // is, is prime. This rules out questions that can only divide by 1 or by the number
        // itself.
        while (allQuestions.Contains(new Vector2(num1, divisor)) || divisorList.Count == 2)
        {
            num1 = Random.Range(1, limitNum);
            divisorList.Clear();
            for (int i = num1; i > 0; i--)
            {
                if (num1 % i == 0)
                {
                    divisorList.Add(i);
                }
            }
            index = Random.Range(0, divisorList.Count);
            divisor = divisorList[index];
            rightAnswer = num1 / divisor;
        }
        allQuestions.Add(new Vector2(num1, divisor));
        questionTrans.Find("1/num").GetComponent<Text>().text = num1.ToString();
        questionTrans.Find("2/num").GetComponent<Text>().text = divisor.ToString();
        questionTrans.Find("3/main/num").GetComponent<Text>().text = rightAnswer.ToString();
        // Draws three distinct wrong answers below limitNum. The list starts with the right answer
        // so no distractor can equal it, and that answer is removed afterwards.
        List<int> tempRandomList = new List<int>();
        tempRandomList.Add(rightAnswer);
        for (int i = 0; i < 3; i++)
        {
            int randowNum = Random.Range(1, limitNum);
            while (tempRandomList.Contains(randowNum))
            {
                randowNum = Random.Range(1, limitNum);
            }
            tempRandomList.Add(randowNum);
        }
        tempRandomList.Remove(rightAnswer);
        // Puts the right answer in a random slot from 1 to 4. Each other slot takes and removes a
        // random distractor, so no value appears twice.
        int chooseIndex = Random.Range(1, 5);
        for (int i = 1; i < 5; i++)
        {
            if (i == chooseIndex)
            {
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = rightAnswer.ToString();
            }
            else
            {
                int randowIndex = Random.Range(0, tempRandomList.Count);
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = tempRandomList[randowIndex].ToString();
                tempRandomList.Remove(tempRandomList[randowIndex]);
            }
        }
        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(180, 0.5f).OnComplete(() =>
        {
            gameBegin = true;
        });
    }


    private void CheckGameEnd()
    {
        // Drops the panel back to y = -90 so the next question can slide it up again.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        if (completeNum == 10)
        {
            questionTrans.gameObject.SetActive(false);
            drgonTrans.Find("Nick").GetComponent<Bones2D.Armature>().animator.CrossFade("walk", 0.01f);
            // Sets the walk target: the final position after ten right answers, the current spot
            // after none, otherwise 40 units left of the last lit plank, e.g. plank 6 for six
            // right.
            float posX = 0;
            if (allright == 10)
            {
                posX = drgonTrans.Find("finalPos").GetComponent<RectTransform>().anchoredPosition.x;
            }
            else if (allright == 0)
            {
                posX = drgonTrans.Find("Nick").localPosition.x;
            }
            else
            {
                posX = bridgeTrans.Find(allright.ToString()).GetComponent<RectTransform>().anchoredPosition.x - 40;
            }

            drgonTrans.Find("Nick").DOLocalMoveX(posX, 3).OnComplete(() =>
            {
                drgonTrans.Find("Nick").GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
                if (allright == 10)
                {
                    // A perfect round also reveals one of the gift images numbered 1 to 5.
                    int num = Random.Range(1, 6);
                    UIManager.instance.ShowParticle3D(null, transform.Find("Gift").position, "Particle/Prefab/Sparkleyellow");
                    transform.Find("Gift").GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                    transform.Find("Gift/" + num.ToString()).gameObject.SetActive(true);
                    coinNum = 3;
                }
                AudioPlayer.Instance.PlaySound("yeah", 1f, 0f);
                transform.Find("bg").GetComponent<Image>().DOFade(1, 2).OnComplete(() =>
                {
                    StartCoroutine(PlayEndGameAnimation());
                });
            });
        }
        else
        {
            GenerateGame();
        }
    }

    /// <summary>
    /// Credits the gold first, then shows a coin for two seconds. The coin shrinks and flies to the
    /// gold counter over two seconds; only then is it destroyed and the gold page and level-up
    /// display refreshed.
    /// </summary>
    IEnumerator PlayEndGameAnimation()
    {
        GameData.instance.AddGoldNum(coinNum);
        GameObject localCoin = UIManager.instance.ShowCoin(transform);
        AudioPlayer.Instance.PlaySound("coin", 1f, 0f);
        yield return new WaitForSeconds(2);
        localCoin.transform.Find("coin").DOScale(0.01f, 2).SetEase(Ease.InOutExpo);
        localCoin.transform.Find("coin").DOMove(GameObject.Find("gold/pos").transform.position, 2, false).SetEase(Ease.InOutExpo).OnComplete(() =>
        {
            DestroyImmediate(localCoin);
            UIManager.instance.ShowGoldPage(transform);
            UIManager.instance.ShowLevelUpInCanvas(transform);
        });
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        SceneManager.LoadScene("gamebegin");
    }

    /// <summary>
    /// Stops this scene's sounds so they do not carry into the next scene.
    /// </summary>
    void OnDestroy()
    {
        AudioPlayer.Instance.StopSound("wood");
        AudioPlayer.Instance.StopSound("yeah");
    }
}
