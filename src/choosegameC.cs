/*
 * Game-selection menu: plays its music, and each button plays the click sound and loads its
 * arithmetic game's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class choosegameC : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game5");
    }

    public void plusReduceGameClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadScene("plusreduce");
    }

    public void mulDivisionGameClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadScene("muldivision");
    }

    public void mixGameClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadScene("mixgame");
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Leaving the menu shows an interstitial ad before loading the start scene.
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
       SceneManager.LoadScene("gamebegin");
    }
}
