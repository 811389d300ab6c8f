/*
 * Draws the player's eye to HUD controls. A highlighted control pulses in size, a flashing one
 * blinks its image; stopping puts back its own scale or colour. The effects run on unscaled time,
 * so they keep going while the game is slowed down or paused. Controls are found through
 * GTAUIManager by their UIElement type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChanger : MonoBehaviour
{
    /// <summary>
    /// A running effect: the control, plus the scale and colour it had when the effect began, which
    /// the stop methods put back.
    /// </summary>
    class Effect
    {
        public UIManagebleElement element;
        public Vector3 scale;
        public Graphic graphic;
        public Color color;
    }

    public static UIChanger Instance;

    /// <summary>
    /// Largest extra size as a share of the saved scale: 0.2 grows a control to 1.2 times its size.
    /// </summary>
    public float highlightScale = 0.2f;
    /// <summary>
    /// Angular speed of the sine; one pulse lasts pi/speed seconds of unscaled time, about 0.63 s
    /// at 5.
    /// </summary>
    public float speed = 5f;

    /// <summary>
    /// Keyed by control type, so a type has at most one effect of each kind; both kinds may run on
    /// one control at once.
    /// </summary>
    Dictionary<UIElement, Effect> highlighted = new Dictionary<UIElement, Effect>();
    Dictionary<UIElement, Effect> flashing = new Dictionary<UIElement, Effect>();

    void Awake()
    {
        Instance = this;
    }

    public UIManagebleElement GetButtonByType(UIElement type)
    {
        return GTAUIManager.Instance.UIElementToButton(type);
    }

    public void StartHightLightingUIElement(UIElement type)
    {
        StartEffect(highlighted, type);
    }

    public void StopHightLightingUIElement(UIElement type)
    {
        Effect effect = StopEffect(highlighted, type);
        if (effect != null)
            effect.element.transform.localScale = effect.scale;
    }

    public void StartFlashingUIElement(UIElement type)
    {
        StartEffect(flashing, type);
    }

    public void StopFlashingUIElement(UIElement type)
    {
        Effect effect = StopEffect(flashing, type);
        if (effect != null && effect.graphic != null)
            effect.graphic.color = effect.color;
    }

    void StartEffect(Dictionary<UIElement, Effect> effects, UIElement type)
    {
        // A repeated start is ignored, so the saved scale or colour stays the one from before the
        // effect, not a mid-pulse value.
        if (effects.ContainsKey(type))
            return;

        UIManagebleElement element = GetButtonByType(type);
        if (element == null)
            return;

        Effect effect = new Effect();
        effect.element = element;
        effect.scale = element.transform.localScale;
        effect.graphic = element.GetComponent<Graphic>();
        if (effect.graphic != null)
            effect.color = effect.graphic.color;
        effects.Add(type, effect);
    }

    Effect StopEffect(Dictionary<UIElement, Effect> effects, UIElement type)
    {
        Effect effect;
        if (!effects.TryGetValue(type, out effect))
            return null;

        effects.Remove(type);
        // A control destroyed meanwhile gives null, so nothing is restored; the entry is dropped
        // either way.
        return effect.element != null ? effect : null;
    }

    void Update()
    {
        // wave goes from 0 to 1 and back; with highlightScale 0.2, a wave of 0.5 gives 1.1 times
        // the saved scale and half the saved alpha.
        float wave = Mathf.Abs(Mathf.Sin(Time.unscaledTime * speed));

        foreach (Effect effect in highlighted.Values)
        {
            if (effect.element != null)
                effect.element.transform.localScale = effect.scale * (1f + highlightScale * wave);
        }

        foreach (Effect effect in flashing.Values)
        {
            if (effect.element != null && effect.graphic != null)
            {
                Color color = effect.color;
                // Built from the saved colour each frame, so alpha never drifts; it is zero when
                // wave is 1.
                color.a = effect.color.a * (1f - wave);
                effect.graphic.color = color;
            }
        }
    }
}
