// Stand-ins for the native store, analytics and ad SDKs' C# bridge (IapAdapter, AnalyAdapter, AdAdapter).

using System;
using System.Collections.Generic;

// Stand-in for the native store SDK's C# bridge (IapAdapter). The store is not rebuilt here:
// nothing is ever paid or restored, and nothing is sent back to the game. Switches are off unless
// a test's own call to setSwitch turns one on. Each call prints one line.
public class IapAdapter
{
    private static IapAdapter instance;
    private readonly Dictionary<string, bool> switches = new Dictionary<string, bool>();

    public static IapAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new IapAdapter();
        }
        return instance;
    }

    // Drops the instance and its switches; called by the engine stand-in's reset.
    internal static void Reset()
    {
        instance = null;
    }

    public void setGameObjectName(string name)
    {
        UnityEngine.Debug.Log("IapAdapter: setGameObjectName " + name + " - no store here, nothing will be sent to it");
    }

    public void checkIAP()
    {
        UnityEngine.Debug.Log("IapAdapter: checkIAP - no store here, nothing sent back");
    }

    public void UseRedemptionCode(string code)
    {
        UnityEngine.Debug.Log("IapAdapter: redemption code " + code + " - no store here, not redeemed");
    }

    public void CopyToClip(string text)
    {
        UnityEngine.Debug.Log("IapAdapter: copy to clipboard \"" + text + "\" - no clipboard here");
    }

    // Only for tests: turns a switch on or off.
    public void setSwitch(string switchName, bool on)
    {
        switches[switchName] = on;
    }

    public bool SwitchState(string switchName)
    {
        bool on;
        switches.TryGetValue(switchName, out on);
        UnityEngine.Debug.Log("IapAdapter: switch " + switchName + " is " + (on ? "on" : "off"));
        return on;
    }

    public bool GoWechat()
    {
        UnityEngine.Debug.Log("IapAdapter: GoWechat - no WeChat here");
        return false;
    }

    public void purchase(string productId, string skuType, int price, string productName, string productDesc)
    {
        UnityEngine.Debug.Log("IapAdapter: purchase " + productId + " (" + skuType + ") - no store here, not paid");
    }

    public void restore()
    {
        UnityEngine.Debug.Log("IapAdapter: restore - no store here, nothing restored");
    }

    public void query()
    {
        UnityEngine.Debug.Log("IapAdapter: query - no store here, nothing sent back");
    }
}

// Stand-in for the native analytics SDK's C# bridge (AnalyAdapter): it sends nothing and opens
// no rating page. Each call prints one line.
public class AnalyAdapter
{
    private static AnalyAdapter instance;

    public static AnalyAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new AnalyAdapter();
        }
        return instance;
    }

    public void rateus()
    {
        UnityEngine.Debug.Log("AnalyAdapter: rateus - no rating page here");
    }

    public void payProp(double money, string item, int amount, double price)
    {
        UnityEngine.Debug.Log("AnalyAdapter: payProp " + item + " x" + amount + " - nothing sent");
    }
}

// Stand-in for the native ad SDK's C# bridge (AdAdapter): it shows no ad, grants no reward and
// sends nothing back. Each call prints one line.
public class AdAdapter
{
    private static AdAdapter instance;

    public static AdAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new AdAdapter();
        }
        return instance;
    }

    public void setGameObjectName(string name)
    {
        UnityEngine.Debug.Log("AdAdapter: setGameObjectName " + name + " - no ad SDK here, nothing will be sent to it");
    }

    public void showBanner()
    {
        UnityEngine.Debug.Log("AdAdapter: showBanner - no ad here");
    }

    public void showInterstitial(string place)
    {
        UnityEngine.Debug.Log("AdAdapter: showInterstitial " + place + " - no ad here, nothing sent back");
    }

    public void showRewardVideo(string place)
    {
        UnityEngine.Debug.Log("AdAdapter: showRewardVideo " + place + " - no ad here, no reward");
    }

    public void showNativeIconAd()
    {
        UnityEngine.Debug.Log("AdAdapter: showNativeIconAd - no ad here");
    }
}
