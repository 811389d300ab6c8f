/*
 * Runs the in-game HUD. Setting UIType shows the panels made for that state and hides the rest,
 * and tells PlayerState. A mission offer window registers itself in _missionAcceptWindow; once it
 * is closed, the HUD goes back to the state it had before. Controls are found by their UIElement
 * type among the HUD's children, inactive ones included. Of the in-car panels only the one at
 * GTACarInputTypesMeneger.inputType (modulo their number) shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class GTAUIManager : MonoBehaviour
{
    public static GTAUIManager Instance;

    public UIManageblePanel _missionAcceptWindow;

    [SerializeField]
    private UIPanelState _startState = UIPanelState.character;

    private UIPanelState _uiType;
    private UIPanelState _stateBeforeMission;
    private List<UIManageblePanel> _panels = new List<UIManageblePanel>();
    private List<UIManagebleElement> _elements = new List<UIManagebleElement>();

    public UIPanelState UIType
    {
        get { return _uiType; }
        set
        {
            if (value == UIPanelState.missionAccept && _uiType != UIPanelState.missionAccept)
                _stateBeforeMission = _uiType;

            _uiType = value;
            List<UIManageblePanel> inCar = _panels.FindAll(x => x != null && x.panelState == UIPanelState.inCar);
            foreach (var panel in _panels)
            {
                if (panel != null)
                    panel.gameObject.SetActive(panel.panelState == value && (value != UIPanelState.inCar || inCar.IndexOf(panel) == GTACarInputTypesMeneger.inputType % inCar.Count));
            }

            if (PlayerState.Instance != null)
                PlayerState.Instance.neededUIPanel = value;
        }
    }

    void Awake()
    {
        Instance = this;
        _panels.AddRange(GetComponentsInChildren<UIManageblePanel>(true));
        _elements.AddRange(GetComponentsInChildren<UIManagebleElement>(true));
    }

    void Start()
    {
        UIType = _startState;
    }

    void Update()
    {
        // The offer window destroys itself when a button closes it.
        if (_uiType == UIPanelState.missionAccept && _missionAcceptWindow == null)
            UIType = _stateBeforeMission;
    }

    public UIManagebleElement UIElementToButton(UIElement type)
    {
        return _elements.Find(x => x != null && x.type == type);
    }

    public void ShowUIElement(UIElement type)
    {
        SetElementActive(type, true);
    }

    public void HideUIElement(UIElement type)
    {
        SetElementActive(type, false);
    }

    void SetElementActive(UIElement type, bool active)
    {
        foreach (var element in _elements)
        {
            if (element != null && element.type == type && element.gameObject.activeSelf != active)
                element.gameObject.SetActive(active);
        }
    }
}
