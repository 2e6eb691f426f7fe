/*
 * Plays tutorial hint animations with one shared tip object built from the tip/tip prefab in
 * Resources. Each Show method loads the prefab once, then either instantiates the tip or, if it
 * still exists, kills its running DOTween tweens and reuses it. It then starts a new tween whose
 * completion destroys the tip. Because tip and tipPrefab are static, only one hint shows at a time
 * and a new call replaces the running one. The instance property creates a GameObject carrying
 * this component the first time it is read.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 教程演示脚本
/// </summary>
public class Tipmanager : MonoBehaviour {
    private static Tipmanager _instance;
    public static Tipmanager instance
    {
        get
        {
            if(_instance==null)
            {
                _instance=new GameObject("Tipmanager").AddComponent<Tipmanager>();
            }
            return _instance;
        }
    }


    string PrefabPath = "tip/tip";
    /// <summary>
    /// Static, so every caller shares the prefab and the live tip; once the tip is destroyed,
    /// Unity's null comparison treats the field as null and the next call instantiates a fresh
    /// copy.
    /// </summary>
    static GameObject tipPrefab=null;
    static GameObject tip = null;

    /// <summary>
    /// 显示移动提示
    /// </summary>
    public void ShowMoveTip(Vector3 beginPos ,Vector3 EndPos)
    {
        if(tipPrefab==null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);

        }
         
        if (tip == null)
        {
            tip = GameObject.Instantiate(tipPrefab);
            // Z is set to zero whatever depth the caller passes.
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.localScale = Vector3.one;
            // SetLoops(2) restarts the move, so the tip slides from beginPos to EndPos twice, 1.5
            // seconds each, and is destroyed after 3 seconds.
            tip.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(delegate {
                Destroy(tip);
            });

        }
        else
        {
            // Killing the old tween without completing it keeps its OnComplete from destroying the
            // tip that is being reused.
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(delegate {
                Destroy(tip);
            });
        }




    }
    /// <summary>
    /// 显示点击提示
    /// </summary>
    public void ShowClickTip(Vector3 beginPos)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);

        }
        if (tip == null)
        {
            tip = GameObject.Instantiate(tipPrefab);
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.localScale = Vector3.one;
            // Yoyo looping with four cycles moves the tip up 0.5 units and back twice over 4
            // seconds, so it ends at the start height before it is destroyed.
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tip);
            });

        }
        else
        {
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tip);
            });
        }

    }
    /// <summary>
    /// 显示点击提示
    /// </summary>
    public void ShowClickTip(Vector3 beginPos,Vector3 offset)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);

        }
        if (tip == null)
        {
            tip = GameObject.Instantiate(tipPrefab);
            // The offset shifts both the start point and the bob target, so a beginPos y of 2 with
            // an offset y of 1 bobs between 3 and 3.5.
            tip.transform.position = new Vector3(beginPos.x+offset.x, beginPos.y+offset.y, 0);
            tip.transform.localScale = Vector3.one;
            tip.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tip);
            });

        }
        else
        {
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x + offset.x, beginPos.y + offset.y, 0);
            tip.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tip);
            });
        }

    }
    /// <summary>
    /// 显示UI 点击提示
    /// </summary>
    public void ShowClickTipUI(Vector3 beginPos ,Transform trans=null)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);

        }
        if (tip == null)
        {
            tip = GameObject.Instantiate(tipPrefab);
            if(trans!=null)
            {
                tip.transform.SetParent(trans);
            }
           
            // When a parent is given, the tip is centred on it, but the tween below targets a
            // world Y taken from beginPos, not the local position.
            tip.transform.localPosition =Vector3.zero;
            tip.transform.localScale = new Vector3(78, 78, 78);
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4,LoopType.Yoyo).OnStepComplete(delegate {
                // Flips visibility at the end of each of the four cycles, so the tip blinks while
                // it bobs.
                tip.SetActive(!tip.activeSelf);

            }).OnComplete(delegate {
                Destroy(tip);
            });

        }
        else
        {
            tip.transform.DOKill();
            if (trans != null)
            {
                tip.transform.SetParent(trans);
            }
            tip.transform.localPosition = Vector3.zero;
            tip.transform.localScale = new Vector3(78, 78, 78);
            // Made visible again because the killed tween may have left the tip hidden by its
            // toggle.
            tip.SetActive(true);
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnStepComplete(delegate {
                tip.SetActive(!tip.activeSelf);

            }).OnComplete(delegate {
                Destroy(tip);
            });
        }
    }
}
