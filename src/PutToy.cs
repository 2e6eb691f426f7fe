/*
 * Lets the player arrange collected toys between a scrolling tray and a set of shelves, and saves
 * each toy's spot in PlayerPrefs. Start reads the list of toy names and builds tray slots in
 * InitItems. It then hooks drag events on tray icons and shelves, and restores saved positions
 * through ShowItemInScrollRect and ShowItemInShelves. Tray slots and shelves are looked up by
 * child name, so each name must be its index as text. An empty place is an inactive object, either
 * a hidden tray icon or a hidden shelf; dropping a toy on one activates it and hides the dragged
 * source.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PutToy : MonoBehaviour
{
    /// <summary>
    /// Parent of the shelf slots. Each child needs a UGUIDrag, an Image, a Toy and an "icon" child,
    /// and a name that parses as an int because that name becomes the saved index.
    /// </summary>
    public Transform shelves;

    protected Transform itemsParent;
    protected Transform scrollItem;

    public UnityAction<Transform, int> onClickItem;

    private Transform scrollRect;
    /// <summary>
    /// Toy resource names read under "AllToys". A toy's position in this array is its id in the
    /// "Toy{id}_Place" and "Toy{id}_Index" keys.
    /// </summary>
    private string[] allToys;

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game4");
        allToys = PlayerPrefsX.GetStringArray("AllToys");

        scrollRect = transform.Find("ItemView/box1/ScrollRect");
        itemsParent = scrollRect.GetComponent<ScrollRect>().content;
        scrollItem = scrollRect.Find("ItemPrefab");
        // The template stays hidden; only its clones become visible tray slots.
        scrollItem.gameObject.SetActive(false);

        // Must run before the Show methods, which find tray slots by the names InitItems gives
        // them.
        InitItems();
        foreach (Transform shelf in shelves)
        {
            UGUIDrag drag = shelf.GetComponent<UGUIDrag>();
            drag.OnPrevBeginDragAction += OnPrevBeginDragInShelves;
            drag.OnEndDragAction += OnEndDragInShelves;
        }

        // A toy with no saved place defaults to the tray, in the slot matching its own id.
        ShowItemInScrollRect();
        ShowItemInShelves();
    }

    void Update()
    {

    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Clones the hidden template for each toy in turn, names the clone by the toy's index and
    /// keeps its icon hidden until ShowItemInScrollRect fills it. It then sizes and anchors the
    /// content for the scroll direction.
    /// </summary>
    protected void InitItems()
    {
        GameObject tempItem = null;
        Transform itemTrans;
        for (int i = 0; i < allToys.Length; i++)
        {
            Sprite sprite = GetIconSprite(i);
            if (sprite != null)
            {
                tempItem = GameObject.Instantiate(scrollItem.gameObject);
                itemTrans = tempItem.transform;
                itemTrans.SetParent(itemsParent);
                itemTrans.localScale = Vector3.one;
                tempItem.name = i.ToString();
                tempItem.SetActive(true);

                tempItem.GetComponent<RectTransform>().SetLocalPosZ(0);

                Transform icon = itemTrans.Find("icon");
                
                icon.GetComponentInChildren<Image>().sprite = sprite;
                icon.GetComponentInChildren<Image>().SetNativeSize();
                icon.gameObject.SetActive(false);
                UGUIDrag drag = icon.GetComponent<UGUIDrag>();
                drag.DragValidCheckEvent += DragValidCheck;
                drag.OnPrevBeginDragAction += OnPrevBeginDrag;
                drag.OnEndDragAction += OnEndDrag;
                drag.isDragOriginPoint = true;
                float offset = 0;
                // Shifts the dragged icon left of the pointer by half its width, with a minimum of
                // 100: a 300-pixel-wide sprite gets -150 and a 60-pixel one gets -100.
                if (sprite.textureRect.width < 100)
                {
                    offset = -100;
                }
                else
                {
                    offset = -sprite.textureRect.width / 2;
                }
                drag.dragOffset = new Vector2(offset, 0);
            }else
            {
                // The first toy without a sprite stops the loop, so later toys get no slot even if
                // their sprites exist.
                break;
            }
        }
        
        GridLayoutGroup gridLayout = itemsParent.GetComponent<GridLayoutGroup>();
        RectTransform rectTransform = itemsParent.GetComponent<RectTransform>();
        // Content length counts every name in allToys, not only the slots created. For 5 toys,
        // cell width 200, spacing 20 and padding 10 on each side, the width is 5*220+20 = 1120.
        if(scrollRect.GetComponent<ScrollRect>().horizontal)
        {
            rectTransform.sizeDelta = new Vector2(allToys.Length * (gridLayout.cellSize.x + gridLayout.spacing.x) + gridLayout.padding.left + gridLayout.padding.right, gridLayout.cellSize.y);
        }
        else if(scrollRect.GetComponent<ScrollRect>().vertical)
        {
            rectTransform.sizeDelta = new Vector2(gridLayout.cellSize.x, allToys.Length * (gridLayout.cellSize.y + gridLayout.spacing.y) + gridLayout.padding.top + gridLayout.padding.bottom);
        }
        // Anchor and pivot go to the left middle for horizontal scrolling or the top center for
        // vertical, so the content grows away from its starting edge.
        Vector2 offsetValue = Vector2.zero;
        if (scrollRect.GetComponent<ScrollRect>().horizontal)
        {
            offsetValue.x = 0;
            offsetValue.y = 0.5f;
        }else if(scrollRect.GetComponent<ScrollRect>().vertical)
        {
            offsetValue.x = 0.5f;
            offsetValue.y = 1;
        }
        rectTransform.pivot = offsetValue;
        rectTransform.anchorMin = offsetValue;
        rectTransform.anchorMax = offsetValue;
        Vector3 pos = rectTransform.anchoredPosition;
        if (scrollRect.GetComponent<ScrollRect>().horizontal)
        {
            pos.x = scrollRect.GetComponent<RectTransform>().rect.width - rectTransform.rect.width;
        }else if(scrollRect.GetComponent<ScrollRect>().vertical)
        {
            pos.y = scrollRect.GetComponent<RectTransform>().rect.height;
        }
        rectTransform.anchoredPosition = pos;
        // This assignment keeps only the y computed above and sets x to 0, so a horizontal tray
        // opens at its start.
        rectTransform.anchoredPosition = new Vector2(0, pos.y);
    }

    protected virtual string GetLevelFolderName()
    {
        return null;
    }

    /// <summary>
    /// Returns null when no sprite with that name exists under Resources; InitItems treats that as
    /// the end of the list.
    /// </summary>
    protected virtual Sprite GetIconSprite(int idx)
    {
        return Resources.Load<Sprite>("Image/Dollmachine/" + allToys[idx]);
    }

    /// <summary>
    /// Shows each toy saved in the tray, or never saved, in the slot named by its saved index,
    /// falling back to its own id. It also tags the icon with the toy's id so a later drag knows
    /// which toy it carries.
    /// </summary>
    private void ShowItemInScrollRect()
    {
        string place = "ScrollRect";
        int index = -1;
        for (int i = 0; i < allToys.Length; i++)
        {
            string key = "Toy" + i;
            place = PlayerPrefs.GetString(key + "_Place", "ScrollRect");
            if (place == "ScrollRect")
            {
                index = PlayerPrefs.GetInt(key + "_Index", -1);
                if (index == -1)
                {
                    index = i;
                }
                Transform item = itemsParent.Find(index.ToString());
                Image image = item.Find("icon").GetComponent<Image>();
                image.sprite = Resources.Load<Sprite>("Image/Dollmachine/" + allToys[i]);
                image.SetNativeSize();
                image.gameObject.SetActive(true);
                image.GetComponent<Toy>().id = i;
            }
        }
    }

    /// <summary>
    /// Shows each toy saved on a shelf by activating the shelf named by its index and giving both
    /// the shelf image and its icon the toy's sprite. Entries with a negative index are skipped.
    /// </summary>
    private void ShowItemInShelves()
    {
        string place = "ScrollRect";
        int index = -1;
        for (int i = 0; i < allToys.Length; i++)
        {
            string key = "Toy" + i;
            place = PlayerPrefs.GetString(key + "_Place", "ScrollRect");
            if (place == "Shelves")
            {
                index = PlayerPrefs.GetInt(key + "_Index", -1);
                if (index >= 0)
                {
                    Transform shelf = shelves.Find(index.ToString());
                    shelf.gameObject.SetActive(true);
                    shelf.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Dollmachine/" + allToys[i]);
                    shelf.GetComponent<Image>().SetNativeSize();
                    Transform icon = shelf.Find("icon");
                    icon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Dollmachine/" + allToys[i]);
                    icon.GetComponent<Image>().SetNativeSize();
                    shelf.GetComponent<Toy>().id = i;
                }
            }
        }
    }

    /// <summary>
    /// Lets a tray icon start dragging only when it moves upward, between 30 and 150 degrees from
    /// the press point. Example: press at (0,0), pointer at (0,100): Atan2(-100, 0) is -90 degrees,
    /// negated to 90, so with delta.y &gt; 0 the drag is accepted.
    /// </summary>
    protected bool DragValidCheck(PointerEventData eventData)
    {
            // 检测是否是向上推进
            float angle = -Mathf.Atan2(eventData.pressPosition.y - eventData.position.y, eventData.pressPosition.x - eventData.position.x) * 180f / Mathf.PI;
            if (eventData.delta.y > 0 && angle > 30 && angle < 150)
            {
                return true;
            }
        return false;
    }

    public void OnPrevBeginDrag(UGUIDrag drag, PointerEventData data)
    {
    }

    public void OnEndDrag(UGUIDrag drag, PointerEventData data)
    {
        // Finds the nearest inactive shelf within 1.5 world units. If there is none, the icon
        // snaps back. Otherwise the toy's sprite and id are copied there, "Shelves" and the
        // shelf's name are saved as its place and index, and the tray icon is hidden.
        Transform dropFrame = null;
        float maxDistance = float.MaxValue;
        foreach (Transform shelf in this.shelves)
        {
            float distance = Vector2.Distance(drag.transform.position, shelf.position);
            if (distance < 1.5f && distance < maxDistance && !shelf.gameObject.activeSelf)
            {
                dropFrame = shelf;
                maxDistance = distance;
            }
        }
        if (dropFrame == null)
        {
            drag.BackPosition();
            return;
        }

        dropFrame.gameObject.SetActive(true);
        dropFrame.GetComponent<Image>().sprite = drag.GetComponent<Image>().sprite;
        dropFrame.GetComponent<Image>().SetNativeSize();
        dropFrame.Find("icon").GetComponent<Image>().sprite = drag.GetComponent<Image>().sprite;
        dropFrame.Find("icon").GetComponent<Image>().SetNativeSize();
        dropFrame.GetComponent<Toy>().id = drag.GetComponent<Toy>().id;

        string key = "Toy" + drag.GetComponent<Toy>().id;
        PlayerPrefs.SetString(key + "_Place", "Shelves");
        PlayerPrefs.SetInt(key + "_Index", int.Parse(dropFrame.name));

        drag.gameObject.SetActive(false);
        drag.BackPosition();

        AudioPlayer.Instance.PlaySound("put", 1f, 0f);
        AudioPlayer.Instance.PlaySound("right2", 1f, 0f);
        // The particle effect appears at the pointer's world position, at depth 90.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        UIManager.instance.ShowParticle3D(null, new Vector3(pos.x, pos.y, 90), "Particle/Prefab/boomstar");
    }

    /// <summary>
    /// Hides the shelf's shadow during the drag; OnEndDragInShelves shows it again only after a
    /// successful drop.
    /// </summary>
    public void OnPrevBeginDragInShelves(UGUIDrag drag, PointerEventData data)
    {
        drag.transform.Find("shadow").gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves a toy from a shelf back into the nearest hidden tray icon within 1.0 world units. It
    /// saves "ScrollRect" and the slot's name as index, then hides the shelf so it reads as empty.
    /// </summary>
    public void OnEndDragInShelves(UGUIDrag drag, PointerEventData data)
    {
        Transform dropFrame = null;
        float maxDistance = float.MaxValue;
        foreach (Transform frame in this.itemsParent)
        {
            Debug.Log("item: " + frame);
            Debug.Log("icon: " + frame.Find("icon"));
            float distance = Vector2.Distance(drag.transform.position, frame.Find("icon").position);
            if (distance < 1.0f && distance < maxDistance)
            {
                Transform icon = frame.Find("icon");
                if (!icon.gameObject.activeSelf)
                {
                    dropFrame = icon;
                    maxDistance = distance;
                }
            }
        }
        if (dropFrame == null)
        {
            drag.BackPosition();
            return;
        }

        dropFrame.gameObject.SetActive(true);
        dropFrame.GetComponent<Image>().sprite = drag.GetComponent<Image>().sprite;
        dropFrame.GetComponent<Image>().SetNativeSize();
        dropFrame.GetComponent<Toy>().id = drag.GetComponent<Toy>().id;

        string key = "Toy" + drag.GetComponent<Toy>().id;
        PlayerPrefs.SetString(key + "_Place", "ScrollRect");
        PlayerPrefs.SetInt(key + "_Index", int.Parse(dropFrame.parent.name));

        drag.gameObject.SetActive(false);
        drag.BackPosition();

        drag.transform.Find("shadow").gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows an interstitial ad before returning to the Dollmachine scene.
    /// </summary>
    public void OnBtnBack(Button button)
    {
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
       SceneManager.LoadScene("Dollmachine");
    }
}
