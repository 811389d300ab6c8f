// Stand-in for Unity's UnityEngine.UI layout, scrolling and effect components: they hold values; no layout pass runs.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Vector2 normalizedPosition;

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, EnvelopeParent }

        public AspectMode aspectMode;
        public float aspectRatio = 1f;
    }

    public class VerticalLayoutGroup : UIBehaviour { }

    public class ContentSizeFitter : UIBehaviour { }

    public class ToggleGroup : UIBehaviour { }

    public static class LayoutUtility
    {
        // Without a layout pass the preferred height is the rect's current height.
        public static float GetPreferredHeight(RectTransform rect) { return rect.rect.height; }
    }

    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Outline : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
