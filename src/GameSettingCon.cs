/*
 * Drives the parents' settings page: switches for music, sound, voice and eye-care mode, plus
 * restore-purchase, exchange-code and close buttons. The instance getter instantiates the page
 * prefab once and keeps its script. Each switch flips its setting on AudioPlayer or GameManager,
 * then repaints all the switch sprites from the current values through normalSetting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家长设置页面
/// </summary>
public class GameSettingCon : MonoBehaviour
{
    private static GameSettingCon _instance;

    private const string OnSpritePath = "Texture/setting/on";
    private const string OffSpritePath = "Texture/setting/off";

    public static GameSettingCon instance
    {
        get
        {
            if (_instance == null)
            {
                // Instantiated only when no live instance exists. After the page object is
                // destroyed, the check sees null and builds a new page, which the prefab setup
                // leaves inactive.
                GameObject page = GameObject.Instantiate(Resources.Load<GameObject>("UIPrefab/GameSetting"));
                page.name = "GameSetting";
                _instance = page.GetComponent<GameSettingCon>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 显示各开关当前状态
    /// </summary>
    public void normalSetting()
    {
        SetSwitch("main/btn_music", AudioPlayer.Instance.OnBgMusic);
        SetSwitch("main/btn_sound", AudioPlayer.Instance.OnSound);
        SetSwitch("main/btn_voice", AudioPlayer.Instance.OnVoice);
        SetSwitch("main/btn_eye", GameManager.instance.GetisOpneKeepEyeMode());
    }

    private void SetSwitch(string path, bool isOn)
    {
        // Each switch's own Image takes the on or off sprite, loaded again from Resources on every
        // refresh.
        transform.Find(path).GetComponent<Image>().sprite = Resources.Load<Sprite>(isOn ? OnSpritePath : OffSpritePath);
    }

    public void MusicBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.OnBgMusic = !AudioPlayer.Instance.OnBgMusic;
        normalSetting();
    }

    public void SoundBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.OnSound = !AudioPlayer.Instance.OnSound;
        normalSetting();
    }

    public void VoiceBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.OnVoice = !AudioPlayer.Instance.OnVoice;
        normalSetting();
    }

    /// <summary>
    /// 护眼模式
    /// </summary>
    public void EyeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        GameManager.instance.OpenKeepEyeModel(!GameManager.instance.GetisOpneKeepEyeMode());
        normalSetting();
    }

    /// <summary>
    /// 恢复购买
    /// </summary>
    public void RestoreBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        IapManager.instance.Restore();
    }

    /// <summary>
    /// 兑换码
    /// </summary>
    public void ExchangeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        UIManager.instance.ShowExchange(GameObject.Find("Canvas").transform);
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Closing only deactivates the page, so the cached instance stays valid and is reused the
        // next time the page opens.
        gameObject.SetActive(false);
    }
}
