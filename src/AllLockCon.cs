/*
 * Shows or hides the padlocks on the home page's division and mix buttons according to purchases,
 * and turns a tap on a padlock into opening the shop. Awake publishes the instance. Start
 * subscribes ReFreshLock to purchase success and applies the current state, and OnDestroy removes
 * the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主页除法、混合运算的锁
/// </summary>
public class AllLockCon : MonoBehaviour
{
    public static AllLockCon instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        IapManager.instance.onPurchaseItemsSuccess += ReFreshLock;
        ReFreshLock();
    }

    void OnDestroy()
    {
        IapManager.instance.onPurchaseItemsSuccess -= ReFreshLock;
    }

    public void ReFreshLock()
    {
        bool isBuyAll = IapManager.instance.isBuyFullversion();
        // A lock stays visible only while neither the full version nor that game's own item is
        // bought.
        transform.Find("btn_division/lock").gameObject.SetActive(!isBuyAll && !IapManager.instance.isBuyItem(IapManager.IAPID_DIVISION));
        transform.Find("btn_mix/lock").gameObject.SetActive(!isBuyAll && !IapManager.instance.isBuyItem(IapManager.IAPID_MIX));
    }

    public void DivisionLockBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        OpenShop("divisiongame");
    }

    public void MixLockBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The mix lock stores choosegame, the chooser page, rather than a single game scene.
        OpenShop("choosegame");
    }

    /// <summary>
    /// 打开商店，看完激励广告后进入level
    /// </summary>
    private void OpenShop(string level)
    {
        GameData.instance.currentLevel = level;
        UIManager.instance.ShowShop(GameObject.Find("Canvas").transform);
    }
}
