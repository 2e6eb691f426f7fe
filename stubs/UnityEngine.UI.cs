// Stand-in for Unity's UI package (namespace UnityEngine.UI): the components that the game's scripts
// read and write. Nothing is drawn; each keeps its values for the scripts, the host and the tests.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                ((RectTransform)transform).sizeDelta = new Vector2(sprite.textureRect.width, sprite.textureRect.height);
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// Both default to false here; Unity's ScrollRect starts with both on.
        /// </summary>
        public bool horizontal;
        public bool vertical;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing = Vector2.zero;
        public RectOffset padding = new RectOffset();
    }
}
