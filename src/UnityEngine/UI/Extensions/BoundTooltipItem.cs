/*
 * Provides one shared tooltip: a text box that callers show at a position plus an offset and later
 * hide. Each Awake stores its own object in a static field, and the Instance property returns that
 * field, falling back to FindObjectOfType when it is empty.
 */
namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Bound Tooltip/Tooltip Item")]
    public class BoundTooltipItem : MonoBehaviour
    {
        public Text TooltipText;
        public Vector3 ToolTipOffset;
        private static BoundTooltipItem instance;
        public bool IsActive { get { return this.gameObject.activeSelf; } }

        private void Awake()
        {
            // The object hides itself right after registering, so the tooltip starts hidden.
            instance = this;

            // Without an assigned label, the first Text found among the children is used.
            if (!TooltipText)
            {
                TooltipText = GetComponentInChildren<Text>();
            }

            HideTooltip();
        }

        public void ShowTooltip(string text, Vector3 pos)
        {

            if (TooltipText.text != text)
            {
                TooltipText.text = text;
            }

            // The offset is added to the given position in world space.
            transform.position = pos + ToolTipOffset;
            gameObject.SetActive(true);
        }

        public void HideTooltip()
        {
            gameObject.SetActive(false);
        }

        public static BoundTooltipItem Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<BoundTooltipItem>();
                }
                return instance;
            }
        }
    }
}
