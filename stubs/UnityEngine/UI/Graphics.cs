// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, Text, RawImage): they hold their state; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }

        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
        [SerializeField] private Sprite m_OverrideSprite;
        [SerializeField] private float m_FillAmount = 1f;

        // Reads back the override if one is set, else the sprite.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public Font font;
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
