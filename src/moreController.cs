/*
 * Builds a scrollable list of promotional cards from a JSON array whose entries supply mainID,
 * ChineseInfo, EnglishInfo and DownLoadPath. Start reads that JSON from the saved file under
 * persistentDataPath when an update has finished or the file exists, otherwise from the bundled
 * MoreImage/more_googleplay resource, and isloaded records which source was used so card images
 * come from the same place. Every card's icon is collected into allSprite, which Update cycles
 * through on the header button with a flip every three seconds. Clicking a card opens the details
 * URL built from its DownLoadPath.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class moreController : MonoBehaviour {

    string jsonStr;
    Transform currentContent;
    string PrefabPath = "MoreImage/Prefab/cell";
    string AppStoreURL= "https://itunes.apple.com/cn/app/id";
    /// <summary>
    /// Prefix that each card's DownLoadPath is appended to when the card is clicked.
    /// </summary>
    string GooglePlayURL= "https://play.google.com/store/apps/details?id=";
    string bgPath = "MoreImage/bg/";
    string logoPath = "MoreImage/logo/";
    /// <summary>
    /// Static, so shared by every instance; Start replaces it with /more_googleplay.txt before any
    /// read, making that the file name in use.
    /// </summary>
    static string localTxTpath = "/more.txt";


    string saveiconBgPath = "/MoreImage/iconbg/";
    /// <summary>
    /// Icons of all cards in list order, one entry per card; Update indexes it with currentBgNum.
    /// </summary>
    List<Sprite> allSprite=new List<Sprite>();





    /// <summary>
    /// True when the JSON came from persistentDataPath, so images are read from disk there too;
    /// false means bundled resources.
    /// </summary>
    bool isloaded;

    float timer;

    /// <summary>
    /// Index into allSprite shown on the header; the first flip moves it from 0 to 1.
    /// </summary>
    int currentBgNum=0;
    public bool isConfirm;

    string moreUrl;

    protected ParentalGate parentalGate;

    void Start () {
		
        localTxTpath = "/more_googleplay.txt";

        // The header starts on the bundled space logo until the first flip replaces it from
        // allSprite.
        transform.Find("btn_more").GetComponent<Image>().sprite = Resources.Load<Sprite>(logoPath + "space");
        transform.Find("bg").gameObject.SetActive(true);
        //先从本地取Json文件更新
        if (moreInfo.instance.isFinishUpdate)
        {
            // In this branch the file is opened without an existence check, so it has to be
            // present or OpenText throws.
            FileInfo t = new FileInfo(Application.persistentDataPath + localTxTpath);
            StreamReader sr = t.OpenText();
            jsonStr = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            isloaded = true;
        }else if (File.Exists(Application.persistentDataPath + localTxTpath)) {
            FileInfo t = new FileInfo(Application.persistentDataPath + localTxTpath);
            StreamReader sr = t.OpenText();
            jsonStr = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            isloaded = true;
            Debug.Log(jsonStr);

        } else {
            TextAsset textAsset = Resources.Load<TextAsset>("MoreImage/more_googleplay");
            jsonStr = textAsset.text;
            Debug.Log(jsonStr);
        }




        // The root must be a JSON array; its Count drives both the layout and the card loop.
        JsonData jd_array = JsonMapper.ToObject(jsonStr);
        int width = jd_array.Count;
        if (Screen.width > Screen.height) {
            currentContent = transform.Find("more/Rect/Content_h");
            // Cards go two per column or row, so seven entries give 4: landscape content 480*4+200
            // = 2120 wide with anchored x 1060, portrait 400*4+200 = 1800 tall with anchored y
            // -900.
            int width1 = width % 2 == 1 ? width / 2 + 1 : width / 2;
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(480 * (width1) + 200, 819);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2((480 * (width1) + 200) / 2, 0f);
            transform.Find("more/Rect").GetComponent<ScrollRect>().horizontal = true;

            transform.Find("btn_more").localScale = Vector3.one;
            transform.Find("more/btn_quit").localScale = Vector3.one;
            transform.Find("bg").localScale = Vector3.one;
       


        } else {
        
            currentContent = transform.Find("more/Rect/Content_v");
            int width1 = width % 2 == 1 ? width / 2 + 1 : width / 2;
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(984, 400 * (width1) + 200);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, -(400 * (width1) + 200) / 2);
            transform.Find("more/Rect").GetComponent<ScrollRect>().vertical = true;

            // Portrait enlarges the header button, quit button and background to 1.4; landscape
            // resets them to 1.
            transform.Find("btn_more").localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.Find("more/btn_quit").localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.Find("bg").localScale = new Vector3(1.4f, 1.4f, 1.4f);

        }

        transform.Find("more/Rect").GetComponent<ScrollRect>().content = currentContent.GetComponent<RectTransform>();
        Font font;
        // Both Chinese language names use the simplified font and the ChineseInfo text.
        if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
        {
            font = Resources.Load("Font/ChineseSimplified") as Font;
        }
        else
        {
            font = Resources.Load("Font/English") as Font;
        }
        for (int i = 0; i < jd_array.Count; i++) {
            GameObject item = Resources.Load(PrefabPath) as GameObject;
            item = Instantiate(item);
            item.transform.SetParent(currentContent);
            item.GetComponent<RectTransform>().localScale = Vector3.one;
            // Bundled JSON pairs with bundled MoreImage sprites; downloaded JSON pairs with PNGs
            // saved under persistentDataPath, which must exist for every mainID or the file open
            // throws.
            if (isloaded == false)
            {

            
            item.transform.Find("bg_game").GetComponent<Image>().sprite = Resources.Load<Sprite>(bgPath + jd_array[i]["mainID"].ToString());
            item.transform.Find("bg_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(logoPath + jd_array[i]["mainID"].ToString());
            }
            else
            {
                item.transform.Find("bg_game").GetComponent<Image>().sprite = LoadBgFromLocal(jd_array[i]["mainID"].ToString());
                item.transform.Find("bg_icon").GetComponent<Image>().sprite = LoadLogoFromLocal(jd_array[i]["mainID"].ToString());
            }

            // Added even when the sprite is null, so allSprite keeps exactly one entry per card in
            // card order.
            allSprite.Add(item.transform.Find("bg_icon").GetComponent<Image>().sprite);

            item.transform.Find("bg_download/txt_download").GetComponent<Text>().font = font;
            item.transform.Find("txt_info").GetComponent<Text>().font = font;
            item.name = jd_array[i]["mainID"].ToString();
            if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional") {
                item.transform.Find("txt_info").GetComponent<Text>().text = jd_array[i]["ChineseInfo"].ToString();
                item.transform.Find("bg_download/txt_download").GetComponent<Text>().text = "下载";
            } else {
                item.transform.Find("txt_info").GetComponent<Text>().text = jd_array[i]["EnglishInfo"].ToString();
                item.transform.Find("bg_download/txt_download").GetComponent<Text>().text = "Download";
            }
            // Copied into a local because the for loop's i is one shared variable; reading
            // jd_array[i] inside the lambda would use i's value after the loop ends.
            string tempId = jd_array[i]["DownLoadPath"].ToString();
            item.transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() => {
                Application.OpenURL(GooglePlayURL + tempId);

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
    /// currentBgNum wraps from the last allSprite index to 0 every three seconds, so three icons
    /// show 1, 2, 0, 1 and so on.
    /// </summary>
    private void Update()
    {
        if (timer < 3)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;

            if (currentBgNum == allSprite.Count-1) {
                currentBgNum = 0;
            }
            else {
                currentBgNum++;
            }
           transform.Find("btn_more").GetComponent<Image>().sprite = allSprite[currentBgNum];

            // Turning the button edge-on at 90 degrees and tweening back to identity over 0.5
            // seconds makes the new icon flip into view.
            transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
            transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.identity, 0.5f);
        }

    }
   /// <summary>
   /// Only hides the panel; cards and listeners remain.
   /// </summary>
   void backMore()
    {
        transform.Find("more").gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据图片路径返回Sprite
    /// </summary>
    Sprite LoadBgFromLocal(string texName)
    {
        // The path is persistentDataPath/MoreImage/bg/<mainID>.png; FileMode.Open throws if that
        // file is missing.
        string imagePath = Application.persistentDataPath +"/"+bgPath  + texName + ".png";

        FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区          
        byte[] bytes = new byte[fileStream.Length];
        //读取文件  
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流  
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        // 434x240 is only a starting size: LoadImage resizes the texture to the PNG's own
        // dimensions, and the sprite rect reads width and height afterwards so it covers the whole
        // image.
        int width = 434;
        int height = 240;
        //创建Texture 
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        //将图片数据加载给Texture2D
        texture.LoadImage(bytes);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Same steps as LoadBgFromLocal, but reads from the MoreImage/logo folder and starts from a
    /// 108x108 texture.
    /// </summary>
    Sprite LoadLogoFromLocal(string texName)
    {
        string imagePath = Application.persistentDataPath + "/" +logoPath + texName + ".png";
        FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区          
        byte[] bytes = new byte[fileStream.Length];
        //读取文件  
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流  
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        int width = 108;
        int height = 108;
        //创建Texture 
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        //将图片数据加载给Texture2D
        texture.LoadImage(bytes);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

    }

    /// <summary>
    /// Turns a PNG at a full path into a centre-pivoted sprite, using the same
    /// read-everything-then-LoadImage steps as the two loaders above.
    /// </summary>
    Sprite loadImage(string imagePath)
    {
        FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区          
        byte[] bytes = new byte[fileStream.Length];
        //读取文件  
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流  
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        int width = 108;
        int height = 108;
        //创建Texture 
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        //将图片数据加载给Texture2D
        texture.LoadImage(bytes);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

       

    }

    /// <summary>
    /// Opens moreUrl, then unsubscribes both handlers and destroys the gate object, so each gate
    /// handles one answer.
    /// </summary>
    void OnParentAgree()
    {
          OpenWebPage.instance.OpenPage(moreUrl);
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        GameObject.Destroy(parentalGate.gameObject);
    }

    /// <summary>
    /// Refusal tears the gate down the same way without opening anything.
    /// </summary>
    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        GameObject.Destroy(parentalGate.gameObject);
    }
}
