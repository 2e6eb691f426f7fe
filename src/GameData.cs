/*
 * Single in-memory holder for state shared across scenes, such as the chosen level, scene names
 * and the home page scroll position, created on first access through instance. Values that must
 * outlive a restart go through PlayerPrefs: the gold total, the "Evalute" flag and the time the
 * rating page was last shown. ShowEvaluteIfDue combines those stored values with the GameTime
 * counter, which SetGameTime also advances, to decide when UIManager shows the rating page. The
 * remaining helpers pick random feedback sound names, spell out numbers and cycle the LimitNum
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GameData
{
    //游戏实例
    private static GameData inst = null;

    //游戏通用数据
    public string preScene;
    public string flipCardSortName;
    public int level;
    public int homePageIndex;
    public string gameType;
    public float levelUpAnimationTime;
    public List<string> levelDatas;
    public const float SCROLL_DELAY_TIME = 0f;
    public Vector2 levelSelectPos;//关卡界面的选关位置
    public int startGameIdx;//首个游戏的类型
    public string currentLevel;
    public iapType currentIapType;
    /// <summary>
    /// Member names spell the same strings as IapManager's IAPID_FULLVERSION, IAPID_DIVISION and
    /// IAPID_MIX key constants.
    /// </summary>
    public enum iapType
    {
        IAPID_FULLVERSION,
        IAPID_DIVISION,
        IAPID_MIX,
    }
    //游戏数据开始

    private Dictionary<string, float> gamePos;//游戏对应的相对位置
    /// <summary>
    /// Horizontal scroll value returned by GetContentPos; starts at 1983, the same value as the
    /// "count" entry.
    /// </summary>
    private float currentGame;//游戏的位置，用于gotogame

    /// <summary>
    /// Counts toward the rating prompt; ShowEvaluteIfDue resets it to 0 each time the page is
    /// shown.
    /// </summary>
    private int GameTime;//控制游戏多少个之后弹评论

    private bool isfirstGame;//判断广告

    private int AdTime;

    private int LimitNum;
    //比单例类，只会实例化单次   
    public static GameData instance
    {
        get
        {
            if (inst == null)
            {
                inst = new GameData();
            }
            return inst;
        }
    }

    /// <summary>
    /// Private so the instance getter is the only way to create the object.
    /// </summary>
    private GameData()
    {
        preScene = string.Empty;
        flipCardSortName = string.Empty;
        level = -1;
        homePageIndex = -1;
        gameType = String.Empty;
        levelUpAnimationTime = 8f;
        levelDatas = new List<string>()
        {
            "farm",
            "garden",
            "pet",
            "forest",
            "sea",
            "desert",
            "pond",
            "bird",
            "polar",
            "rainforest",
            "steppe",
        };
        gamePos = new Dictionary<string, float>();
        gamePos.Add("count", 1983f);
        gamePos.Add("time", 1977f);
        gamePos.Add("compare", 1050f);
        gamePos.Add("dollmachine", 1050f);
        gamePos.Add("balloon", 160f);
        gamePos.Add("fish", 160f);
        gamePos.Add("pattern", -300f);
        gamePos.Add("juice", -300f);
        gamePos.Add("whiteboard", -300f);
        currentGame = 1983f;
        levelSelectPos = Vector2.zero;
        isfirstGame = true;
        // Starts at 20, the first value in SetLimitNum's cycle.
        LimitNum = 20;
        currentLevel = string.Empty;
    }
    /// <summary>
    /// 添加金币
    /// </summary>
    /// <param name="num"></param>
    public void AddGoldNum(int num)
    {
        // A missing key reads as 0, so the first call stores num itself; a negative num subtracts.
        int i = PlayerPrefs.GetInt("goldnum");
        i+=num;
        PlayerPrefs.SetInt("goldnum", i);
    }
    /// <summary>
    /// 获取当前金币数
    /// </summary>
    /// <returns></returns>
    public int GetGoldNum()
    {
        return PlayerPrefs.GetInt("goldnum");
    }

    /// <summary>
    /// 随机选择成功音效
    /// </summary>
    /// <returns></returns>
    public string GetRandomSuccedVoice()
    {
        string[] sounds = new[]
        {
            "right1",
            "right2"
        };
        // The upper bound of the int overload is exclusive, so with two names the index is 0 or 1.
        int randomNum = UnityEngine.Random.Range(0, sounds.Length);
        return sounds[randomNum];
    }

    /// <summary>
    /// 随机返回答错当前选项的音效
    /// </summary>
    /// <returns></returns>
    public string GetRandomWrongSound()
    {
        string[] sounds = new[]
        {
            "wrong1",
            "wrong2"
        };
        int randomNum = UnityEngine.Random.Range(0, sounds.Length);
        return sounds[randomNum];
    }

    /// <summary>
    /// 设置游戏对应相对位置
    /// </summary>
    /// <param name="tempP"></param>
    public void SetRectPos(float tempP)
    {
        currentGame = tempP;
    }

    /// <summary>
    /// 获取回主页对应位置
    /// </summary>
    /// <returns></returns>
    public Vector2 GetContentPos()
    {
        // Only the x value varies; y is always 0.
        return new Vector2(currentGame, 0);
    }

    /// <summary>
    /// Evalute流程
    /// </summary>
    public void ShowEvaluteIfDue()
    {
        // The page is due only while "Evalute" is still 0 (it becomes 1 after a successful rating)
        // and at least a day has passed since it was last shown.
        if (PlayerPrefs.GetInt("Evalute") == 0 && CalculateTime(PlayerPrefs.GetString("EvaluteTime")))
        {
            // With GameTime at 0 and no SetGameTime calls, the first three due calls count it up
            // to 3 and the fourth shows the page and resets it.
            if (GameTime > 2)
            {
                GameTime = 0;
                UIManager.instance.ShowEvalutePage(GameObject.Find("Canvas").transform);
                // Saved in a form DateTime.TryParse reads back in CalculateTime, which restarts
                // the one-day wait.
                PlayerPrefs.SetString("EvaluteTime", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
            {
                GameTime += 1;
            }
        }
    }

    public void SetGameTime()
    {
        GameTime += 1;
    }

    bool CalculateTime(string time)
    {
        System.DateTime parsedTime;
        // No stored time or one that cannot be parsed counts as due, so a fresh install can show
        // the page.
        if (time == string.Empty || !System.DateTime.TryParse(time, out parsedTime))
        {
            return true;
        }
        System.TimeSpan sp = System.DateTime.Now.Subtract(parsedTime);//相减
        // Days is whole days only: 23 hours gives 0 and returns false, 25 hours gives 1 and
        // returns true.
        if (sp.Days < 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 验证游戏是否是第一次打开
    /// </summary>
    /// <returns></returns>
    public bool GetisFirstGame()
    {
        // True only on the first call in each run; the flag is in memory, so it resets on restart.
        if (isfirstGame)
        {
            isfirstGame = false;
            return true;
        }
        return false;
    }
    //判断是否显示广告
    public void GetAdisShow()
    {
        // Alternates AdTime between 0 and 1 on each call and returns nothing.
        if (AdTime < 1)
        {
            AdTime++;
        }
        else
        {
            AdTime = 0;
        }
    }
    //数字转化成英文文字
    public string TurnNumToStr(int temp)
    {
        // Only 1 to 20, 30 and 45 have words; any other value, such as 21 or 0, gives an empty
        // string.
        switch (temp)
        {
            case 1:
                return "one";
            case 2:
                return "two";
            case 3:
                return "three";
            case 4:
                return "four";
            case 5:
                return "five";
            case 6:
                return "six";
            case 7:
                return "seven";
            case 8:
                return "eight";
            case 9:
                return "nine";
            case 10:
                return "ten";
            case 11:
                return "eleven";
            case 12:
                return "twelve";
            case 13:
                return "thirteen";
            case 14:
                return "fourteen";
            case 15:
                return "fifteen";
            case 16:
                return "sixteen";
            case 17:
                return "seventeen";
            case 18:
                return "eighteen";
            case 19:
                return "nineteen";
            case 20:
                return "twenty";
            case 30:
                return "thirty";
            case 45:
                return "fortyfive";
            default:
                return string.Empty;
        }
    }

    public int SetLimitNum()
    {
        // Cycles 20, 50, 100, 200 and back to 20, returning the new value; for example 200 becomes
        // 20.
        if (LimitNum == 20)
        {
            LimitNum = 50;
        }
        else if (LimitNum == 50)
        {
            LimitNum = 100;
        }
        else if (LimitNum == 100)
        {
            LimitNum = 200;
        }
        else if (LimitNum == 200)
        {
            LimitNum = 20;
        }
        return LimitNum;
    }

    public int GetLimitNum()
    {
        return LimitNum;
    }
}
