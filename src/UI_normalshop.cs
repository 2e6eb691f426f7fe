/*
 * Shop panel for the full version and ad removal. Start fills and shows the ad text only when
 * ADManager reports ads removed and a tip is wanted, and marks the full version as bought if
 * owned. Buying goes through a parental gate when the "pay_estimate" switch is on; purchase
 * success reports the sale, refreshes locks and closes. Any ad reward reloads the current level
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_normalshop : MonoBehaviour
{
    private ParentalGate parentalGate;
    // Use this for initialization
    void Start()
    {
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnlock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnlock;
        transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount().ToString()+ "元移除强制广告";
        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }
        // All three event handlers added in Start are removed in OnDestroy.
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;
        if (ADManager.instance.AdRemoved())
        {
            if (ADManager.instance.ShowAdTip())
            {
                transform.Find("main/txt_info").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("main/txt_info").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("main/txt_info").gameObject.SetActive(false);
        }
    }

    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            // Both outcome handlers unsubscribe from the gate before destroying it.
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        Destroy(this.gameObject);
    }
    void OnParentAgree()
    {
        IapManager.instance.BuyFullVersion();
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    // 购买成功
    void OnPurchaseSucceed(string iapid)
    {
        // Reports a fixed amount of 6.0 whatever id was bought.
        AnalyAdapter.getInstance().payProp(6.0, iapid, 1, 6.0);
        gameObject.SetActive(false);
        AllLockCon.instance.ReFreshLock();
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnlock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnlock;
    }

    public void SetUnlock()
    {
        // Reloads the scene named by GameData.currentLevel after a video or interstitial reward.
        SceneManager.LoadScene(GameData.instance.currentLevel);
    }

    public void ADBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showRewardAd("free");
    }
}
