/*
 * Makes a UI element follow the pointer while it is dragged, through the EventSystem drag
 * callbacks. A drag starts only if DragValidCheckEvent, when set, accepts it.
 * OnPrevBeginDragAction then fires before the start position and pointer offset are recorded.
 * OnEndDragAction fires when the drag ends, and BackPosition can return the element to the
 * recorded start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// UI拖拽
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event UnityAction<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
    public event UnityAction<UGUIDrag, PointerEventData> OnEndDragAction;
    /// <summary>
    /// With several handlers subscribed, only the value returned by the last one decides.
    /// </summary>
    public event System.Func<PointerEventData, bool> DragValidCheckEvent;

    public bool isDragOriginPoint;//为true时按dragOffset放在指针处，否则保持抓取时的偏移
    public Vector2 dragOffset;//画布单位

    private bool isDragging;
    private Vector3 startPosition;
    /// <summary>
    /// Added to each pointer screen position to give the element's new x and y.
    /// </summary>
    private Vector2 worldOffset;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (DragValidCheckEvent != null && !DragValidCheckEvent(eventData))
        {
            return;
        }
        if (OnPrevBeginDragAction != null)
            OnPrevBeginDragAction(this, eventData);

        isDragging = true;
        startPosition = transform.position;
        if (isDragOriginPoint)
        {
            Vector3 scale = transform.lossyScale;
            // For example, a dragOffset of (10, 20) at a lossy scale of 0.5 gives an offset of (5,
            // 10).
            worldOffset = new Vector2(dragOffset.x * scale.x, dragOffset.y * scale.y);
        }
        else
        {
            // For example, an element at (300, 200) grabbed at (320, 190) gets (-20, 10), so the
            // grabbed point stays under the pointer.
            worldOffset = new Vector2(startPosition.x - eventData.position.x, startPosition.y - eventData.position.y);
        }
        FollowPointer(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A drag rejected in OnBeginDrag leaves isDragging false, so it moves nothing and fires no
        // end event.
        if (isDragging)
        {
            FollowPointer(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        isDragging = false;
        if (OnEndDragAction != null)
            OnEndDragAction(this, eventData);
    }

    /// <summary>
    /// 回到拖拽开始的位置
    /// </summary>
    public void BackPosition()
    {
        transform.position = startPosition;
    }

    private void FollowPointer(PointerEventData eventData)
    {
        // Keeps the current z and moves only x and y.
        transform.position = new Vector3(eventData.position.x + worldOffset.x, eventData.position.y + worldOffset.y, transform.position.z);
    }
}
