/*
 * Platform guard in front of the native IapAdapter: each forwarding method calls the adapter's
 * singleton only when running as an iPhone or Android player. Elsewhere, such as in the editor,
 * void calls do nothing and the bool queries return false.
 */
using UnityEngine;

public class IAPScript
{
    public void SetGameObjectNameForIAP(string gameObjectName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance().setGameObjectName(gameObjectName);
        }
    }

    public void GetIAPInfoById(string productId)
    {
    }
    public void CheckIAP()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance().checkIAP();
        }
    }
    public void UseRedemptionCode(string code)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance().UseRedemptionCode(code);
        }
    }

    public void CopyToClip(string msg)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer||
            Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance().CopyToClip(msg);
        }
    }


    public bool SwitchState(string switchName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {            
           return IapAdapter.getInstance().SwitchState(switchName);
        }
        // Off-device this default makes every switch read as off for callers such as
        // IapManager.SwitchState.
        return false;
    }

    public bool GoWechat()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {            
           return IapAdapter.getInstance().GoWechat();
        }
        return false;
    }

    public void PurchaseById(string productId, SkuType skuType, int price = 1,
                                    string productName = "", string productDesc = "")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
                // Any SkuType other than Managed is sent as "Unmanaged".
                string skuTypeString = skuType == SkuType.Managed ? "Managed" : "Unmanaged";
                IapAdapter.getInstance().purchase(productId, skuTypeString, price, productName, productDesc);
        }
    }

    public void RestorePurchaseById(string productId)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            // productId is not passed on, so this performs the same restore as
            // RestoreAllPurchases.
            IapAdapter.getInstance().restore();
        }
    }

    public void RestoreAllPurchases()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance().restore();
        }
    }

    public void query()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance().query();
        }
    }
}
