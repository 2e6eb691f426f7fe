/*
 * Runs a persistent eye-care break cycle and records when an evaluation prompt was opened. Update
 * counts play time up to GameTime, then shows a RelaxPage prefab under the scene's Canvas, gives
 * it the remaining break seconds and removes it once RelaxTime has passed, which restarts the
 * cycle. The Set and Open methods change the limits or switch the cycle on or off, and each zeroes
 * the timers it touches. SetisShowEvalute stores a timestamp in PlayerPrefs, and
 * OnApplicationFocus later compares that timestamp with the clock.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool isDebug = true;
    private float gametimer=0;
    private float GameTime = 3600;
    private float relaxtimer=0;
    private float RelaxTime =120;
    private string currentTransport = string.Empty;
    private bool isKeepEyeMode = true;
    private GameObject relaxG;
    private float adtimer;
    private bool isshowAd = true;
    private bool isshowEvalute =false;
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isKeepEyeMode)
        {
            if (gametimer < GameTime)
            {
                gametimer += Time.deltaTime;
            }
            else
            {
                if (!GameObject.Find("Canvas/RelaxPage"))
                {
                    relaxG = Resources.Load("UIPrefab/RelaxPage") as GameObject;
                    
                    relaxG = GameObject.Instantiate(relaxG, Vector3.zero, Quaternion.identity);
                    // Instantiate adds a clone suffix to the name, so the rename lets the path
                    // lookup Canvas/RelaxPage find this page on later frames; the page must sit
                    // under a root object named Canvas.
                    relaxG.name = "RelaxPage";
                    relaxG.transform.SetParent(GameObject.Find("Canvas").transform);
                    relaxG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    relaxG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    relaxG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    relaxG.transform.localScale = Vector3.one;
                   
                }
                else
                {
                    // Reached only on frames after the page is created; with RelaxTime 120 and 30
                    // seconds elapsed, the page is given 90.
                    GameObject.Find("Canvas/RelaxPage").GetComponent<UI_relaxpage>().SetTime(RelaxTime - relaxtimer);

                }
                if (relaxtimer < RelaxTime)
                {
                    relaxtimer += Time.deltaTime;
                }
                else
                {
                    // With the defaults the page appears after 3600 seconds and is removed 120
                    // seconds later, and both timers then restart from zero.
                    Destroy(GameObject.Find("Canvas/RelaxPage"));

                    gametimer = 0;
                    relaxtimer = 0;
                }
            }
        }
    }
    public void SetisShowad(bool tempad)
    {
        this.isshowAd = tempad;
    }
    public void SetGameTime(int time)
    {
        GameTime = time;
        gametimer = 0;
    }
    public void SetRelaxTime(int time)
    {
        RelaxTime = time;
        relaxtimer = 0;
    }
    public void OpenKeepEyeModel(bool isopen)
    {
        isKeepEyeMode = isopen;
        gametimer = 0;
        relaxtimer = 0;
    }
    public bool GetisOpneKeepEyeMode()
    {
        return isKeepEyeMode;
    }
    public float GetrelaxTimer()
    {
        return relaxtimer;
    }
    void OnDestroy()
    {
    }
    public void SetisShowEvalute()
    {
        PlayerPrefs.SetString("intervalTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
        this.isshowEvalute = true;
    }
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            DateTime intervalTime;
            if (DateTime.TryParse(PlayerPrefs.GetString("intervalTime"), out intervalTime))
            {
                if (this.isshowEvalute)
                {
                    TimeSpan ts = DateTime.Now - intervalTime;
                    // A timestamp stored 7 seconds earlier passes the check and sets Evalute;
                    // after only 3 seconds the pending state stays for a later focus event.
                    if (ts.TotalSeconds >= 5)
                    {
                        PlayerPrefs.SetInt("Evalute", 1);
                        this.isshowEvalute = false;
                    }
                }
            }
           
        }
    }
}
