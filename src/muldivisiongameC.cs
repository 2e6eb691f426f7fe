/*
 * Runs a ten-question arithmetic round. Each question chains a multiplication and a division, in
 * either order, and the player taps one of four answer buttons. Start reads the number limit and
 * calls GenerateGame, which builds the question, fills the buttons and slides them in. Only when
 * that slide finishes does gameBegin let Update accept a tap. A tap marks the balloon named by the
 * running count, and the end of that animation calls CheckGameEnd, which either generates the next
 * question or, after the tenth, pays coins through PlayEndGameAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Each answer is marked on a child of ballonTrans named "1" to "10", and results are held only in
/// this component's fields.
/// </summary>
public class muldivisiongameC : MonoBehaviour
{
    public Transform chooseUI;
    public Transform QuestionTrans;
    public Transform ballonTrans;
    public Transform drgonTrans;
    /// <summary>
    /// Every question already asked this round, as its three operands; GenerateGame redraws while a
    /// new triple matches one of these, so the same numbers do not repeat within the ten questions.
    /// </summary>
    List<Vector3> allQuestions = new List<Vector3>();
    /// <summary>
    /// Upper bound read from GameData; operands, the correct answer and the wrong choices are all
    /// drawn so they stay at or below it.
    /// </summary>
    int limitNum;
    int rightAnswer;
    /// <summary>
    /// True only while the choices are in place and no answer is being animated; the slide-in tween
    /// in GenerateGame sets it and the first valid tap clears it, so one question cannot be
    /// answered twice.
    /// </summary>
    bool gameBegin;
    /// <summary>
    /// Number of questions answered so far; it also names the balloon to mark, so the first answer
    /// marks "1" and the tenth ends the round.
    /// </summary>
    int completeNum;
    /// <summary>
    /// Correct answers this round; ten out of ten raises the reward from 1 to 3 coins.
    /// </summary>
    int allright;
    int coinNum;

    // Use this for initialization
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game5");
        UIManager.instance.ShowGoldPage(transform);
        // limitNum must be set before GenerateGame runs, since every random range there depends on
        // it.
        limitNum = GameData.instance.GetLimitNum();
        GenerateGame();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameBegin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A zero-length 2D raycast at the tapped world point returns the collider under
                // the pointer; only colliders whose parent is named ChooseUI count as an answer.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null && hit.transform.parent.name == "ChooseUI")
                {
                    // Clearing the flag first locks input until the next question's buttons finish
                    // sliding in, so taps during the feedback animations are ignored.
                    gameBegin = false;
                    completeNum++;
                    // The choice is judged by comparing the button label with the answer as a
                    // string, so labels written in GenerateGame must stay in plain ToString form.
                    if (hit.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                    {
                        allright++;
                        QuestionTrans.Find("4").GetComponent<Text>().text = rightAnswer.ToString();
                        AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice());
                        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        UIManager.instance.ShowParticle3D(null,new Vector3(pos.x,pos.y,90),"Particle/Prefab/boomstar");
                        QuestionTrans.Find("4").gameObject.SetActive(true);
                        // The balloon's own image turns transparent while its "right" child is
                        // shown and scaled to full size; CheckGameEnd runs only after that
                        // one-second scale ends.
                        ballonTrans.Find(completeNum.ToString()).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                        ballonTrans.Find(completeNum.ToString() + "/right").gameObject.SetActive(true);
                        drgonTrans.Find("Rex").GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
                        drgonTrans.Find("Coco").GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
                        AudioPlayer.Instance.PlaySound("balloon");
                        ballonTrans.Find(completeNum.ToString() + "/right").DOScale(1, 1).OnComplete(() =>
                        {
                            QuestionTrans.Find("4").gameObject.SetActive(false);
                            CheckGameEnd();
                        });
                    }
                    else
                    {
                        gameBegin = false;
                        // The answer text is filled in but slot 4 is not shown here; the current
                        // balloon's "wrong" mark fades in, and the end of that fade drives
                        // CheckGameEnd.
                        QuestionTrans.Find("4").GetComponent<Text>().text = rightAnswer.ToString();
                        AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound());
                        drgonTrans.Find("Rex").GetComponent<Bones2D.Armature>().animator.CrossFade("unhappy", 0.01f);
                        drgonTrans.Find("Coco").GetComponent<Bones2D.Armature>().animator.CrossFade("unhappy", 0.01f);
                        ballonTrans.Find(completeNum.ToString() + "/wrong").GetComponent<Image>().DOFade(1, 1).SetEase(Ease.OutExpo).OnComplete(() =>
                        {
                            CheckGameEnd();
                        });
                    }
                }
            }
        }
    }


    void GenerateGame()
    {
        // The choices are parked below view before each question and slide up at the end of this
        // method.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-85,-97);
        // 0 builds first × second ÷ divisor and 1 builds dividend ÷ divisor × multiplier; the two
        // operator sprites are set to match the chosen shape.
        int operateType = Random.Range(0, 2);
        if (operateType == 0)
        {
            // Second factors start at 2 and stop at the first one whose product reaches limitNum,
            // so the product stays below limitNum; for limitNum 20 and first 3, secondList is 2 to
            // 6.
            int first = Random.Range(2, limitNum/2);
            List<int> secondList = new List<int>();
            for (int index = 2; index < limitNum/2; index++)
            {
                if (first*index < limitNum)
                {
                    secondList.Add(index);
                }
                else
                {
                    break;
                }
            }

            int randomIndex = Random.Range(0, secondList.Count);
            int second = secondList[randomIndex];
            List<int> divisorList = new List<int>();
            // Lists every divisor of the product from largest down to 1, so the division is always
            // exact; with product 12 the list is 12, 6, 4, 3, 2, 1, and divisor 4 gives answer 3.
            for (int index = first*second; index > 0; index--)
            {
                if (first*second%index == 0)
                {
                    divisorList.Add(index);
                }
            }
            randomIndex = Random.Range(0, divisorList.Count);
            int divisor = divisorList[randomIndex];
            rightAnswer = (first*second)/divisor;
            // Redraws the whole question while its triple has already been asked; in this redraw
            // the second factor may also be 1.
            while (allQuestions.Contains(new Vector3(first, second, divisor)))
            {
                Debug.Log(first+","+second+","+divisor);
                first = Random.Range(2, limitNum / 2);
                secondList.Clear();
                divisorList.Clear();
                for (int index = 1; index < limitNum / 2; index++)
                {
                    if (first * index < limitNum)
                    {
                        secondList.Add(index);
                    }
                    else
                    {
                        break;
                    }
                }

                randomIndex = Random.Range(0, secondList.Count);
                second = secondList[randomIndex];
                for (int index = first * second; index > 0; index--)
                {
                    if (first * second % index == 0)
                    {
                        divisorList.Add(index);
                    }
                }
                randomIndex = Random.Range(0, divisorList.Count);
                divisor = divisorList[randomIndex];
                rightAnswer = (first * second) / divisor;
            }
            allQuestions.Add(new Vector3(first,second,divisor));
            QuestionTrans.Find("1").GetComponent<Text>().text = first.ToString();
            QuestionTrans.Find("2").GetComponent<Text>().text = second.ToString();
            QuestionTrans.Find("3").GetComponent<Text>().text = divisor.ToString();
            QuestionTrans.Find("4").GetComponent<Text>().text = "?";
            QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
            QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
        }
        else
        {
            // The dividend is drawn from 2 to limitNum - 1 and the divisor from its own divisors,
            // so dividend / divisor is always whole.
            int dividend = Random.Range(2, limitNum);
            List<int> divisorList = new List<int>();
            for (int index = dividend; index > 0; index--)
            {
                if (dividend%index == 0)
                {
                    divisorList.Add(index);
                }
            }
            int randomIndex = Random.Range(0, divisorList.Count);
            int divisor = divisorList[randomIndex];
            List<int> multiplierList = new List<int>();
            // The bound is evaluated as (limitNum / dividend) * divisor in integer math, which
            // keeps the answer at most limitNum; with limitNum 20, dividend 6 and divisor 3 the
            // multipliers run 1 to 9, and multiplier 5 gives (6 / 3) * 5 = 10.
            for (int index = 1; index <= limitNum/dividend*divisor; index ++)
            {
                multiplierList.Add(index);
            }
            randomIndex = Random.Range(0, multiplierList.Count);
            int multiplier = multiplierList[randomIndex];
            rightAnswer = (dividend/divisor)*multiplier;
            // Repeats are checked on (dividend, divisor, multiplier) and redrawn under the same
            // rules until the triple is new.
            while (allQuestions.Contains(new Vector3(dividend, divisor, multiplier)))
            {
                Debug.Log(dividend + "," + divisor + "," + multiplier);
                dividend = Random.Range(2, limitNum);
                divisorList.Clear();
                multiplierList.Clear();
                for (int index = dividend; index > 0; index--)
                {
                    if (dividend % index == 0)
                    {
                        divisorList.Add(index);
                    }
                }
                randomIndex = Random.Range(0, divisorList.Count);
                divisor = divisorList[randomIndex];

                multiplierList = new List<int>();
                for (int index = 1; index <= limitNum / dividend * divisor; index++)
                {
                    multiplierList.Add(index);
                }

                randomIndex = Random.Range(0, multiplierList.Count);
                multiplier = multiplierList[randomIndex];
                rightAnswer = (dividend / divisor) * multiplier;
            }
            allQuestions.Add(new Vector3(dividend, divisor, multiplier));
            QuestionTrans.Find("1").GetComponent<Text>().text = dividend.ToString();
            QuestionTrans.Find("2").GetComponent<Text>().text = divisor.ToString();
            QuestionTrans.Find("3").GetComponent<Text>().text = multiplier.ToString();
            QuestionTrans.Find("4").GetComponent<Text>().text = "?";
            QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
            QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
        }
        // Draws three wrong choices from 1 to limitNum - 1 that differ from each other and from
        // the answer; seeding the list with the answer excludes it, and it is removed again
        // afterward.
        List<int> allNums = new List<int>();
        allNums.Add(rightAnswer);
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
        // Integer Random.Range excludes its maximum, so the correct choice lands on button 1 to 4;
        // each other button takes one remaining wrong value and removes it so none repeats.
        int answerIndex = Random.Range(1, 5);
        for (int index = 1; index < 5; index++)
        {
            if (index == answerIndex)
            {
                chooseUI.Find(index + "/num").GetComponent<UnityEngine.UI.Text>().text = rightAnswer.ToString();
            }
            else
            {
                int randomIndex = Random.Range(0, allNums.Count);
                chooseUI.Find(index + "/num").GetComponent<UnityEngine.UI.Text>().text = allNums[randomIndex].ToString();
                allNums.Remove(allNums[randomIndex]);
            }
        }
        // Input opens only after the one-second slide to y 180 finishes, and both characters
        // return to their "wait" animation for the new question.
        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(180,1).OnComplete(() => {
            gameBegin = true;
            drgonTrans.Find("Rex").GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
            drgonTrans.Find("Coco").GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
        });
    }

    void CheckGameEnd()
    {
        // Moving the choices away here hides them while the next question or the ending plays.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-90);
        // A round is ten questions; a perfect round flies the boat up over two seconds before the
        // coin reward, while any other result pays one coin straight away.
        if (completeNum == 10)
        {
            QuestionTrans.gameObject.SetActive(false);
            if (allright == 10)
            {
                coinNum = 3;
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
        // Gold is credited before the two-second wait; the coin then shrinks while moving to the
        // "gold/pos" point and is destroyed before the gold page refreshes and the level-up view
        // appears.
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
    void OnDestroy()
    {
        // Stops the two effect sounds this round plays once the component is destroyed, such as
        // when the scene changes.
        AudioPlayer.Instance.StopSound("balloon");
        AudioPlayer.Instance.StopSound("flying");
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // An interstitial ad is requested before loading the game chooser scene.
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        SceneManager.LoadScene("choosegame");
    }
}
