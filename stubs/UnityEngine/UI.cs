// Stand-in for the Unity engine's UI package, not the package: written from what the scripts call.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scales the canvas; the stand-in leaves the canvas's localScale as the host sets it.
    /// </summary>
    public class CanvasScaler : MonoBehaviour
    {
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>
    /// A button; its highlight is drawing, which the stand-in does not do.
    /// </summary>
    public class Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minHeight = -1;
    }

    /// <summary>
    /// Layout is not rebuilt by the stand-in: the calculate and set calls do nothing.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding;

        public void CalculateLayoutInputHorizontal()
        {
        }

        public void CalculateLayoutInputVertical()
        {
        }

        public void SetLayoutHorizontal()
        {
        }

        public void SetLayoutVertical()
        {
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    /// <summary>
    /// A scroll area: content moves inside viewport. The vertical normalized position is 1 with
    /// the content's top at the viewport's top and 0 with their bottoms level.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = hiddenHeight();
                return hidden <= 0 ? 1 : (bottom(viewport) - bottom(content)) / hidden;
            }
            set
            {
                float hidden = hiddenHeight();
                if (hidden <= 0) return;
                content.position += new Vector3(0, bottom(viewport) - value * hidden - bottom(content), 0);
            }
        }

        private float hiddenHeight()
        {
            return content.sizeDelta.y * content.lossyScale.y - viewport.sizeDelta.y * viewport.lossyScale.y;
        }

        private static float bottom(RectTransform rt)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            return corners[0].y;
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Draws a line through Points, in its own local coordinates; the stand-in keeps the points.
    /// </summary>
    public class UILineRenderer : MonoBehaviour
    {
        public Vector2[] Points = new Vector2[0];
    }
}
