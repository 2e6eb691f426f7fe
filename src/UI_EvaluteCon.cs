/*
 * Rating prompt: Yes notifies GameManager and opens the rating flow through AnalyAdapter, Quit
 * closes it. A successful rating stores "Evalute" = 1, which stops GameData.ShowEvaluteIfDue from
 * showing it again, then closes; OnDestroy removes the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EvaluteCon : MonoBehaviour
{

    private ParentalGate parentalGate;

    // Use this for initialization
    void Start () {
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;
    }
	public void YesBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        GameManager.instance.SetisShowEvalute();
        AnalyAdapter.getInstance().rateus();
    }

    public void QuitBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }

    void RateSucceed()
    {
        PlayerPrefs.SetInt("Evalute",1);
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
        
    }
}
