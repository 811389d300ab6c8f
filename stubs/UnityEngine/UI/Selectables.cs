// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Slider, InputField, Dropdown): they hold their state and raise their events when the value changes.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        // A click runs the listeners only on an active, enabled and interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // This stub ignores which pointer button clicked, whereas Unity's Button reacts only
            // to the left button.
            if (IsActive() && interactable)
                m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }

        public float value { get { return m_Value; } set { Set(value); } }

        // Clamps to [minValue, maxValue]; listeners hear only a real change.
        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (v == m_Value)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        /// <summary>
        /// This stub only stores the text (turning null into empty), whereas Unity's InputField
        /// also trims it to its character limit and raises onValueChanged.
        /// </summary>
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public Text captionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // Clamped to the options; a real change updates the caption and tells the listeners.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                    return;
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value)
                    return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            // Without an option at the current value, this stub leaves the caption unchanged,
            // whereas Unity's Dropdown writes an empty caption.
            if (captionText != null && m_Value < m_Options.Count)
                captionText.text = m_Options[m_Value].text;
        }
    }
}
