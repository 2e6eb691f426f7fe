/*
 * Runs a ten-round subtraction quiz. GenerateGame picks an unused pair, fills the question and
 * four choice buttons, and slides the choices up. When that slide finishes, Update accepts one
 * click and marks the current cake slot right or wrong. After a short tween, CheckGameEnd either
 * starts the next round or plays the ending. The ending credits one coin, or three if all ten
 * answers were right. The gameBegin flag is the shared gate that blocks clicks between these
 * steps.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Bones2D;

public class reducegameC : MonoBehaviour {

    public Transform questionTrans, chooseUI, cakeTrans, drgonTrans;
    Vector3 firstPos = Vector2.zero, tempPos = Vector2.zero;

    int rightAnswer;
    bool gameBegin;

    /// <summary>
    /// Each asked question is stored as (minuend, subtrahend) so that no pair repeats within a
    /// session.
    /// </summary>
    List<Vector2> allQuestions = new List<Vector2>();

    /// <summary>
    /// completeNum counts answered rounds and also names the cake slot (1 to 10) that each answer
    /// marks. coinNum is the reward credited at the end.
    /// </summary>
    int completeNum, coinNum = 1;
    Transform currentTrans,parentTrans;
    int allright;
    int allEat;
    Transform tipTrans;
    int limitNum;
    void Start () {
        limitNum = GameData.instance.GetLimitNum();
        AudioPlayer.Instance.PlayBgMusic("bgm_game");
        UIManager.instance.ShowGoldPage(transform);
        GenerateGame();
	}

    private void Update()
    {
        if (gameBegin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if(hit.transform.parent.name == "ChooseUI")
                    {
                        // Input is closed at once, so extra clicks are ignored until the next
                        // round's choices finish sliding in.
                        gameBegin = false;
                        completeNum++;
                        // The answer is judged by comparing the clicked button's displayed text
                        // with rightAnswer as a string.
                        if (hit.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                        {
                            allright++;
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice(), 1, 0);
                            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            UIManager.instance.ShowParticle3D(null, new Vector3(pos.x, pos.y, 90), "Particle/Prefab/boomstar");

                            questionTrans.Find("3/main").gameObject.SetActive(true);
                            cakeTrans.Find(completeNum.ToString() + "/main").gameObject.SetActive(true);
           
                            // The fade's one-second duration is the pause during which the solved
                            // answer stays visible before the next step.
                            transform.Find("bg").GetComponent<Image>().DOFade(1, 1).OnComplete(()=> {
                                questionTrans.Find("3/main").gameObject.SetActive(false);
                                CheckGameEnd();
                            });
                        }
                        else
                        {
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound(), 1, 0);
                            // Wrong slots end at alpha 1, and CheckGameEnd later relies on exactly
                            // that value to find them.
                            cakeTrans.Find(completeNum.ToString() + "/wrong").GetComponent<Image>().DOFade(1, 1).OnComplete(() => {
                                CheckGameEnd();
                            });
                        }
                    }


                }
            }
        }
    }

    void GenerateGame()
    {
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        // Integer Random.Range excludes its maximum, so num1 lies in 2..limitNum-1 and num2 in
        // 1..num1-2. For example, num1 = 6 gives num2 in 1..4 and an answer of 2..5. For num1 = 2
        // the range is empty and Unity returns 1, giving 2 - 1 = 1.
        int num1 = UnityEngine.Random.Range(2, limitNum);
        int num2 = UnityEngine.Random.Range(1, num1 - 1);
        rightAnswer = num1 - num2;

        // Rerolls until an unused pair is found; this only ends while unused pairs remain.
        while (allQuestions.Contains(new Vector2(num1, num2)))
        {
            num1 = UnityEngine.Random.Range(2, limitNum);
            num2 = UnityEngine.Random.Range(1, num1 - 1);
            rightAnswer = num1 - num2;
        }
        allQuestions.Add(new Vector2(num1,num2));
        questionTrans.Find("1/num").GetComponent<Text>().text = num1.ToString();
        questionTrans.Find("2/num").GetComponent<Text>().text = num2.ToString();
        questionTrans.Find("3/main/num").GetComponent<Text>().text = rightAnswer.ToString();
        List<int> randomList = new List<int>();
        // The right answer is added first so distractors can't equal it. It is removed afterwards,
        // leaving three distinct wrong values from 0..limitNum-1.
        randomList.Add(rightAnswer);
        for (int i = 0; i < 3; i++)
        {
            int num = UnityEngine.Random.Range(0, limitNum);
            while (randomList.Contains(num))
            {
                num = UnityEngine.Random.Range(0, limitNum);
            }
            
            randomList.Add(num);
        }
        randomList.Remove(rightAnswer);
        // Picks which of buttons 1 to 4 holds the right answer.
        int index = UnityEngine.Random.Range(1, 5);
        

        for (int i = 1; i < 5; i++)
        {
            if (i == index)
            {
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = rightAnswer.ToString();
            }
            else
            {
                // Each other button takes a random remaining distractor, which is then removed so
                // no value shows twice.
                int currentIndex = UnityEngine.Random.Range(0, randomList.Count);
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = randomList[currentIndex].ToString();
                randomList.Remove(randomList[currentIndex]);
            }
        }

        // Choices rise from y -90 to 207 over half a second, and clicks are enabled only when the
        // rise completes.
        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(207, 0.5f).OnComplete(()=> {
            gameBegin = true;
        });

    }
    void CheckGameEnd()
    {
        // Puts the choice panel back below view so the next round's slide starts from the same
        // place.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-90);

        if (completeNum == 10)
        {
            questionTrans.gameObject.SetActive(false);
            if (allright == 10)
            {
                AudioPlayer.Instance.PlaySound("birthday", 1, 0);
                transform.Find("particle").gameObject.SetActive(true);
                transform.Find("mask").gameObject.SetActive(true);
                cakeTrans.Find("complete").gameObject.SetActive(true);
                coinNum = 3;
                AudioPlayer.Instance.PlaySound("firework", 1, 0);
            }
            // Hides every slot whose wrong mark faded fully in, so the cake keeps only the
            // correctly answered pieces.
            for (int i = 1; i < 11; i++)
            {
                if (cakeTrans.Find(i.ToString() + "/wrong").GetComponent<Image>().color.a == 1)
                {
                    cakeTrans.Find(i.ToString()).gameObject.SetActive(false);
                }
            }

            // Both dragons walk in over three seconds. Coco's completion triggers the happy
            // animations, then a two-second pause before the reward.
            drgonTrans.Find("Rex").DOLocalMoveX(-363,3);
            drgonTrans.Find("Coco").DOLocalMoveX(335, 3).OnComplete(()=> {
                drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("happy", 0.01f);
                drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("happy", 0.01f);
                AudioPlayer.Instance.PlaySound("yeah", 1, 0);
                transform.Find("bg").GetComponent<Image>().DOFade(1, 2).OnComplete(()=> {
                    transform.Find("particle").gameObject.SetActive(false);
                    transform.Find("mask").gameObject.SetActive(false);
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

        // Gold is credited before the coin animation plays.
        GameData.instance.AddGoldNum(coinNum);
        GameObject go = UIManager.instance.ShowCoin(transform);
        AudioPlayer.Instance.PlaySound("coin", 1, 0);
        yield return new WaitForSeconds(2);

        go.transform.Find("coin").DOScale(0.01f, 2).SetEase(Ease.InOutExpo);
        // The coin shrinks while flying to the gold counter for two seconds, then is destroyed and
        // the gold page is shown again.
        go.transform.Find("coin").DOMove(GameObject.Find("gold/pos").transform.position, 2, false).SetEase(Ease.InOutExpo).OnComplete(()=> {
            DestroyImmediate(go);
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
    /// Stops the ending sounds if the scene unloads, for example through QuitBtnClick, while they
    /// are still playing.
    /// </summary>
    private void OnDestroy()
    {
        AudioPlayer.Instance.StopSound("birthday");
        AudioPlayer.Instance.StopSound("firework");
        AudioPlayer.Instance.StopSound("yeah");
    }
}
