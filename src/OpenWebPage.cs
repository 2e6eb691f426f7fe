using System;
using UnityEngine;

public class OpenWebPage
{
    static OpenWebPage _instance;
    public static OpenWebPage instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenWebPage();
            }
            return _instance;
        }
    }

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _showWebPage(string str);
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewINS();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewTwitter();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewYoutube();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewFaceBook();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewWeibo();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewEvaluationAppstore();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void PopAlert(string message);
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ViewAppstore();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void _ShareImageToAll_Ext(string message, byte[] imageBytes, Int64 lenth);

    public void OpenPage(string url)
    {
        if (null == url)
        {
            return;
        }
        Application.OpenURL(url);
    }
    /// <summary>
    /// 打开INS
    /// </summary>
    public void OpenINS()
    {
    }
    /// <summary>
    /// 打开推特
    /// </summary>
    public void OpenTwitter()
    {
    }
    /// <summary>
    /// 打开Youtube
    /// </summary>
    public void OpenYoutube()
    {
    }
    /// <summary>
    /// 打开facebook
    /// </summary>
    public void OpenFacebook()
    {
    }
    /// <summary>
    /// 打开微博
    /// </summary>
    public void OpenWeibo()
    {
    }

    public void OpenEvaluationAppstore()
    {
    }
    public void ShowRestoreBox()
    {
        PopAlert(LanguageManager.instance.GetTargetStr("restoreMessage"));
    }
    public void OpenAppstore()
    {
        _ViewAppstore();
    }
    public void ShareToAll(string message, byte[] imgBytes)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
           
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
#if UNITY_IOS
                _ShareImageToAll_Ext(message, imgBytes, imgBytes.LongLength);
#endif
        }
    }
}
