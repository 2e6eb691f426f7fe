/*
 * Loads UI prefabs by name from the UIPrefab/ resource folder, places each under a given parent so
 * that it fills it, and returns the new object to callers of the lazily created single instance.
 * Most Show methods only choose the prefab; some also schedule removal, fetch a component or fill
 * in the gold count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager
{
    private static UIManager inst = null;

    private const string PagePath = "UIPrefab/";
    private const float ParticleLifeTime = 2f;//粒子播放完后移除

    public static UIManager instance
    {
        get
        {
            if (inst == null)
            {
                inst = new UIManager();
            }
            return inst;
        }
    }

    /// <summary>
    /// 显示金币数，已有则刷新
    /// </summary>
    public void ShowGoldPage(Transform parent)
    {
        // Searches every active object in the scene, not just parent, so a gold page anywhere is
        // refreshed instead of a second one being added.
        GameObject gold = GameObject.Find("gold");
        if (gold == null)
        {
            gold = ShowPage("gold", parent);
        }
        gold.transform.Find("txt_gold").GetComponent<Text>().text = GameData.instance.GetGoldNum().ToString();
    }

    public GameObject ShowCoin(Transform parent)
    {
        return ShowPage("coin", parent);
    }

    public void ShowLevelUpInCanvas(Transform parent)
    {
        GameObject levelUp = ShowPage("LevelUp", parent);
        Object.Destroy(levelUp, GameData.instance.levelUpAnimationTime);
    }

    public void ShowParticle3D(Transform parent, Vector3 pos, string path)
    {
        GameObject particle = GameObject.Instantiate(Resources.Load(path) as GameObject);
        if (parent != null)
        {
            particle.transform.SetParent(parent);
        }
        particle.transform.position = pos;
        Object.Destroy(particle, ParticleLifeTime);
    }

    public ParentalGate ShowParentalGate(Transform parent)
    {
        return ShowPage("ParentalGate", parent).GetComponent<ParentalGate>();
    }

    /// <summary>
    /// 评价
    /// </summary>
    public void ShowEvalutePage(Transform parent)
    {
        ShowPage("EvalutePage", parent);
    }

    public void ShowShop(Transform parent)
    {
        ShowPage("Shop", parent);
    }

    public void ShowExchange(Transform parent)
    {
        ShowPage("Exchange", parent);
    }

    private GameObject ShowPage(string name, Transform parent)
    {
        GameObject page = GameObject.Instantiate(Resources.Load(PagePath + name) as GameObject);
        // Naming the copy after its prefab, without the (Clone) suffix, is what lets ShowGoldPage
        // find an existing gold page by name.
        page.name = name;
        page.transform.SetParent(parent);
        page.transform.localScale = Vector3.one;
        RectTransform rect = page.GetComponent<RectTransform>();
        // Zeroing both offsets puts the page's edges on its anchors, so a prefab anchored to
        // stretch covers the whole parent.
        rect.anchoredPosition3D = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        return page;
    }
}
