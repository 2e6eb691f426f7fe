/// <summary>
/// A lazily created singleton that routes ad requests to PluginManagerAD. Banners and interstitials
/// are skipped once IapManager.CheckADRights reports the rights, while reward ads are always
/// requested. The amount returned by GetNoAdAmount is a fixed constant, and ShowAdTip returns the
/// full-version purchase check as it stands.
/// </summary>
public class ADManager
{
    private static ADManager inst = null;

    private const int NoAdAmount = 6;//付费6元（完整版）移除强制广告

    public static ADManager instance
    {
        get
        {
            if (inst == null)
            {
                inst = new ADManager();
            }
            return inst;
        }
    }

    public void Showbanner()
    {
        if (!AdRemoved())
        {
            PluginManagerAD.Instance.ShowBanner();
        }
    }

    public void ShowInterstitialVideoAd(string place)
    {
        if (!AdRemoved())
        {
            PluginManagerAD.Instance.ShowInterstitialAd(place);
        }
    }

    public void showRewardAd(string place)
    {
        PluginManagerAD.Instance.ShowRewardAd(place);
    }

    public int GetNoAdAmount()
    {
        return NoAdAmount;
    }

    /// <summary>
    /// 强制广告是否已移除
    /// </summary>
    public bool AdRemoved()
    {
        return IapManager.instance.CheckADRights();
    }

    /// <summary>
    /// 是否显示“付费移除强制广告”的提示
    /// </summary>
    public bool ShowAdTip()
    {
        return IapManager.instance.isBuyFullversion();
    }
}
