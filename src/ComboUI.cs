/*
 * Counts consecutive player hits on NPCs and slides a combo panel in once the count passes one.
 * Start subscribes to NPCEventMaster's damage event, and each player hit resets a 3-second timer.
 * When the timer runs out, Update zeroes the count and slides the panel back out after a 1-second
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static ComboUI Instance;

    float _resetComboTime = 3f;
    float _resetComboTimer;

    int _comboCount;

    bool _showComboPanel;

    Text _comboText;

    const string _comboKeyString = "Combo";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _comboText = GetComponentInChildren<Text>();
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
    }

    void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        // Player
        if (source.CompareTag("Player"))
        {
            IncreaseComboCount();
        }
    }

    void OnDestroy()
    {
        if (NPCEventMaster.Instance)
        {
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
        }
    }

    void Update()
    {
        // After 3 seconds the count is cleared every frame, but the panel closes only once because
        // _showComboPanel guards it.
        if (_resetComboTimer < _resetComboTime)
        {
            _resetComboTimer += Time.deltaTime;
        }
        else
        {
            _comboCount = 0;
            if (_showComboPanel)
            {
                ClosePanel();
            }
        }
    }

    public void IncreaseComboCount()
    {
        _comboCount++;

        // The panel appears on the second hit: a count of 1 stays hidden, and a count of 2 slides
        // it to x = -120 over 0.3 s.
        if (!_showComboPanel && _comboCount > 1)
        {
            _showComboPanel = true;
            LeanTween.moveX(GetComponent<RectTransform>(), -120, .3f);
        }

        // The text updates on every hit, including the first, even while the panel is off-screen.
        _resetComboTimer = 0;
        _comboText.text = "Combo X " + _comboCount;
    }

    void ClosePanel()
    {
        LeanTween.moveX(GetComponent<RectTransform>(), 185f, .3f).setDelay(1f);
        _showComboPanel = false;
    }
}
