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
    static GameObject go=null;
    static GameObject tipprefab = null;

    /// <summary>
    /// 显示移动提示
    /// </summary>
    public void ShowMoveTip(Vector3 beginPos ,Vector3 EndPos)
    {
        if(go==null)
        {
            go = Resources.Load<GameObject>(PrefabPath);

        }
         
        if (tipprefab == null)
        {
            tipprefab = GameObject.Instantiate(go);
            tipprefab.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipprefab.transform.localScale = Vector3.one;
            tipprefab.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(delegate {
                Destroy(tipprefab);
            });

        }
        else
        {
            tipprefab.transform.DOKill();
            tipprefab.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipprefab.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(delegate {
                Destroy(tipprefab);
            });
        }




    }
    /// <summary>
    /// 显示点击提示
    /// </summary>
    public void ShowClickTip(Vector3 beginPos)
    {
        if (go == null)
        {
            go = Resources.Load<GameObject>(PrefabPath);

        }
        if (tipprefab == null)
        {
            tipprefab = GameObject.Instantiate(go);
            tipprefab.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipprefab.transform.localScale = Vector3.one;
            tipprefab.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tipprefab);
            });

        }
        else
        {
            tipprefab.transform.DOKill();
            tipprefab.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipprefab.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tipprefab);
            });
        }

    }
    /// <summary>
    /// 显示点击提示
    /// </summary>
    public void ShowClickTip(Vector3 beginPos,Vector3 offset)
    {
        if (go == null)
        {
            go = Resources.Load<GameObject>(PrefabPath);

        }
        if (tipprefab == null)
        {
            tipprefab = GameObject.Instantiate(go);
            tipprefab.transform.position = new Vector3(beginPos.x+offset.x, beginPos.y+offset.y, 0);
            tipprefab.transform.localScale = Vector3.one;
            tipprefab.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tipprefab);
            });

        }
        else
        {
            tipprefab.transform.DOKill();
            tipprefab.transform.position = new Vector3(beginPos.x + offset.x, beginPos.y + offset.y, 0);
            tipprefab.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnComplete(delegate {
                Destroy(tipprefab);
            });
        }

    }
    /// <summary>
    /// 显示UI 点击提示
    /// </summary>
    public void ShowClickTipUI(Vector3 beginPos ,Transform trans=null)
    {
        if (go == null)
        {
            go = Resources.Load<GameObject>(PrefabPath);

        }
        if (tipprefab == null)
        {
            tipprefab = GameObject.Instantiate(go);
            if(trans!=null)
            {
                tipprefab.transform.SetParent(trans);
            }
           
            tipprefab.transform.localPosition =Vector3.zero;
            tipprefab.transform.localScale = new Vector3(78, 78, 78);
            tipprefab.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4,LoopType.Yoyo).OnStepComplete(delegate {
                tipprefab.gameObject.SetActive(!tipprefab.gameObject.activeSelf);

            }).OnComplete(delegate {
                Destroy(tipprefab);
            });

        }
        else
        {
            tipprefab.transform.DOKill();
            if (trans != null)
            {
                tipprefab.transform.SetParent(trans);
            }
            tipprefab.transform.localPosition = Vector3.zero;
            tipprefab.transform.localScale = new Vector3(78, 78, 78);
            tipprefab.SetActive(true);
            tipprefab.transform.DOMoveY(beginPos.y + 0.5f, 1).SetLoops(4, LoopType.Yoyo).OnStepComplete(delegate {
                tipprefab.gameObject.SetActive(!tipprefab.gameObject.activeSelf);

            }).OnComplete(delegate {
                Destroy(tipprefab);
            });
        }
    }
}
