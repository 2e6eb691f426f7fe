/*
 * Rating button shown only while the "showMarket" switch is on and no rating has been recorded. A
 * successful rating hides it and stores "Evalute" = 1; removing the handler again in OnDestroy
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class unlockEvalute : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        gameObject.SetActive(IapManager.instance.SwitchState("showMarket"));
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;
        if (PlayerPrefs.GetInt("Evalute") == 1)
        {
            gameObject.SetActive(false);
        }
    }

    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        GameManager.instance.SetisShowEvalute();
        AnalyAdapter.getInstance().rateus();
    }
	
    void RateSucceed()
    {
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("Evalute", 1);
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }

    private void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
}
