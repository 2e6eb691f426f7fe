/*
 * Runs a ten-round mixed-arithmetic quiz. GenerateGame builds a three-operation sum from either
 * first×second÷divisor or dividend÷divisor×multiplier, adds or subtracts an extra number, and
 * writes the terms and operator sprites into QuestionTrans. It then puts the answer and three
 * distinct wrong values on four choices in chooseUI and slides them in; gameBegin becomes true
 * only when that slide finishes. Update accepts one click per round, marks that round's balloon
 * right or wrong, and after the animation calls CheckGameEnd. CheckGameEnd either generates the
 * next question or, after round ten, awards coins and plays the ending. allQuestions stops a base
 * triple from repeating within one play.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using Bones2D;

public class mixgameC : MonoBehaviour {

    public Transform chooseUI;
    public Transform QuestionTrans;
    public Transform ballonTrans;
    public Transform drgonTrans;

    /// <summary>
    /// Upper bound for generated numbers, read from GameData on Start.
    /// </summary>
    private int limitNum;
    private int rightAnswer;
    /// <summary>
    /// Gates click handling. It is true only while a question is waiting for an answer.
    /// </summary>
    private bool gameBegin=false;
    /// <summary>
    /// Each entry packs one base triple as a Vector3, (first, second, divisor) or (dividend,
    /// divisor, multiplier), so the same core expression is not asked twice in a session.
    /// </summary>
    private List<Vector3> allQuestions = new List<Vector3>();
    /// <summary>
    /// Also names the balloon child for the round: after the third answer it is 3, so balloon "3"
    /// is marked.
    /// </summary>
    private int completeNum=0;//完成的关数
    private int allright=0;//答题正确的题目
    /// <summary>
    /// Set to 3 for a perfect game or 1 otherwise by CheckGameEnd, then paid out in
    /// PlayEndGameAnimation.
    /// </summary>
    private int coinNum;//获得的气球数


    // Use this for initialization
    void Start () {
        AudioPlayer.Instance.PlayBgMusic("bgm_game5");
        UIManager.instance.ShowGoldPage(transform);
        limitNum = GameData.instance.GetLimitNum();
        GenerateGame();
	}
	
	// Update is called once per frame
	void Update () {
        // Because gameBegin is cleared as soon as a choice is hit, later clicks are ignored until
        // the next question finishes sliding in.
        if (gameBegin && Input.GetMouseButtonDown(0))
        {
            // A zero-direction 2D raycast acts as a point test at the clicked world position.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Only colliders whose parent is named "ChooseUI" count as answers, so clicks
            // elsewhere leave the round open.
            if (hit.collider != null&&hit.transform.parent.name == "ChooseUI")
            {
                gameBegin = false;
                completeNum++;
                // The button's displayed text is compared with the answer as a string.
                // GenerateGame keeps the wrong values distinct from the answer, so exactly one
                // button can match.
                if (hit.collider.transform.Find("num").GetComponent<Text>().text == rightAnswer.ToString())
                {
                    allright++;
                    AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomSuccedVoice(), 1, 0);
                    Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    UIManager.instance.ShowParticle3D(null, new Vector3(position.x, position.y, 90), "Particle/Prefab/boomstar");
                    QuestionTrans.Find("5").gameObject.SetActive(true);
                    // The balloon image becomes fully transparent and its "right" child appears;
                    // the one-second scale tween decides when the shown answer is hidden and the
                    // game moves on.
                    ballonTrans.Find(completeNum.ToString()).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                    ballonTrans.Find(completeNum.ToString()+"/right").gameObject.SetActive(true);
                    drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("happy", 0.01f);
                    drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("happy", 0.01f);
                    QuestionTrans.Find("5").GetComponent<Text>().text = rightAnswer.ToString();
                    AudioPlayer.Instance.PlaySound("balloon");
                    ballonTrans.Find(completeNum.ToString() + "/right").DOScale(1f,1f).OnComplete(()=>{
                        QuestionTrans.Find("5").gameObject.SetActive(false);
                        CheckGameEnd();
                    });
                }
                else
                {
                    gameBegin = false;
                    // Slot "5" is the result position, which held "?" until now.
                    QuestionTrans.Find("5").GetComponent<Text>().text = rightAnswer.ToString();
                    AudioPlayer.Instance.PlaySound(GameData.instance.GetRandomWrongSound(), 1, 0);
                    drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("unhappy", 0.01f);
                    drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("unhappy", 0.01f);
                    // The round's "wrong" marker fades in over one second, and CheckGameEnd runs
                    // only after the fade.
                    ballonTrans.Find(completeNum.ToString() + "/wrong").GetComponent<Image>().DOFade(1f, 1.0f).SetEase(Ease.OutExpo).OnComplete(()=>{
                        CheckGameEnd();
                    });
                }
            }
        }
	}


    /// <summary>
    /// 出题目
    /// </summary>
    private void GenerateGame()
    {
        // Puts the choice panel back at its low start position so the slide up at the end of this
        // method can play.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-85f,-97f);
        // 0 builds a multiply-then-divide core, 1 a divide-then-multiply core; each equally
        // likely.
        int moshi = UnityEngine.Random.Range(0, 2);
        if (moshi == 0)
        {
            // first is drawn from [2, limitNum/2). secondList keeps each i from 2 upward while
            // first×i stays below limitNum. Example: limit 20 and first 6 gives 12 and 18, so the
            // list is [2,3]; 24 ends the loop.
            int first = UnityEngine.Random.Range(2, limitNum / 2);
            List<int> secondList = new List<int>();
            for (int i = 2; i < limitNum / 2; i++)
            {
                if (first * i < limitNum)
                {
                    secondList.Add(i);
                }
                else
                {
                    break;
                }
            }
            int index = UnityEngine.Random.Range(0, secondList.Count);
            int second = secondList[index];
            // Collects every divisor of the product in descending order, so the division is always
            // exact. Example: 6×3=18 gives 18,9,6,3,2,1; picking 6 yields 3.
            List<int> divisorList = new List<int>();
            for(int i=(first*second);i>0;i--){
                if((first*second)%i==0){
                    divisorList.Add(i);
                }
            }
            index = UnityEngine.Random.Range(0, divisorList.Count);
            int divisor = divisorList[index];
            rightAnswer = (first * second) / divisor;
            // On a repeated triple, the whole triple is drawn again in the same way, and the draw
            // is repeated until the triple is new.
            while (allQuestions.Contains(new Vector3(first, second, divisor)))
            {
                Debug.Log(first + "," + second + "," + divisor);
                first = UnityEngine.Random.Range(2, limitNum / 2);
                secondList.Clear();
                divisorList.Clear();
                for (int i = 2; i < limitNum / 2; i++)
                {
                    if (first * i < limitNum)
                    {
                        secondList.Add(i);
                    }
                    else
                    {
                        break;
                    }
                }
                index = UnityEngine.Random.Range(0, secondList.Count);
                second = secondList[index];
                for(int i=(first*second);i>0;i--){
                    if((first*second)%i==0){
                        divisorList.Add(i);
                    }
                }
                index = UnityEngine.Random.Range(0, divisorList.Count);
                divisor = divisorList[index];
                rightAnswer = (first * second) / divisor;
            }
            // Branch 1 adds num. Since num is below limitNum minus the core value, the sum stays
            // under limitNum: a core of 3 with limit 20 allows num 0..16. A second draw then
            // decides whether num is written first or last.
            int moshi2 = UnityEngine.Random.Range(0, 2);
            if (moshi2 == 1)
            {
                int num = UnityEngine.Random.Range(0, limitNum - ((first * second) / divisor));
                moshi2 = UnityEngine.Random.Range(0, 2);
                rightAnswer = (first * second) / divisor + num;
                if (moshi2 == 0)
                {
                    QuestionTrans.Find("1").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = first.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = second.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/plus");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                }
                else
                {
                    QuestionTrans.Find("1").GetComponent<Text>().text = first.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = second.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/plus");
                }
            }
            else
            {
                // Subtraction keeps the answer non-negative. With num first, num is drawn from
                // [core, limitNum). With num last, num is drawn from [0, core), so the answer is
                // at least 1.
                moshi2 = UnityEngine.Random.Range(0, 2);
                if (moshi2 == 0)
                {
                    int num = UnityEngine.Random.Range((first * second) / divisor, limitNum);
                    rightAnswer = num - ((first * second) / divisor);
                    QuestionTrans.Find("1").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = first.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = second.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/reduce");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                }
                else
                {
                    int num = UnityEngine.Random.Range(0, (first * second) / divisor);
                    rightAnswer = (first * second) / divisor - num;
                    QuestionTrans.Find("1").GetComponent<Text>().text = first.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = second.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/reduce");
                }
            }
            // The triple is recorded only after the question is written, so the next call avoids
            // it.
            allQuestions.Add(new Vector3(first, second, divisor));
        }
        else
        {
            // Divisors of dividend are collected in descending order, so dividend÷divisor is
            // exact.
            int dividend = UnityEngine.Random.Range(2, limitNum);
            List<int> divisorList = new List<int>();
            for (int i = dividend; i > 0; i--)
            {
                if (dividend % i == 0)
                {
                    divisorList.Add(i);
                }
            }
            int index = UnityEngine.Random.Range(0, divisorList.Count);
            int divisor = divisorList[index];
            List<int> multiplierList = new List<int>();
            // The bound is evaluated as (limitNum/dividend)×divisor in integer arithmetic, which
            // keeps quotient×multiplier at most limitNum. Example: limit 20, dividend 6, divisor 3
            // gives 3×3=9, so multiplier is 1..9 and the largest product is 2×9=18.
            for(int i=1;i<=limitNum/dividend*divisor;i++){
                multiplierList.Add(i);
            }
            index = UnityEngine.Random.Range(0, multiplierList.Count);
            int multiplier = multiplierList[index];
            rightAnswer = (dividend / divisor) * multiplier;
            // rightAnswer is not recomputed in this loop; every branch below assigns it.
            while (allQuestions.Contains(new Vector3(dividend, divisor, multiplier)))
            {
                Debug.Log(dividend + "," + divisor + "," + multiplier);
                dividend = UnityEngine.Random.Range(2, limitNum);
                divisorList.Clear();
                multiplierList.Clear();
                for (int i = dividend; i > 0; i--)
                {
                    if (dividend % i == 0)
                    {
                        divisorList.Add(i);
                    }
                }
                index = UnityEngine.Random.Range(0, divisorList.Count);
                divisor = divisorList[index];
                multiplierList=new List<int>();
                for(int i=1;i<=limitNum/dividend*divisor;i++){
                    multiplierList.Add(i);
                }
                index = UnityEngine.Random.Range(0, multiplierList.Count);
                multiplier = multiplierList[index];
            }
            // Same add or subtract layout as the first core, with dividend, divisor and multiplier
            // in the three term slots.
            int moshi2 = UnityEngine.Random.Range(0, 2);
            if (moshi2 == 1)
            {
                int num = UnityEngine.Random.Range(0, limitNum - ((dividend / divisor) * multiplier));
                moshi2 = UnityEngine.Random.Range(0, 2);
                rightAnswer = (dividend / divisor) * multiplier + num;
                if (moshi2 == 0)
                {
                    QuestionTrans.Find("1").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = dividend.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = multiplier.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/plus");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                }
                else
                {
                    QuestionTrans.Find("1").GetComponent<Text>().text = dividend.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = multiplier.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/plus");
                }
            }
            else
            {
                moshi2 = UnityEngine.Random.Range(0, 2);
                if (moshi2 == 0)
                {
                    int num = UnityEngine.Random.Range((dividend / divisor) * multiplier, limitNum);
                    rightAnswer = num - ((dividend / divisor) * multiplier);
                    QuestionTrans.Find("1").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = dividend.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = multiplier.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/reduce");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                }
                else
                {
                    int num = UnityEngine.Random.Range(0, (dividend / divisor) * multiplier);
                    rightAnswer = (dividend / divisor) * multiplier - num;
                    QuestionTrans.Find("1").GetComponent<Text>().text = dividend.ToString();
                    QuestionTrans.Find("2").GetComponent<Text>().text = divisor.ToString();
                    QuestionTrans.Find("3").GetComponent<Text>().text = multiplier.ToString();
                    QuestionTrans.Find("4").GetComponent<Text>().text = num.ToString();
                    QuestionTrans.Find("5").GetComponent<Text>().text = "?";
                    QuestionTrans.Find("operate1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/division");
                    QuestionTrans.Find("operate2").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/mul");
                    QuestionTrans.Find("operate3").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/mixgame/reduce");
                }
            }
            allQuestions.Add(new Vector3(dividend, divisor, multiplier));
        }
        // The answer is added first, so the three values drawn from [1, limitNum) differ from it
        // and from each other. It is removed afterwards, leaving only wrong values.
        List<int> wrongList = new List<int>();
        wrongList.Add(rightAnswer);
        for (int i = 0; i < 3; i++)
        {
            int num = UnityEngine.Random.Range(1, limitNum);
            while (wrongList.Contains(num))
            {
                num = UnityEngine.Random.Range(1, limitNum);
            }
            wrongList.Add(num);
        }
        wrongList.Remove(rightAnswer);
        // Picks which of choices 1..4 gets the answer. Each other choice takes a random remaining
        // wrong value, and that value is removed so none is shown twice.
        int index2 = UnityEngine.Random.Range(1, 5);
        for (int i = 1; i < 5; i++)
        {
            if (i == index2)
            {
                chooseUI.Find(i.ToString() + "/num").GetComponent<Text>().text = rightAnswer.ToString();
            }
            else
            {
                int index3 = UnityEngine.Random.Range(0, wrongList.Count);
                chooseUI.Find(i.ToString()+"/num").GetComponent<Text>().text = wrongList[index3].ToString();
                wrongList.Remove(wrongList[index3]);
            }
        }
        // The panel rises over one second; answers are accepted and the characters return to
        // "wait" only when it arrives.
        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(180f, 1).OnComplete(()=>{
            gameBegin = true;
            drgonTrans.Find("Rex").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
            drgonTrans.Find("Coco").GetComponent<Armature>().animator.CrossFade("wait", 0.01f);
        });
    }

    /// <summary>
    /// 检查是否游戏结束
    /// </summary>
    private void CheckGameEnd()
    {
        // Resets the choice panel at once so it is out of view whether the game continues or ends.
        chooseUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -90f);
        // The game ends after exactly ten answered rounds; a perfect score first plays the boat's
        // flight and then the coin ending.
        if (completeNum == 10)
        {
            QuestionTrans.gameObject.SetActive(false);
            if (allright == 10)
            {
                coinNum = 3;
                AudioPlayer.Instance.PlaySound("flying");
                transform.Find("boat").GetComponent<RectTransform>().DOAnchorPosY(600f, 2f).SetEase(Ease.InExpo).OnComplete(()=>{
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


    /// <summary>
    /// Adds the gold before any animation, shows a coin and waits two seconds. It then shrinks the
    /// coin and moves it to the "gold/pos" object over two seconds, and finally removes it and
    /// shows the refreshed gold page and the level-up screen.
    /// </summary>
    private IEnumerator PlayEndGameAnimation()
    {
        GameData.instance.AddGoldNum(coinNum);
        var go = UIManager.instance.ShowCoin(transform);
        AudioPlayer.Instance.PlaySound("coin");
        yield return new WaitForSeconds(2);
        go.transform.Find("coin").DOScale(0.01f, 2f).SetEase(Ease.InOutExpo);
        go.transform.Find("coin").DOMove(GameObject.Find("gold/pos").transform.position, 2f).SetEase(Ease.InOutExpo).OnComplete(()=>{
            DestroyImmediate(go);
            UIManager.instance.ShowGoldPage(transform);
            UIManager.instance.ShowLevelUpInCanvas(transform);
        });
    }

    /// <summary>
    /// Stops the named balloon and boat sounds when this object is destroyed, for example on
    /// leaving the scene.
    /// </summary>
    void OnDestroy()
    {
        AudioPlayer.Instance.StopSound("balloon");
        AudioPlayer.Instance.StopSound("flying");
    }

    /// <summary>
    /// 退出按钮
    /// </summary>
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Quitting uses the "detailpage" ad placement and returns to the "choosegame" scene.
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        SceneManager.LoadScene("choosegame");
    }

}
