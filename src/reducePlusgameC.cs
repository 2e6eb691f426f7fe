/*
 * Runs a ten-question quiz on three-number expressions that mix one addition and one subtraction,
 * answered by tapping one of four choices. GenerateGame picks the operator order, draws an unused
 * triple, shows the expression with "?" as the result and slides the shuffled choices in, while
 * Update handles one tap per question while gameBegin is true. Each tap reveals the answer, plays
 * a balloon or wrong-mark animation and ends in CheckGameEnd. That method either asks the next
 * question or, after ten, awards one coin, or three after a boat launch for a perfect round,
 * through PlayEndGameAnimation.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Bones2D;

public class reducePlusgameC : MonoBehaviour
{
    #region 外部引用

    public Transform chooseUI;
    public Transform QuestionTrans;
    /// <summary>
    /// Children are named 1 through 10, one balloon per question, each with "right" and "wrong"
    /// children for the result.
    /// </summary>
    public Transform ballonTrans;
    public Transform drgonTrans;

    #endregion

    #region 私有参数

    private int limitNum = 0;
    private int rightAnswer;
    private bool gameBegin;
    /// <summary>
    /// Questions answered so far; after its increment it names the balloon that shows this
    /// question's result.
    /// </summary>
    private int completeNum;

    private int allright;
    /// <summary>
    /// Triples already asked; the key holds only the three numbers, so the same triple under the
    /// other operator order also counts as used.
    /// </summary>
    private List<Vector3> allQuestions = new List<Vector3>();
    /// <summary>
    /// Set in CheckGameEnd to 3 for a perfect round and to 1 otherwise.
    /// </summary>
    private int coinNum;
    #endregion
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game5");
        UIManager.instance.ShowGoldPage(transform);
        limitNum = GameData.instance.GetLimitNum();
        GenerateGame();
    }

    void Update()
    {
        if (gameBegin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A raycast with zero direction acts as a point test at the cursor.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if (hit.transform.parent.name == "ChooseUI")
                    {
                        // Clearing the gate allows one answer per question until the next
                        // question's choices finish sliding in.
                        gameBegin = false;
                        completeNum++;
                        if (hit.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                        {
                            //选对了
                            allright++;
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice());
                            Vector3 temppartclePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            UIManager.instance.ShowParticle3D(null, new Vector3(temppartclePos.x, temppartclePos.y, 90), "Particle/Prefab/boomstar");
                            // A correct answer makes the balloon image transparent and grows its
                            // "right" child to full scale over 1 s before moving on.
                            ballonTrans.Find(completeNum.ToString()).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                            ballonTrans.Find(completeNum.ToString() + "/right").gameObject.SetActive(true);
                            drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("happy", 0.01f);
                            drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("happy", 0.01f);
                            AudioPlayer.Instance.PlaySound("balloon");
                            ballonTrans.Find(completeNum.ToString() + "/right").DOScale(1, 1).OnComplete(() =>
                             {
                                 CheckGameEnd();
                             });
                            // Both branches replace the "?" with the true result, so the player
                            // sees it whichever choice was picked.
                            QuestionTrans.Find("4").GetComponent<Text>().text = rightAnswer.ToString();
                        }
                        else
                        {
                            gameBegin = false;
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound());
                            drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("unhappy", 0.01f);
                            drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("unhappy", 0.01f);
                            QuestionTrans.Find("4").GetComponent<Text>().text = rightAnswer.ToString();
                            // The wrong mark fades in over 1 s with an OutExpo ease before moving
                            // on.
                            ballonTrans.Find(completeNum.ToString() + "/wrong").GetComponent<Image>().DOFade(1, 1).SetEase(Ease.OutExpo).OnComplete(() =>
                                {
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
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-85, -97);
        // 0 gives a + b - c, 1 gives a - b + c; the operate1 and operate2 sprites are set to
        // match.
        var operateType = Random.Range(0,2);
        if(operateType == 0)
        {
            var ran1 = Random.Range(0, limitNum);
            var ran2 = Random.Range(1, limitNum-ran1);
            // With int bounds excluded, ran3 is below ran1 + ran2, so the result is at least 1.
            // For example, with limitNum 10: 4 + 3 - 5 = 2.
            var ran3 = Random.Range(0, ran1 + ran2);

			rightAnswer = ran1 + ran2 - ran3 ;
            // Redraws until the triple is unused; rightAnswer is recomputed after the loop for the
            // final triple.
            while (allQuestions.Contains(new Vector3(ran1, ran2, ran3)))
            {
                ran1 = Random.Range(0, limitNum);
                ran2 = Random.Range(1, limitNum-ran1);
                ran3 = Random.Range(0, ran1 + ran2);
            }
            rightAnswer = ran1 + ran2 - ran3;
            allQuestions.Add(new Vector3(ran1, ran2, ran3));
            QuestionTrans.Find("1").GetComponent<Text>().text = ran1.ToString();
            QuestionTrans.Find("2").GetComponent<Text>().text = ran2.ToString();
            QuestionTrans.Find("3").GetComponent<Text>().text = ran3.ToString();
            QuestionTrans.Find("4").GetComponent<Text>().text = "?";
            QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/plus");
            QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/reduce");
        }
        else
        {
            // ran2 is below ran1, and ran3 is below limitNum - ran1 + ran2, so the result stays at
            // most limitNum - 1. For example, with limitNum 10, 7 - 2 allows ran3 from 0 to 4,
            // giving results 5 to 9.
            var ran1 = Random.Range(1, limitNum);
            var ran2 = Random.Range(1, ran1);
            var ran3 = Random.Range(0, limitNum - ran1 + ran2);
            rightAnswer = ran1 - ran2 + ran3;
            while (allQuestions.Contains(new Vector3(ran1, ran2, ran3)))
            {
				ran1 = Random.Range(1,limitNum);
				ran2 = Random.Range(1, ran1);
				ran3 = Random.Range(0,limitNum  - ran1 + ran2);
            }
            rightAnswer = ran1 - ran2 + ran3;
            allQuestions.Add(new Vector3(ran1, ran2, ran3));
            QuestionTrans.Find("1").GetComponent<Text>().text = ran1.ToString();
            QuestionTrans.Find("2").GetComponent<Text>().text = ran2.ToString();
            QuestionTrans.Find("3").GetComponent<Text>().text = ran3.ToString();
            QuestionTrans.Find("4").GetComponent<Text>().text = "?";
            QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/reduce");
            QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/plus");
        }
                


        List<int> otherNum = new List<int>();
        // Seeding the list with the answer keeps the three distractors distinct from it and from
        // each other; here they come from 1 to limitNum - 1.
        otherNum.Add(rightAnswer);

        for (int i = 0; i < 3; i++)
        {
            var ranTep = Random.Range(1, limitNum);
            while (otherNum.Contains(ranTep))
            {
                ranTep = Random.Range(1, limitNum);
            }
            otherNum.Add(ranTep);
        }

        otherNum.Remove(rightAnswer);
        // The answer goes to one of slots 1 to 4, and each other slot takes and removes a random
        // distractor, so none repeats.
        var ranPos = Random.Range(1, 5);
        for (int i = 1; i < 5; i++)
        {
            if(i == ranPos)
            {
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = rightAnswer.ToString();
            }  
            else
            {
                var ranNum = Random.Range(0, otherNum.Count);
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = otherNum[ranNum].ToString();
                otherNum.Remove(otherNum[ranNum]);
            }
        }


        // The choices slide up to y 180 over 1 s; only then do both dragons return to "wait" and
        // input reopen.
        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(180, 1).OnComplete(() =>
        {
            drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
            drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
            gameBegin = true;
        });
    }



    void CheckGameEnd()
    {
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        if (completeNum == 10)
        {
            QuestionTrans.gameObject.SetActive(false);
            // A perfect round launches the boat to y 600 over 2 s with the flying sound before the
            // reward; otherwise the reward starts at once.
            if (allright == 10)
            {
                coinNum = 3;
                //给3枚金币
                AudioPlayer.Instance.PlaySound("flying");
                transform.Find("boat").GetComponent<RectTransform>().DOAnchorPosY(600, 2).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    StartCoroutine(PlayEndGameAnimation());
                });
            }
            else
            {
                coinNum = 1;
                StartCoroutine(PlayEndGameAnimation());
            }
        }
        else
        {
            GenerateGame();
        }
    }

	
    IEnumerator PlayEndGameAnimation()
    {
        // Adds the coins, shows a coin for 2 s, then flies it shrinking to "gold/pos" and destroys
        // it before the gold page and the level-up panel appear.
        GameData.instance.AddGoldNum(coinNum);
        var go = UIManager.instance.ShowCoin(transform);
        AudioPlayer.Instance.PlaySound("coin");
        yield return new WaitForSeconds(2);
        go.transform.Find("coin").DOScale(0.01f, 2).SetEase(Ease.InOutExpo);
        go.transform.Find("coin").DOMove(GameObject.Find("gold/pos").transform.position, 2).SetEase(Ease.InOutExpo)
            .OnComplete(() =>
            {
                DestroyImmediate(go);
                
                //飞回去
                UIManager.instance.ShowGoldPage(transform);
                UIManager.instance.ShowLevelUpInCanvas(transform);
            });
    }

    void OnDestroy()
    {
        // Stops the two effect sounds that may still be playing when the scene ends.
        AudioPlayer.Instance.StopSound("balloon");
        AudioPlayer.Instance.StopSound("flying");
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        // Plays the click sound and requests an interstitial ad before loading the "choosegame"
        // scene.
        SceneManager.LoadScene("choosegame");
    }
}
