/*
 * Keeps purchase state for the in-app products and drives purchases through PluginManager's iap
 * plugin. Callers use the public keys IAPID_FULLVERSION, IAPID_DIVISION and IAPID_MIX, which
 * GetIAPID maps to store ids "1", "2" and "3"; ownership is a PlayerPrefs int under the store id,
 * set to 1 by SetBuy and read by IsBuy. Awake makes the first instance persistent, builds the list
 * of unbought goods and subscribes to the plugin's events; a purchase or restore success then
 * records ownership, clears that list and fires onPurchaseItemsSuccess. Buy methods skip the store
 * call when the product is already owned.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// One purchasable entry; allGoods holds only entries not yet bought, and InitGoods adds them with
/// isBuy false.
/// </summary>
public class Goods
{
    public ItemType type;
    public int itemIdx = -1;
    public string iapId = string.Empty;
    public bool isBuy;

    public Goods(ItemType type, int itemIdx, string iapId, bool isBuy)
    {
        this.type = type;
        this.itemIdx = itemIdx;
        this.iapId = iapId;
        this.isBuy = isBuy;
    }
}

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Raised by SetBuy after each recorded purchase, so a restore of several ids raises it once
    /// per id.
    /// </summary>
    public UnityAction onPurchaseItemsSuccess;

    /// <summary>
    /// Unbought goods: InitGoods fills it, and purchase and restore successes empty it.
    /// </summary>
    private List<Goods> allGoods = new List<Goods>();
    /// <summary>
    /// Store id to price text, filled by OnIAPInfoGeted; created in Awake.
    /// </summary>
    private Dictionary<string, string> prices;

    public const string IAPID_FULLVERSION = "IAPID_FULLVERSION";
    public const string IAPID_DIVISION= "IAPID_DIVISION";
    public const string IAPID_MIX= "IAPID_MIX";

    /// <summary>
    /// Set by the first instance's Awake; any later instance destroys itself there.
    /// </summary>
    private static IapManager _inst = null;

    /// <summary>
    /// IapManager获取实例
    /// </summary>
    public static IapManager instance
    {
        get
        {
            // AddComponent runs Awake at once on the new active object, which stores _inst, so
            // later calls take the else branch.
            if (_inst == null)
            {
                GameObject go = new GameObject("[IapManager]");
                return go.AddComponent<IapManager>();
            }
            else
            {
                return _inst;
            }
        }
        set
        {
            _inst = value;
        }
    }

    public bool CheckADRights()
    {
        string iapId = GetIAPID(IAPID_FULLVERSION);
        // True only when the full version is recorded as bought.
        if (IsBuy(iapId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查当前物品是否已经购买过
    /// </summary>
    /// <returns></returns>
    public bool CheckRights(ItemType type, int idx = -1)
    {
        // A match in the unbought list returns false; no match counts as owned. Entries are
        // matched on itemIdx equal to idx + 1.
        foreach (var item in allGoods)
        {
            if (item.type == type && item.itemIdx == idx+1)
            {
                return false;
            }
        }
        return true;
    }

    public bool SetRights(ItemType type, int idx = -1)
    {
        foreach (var item in allGoods)
        {
            if (item.type == type && item.itemIdx == idx + 1)
            {
                // The return straight after Remove means the foreach never resumes over the
                // changed list. The saved key joins the enum name and index, for example
                // "eAll_-1".
                allGoods.Remove(item);
                PlayerPrefs.SetInt(type.ToString() + "_" + item.itemIdx.ToString(), 1);
                Debug.Log("SetRights for " + type.ToString() + "_" + item.itemIdx.ToString());
                return true;
            }
        }
        return false;
    }

    public string GetIAPPrice(string iapKey)
    {
        string iapId = GetIAPID(iapKey);
        // Takes a public key, for example IAPID_DIVISION looks up "2"; until OnIAPInfoGeted has
        // stored that id, the result is an empty string.
        if (prices.ContainsKey(iapId))
        {
            return prices[iapId];
        }
        return string.Empty;
    }


    public string GetIAPID(string key)
    {
        string iapId = string.Empty;
        // Any other key, including a store id such as "2", yields an empty string.
        switch (key)
        {
            case IAPID_FULLVERSION:
                iapId = "1";
                break;
            case IAPID_DIVISION:
                iapId = "2";
                break;
            case IAPID_MIX:
                iapId = "3";
                break;
            default:
                break;
        }
        return iapId;
    }
    public void GetIAPInfo()
    {
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_FULLVERSION));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_DIVISION));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_MIX));
    }
    public void CheckIAP()
    {
        PluginManager.Instance.iapPlugin.CheckIAP();
    }

    public void UseRedemptionCode(string code)
    {
        PluginManager.Instance.iapPlugin.UseRedemptionCode(code);
    }

    public void CopyToClip(string msg)
    {
        PluginManager.Instance.iapPlugin.CopyToClip(msg);
    }

    public bool SwitchState(string switchName)
    {
        return PluginManager.Instance.iapPlugin.SwitchState(switchName);
    }
    public bool GoWechat()
    {
        return PluginManager.Instance.iapPlugin.GoWechat();
    }

    /// <summary>
    /// 购买全部物品
    /// </summary>
    public void BuyAll()
    {
        string iap_fullversion = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iap_fullversion))
        {
        }
        else
        {
            // Uses PurchaseById's defaults of price 1 and empty name and description, unlike
            // BuyFullVersion.
            PluginManager.Instance.iapPlugin.PurchaseById(iap_fullversion, SkuType.Managed);
        }


    }

    public void BuyItems()
    {

    }

    /// <summary>
    /// 购买全部模块
    /// </summary>
    public void BuyFullVersion()
    {

        string iap_fullversion = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iap_fullversion))
        {
        }
        else
        {
            PluginManager.Instance.iapPlugin.PurchaseById(iap_fullversion, SkuType.Managed, 6, "解锁全部", "解锁全部");
        }
    }

    public bool isBuyFullversion()
    {
        string iap_fullversion = GetIAPID(IAPID_FULLVERSION);
        return IsBuy(iap_fullversion);
    }

    /// <summary>
    /// 购买指定模块
    /// </summary>
    /// <param name="iapid"></param>
    public void BuyItem(string iapid)
    {
        // The owned check accepts either form: BuyItem(IAPID_DIVISION) maps to "2" and checks
        // PlayerPrefs under both "IAPID_DIVISION" and "2". Passing "2" directly maps to an empty
        // string, so the switch below matches no case and nothing is bought.
        string iapId = GetIAPID(iapid);
        if (IsBuy(iapid) || IsBuy(iapId))
        {
        }
        else
        {
            switch (iapId)
            {
                case "1":
                    PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 6, "解锁全部", "解锁全部");
                    break;
                case "2":
                    PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 3, "解锁除法", "解锁除法");
                    break;
                case "3":
                    PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed,3,"解锁混合运算", 
                        "解锁混合运算");
                    break;
                default:
                    break;
            }
        }
    }

    public bool isBuyItem(string iapID)
    {
        // Expects a public key; a store id maps to an empty string here.
        string iapId = GetIAPID(iapID);
        return IsBuy(iapId);
    }

    public void BuyTransport()
    {
        // Uses the full-version id, so owning the full version also makes isBuyTransport true.
        string iap_fullversion = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iap_fullversion))
        {
        }
        else
        {
            PluginManager.Instance.iapPlugin.PurchaseById(iap_fullversion, SkuType.Managed,3, 
                "解锁交通工具", "解锁交通工具模块");
        }
    }

    public bool isBuyTransport()
    {
        string iap_fullversion = GetIAPID(IAPID_FULLVERSION);
        return IsBuy(iap_fullversion);
    }


    public void BuyNoads() 
    {
        string iap_noads = string.Empty;
        if (IsBuy(iap_noads))
        {
        }
        else
        {
            PluginManager.Instance.iapPlugin.PurchaseById(iap_noads, SkuType.Managed,6, "移除强制广告", 
                                                            "付费6元移除强制广告");
        }
    }

    public bool isBuyNoads()
    {
        string iap_noads = string.Empty;
        return IsBuy(iap_noads);
    }

    /// <summary>
    /// 恢复本用户之前购买过的物品
    /// </summary>
    public void Restore()
    {
        PluginManager.Instance.iapPlugin.RestoreAllPurchases();
    }

    /// <summary>
    /// 生命管理器周期函数
    /// </summary>
	void Awake()
    {
        // The return stops a duplicate from subscribing to the plugin events a second time.
        if (_inst != null)
        {
            Destroy(gameObject);
            return;
        }
        _inst = this;
        //切换场景时，物体不被销毁
        DontDestroyOnLoad(gameObject);
        InitGoods();
        InitIapCallback();
        // GetIAPPrice relies on this dictionary, which the instance getter ensures exists by
        // triggering Awake.
        prices = new Dictionary<string, string>();
    }

    /// <summary>
    /// 添加购买物品列表
    /// </summary>
    void InitGoods()
    {
        string iap_fullversion = GetIAPID(IAPID_FULLVERSION);
        // Cleared first so a repeated call cannot add the same entry twice.
        allGoods.Clear();

        //功能：检查用户是否已经购买，如果没有，添加到未购买列表中
        if (IsBuy(iap_fullversion))
        {
        }
        else
        {
            // The only entry ever added, with itemIdx -1.
            Goods goodFullVersion = new Goods(ItemType.eAll, -1, GetIAPID(IAPID_FULLVERSION), false);
            allGoods.Add(goodFullVersion);
        }
    }

    /// <summary>
    /// 创建iap回调
    /// </summary>
    void InitIapCallback()
    {
        // The object survives scene loads, so these handlers stay attached across scene changes.
        PluginManager.Instance.OnIAPInfoGetedEvent += OnIAPInfoGeted;
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnPurchaseFailedEvent += OnPurchaseFailed;
        PluginManager.Instance.OnRestoreFailedEvent += OnRestoreFailed;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent += OnRestoreSuccess;
        PluginManager.Instance.OnRestoreCancelledEvent += OnRestoreCancelled;
        PluginManager.Instance.OnNoRestoreEvent += OnNoRestore;
        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
        PluginManager.Instance.OnProductsNotReadyEvent += OnProductsNotReady;
    }

    /// <summary>
    /// isBuy() 物品是否已购买
    /// </summary>
    /// <param name="iapId"></param>
    /// <returns></returns>
    bool IsBuy(string iapId)
    {
        bool isBuy = false;
        // A missing key reads as 0, so an id never set counts as not bought; any nonzero value
        // counts as bought.
        if (PlayerPrefs.GetInt(iapId, 0) == 0)
            isBuy = false;
        else
            isBuy = true;

        return isBuy;
    }

    /// <summary>
    /// 设置开启购买时，设置物体已经购买
    /// </summary>
    /// <param name="iapId"></param>
    void SetBuy(string iapId)
    {
        // Saved before notifying, so listeners that call IsBuy already see the product as owned.
        PlayerPrefs.SetInt(iapId, 1);
        if (onPurchaseItemsSuccess != null)
            onPurchaseItemsSuccess();
    }

    private void OnIAPInfoGeted(string iapID, string price)
    {
        Debug.Log("unity iap: " + iapID + ", price: " + price);
        // Dictionary.Add throws ArgumentException if the same id is reported twice.
        prices.Add(iapID, price);


    }

    private void OnPurchaseSuccess(string iapId)
    {
        SetBuy(iapId);

        // Emptying the unbought list makes CheckRights report every item as owned from now on.
        allGoods.Clear();
    }

    void OnPurchaseFailed(string iapId)
    {
    }

    void OnPurchaseCancelled(string iapId)
    {
    }

    void OnRestoreFailed(string iapId)
    {
    }

    void OnRestoreQuerySuccess(string[] iapIds)
    {
        Debug.Log("恢复购买成功");
        // A null or empty array records nothing, but the goods list is still cleared below.
        if (iapIds != null && iapIds.Length > 0)
        {
            for (int i = 0; i < iapIds.Length; ++i)
            {
                var iapId = iapIds[i];
                SetBuy(iapId);
            }
        }
        allGoods.Clear();
    }

    void OnRestoreSuccess(string iapId)
    {
        Debug.Log("恢复购买成功！");
    }

    void OnRestoreCancelled(string iapId)
    {
    }
    void OnNoRestore()
    {
    }

    void OnProductRequestBegin()
    {
    }
    void OnProductRequestEnd()
    {
    }

    private void OnProductsNotReady()
    {
        
    }

}
