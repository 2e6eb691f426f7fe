/*
 * Runs a ten-question addition game in which each correct pick puts an ice cream on a desk, and
 * the player then drags those ice creams to one of two dragons before a coin reward. GenerateGame
 * poses a new a + b question with four shuffled choices and slides them in. Update takes one click
 * per question while gameBegin is true, and every answer path ends in CheckGameEnd, which either
 * asks the next question or, after ten, opens the feeding phase. In that phase Update handles
 * dragging, CheckDrgonEat picks the target dragon, and the reward coroutine runs once every earned
 * ice cream is eaten. gameBegin is the shared gate: it is cleared before each animation and set
 * again only in tween callbacks, so input is ignored while those animations play.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Bones2D;

public class plusgameC : MonoBehaviour
{
    #region 外部引用

    /// <summary>
    /// Children "1/num" and "2/num" show the addends; "3/main" holds the sum and is shown only
    /// while a correct answer's animation runs.
    /// </summary>
    public Transform questionTrans;
    public Transform chooseUI;
    /// <summary>
    /// Slides over the current question's desk slot on a correct answer and returns to anchored
    /// position (50, 360) afterwards.
    /// </summary>
    public Transform iceMachineTrans;
    /// <summary>
    /// Has two children, "1" and "2", each with an "Animation" armature and a "mouth" point that
    /// serves as the drop target.
    /// </summary>
    public Transform drgonTrans;


    #endregion

    #region 私有参数

    /// <summary>
    /// Anchored position of the dragged item before pickup, restored if it is dropped away from
    /// both mouths.
    /// </summary>
    private Vector3 firstPos = Vector2.zero;
    private Vector3 tempPos = Vector2.zero;

    private int rightAnswer;
    private bool gameBegin;
    /// <summary>
    /// Questions answered so far; after its increment it also names the desk slot "desk/N" that
    /// shows that question's result, so desk children must be named 1 through 10.
    /// </summary>
    private int completeNum;
    private Transform currentTrans;
    private Transform parentTrans;
    /// <summary>
    /// allright is the number of correct answers and so the number of ice creams to feed; allEat
    /// counts those already eaten, and the reward starts when the two match.
    /// </summary>
    private int allright;
    private int allEat;

    private Transform tipTrans;

    private int limitNum = 0;


    /// <summary>
    /// Each (ran1, ran2) pair already asked, so no pair repeats within the ten questions.
    /// </summary>
    private List<Vector2> allQuestions = new List<Vector2>();
    /// <summary>
    /// Stays 1 unless all ten answers are right, in which case CheckGameEnd raises it to 3.
    /// </summary>
    private int coinNum = 1;
    #endregion
    void Start()
    {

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
                // A raycast with zero direction acts as a point test at the cursor's world
                // position.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if (hit.transform.parent.name == "ChooseUI")
                    {
                        // Clearing the gate here allows one answer per question; it is set again
                        // only after the next question slides in.
                        gameBegin = false;
                        completeNum++;
                        // Compares the button's label text with the answer's string, so the label
                        // must hold exactly the digits.
                        if (hit.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                        {
                            //选对了
                            allright++;
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice());
                            Vector3 temppartclePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            UIManager.instance.ShowParticle3D(null, new Vector3(temppartclePos.x, temppartclePos.y, 90), "Particle/Prefab/boomstar");
                            questionTrans.Find("3/main").gameObject.SetActive(true);
                            tipTrans = transform.Find("desk/" + completeNum.ToString());
                            // The lambdas read completeNum when they run, but gameBegin stays
                            // false until the next question, so it still names this question's
                            // desk.
                            iceMachineTrans.DOMoveX(transform.Find("desk/" + completeNum.ToString()).position.x, 0.5f).OnComplete(() =>
                            {
                                transform.Find("desk/" + completeNum.ToString() + "/main/ice").gameObject.SetActive(true);
                                transform.Find("desk/" + completeNum.ToString() + "/main/ice").GetComponent<Image>().DOFade(1, 1);
                                AudioPlayer.Instance.PlaySound("icecream");
                                transform.Find("desk/" + completeNum.ToString() + "/main/ice").GetComponent<RectTransform>().DOAnchorPos(new Vector2(7, 53), 1).OnComplete(() =>
                                {
                                    temppartclePos = transform.Find("desk/" + completeNum.ToString()).position;
                                    UIManager.instance.ShowParticle3D(null, new Vector3(temppartclePos.x, temppartclePos.y, 90), "Particle/Prefab/Sparkleyellow");

                                    iceMachineTrans.GetComponent<RectTransform>().DOAnchorPos(new Vector2(50, 360), 0.5f);
                                    questionTrans.Find("3/main").gameObject.SetActive(false);
                                    CheckGameEnd();
                                });
                            });
                        }
                        else
                        {
                            AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound());
                            // The wrong mark fades in over 0.5 s; this desk's ice stays inactive,
                            // so it has nothing to drag in the feeding phase.
                            transform.Find("desk/" + completeNum.ToString() + "/wrong").GetComponent<Image>().DOFade(1, 0.5f).OnComplete(() =>
                            {
                                CheckGameEnd();
                            });

                        }
                    }

                    else if (hit.transform.tag == "Drag")
                    {
                        AudioPlayer.Instance.PlayUIButtonSound();
                        // The parent and anchored position are saved so a missed drop can be
                        // undone; reparenting to this transform frees the item from its desk slot
                        // while it moves.
                        currentTrans = hit.collider.transform;
                        parentTrans = currentTrans.parent;
                        firstPos = hit.collider.GetComponent<RectTransform>().anchoredPosition;
                        currentTrans.SetParent(transform);
                        drgonTrans.Find("1/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                        drgonTrans.Find("2/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                    }

                }
            }

            if (Input.GetMouseButton(0) && currentTrans != null)
            {
                // Follows the cursor in world space, then forces the local z to 0 to drop the
                // depth the screen-to-world conversion brings in.
                currentTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempPos = currentTrans.GetComponent<RectTransform>().anchoredPosition;
                currentTrans.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(tempPos.x, tempPos.y, 0);
            }

            if (Input.GetMouseButtonUp(0) && currentTrans != null)
            {
                var drgonTemp = CheckDrgonEat();

                if (drgonTemp != null)
                {
                    allEat++;
                    gameBegin = false;
                    currentTrans.DOScale(0.01f, 0.5f);
                    // Runs for dragons "1" and "2" and sets only the one that is not eating back
                    // to "wait", matched by name.
                    for (int i = 1; i < 3; i++)
                    {
                        if (i.ToString() != drgonTemp.name)
                        {
                            drgonTrans.Find(i.ToString() + "/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                        }
                    }


                    // The item shrinks and flies to the mouth together over 0.5 s, and only then
                    // is hidden and the eat animation played.
                    currentTrans.DOMove(drgonTemp.Find("mouth").position, 0.5f).OnComplete(() =>
                    {
                        drgonTemp.Find("Animation").GetComponent<Armature>().animator.CrossFade("eat", 0.01f);
                        currentTrans.gameObject.SetActive(false);
                        AudioPlayer.Instance.PlaySound("eat");
                        
                        // The 1 s background fade sets the pace before input returns; currentTrans
                        // is cleared only then.
                        transform.Find("bg").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                        {
                            currentTrans = null;
                            // Only desks answered correctly had their ice activated, so once
                            // allEat equals allright every earned ice cream has been eaten.
                            if (allEat == allright)
                            {

                                StartCoroutine(PlayEndGameAnimation());
                          
                            }
                            else
                            {
                                gameBegin = true;
                            }
                        });


                       
                    });

                }
                else
                {
                    AudioPlayer.Instance.PlayUIButtonSound();

                    drgonTrans.Find("1/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                    drgonTrans.Find("2/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                    // A missed drop puts the item back under its old parent at its saved position.
                    currentTrans.SetParent(parentTrans);
                    currentTrans.GetComponent<RectTransform>().anchoredPosition = firstPos;
                    currentTrans = null;
                }

            }
        }
    }

    void GenerateGame()
    {
        // Puts the choices back at their start so they can slide up to y 170 at the end.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        var ran1 = Random.Range(0, limitNum);
        // Random.Range with ints excludes the upper bound: with limitNum 10 and ran1 3, ran2 is
        // drawn from 1 to 6, so the sum is at most 9.
        var ran2 = Random.Range(1, limitNum - ran1);

		rightAnswer = ran1 + ran2;
        // Redraws until the pair has not been asked before in this round.
        while (allQuestions.Contains(new Vector2(ran1, ran2)))
        {
            ran1 = Random.Range(0, limitNum);
            ran2 = Random.Range(1, limitNum - ran1);
			rightAnswer = ran1 + ran2;
        }

        allQuestions.Add(new Vector2(ran1, ran2));
        questionTrans.Find("1/num").GetComponent<Text>().text = ran1.ToString();
        questionTrans.Find("2/num").GetComponent<Text>().text = ran2.ToString();
        questionTrans.Find("3/main/num").GetComponent<Text>().text = rightAnswer.ToString();

        List<int> otherNum = new List<int>();
        // Seeding the list with the answer makes the three draws distinct from it and from each
        // other; they come from 0 to limitNum - 1, so that range must hold at least three values
        // besides the answer.
        otherNum.Add(rightAnswer);

        for (int i = 0; i < 3; i++)
        {
            var ranTep = Random.Range(0, limitNum);
            while (otherNum.Contains(ranTep))
            {
                ranTep = Random.Range(0, limitNum);
            }
            otherNum.Add(ranTep);
        }

        otherNum.Remove(rightAnswer);
        // One of slots 1 to 4 gets the answer. Each other slot takes a random remaining distractor
        // and removes it, so the three distractors are each used once.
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


        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(170, 0.5f).OnComplete(() =>
       {
           gameBegin = true;
       });
    }

    void CheckGameEnd()
    {
        // Hides the choices again before the next question or the feeding phase.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
        if (completeNum == 10)
        {


            // A perfect score of ten earns 3 coins; any other score keeps the initial 1.
            if(allright == 10)
            {
                coinNum = 3;    
           } 

            questionTrans.gameObject.SetActive(false);
            // Dragon 1 walks to x 331 and dragon 2 to x -84, each greeting in turn, before a 2 s
            // background fade leads into the feeding phase.
            drgonTrans.Find("1").GetComponent<RectTransform>().DOAnchorPosX(331, 1.5f).OnComplete(() =>
            {
                drgonTrans.Find("1/Animation").GetComponent<Armature>().animator.CrossFade("hi", 0.01f);
                drgonTrans.Find("2").GetComponent<RectTransform>().DOAnchorPosX(-84, 1f).OnComplete(() =>
                {
                    drgonTrans.Find("2/Animation").GetComponent<Armature>().animator.CrossFade("hi", 0.01f);
                    transform.Find("bg").GetComponent<Image>().DOFade(1, 2).OnComplete(() =>
                    {
                        drgonTrans.Find("1/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                        drgonTrans.Find("2/Animation").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
                        // Enables the colliders on all ten desk ice creams; only the ones
                        // activated by correct answers can actually be hit.
                        for (int j = 1; j < 11; j++)
                        {
                            transform.Find("desk/" + j.ToString() + "/main/ice").GetComponent<BoxCollider2D>().enabled = true;
                        }

                    // With no correct answers there is nothing to feed, so the reward starts at
                    // once.
                    if (allright == 0)
                    {

                        StartCoroutine(PlayEndGameAnimation());

                       

                    }
                    else
                    {
                         gameBegin = true;
                    }
                    });
                  });
             });
           
        }
        else
        {
            GenerateGame();
        }
    }

    /// <summary>
    /// Returns the dragon whose mouth is nearer the dragged item, but only within 2 world units.
    /// For example, distances 1.5 and 3 pick dragon "1", while equal distances or both at 2 or more
    /// give null.
    /// </summary>
    Transform CheckDrgonEat()
    {
        Transform drgon = null;
        var distance1 = Vector3.Distance(currentTrans.position, drgonTrans.Find("1/mouth").position);
        var distance2 = Vector3.Distance(currentTrans.position, drgonTrans.Find("2/mouth").position);

        if (distance1 < distance2 && distance1 < 2)
        {
            drgon = drgonTrans.Find("1");
        }
        else if (distance2 < distance1 && distance2 < 2)
        {
            drgon = drgonTrans.Find("2");
        }
        return drgon;
    }


    /// <summary>
    /// Adds coinNum to the stored gold, shows a coin for 2 s, then shrinks it and flies it to
    /// "gold/pos" over 2 s before the gold page and the level-up panel appear.
    /// </summary>
    IEnumerator PlayEndGameAnimation()
    {
        GameData.instance.AddGoldNum(coinNum);
        var go = UIManager.instance.ShowCoin(transform);
        AudioPlayer.Instance.PlaySound("coin");
        yield return new WaitForSeconds(2);
        go.transform.Find("coin").DOScale(0.01f, 2).SetEase(Ease.InOutExpo);
        go.transform.Find("coin").DOMove(GameObject.Find("gold/pos").transform.position, 2).SetEase(Ease.InOutExpo)
            .OnComplete(() =>
            {
                // The flown coin object is destroyed before the gold page is shown again.
                DestroyImmediate(go);

                //飞回去
                UIManager.instance.ShowGoldPage(transform);
                UIManager.instance.ShowLevelUpInCanvas(transform);
            });
    }


    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        // Plays the click sound and requests an interstitial ad before leaving for the "gamebegin"
        // scene.
        SceneManager.LoadScene("gamebegin");
    }


    void OnDestroy()
    {
        // Stops the eat sound in case the scene ends while it is still playing.
        AudioPlayer.Instance.StopSound("eat");

    }


}
