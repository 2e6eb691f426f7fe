/*
 * Sends ad requests from game code to AdAdapter on iOS and Android, and turns the ad callbacks
 * into C# events. Instance creates, on first use, a GameObject named PluginManagerAD that carries
 * this component. Awake keeps that object across scene loads and, on mobile, passes its name to
 * AdAdapter. On every other platform the Show methods do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 广告插件，接收广告SDK的回调
/// </summary>
public class PluginManagerAD : MonoBehaviour
{
    private static PluginManagerAD _instance;

    public static PluginManagerAD Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a new object is
            // created if the old one was destroyed.
            if (_instance == null)
            {
                _instance = new GameObject("PluginManagerAD").AddComponent<PluginManagerAD>();
            }
            return _instance;
        }
    }

    public event UnityAction OnAdVideoRewardEvent;
    public event UnityAction OnAdIntersitialRewardEvent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (IsMobile())
        {
            AdAdapter.getInstance().setGameObjectName(gameObject.name);
        }
    }

    public void ShowBanner()
    {
        if (IsMobile())
        {
            AdAdapter.getInstance().showBanner();
        }
    }

    public void ShowInterstitialAd(string place)
    {
        if (IsMobile())
        {
            AdAdapter.getInstance().showInterstitial(place);
        }
    }

    public void ShowRewardAd(string place)
    {
        if (IsMobile())
        {
            AdAdapter.getInstance().showRewardVideo(place);
        }
    }

    public void ShowNativeIconAd()
    {
        if (IsMobile())
        {
            AdAdapter.getInstance().showNativeIconAd();
        }
    }

    #region 广告SDK回调
    /// <summary>
    /// The msg text is ignored, so subscribers learn only that a reward happened.
    /// </summary>
    public void OnAdVideoReward(string msg)
    {
        if (OnAdVideoRewardEvent != null)
            OnAdVideoRewardEvent();
    }

    public void OnAdIntersitialReward(string msg)
    {
        if (OnAdIntersitialRewardEvent != null)
            OnAdIntersitialRewardEvent();
    }
    #endregion

    /// <summary>
    /// The Editor and desktop players count as not mobile, so AdAdapter is never touched there.
    /// </summary>
    private bool IsMobile()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android;
    }
}
