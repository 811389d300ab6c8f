/*
 * Blinks a UI Image once each time it is enabled. The color eases toward _color2 and holds there
 * for _timeClose seconds unless AccessTimeHide is set. It then eases back to _defaultColor, and
 * the component disables itself. Disabling at any point resets the image to the default color.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectImage : MonoBehaviour
{
    #region Fields

    enum StateOnceBlink
    {
        Start,
        End
    }

    [SerializeField]
    private float _speedBlink = 2f;

    [SerializeField]
    private Color _defaultColor = Color.white;

    [SerializeField]
    private Color _color2 = Color.white;

    [SerializeField]
    private float _timeClose = 2f;

    private StateOnceBlink _stateOnceBlink;

    private Image _mainImage;
    #endregion Fields

    #region Methods

    private bool stateColor;

    private float _lastTime;

    private bool _accessTimeHide;

    public bool AccessTimeHide
    {
        get
        {
            return _accessTimeHide;
        }
        set
        {
            _accessTimeHide = value;
        }
    }
    private void Start()
    {
        _mainImage = GetComponent<Image>();
    }

    private void OnDisable()
    {
        _mainImage.color = _defaultColor;
    }

    /// <summary>
    /// The Image is fetched here too because OnEnable runs before Start; the blink state and hold
    /// timer restart on every enable.
    /// </summary>
    private void OnEnable()
    {
        _mainImage = GetComponent<Image>();
        _mainImage.color = _defaultColor;
        _lastTime = 0f;
        _stateOnceBlink = StateOnceBlink.Start;
    }

    private void Update()
    {
        switch (_stateOnceBlink)
        {
            case StateOnceBlink.Start:
                // Lerp closes a fixed share of the gap per frame and never quite arrives: at speed
                // 2 and 0.016 s frames it closes 3.2% each frame, so a full-range gap needs about
                // 120 frames to come within CompareColor's tolerance.
                _mainImage.color = Color.Lerp(_mainImage.color, _color2, Time.deltaTime * _speedBlink);
                if (CompareColor(_mainImage.color, _color2))
                {
                    // While AccessTimeHide is true, the image stays at _color2 indefinitely.
                    if (!_accessTimeHide)
                    {
                        _lastTime += Time.deltaTime;

                        if(_lastTime >= _timeClose)
                        {
                            _lastTime = 0f;
                            _stateOnceBlink = StateOnceBlink.End;
                        } 
                    }
                }
            break;
            case StateOnceBlink.End:
                _mainImage.color = Color.Lerp(_mainImage.color, _defaultColor, Time.deltaTime * _speedBlink);
                if (CompareColor(_mainImage.color, _defaultColor))
                {
                    _lastTime += Time.deltaTime;
                    enabled = false;
                }
            break;
        }
    }

    /// <summary>
    /// Treats colors as equal when every channel, alpha included, is within 0.02.
    /// </summary>
    private bool CompareColor(Color color1, Color color2)
    {
        return Mathf.Abs(color1.r - color2.r) <= 0.02f
                && Mathf.Abs(color1.g - color2.g) <= 0.02f
                && Mathf.Abs(color1.b - color2.b) <= 0.02f
                && Mathf.Abs(color1.a - color2.a) <= 0.02f;
    }

    [ContextMenu("FillDefaultColor")]
    public void FillDefaultColor()
    {
        _defaultColor = GetComponent<Image>().color;
    }
    #endregion Methods
}
