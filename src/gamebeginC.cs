/*
 * Drives the start screen of the arithmetic game. On Start it plays the menu music, localizes the
 * rate-us label and the logo, shows the image for the current number limit, shows banner and
 * native icon ads, and may show the rating prompt. Each game-mode button plays the click sound,
 * requests an interstitial ad with the "homepage" placement, and then loads its scene. The parent
 * button moves the shared settings panel under the Canvas and shows it. The limit button asks
 * GameData for a new limit and swaps the image to match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gamebeginC : MonoBehaviour {

    private ParentalGate parentalgate;

    /// <summary>
    /// Folder prefix for the logo sprites; ChangeSign appends "logo_" and the language name, so a
    /// language called "en" would load "Texture/Start/logo_en".
    /// </summary>
    private string TexPath = "Texture/Start/";

    // Use this for initialization
    void Start () {
        AudioPlayer.Instance.PlayBgMusic("bgm_ui");
        ChangeSign();
        int limitNum = GameData.instance.GetLimitNum();
        // The sprite name comes from the limit value, so a limit of 20 loads
        // "Texture/gamebegin/ui_20"; limitbtnClick builds the same path and must stay in step with
        // this one.
        transform.Find("btn_limitNum").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/gamebegin/ui_"+limitNum.ToString());
        ADManager.instance.Showbanner();
        PluginManager.Instance.ShowNativeIconAd();
        GameData.instance.ShowEvaluteIfDue();
    }
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 加法点击按钮
    /// </summary>
    /// <param name="button"></param>
    public void plusGameClick(Button button){
        AudioPlayer.Instance.PlayUIButtonSound();
        // The ad request comes before LoadScene, so it is issued while this scene is still active.
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        SceneManager.LoadScene("plusgame");
    }

    /// <summary>
    /// 减法点击按钮
    /// </summary>
    /// <param name="button"></param>
    public void reduceGameClick(Button button){
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        SceneManager.LoadScene("reducegame");
    }

    /// <summary> 
    /// 除法点击按钮
    /// </summary>
    /// <param name="button"></param>
    public void divisionGameClick(Button button){
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        SceneManager.LoadScene("divisiongame");
    }

    /// <summary>
    /// 乘法点击按钮
    /// </summary>
    /// <param name="button"></param>
    public void mulGameClick(Button button){
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        SceneManager.LoadScene("mulgame");
    }



    /// <summary>
    /// 家长
    /// </summary>
    /// <param name="button"></param>
    public void ParentBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The settings panel is a shared instance that lives outside this scene's Canvas, so each
        // click reparents it here first.
        GameSettingCon.instance.transform.SetParent(GameObject.Find("Canvas").transform);
        // Reparenting can change the local scale, so the scale is reset to one; zeroing both
        // offsets makes the rect match its anchors.
        GameSettingCon.instance.transform.localScale = Vector3.one;
        GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        // normalSetting prepares the panel before it becomes visible.
        GameSettingCon.instance.normalSetting();
        GameSettingCon.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads the label text, font and logo name from LanguageManager. It runs on Start and is
    /// public, so other code can call it again after the language changes.
    /// </summary>
    public void ChangeSign()
    {
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Rate Us");
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("sign").GetComponent<Image>().sprite = Resources.Load<Sprite>(TexPath + "logo_" + LanguageManager.instance.GetLanguageName());
        // Logos for different languages may differ in size, so the Image is resized to the loaded
        // sprite's native pixels.
        transform.Find("sign").GetComponent<Image>().SetNativeSize();
    }

    /// <summary>
    /// 评价
    /// </summary>
    /// <param name="button"></param>
    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Records with GameManager that rating was offered, then hands the actual rate-us action
        // to AnalyAdapter.
        GameManager.instance.SetisShowEvalute();
        AnalyAdapter.getInstance().rateus();
    }

    /// <summary>
    /// Opens the store rating page, then removes both handlers from the gate before destroying it,
    /// so the gate keeps no reference to this object.
    /// </summary>
    private void OnParentArgee()
    {
        OpenWebPage.instance.OpenEvaluationAppstore();
        parentalgate.onParentAgree -= OnParentArgee;
        parentalgate.onParentNotAgree -= OnParentNotArgee;
        Destroy(parentalgate.gameObject);
    }

    private void OnParentNotArgee()
    {
        parentalgate.onParentAgree -= OnParentArgee;
        parentalgate.onParentNotAgree -= OnParentNotArgee;
        Destroy(parentalgate.gameObject);
    }

    /// <summary>
    /// 女孩
    /// </summary>
    /// <param name="button"></param>
    public void GirlBtnClick(Button button)
    {
        // Plays the named character voice; the empty string and the two numbers are passed
        // straight to AudioPlayer.PlayVoice.
        AudioPlayer.Instance.PlayVoice("coco", string.Empty, 1,0);
    }

    /// <summary>
    /// 男孩
    /// </summary>
    public void boyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayVoice("rex", string.Empty, 1, 0);
    }

    /// <summary>
    /// 绿色
    /// </summary>
    /// <param name="button"></param>
    public void GreenBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayVoice("nick", string.Empty, 1, 0);
    }

    /// <summary>
    /// 设置十以内20以内
    /// </summary>
    public void limitbtnClick(Button button){
        AudioPlayer.Instance.PlayUIButtonSound();
        // SetLimitNum changes the stored limit and returns the new value, which picks the button
        // image in the same way as Start.
        int limitNum = GameData.instance.SetLimitNum();
        transform.Find("btn_limitNum").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/gamebegin/ui_"+limitNum.ToString());
    }

    /// <summary>
    /// 娃娃机点击按钮
    /// </summary>
    /// <param name="button"></param>
    public void dollmachinebtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        SceneManager.LoadScene("Dollmachine");
    }

    /// <summary>
    /// 混合运算点击按钮
    /// </summary>
    /// <param name="button"></param>
    public void mixGameClick(Button button){
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.ShowInterstitialVideoAd("homepage");
        SceneManager.LoadScene("choosegame");
    }
}
