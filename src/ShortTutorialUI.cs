/*
 * Builds the overlays for a tutorial step. AllotUIElement moves an existing element under _fade
 * and can add arrow and tap animations and an outline; it records the element's old parent,
 * sibling index and scale so that ClearAllot can put it back. The Add methods create titles,
 * buttons and animations under _fade and keep them in lists, and HideElement deactivates elements.
 * ClearUI undoes all of these at once. Positions given as screen fractions are turned into pixels,
 * and PushRect keeps the new rects inside their parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;

public class ShortTutorialUI : MonoBehaviour
{
    /// <summary>
    /// Record of one allotted element: where it sat in the hierarchy, its original local scale and
    /// what was added to it, so the allotment can be undone.
    /// </summary>
    public class UIAllotment
    {
        public Transform parent = null;
        public int siblingIndex = 0;
        public Transform currentObject = null;
        public Vector3 localScale = Vector3.zero;
        public Transform arrowAnim = null;
        public Transform tapAnim = null;

        public bool outlined = false;
        public bool outlineAnimated = false;

        public UIAllotment(Transform currentObject)
        {
            this.currentObject = currentObject;
            this.parent = currentObject.parent;
            this.siblingIndex = currentObject.GetSiblingIndex();
            localScale = currentObject.localScale;
        }
    }

    [SerializeField] Transform _tapAnimationPrefab = null;
    [SerializeField] Transform _arrowAnimationPrefab = null;

    [SerializeField] RectTransform _titlePrefab = null;

    [SerializeField] Transform _fade = null;
    [SerializeField] Text _tutorialMessage = null;
    [SerializeField] RectTransform _panelUnderMessageBox = null;
    /// <summary>
    /// Panel size read in Awake. SetTextBarPosition restores it before each fit, so resizing done
    /// by FitRect does not carry over from one call to the next.
    /// </summary>
    Vector2 _textPanelNativeSize = Vector2.zero;

    List<RectTransform> customAnimations = new List<RectTransform>();
    List<Text> customTitles = new List<Text>();

    List<Button> customButtons = new List<Button>();

    List<UIAllotment> movedUI = new List<UIAllotment>();
    List<UIManagebleElement> hideElements = new List<UIManagebleElement>();

    void Awake()
    {
        _textPanelNativeSize = _panelUnderMessageBox.sizeDelta;
    }

    public void AllotUIElement(UIManagebleElement uiElement, bool addArrowAnim = false, float arrowZAngle = 0f,
        bool addTapAnim = false, float tapZAngle = 0f,
        bool useOutline = false, Color? outlineColor = null, int outlineRadius = 0, bool animateOutline = false)
    {
        // An element that is already allotted is left as it is, so a repeated call keeps the first
        // settings and the first recorded parent.
        if (movedUI.Find(x => x.currentObject == uiElement.transform) == null)
        {
            UIAllotment tempEl = new UIAllotment(uiElement.transform);
            movedUI.Add(tempEl);

            // SetParent keeps the world position, so the element stays where it was on screen but
            // now sits under _fade.
            uiElement.transform.SetParent(_fade);

            RectTransform currentTransform = uiElement.GetComponent<RectTransform>();

            if (addArrowAnim)
            {
                // After the reparenting the element shares _fade as its parent, so copying its
                // anchors and anchored position puts the arrow on the element.
                RectTransform arrowTransform = Instantiate(_arrowAnimationPrefab.gameObject, uiElement.transform.position, Quaternion.identity, _fade).GetComponent<RectTransform>();
                tempEl.arrowAnim = arrowTransform;
                arrowTransform.anchorMax = currentTransform.anchorMax;
                arrowTransform.anchorMin = currentTransform.anchorMin;
                arrowTransform.anchoredPosition = currentTransform.anchoredPosition;

                arrowTransform.transform.eulerAngles = new Vector3(0, 0, arrowZAngle);
            }

            if (addTapAnim)
            {
                RectTransform tapTransform = Instantiate(_tapAnimationPrefab.gameObject, uiElement.transform.position, Quaternion.identity, _fade).GetComponent<RectTransform>();
                tapTransform.anchorMax = currentTransform.anchorMax;
                tapTransform.anchorMin = currentTransform.anchorMin;
                tapTransform.anchoredPosition = currentTransform.anchoredPosition;
                tempEl.tapAnim = tapTransform;

                tapTransform.transform.eulerAngles = new Vector3(0, 0, tapZAngle);
            }

            if (useOutline)
            {
                NicerOutline outline = uiElement.gameObject.AddComponent<NicerOutline>();
                // A null color means black. effectDistance is (r, -r), so a radius of 3 gives (3,
                // -3).
                outline.effectColor = outlineColor == null ? Color.black : (Color)outlineColor;
                tempEl.outlined = true;
                outline.effectDistance = new Vector2(outlineRadius, -outlineRadius);
                if (animateOutline)
                {
                    outline.gameObject.AddComponent<OutlineAnimator>();
                    tempEl.outlineAnimated = true;
                }
            }

            // Moves the element back inside _fade's rect if it sticks out.
            PushRect(currentTransform);

            // Reparenting while keeping the world position can change localScale, so the scale
            // recorded before the move is put back.
            currentTransform.localScale = tempEl.localScale;
        }
    }

    public void ClearAllot(UIManagebleElement uiElement)
    {
        var allot = movedUI.Find(x => x.currentObject == uiElement.transform);
        if (allot != null)
        {
            // Assigning parent keeps the world position, and restoring the sibling index puts back
            // the element's draw order among its old siblings.
            allot.currentObject.parent = allot.parent;
            allot.currentObject.SetSiblingIndex(allot.siblingIndex);
            if (allot.arrowAnim != null)
            {
                Destroy(allot.arrowAnim.gameObject);
            }

            if (allot.tapAnim != null)
            {
                Destroy(allot.tapAnim.gameObject);
            }

            if (allot.outlined)
            {
                if (allot.outlineAnimated)
                {
                    Destroy(allot.currentObject.GetComponent<OutlineAnimator>());
                }
                Destroy(allot.currentObject.GetComponent<NicerOutline>());
            }

            if (allot.currentObject.localScale != allot.localScale)
            {
                allot.currentObject.localScale = allot.localScale;
            }

            movedUI.Remove(allot);
        }
    }

    public void ClearAllots()
    {
        // Runs backwards because ClearAllot removes entries from movedUI.
        for (int i = movedUI.Count - 1; i >= 0; i--)
        {
            var uiElement = movedUI[i].currentObject.GetComponent<UIManagebleElement>();
            if (uiElement != null)
            {
                ClearAllot(uiElement);
            }
            else
            {
                // An entry without a UIManagebleElement cannot be passed to ClearAllot, so it
                // stays in movedUI and the check below logs as well.
                Debug.LogError(string.Format("There is no UIManagebleButton, attached to {0} and it is abnormally!", movedUI[i].currentObject.name));
            }
        }

        if (movedUI.Count > 0)
        {
            Debug.LogError("There are some elements after allotment clear and it is abnormally!");
        }
    }

    public void SetTextBarPosition(float xPersentOfScreen, float yPercentOfScreen)
    {
        _panelUnderMessageBox.sizeDelta = _textPanelNativeSize;

        // Screen fractions become pixels: 0.5 and 0.8 on a 1920×1080 screen give (960, 864), which
        // is used as the world position.
        _panelUnderMessageBox.position = new Vector3(Screen.width * xPersentOfScreen, Screen.height * yPercentOfScreen, 0f);

        FitRect(_panelUnderMessageBox);
    }

    /// <summary>
    /// Adjusts a rect that crosses an edge of its parent. Edges are taken as localPosition plus or
    /// minus half the size, which matches the real edges when both pivots are centred. Each edge is
    /// handled on its own: crossing the left shrinks the width, crossing the bottom sets
    /// offsetMin.y to 5, crossing the right sets offsetMax.x to Screen.width - 5, and crossing the
    /// top sets offsetMax.y to -5.
    /// </summary>
    void FitRect(RectTransform rt)
    {
        RectTransform parentRT = rt.parent.GetComponent<RectTransform>();

        if (rt.localPosition.x - rt.rect.width / 2f < -parentRT.rect.width / 2f)
        {
            // Example: with a parent 800 wide, x = -300 and width 400, the left edge at -500 is
            // past -400, and the new width is 400 - 300 + 200 = 300.
            float maxW = (parentRT.rect.width / 2f + rt.localPosition.x + rt.rect.width / 2f);
            float maxH = rt.sizeDelta.y;
            rt.sizeDelta = new Vector2(maxW, maxH);
        }

        if (rt.localPosition.y - rt.rect.height / 2f < -parentRT.rect.height / 2f)
        {
            float offsetMinY = 5f;
            rt.offsetMin = new Vector2(rt.offsetMin.x, offsetMinY);
        }


        if (rt.localPosition.x + rt.rect.width / 2f > parentRT.rect.width / 2f)
        {
            float offsetMax = Screen.width - 5;
            rt.offsetMax = new Vector2(offsetMax, rt.offsetMax.y);
        }

        if (rt.localPosition.y + rt.rect.height / 2f > parentRT.rect.height / 2f)
        {
            float offsetMaxY = -5;
            rt.offsetMax = new Vector2(rt.offsetMax.x, offsetMaxY);
        }
    }

    /// <summary>
    /// Moves a rect back inside its parent without resizing it, with edges taken as localPosition
    /// plus or minus half the size. The checks run in order on the already updated position, so a
    /// rect wider than its parent ends up aligned to the right edge: width 1000 in a parent 800
    /// wide is moved to x = 100 by the left check, then to x = -100 by the right one.
    /// </summary>
    void PushRect(RectTransform rt)
    {
        RectTransform parentRT = rt.parent.GetComponent<RectTransform>();

        if (rt.localPosition.x - rt.rect.width / 2f < -parentRT.rect.width / 2f)
        {
            // Example: width 200 at x = -380 in a parent 800 wide has its left edge at -480, past
            // -400, so x becomes -400 + 100 = -300.
            float offset = -parentRT.rect.width / 2f + rt.rect.width / 2f;
            rt.localPosition = new Vector3(offset, rt.localPosition.y, rt.localPosition.z);
        }

        if (rt.localPosition.y - rt.rect.height / 2f < -parentRT.rect.height / 2f)
        {
            float offset = -parentRT.rect.height / 2f + rt.rect.height / 2f;
            rt.localPosition = new Vector3(rt.localPosition.x, offset, rt.localPosition.z);
        }

        if (rt.localPosition.x + rt.rect.width / 2f > parentRT.rect.width / 2f)
        {
            float offset = parentRT.rect.width / 2f - rt.rect.width / 2f;
            rt.localPosition = new Vector3(offset, rt.localPosition.y, rt.localPosition.z);
        }

        if (rt.localPosition.y + rt.rect.height / 2f > parentRT.rect.height / 2f)
        {
            float offset = parentRT.rect.height / 2f - rt.rect.height / 2f;
            rt.localPosition = new Vector3(rt.localPosition.x, offset, rt.localPosition.z);
        }
    }

    public void SetMessage(string message)
    {
        // The message goes through XLocalization.Get, and the panel image is made opaque only when
        // the resulting text is not empty.
        _tutorialMessage.text = XLocalization.Get(message);

        if (_tutorialMessage.text == string.Empty)
        {
            _panelUnderMessageBox.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            _panelUnderMessageBox.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void ClearMessage()
    {
        // Clears only the text; the panel image keeps the alpha set by the last SetMessage.
        _tutorialMessage.text = string.Empty;
    }

    public void AddCustomAnimation(RectTransform customAnimationPrefab, float xPersentOfScreen, float yPercentOfScreen)
    {
        // Uses the same screen-fraction-to-pixel conversion as SetTextBarPosition.
        Vector3 position = new Vector3(Screen.width * xPersentOfScreen, Screen.height * yPercentOfScreen, 0f);

        RectTransform animation = Instantiate(customAnimationPrefab.gameObject, position, Quaternion.identity, _fade).GetComponent<RectTransform>();
        customAnimations.Add(animation);

        PushRect(animation);
    }

    public void ClearCustomAnimations()
    {
        // Destroy only queues the objects; the list is emptied afterwards.
        for (int i = customAnimations.Count - 1; i >= 0; i--)
        {
            Destroy(customAnimations[i].gameObject);
        }
        customAnimations.Clear();
    }

    public void AddTitle(UIElement uiToTitle, string titleText, bool inside = true)
    {
        // The element is looked up through GTAUIManager, and the title is created under _fade at
        // the element's world position.
        RectTransform uiToTitleTransform = GTAUIManager.Instance.UIElementToButton(uiToTitle).GetComponent<RectTransform>();
        RectTransform roundMask = Instantiate(_titlePrefab, uiToTitleTransform.position, Quaternion.identity, _fade);

        if (inside)
        {
            // sizeDelta is set to the element's rect height as x and its rect width as y.
            roundMask.sizeDelta = new Vector2(uiToTitleTransform.rect.height, uiToTitleTransform.rect.width);
            roundMask.anchorMax = uiToTitleTransform.anchorMax;
            roundMask.anchorMin = uiToTitleTransform.anchorMin;
            roundMask.anchoredPosition = uiToTitleTransform.anchoredPosition;
        }
        else
        {
            roundMask.anchorMax = uiToTitleTransform.anchorMax;
            roundMask.anchorMin = uiToTitleTransform.anchorMin;
            // Sits directly above the element: an element 100 high with a title 40 high shifts the
            // title up by (100 + 40) / 2 = 70.
            roundMask.anchoredPosition = uiToTitleTransform.anchoredPosition + new Vector2(0, (uiToTitleTransform.rect.height + roundMask.rect.height) / 2f);
        }

        customTitles.Add(roundMask.GetComponent<Text>());
        roundMask.GetComponent<Text>().text = XLocalization.Get(titleText);

        PushRect(roundMask);
    }

    public void ClearTitles()
    {
        for (int i = customTitles.Count - 1; i >= 0; i--)
        {
            Destroy(customTitles[i].gameObject);
        }
        customTitles.Clear();
    }

    /// <summary>
    /// Returns the instance so the caller can attach listeners; ClearButtons destroys it later.
    /// </summary>
    public Button AddButton(Button buttonPrefab, float xPersentOfScreen, float yPercentOfScreen)
    {
        Vector3 position = new Vector3(Screen.width * xPersentOfScreen, Screen.height * yPercentOfScreen, 0f);

        Button button = Instantiate(buttonPrefab.gameObject, position, Quaternion.identity, _fade).GetComponent<Button>();
        customButtons.Add(button);

        PushRect(button.GetComponent<RectTransform>());

        return button;
    }

    public void ClearButtons()
    {
        for (int i = customButtons.Count - 1; i >= 0; i--)
        {
            Destroy(customButtons[i].gameObject);
        }
        customButtons.Clear();
    }

    /// <summary>
    /// ClearHidingElements reactivates every element hidden here.
    /// </summary>
    public void HideElement(UIManagebleElement elementToHide)
    {
        elementToHide.gameObject.SetActive(false);
        hideElements.Add(elementToHide);
    }

    public void ClearHidingElements()
    {
        foreach (var element in hideElements)
        {
            element.gameObject.SetActive(true);
        }
        hideElements.Clear();
    }

    /// <summary>
    /// Undoes everything this class has added or changed, in one call: allotments, message text,
    /// animations, titles, buttons and hidden elements.
    /// </summary>
    public void ClearUI()
    {
        ClearAllots();
        ClearMessage();
        ClearCustomAnimations();
        ClearTitles();
        ClearButtons();
        ClearHidingElements();
    }
}
