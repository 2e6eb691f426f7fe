/*
 * Builds a scrollable panel of promotional cards, one per member of the private game enum, and
 * drives a header button whose icon flips to the next game's logo every three seconds. Enum member
 * names are the shared key: they name each card's sprites under the More resource folders and
 * index the URL table and both description tables. Start lays out the content area, fills it with
 * cells and wires the header, quit and per-card buttons, after which Update runs the icon
 * rotation. When isConfirm is set, a card click goes through a parental gate, parking the chosen
 * URL in moreUrl until OnParentAgree opens it.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_morebtn : MonoBehaviour {
    /// <summary>
    /// Declaration order fixes each card's position in the list and its 1-based number compared
    /// with currentGameNum; each name must also be a key in the URL table and both description
    /// tables, or Start or the click handler throws KeyNotFoundException.
    /// </summary>
    private enum Allgame
    {
        kidsword,
        animalsounds,
        electric,
        designTrains,
        spaceExploration,
        railTransit,
        bodysystem,
        girlBody,
        boyBody,
        worldMap,
        cardGame,
        kidsABC,
        dinosaurGame,
        designTrainsLite,
        spaceGameLite,
        kidsABCLite,
        different,
        pairgame,
        pairgamelite,
        logicalgame,
        logical,
        shapegame,
        math,
        mathfull,
        numbers
    }

    /// <summary>
    /// Index into Allgame of the logo shown on the header button; it starts at 1, so the first flip
    /// after three seconds shows member 2 (electric).
    /// </summary>
    int currentBgNum = 1;
    string btnbgPath = "More/logo/";

    /// <summary>
    /// Seconds accumulated since the last icon flip.
    /// </summary>
    float timer;
    /// <summary>
    /// 1-based position in Allgame of the game hosting this panel; the default 8 matches girlBody
    /// (index 7), whose card only closes the panel instead of opening a URL.
    /// </summary>
    public int currentGameNum = 8;
    string bgPath = "More/bg/";
    string PrefabPath = "More/Prefab/cell";
    /// <summary>
    /// Gate created for each confirmed click; OnParentAgree and OnParentNotAgree destroy it again.
    /// </summary>
    protected ParentalGate parentalGate;

    /// <summary>
    /// Card count used only for sizing the scroll content; it equals the 25 Allgame members and has
    /// to be kept in step with the enum by hand.
    /// </summary>
    int totalNum = 25;
    /// <summary>
    /// URL of the last card clicked while isConfirm is set, held until the parent agrees.
    /// </summary>
    string moreUrl;

    /// <summary>
    /// Content_h or Content_v, whichever Start picked for the screen orientation.
    /// </summary>
    Transform currentContent;

    /// <summary>
    /// When true, clicks on other games' cards show the parental gate first instead of opening the
    /// URL at once.
    /// </summary>
    public bool isConfirm;

    //这个是URL
    Dictionary<string, string> AllmoreURL = new Dictionary<string, string>()
     { {"kidsword","https://itunes.apple.com/cn/app/idKIDSWORD_APP_ID?mt=8"},
                    {"animalsounds","https://itunes.apple.com/cn/app/idANIMALSOUNDS_APP_ID?mt=8"},
                    {"electric","https://itunes.apple.com/cn/app/idELECTRIC_APP_ID?mt=8"},
                    {"designTrains","https://itunes.apple.com/cn/app/idDESIGNTRAINS_APP_ID?mt=8"},
      {"spaceExploration","https://itunes.apple.com/cn/app/idSPACEEXPLORATION_APP_ID?mt=8"},
                    {"railTransit","https://itunes.apple.com/cn/app/idRAILTRANSIT_APP_ID?mt=8"} ,
                    {"bodysystem","https://itunes.apple.com/cn/app/idBODYSYSTEM_APP_ID?mt=8"},
                    {"girlBody","https://itunes.apple.com/cn/app/idGIRLBODY_APP_ID?mt=8"},
                    {"boyBody","https://itunes.apple.com/cn/app/idBOYBODY_APP_ID?mt=8"},
                    {"worldMap","https://itunes.apple.com/cn/app/idWORLDMAP_APP_ID?mt=8"},
                    {"cardGame","https://itunes.apple.com/cn/app/idCARDGAME_APP_ID?mt=8"},
                    {"kidsABC","https://itunes.apple.com/cn/app/idKIDSABC_APP_ID"},
                    {"dinosaurGame","https://itunes.apple.com/cn/app/idDINOSAURGAME_APP_ID" },
                    {"designTrainsLite","https://itunes.apple.com/cn/app/idDESIGNTRAINSLITE_APP_ID?mt=8"},
                    {"spaceGameLite","https://itunes.apple.com/cn/app/idSPACEGAMELITE_APP_ID?mt=8"},
                    {"kidsABCLite","https://itunes.apple.com/cn/app/idKIDSABCLITE_APP_ID?mt=8" },
                    {"different","https://itunes.apple.com/cn/app/idDIFFERENT_APP_ID?mt=8" },
                    {"pairgame","https://itunes.apple.com/cn/app/idPAIRGAME_APP_ID?mt=8" },
                    {"pairgamelite","https://itunes.apple.com/cn/app/idPAIRGAMELITE_APP_ID?mt=8" },
                    {"logicalgame","https://itunes.apple.com/cn/app/idLOGICALGAME_APP_ID?mt=8" },
                    {"logical","https://itunes.apple.com/cn/app/idLOGICAL_APP_ID?mt=8" },
                    {"shapegame","https://itunes.apple.com/cn/app/idSHAPEGAME_APP_ID?mt=8" },
                    {"math","https://itunes.apple.com/cn/app/idMATH_APP_ID?mt=8" },
                    {"mathfull","https://itunes.apple.com/cn/app/idMATHFULL_APP_ID?mt=8" },
                    { "numbers", "https://itunes.apple.com/cn/app/idNUMBERS_APP_ID?mt=8" }
     };
    //这个是中文
    Dictionary<string, string> moreChineseInfo = new Dictionary<string, string>()
     { {"kidsword","通过趣味互动游戏快速掌握200个英语单词"},
                    {"animalsounds","幼儿认识动物的早教启蒙游戏"},
                    {"electric","儿童学习电力的使用和产生"},
                    {"designTrains","儿童中英双语配音学12种火车"},
      {"spaceExploration","16个太空游戏学习天文知识"},
                    {"railTransit","学习火车的用途和原理"} ,
                    {"bodysystem","学习人体系统的运行和作用"},
                    {"girlBody","小女孩学习和保护身体"},
                    {"boyBody","小男孩学习和保护身体"},
                    {"worldMap","认识23个国家的地图、国旗和风土人情"},
                    {"cardGame","儿童双语识字卡"},
                    {"kidsABC","2-6岁儿童学超过130个单词"},
                    {"dinosaurGame","认识30种恐龙" },
                    {"designTrainsLite","免费学8种火车"},
                    {"spaceGameLite","免费玩12个太空游戏"},
                    {"kidsABCLite","2-6岁儿童学超过100个单词" },
                    {"different","天才宝宝找茬找不同游戏" },
                    {"pairgame","中英双语认识110种动物" },
                    {"pairgamelite","幼儿中英双语认识动物" },
                    {"logicalgame","逻辑思维能力锻炼游戏" },
                    {"logical","11个逻辑游戏合集" },
                    {"shapegame","19个免费3D学习启蒙游戏 " },
                    {"math","3-6岁儿童学二十以内加减" },
                    {"mathfull","从0-200加减乘除趣味练习" },
                    {"numbers","儿童数学启蒙从0数到100"},
                    {"download","下载"}
     };
    //这个是英文
    Dictionary<string, string> moreEnglishInfo = new Dictionary<string, string>()
     { {"kidsword","kids search words & learn spelling"},
                    {"animalsounds","animal puzzles & animal sounds"},
                    {"electric","learn electricity.STEM for kids"},
                    {"designTrains","kids learn & play 12 trains"},
      {"spaceExploration","16 space games for kids"},
                    {"railTransit","rail transit fun games"} ,
                    {"bodysystem","learn how human body systems work"},
                    {"girlBody","learn human body for little girls"},
                    {"boyBody","learn human body for little boys"},
                    {"worldMap","23 coutries,world maps,flags"},
                    {"cardGame","250 flash cards "},
                    {"kidsABC","kids learn ABC,123 shapes & more"},
                    {"dinosaurGame","learn 30 dinosaurs" },
                    {"designTrainsLite","learn 8 trains"},
                    {"spaceGameLite","12 free space games"},
                    {"kidsABCLite","100 free words & pictures" },
                    {"learningGame","1000 learning games for kids" },
                    {"different","find the differences game for kids" },
                    {"pairgame","animals matching games " },
                    {"pairgamelite","free matching game to learn animals" },
                    {"logicalgame","logic skills & math sense" },
                    {"logical","11 logic games" },
                    {"shapegame","19 free games to learn 3D shapes " },
                    {"math","3-6 kids to learn math" },
                    {"mathfull","0-200 +-x÷ math games" },
                    {"numbers","Kids learn to count from 0 to 100"},
                    {"download","download"}
     };
    /// <summary>
    /// Runs the whole setup once: orientation and content size, font, one cell per enum member,
    /// then button listeners; the child paths it looks up (more/Rect, btn_more, more/btn_quit) must
    /// exist or Find returns null and the next call throws.
    /// </summary>
    void Start()
    {
        if (Screen.width > Screen.height) {
            currentContent = transform.Find("more/Rect/Content_h");
            // Cards sit two per column in landscape or two per row in portrait, so the span is the
            // count halved and rounded up: 25 gives 13.
            int width = totalNum % 2 == 1 ? totalNum / 2 + 1 : totalNum / 2;
            // With 13 columns the content is 480*13+200 = 6440 wide by 819 high, and its anchored
            // x is half of that, 3220.
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(480 * (width) + 200, 819);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2((480 * (width) + 200) / 2, 0f);
            transform.Find("more/Rect").GetComponent<ScrollRect>().horizontal = true;
        } else {
            currentContent = transform.Find("more/Rect/Content_v");
            int width = totalNum % 2 == 1 ? totalNum / 2 + 1 : totalNum / 2;
            // Portrait mirrors this along y: 13 rows give a height of 400*13+200 = 5400 and an
            // anchored y of -2700.
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(984, 400 * (width) + 200);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, -(400 * (width) + 200) / 2);
            transform.Find("more/Rect").GetComponent<ScrollRect>().vertical = true;
        }

        // The ScrollRect moves only the container chosen above; the other one is never assigned.
        transform.Find("more/Rect").GetComponent<ScrollRect>().content = currentContent.GetComponent<RectTransform>();
        Font font;
        // Both Chinese language names share the simplified font and the Chinese descriptions;
        // every other language gets the English font and text.
        if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional") {
            font = Resources.Load("Font/ChineseSimplified") as Font;
        } else {
            font = Resources.Load("Font/English") as Font;
        }

        // GetValues yields members in declaration order, so cards follow the enum; the foreach
        // variable is fresh on each pass, so every click lambda keeps its own game.
        foreach (Allgame tempkey in System.Enum.GetValues(typeof(Allgame))) {


            // The prefab clone is parented under the content and then reset to unit scale, because
            // SetParent keeps world scale by default.
            GameObject item = Resources.Load(PrefabPath) as GameObject;
            item = Instantiate(item);
            item.transform.SetParent(currentContent);
            item.GetComponent<RectTransform>().localScale = Vector3.one;
            // Sprites come from More/bg/<name> and More/logo/<name>; a missing resource loads as
            // null and leaves the Image without a sprite rather than throwing.
            item.transform.Find("bg_game").GetComponent<Image>().sprite = Resources.Load<Sprite>(bgPath + tempkey.ToString());
            item.transform.Find("bg_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(btnbgPath + tempkey.ToString());
            item.transform.Find("bg_download/txt_download").GetComponent<Text>().font = font;
            item.transform.Find("txt_info").GetComponent<Text>().font = font;
            item.name = tempkey.ToString();
            if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional") {
                item.transform.Find("txt_info").GetComponent<Text>().text = moreChineseInfo[tempkey.ToString()];
                item.transform.Find("bg_download/txt_download").GetComponent<Text>().text = moreChineseInfo["download"];//下载
            } else {
                item.transform.Find("txt_info").GetComponent<Text>().text = moreEnglishInfo[tempkey.ToString()];
                item.transform.Find("bg_download/txt_download").GetComponent<Text>().text = moreEnglishInfo["download"];
            }
            item.transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() => {
                // Enum values are 0-based while currentGameNum is 1-based, hence the +1; the host
                // game's own card just closes the panel.
                if ((int)tempkey + 1 == currentGameNum) {
                    backMore();
                } else {
                    if (isConfirm) {
                        // The gate is parented under the object named Canvas; the URL is only
                        // stored here and is opened later by OnParentAgree.
                        parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
                        parentalGate.onParentAgree += OnParentAgree;
                        parentalGate.onParentNotAgree += OnParentNotAgree;
                        moreUrl = AllmoreURL[tempkey.ToString()];

                    } else {
                        OpenWebPage.instance.OpenPage(AllmoreURL[tempkey.ToString()]);
                    }


                }

            });
        }

        //更多
        transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() => {
            AudioPlayer.Instance.PlayUIButtonSound();
            // Shows the panel; backMore hides it again.
            transform.Find("more").gameObject.SetActive(true);
           
        });


        //退出更多
        transform.Find("more/btn_quit").GetComponent<Button>().onClick.AddListener(() => {
            AudioPlayer.Instance.PlayUIButtonSound();
            backMore();
        });
    }

    /// <summary>
    /// Every three seconds advances currentBgNum through all Allgame members, wrapping from numbers
    /// (24) back to 0, and swaps the header logo.
    /// </summary>
    private void Update()
    {
        if (timer < 3)
        {
            timer += Time.deltaTime;
        }
        else
        {
            // Resetting to 0 drops any overshoot past three seconds, so each interval runs
            // slightly longer than three.
            timer = 0;
            if (currentBgNum == (int)Allgame.numbers)
            {
                currentBgNum = 0;
            }
            else
            {
                currentBgNum++;
            }


            transform.Find("btn_more").GetComponent<Image>().sprite = Resources.Load<Sprite>(btnbgPath + ((Allgame)currentBgNum).ToString());

            // Snapping to 90 degrees about Y turns the button edge-on, and the half-second DOTween
            // rotation back to identity makes the new logo flip into view.
            transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
            transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.identity, 0.5f);
        }

    }

    /// <summary>
    /// Only hides the panel; the built cards and their listeners stay for the next opening.
    /// </summary>
    void backMore()
    {
        transform.Find("more").gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the stored URL, then detaches both handlers and destroys the gate, so the next
    /// confirmed click builds a fresh one.
    /// </summary>
    void OnParentAgree()
    {
        OpenWebPage.instance.OpenPage(moreUrl);
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        GameObject.Destroy(parentalGate.gameObject);
    }

    /// <summary>
    /// Refusal only tears the gate down; moreUrl keeps its value until the next confirmed click
    /// overwrites it.
    /// </summary>
    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        GameObject.Destroy(parentalGate.gameObject);
    }
}
