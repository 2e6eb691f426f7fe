/*
 * Receives native plugin callbacks on a persistent object and republishes each one as a C# event.
 * The Instance getter creates the object on first use. Awake keeps it across scenes, creates the
 * IAPScript and registers this object's name with it, so callbacks can reach the methods here by
 * name. Each callback raises its event only when something is subscribed.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 原生插件的消息接收者（原生端按方法名SendMessage，参数为一个字符串）
/// </summary>
public class PluginManager : MonoBehaviour
{
    private static PluginManager _instance;

    public static PluginManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("PluginManager").AddComponent<PluginManager>();
            }
            return _instance;
        }
    }

    public IAPScript iapPlugin { get; private set; }

    /// <summary>
    /// The first argument is the item ID and the second its price text, as split by OnIAPInfoGeted.
    /// </summary>
    public event UnityAction<string, string> OnIAPInfoGetedEvent;
    public event UnityAction<string> OnPurchaseSuccessEvent;
    public event UnityAction<string> OnPurchaseFailedEvent;
    public event UnityAction<string> OnRestoreFailedEvent;
    public event UnityAction<string> OnRestoreSuccessEvent;
    public event UnityAction<string> OnRestoreCancelledEvent;
    public event UnityAction<string[]> OnRestoreQuerySuccessEvent;
    public event UnityAction OnNoRestoreEvent;
    public event UnityAction OnStartIapEvent;
    public event UnityAction OnEndIapEvent;
    public event UnityAction OnProductsNotReadyEvent;
    public event UnityAction OnRateusSuccedEvent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        iapPlugin = new IAPScript();
        // When the object comes from the Instance getter, the registered name is PluginManager.
        iapPlugin.SetGameObjectNameForIAP(gameObject.name);
    }

    public void ShowHint(string msg)
    {
        Debug.Log("hint: " + msg);
    }

    public void ShowNativeIconAd()
    {
        PluginManagerAD.Instance.ShowNativeIconAd();
    }

    #region 原生回调
    /// <summary>
    /// msg: "iapID|price"
    /// </summary>
    public void OnIAPInfoGeted(string msg)
    {
        // A message "a|6" raises (a, 6). Without a separator the price is empty, and a null
        // message gives two empty strings.
        string[] info = (msg ?? string.Empty).Split('|');
        if (OnIAPInfoGetedEvent != null)
            OnIAPInfoGetedEvent(info[0], info.Length > 1 ? info[1] : string.Empty);
    }

    public void OnPurchaseSuccess(string iapId)
    {
        if (OnPurchaseSuccessEvent != null)
            OnPurchaseSuccessEvent(iapId);
    }

    public void OnPurchaseFailed(string iapId)
    {
        if (OnPurchaseFailedEvent != null)
            OnPurchaseFailedEvent(iapId);
    }

    public void OnRestoreFailed(string iapId)
    {
        if (OnRestoreFailedEvent != null)
            OnRestoreFailedEvent(iapId);
    }

    public void OnRestoreSuccess(string iapId)
    {
        if (OnRestoreSuccessEvent != null)
            OnRestoreSuccessEvent(iapId);
    }

    public void OnRestoreCancelled(string iapId)
    {
        if (OnRestoreCancelledEvent != null)
            OnRestoreCancelledEvent(iapId);
    }

    /// <summary>
    /// msg: 已购买的iapID，以'|'分隔
    /// </summary>
    public void OnRestoreQuerySuccess(string msg)
    {
        // Empty entries are dropped, so "a||b" gives [a, b], and a null or empty message gives an
        // empty array.
        string[] iapIds = (msg ?? string.Empty).Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (OnRestoreQuerySuccessEvent != null)
            OnRestoreQuerySuccessEvent(iapIds);
    }

    /// <summary>
    /// The string parameter keeps the one-string callback shape but is not read; the same holds for
    /// the message-only callbacks below.
    /// </summary>
    public void OnNoRestore(string msg)
    {
        if (OnNoRestoreEvent != null)
            OnNoRestoreEvent();
    }

    public void OnStartIap(string msg)
    {
        if (OnStartIapEvent != null)
            OnStartIapEvent();
    }

    public void OnEndIap(string msg)
    {
        if (OnEndIapEvent != null)
            OnEndIapEvent();
    }

    public void OnProductsNotReady(string msg)
    {
        if (OnProductsNotReadyEvent != null)
            OnProductsNotReadyEvent();
    }

    public void OnRateusSucced(string msg)
    {
        if (OnRateusSuccedEvent != null)
            OnRateusSuccedEvent();
    }
    #endregion
}
