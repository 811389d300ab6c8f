/*
 * Shows a short-lived notification panel loaded from Resources. The static ShowNotification makes
 * a copy of the prefab, and Setup fills in the icon and translated text, pins the panel to the
 * top, middle or bottom, offsets it by its own size and tweens it back to its resting spot. The
 * panel then removes its whole game object in one of three ways: on a timer, on a click on the
 * panel, or on any mouse press when screen-tap hiding is on. In both click paths the click
 * callback runs before the close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UINotification : MonoBehaviour, IPointerClickHandler
{
	const string PREFAB_NAME = "UINotification";
	public delegate void UINotificationClickHandler();

	public RectTransform notificationPanel;
	public Image icon;
	public Text message;

	/// <summary>
	/// Stored so OnPointerClick can run the same callback as the panel button.
	/// </summary>
	UINotificationClickHandler onClick;
	bool hideOnClickOnScreen = false;

	void Update()
	{
        // GetMouseButton is true on every frame the button is held, so with hideOnClickOnScreen
        // set, a press anywhere on screen closes the panel on the first frame of the press.
        if (Input.GetMouseButton(0) && hideOnClickOnScreen)
		{
			Close();
		}
	}

    //Mozhete ispolzovat eto static method , chtoby using sozdat UINotification s animaciey froma
	public static void ShowNotification(Sprite icon, string message, float showTime = 0f, bool hideOnClickOnScreen = false, UINotificationClickHandler onClick = null, UINotificationParameters parameters = null)
	{
		// The prefab must sit in a Resources folder under exactly this name; otherwise only an
		// error is logged and nothing is shown.
		UINotification prefab = Resources.Load<UINotification>(PREFAB_NAME);
		if(prefab != null)
		{
            UINotification instance = Instantiate(prefab);
            instance.Setup(icon, message, showTime, hideOnClickOnScreen, onClick, parameters);
		}
		else
		{
			Debug.LogError("[UINotification] Missing prefab");
		}
	}
		
	/// <summary>
	/// Without a parameters object the panel takes the TopSmall preset.
	/// </summary>
	void Setup(Sprite icon, string message, float showTime = 0f, bool hideOnClickOnScreen = false, UINotificationClickHandler onClick = null, UINotificationParameters parameters = null)
	{
		if(parameters == null)
		{
			parameters = UINotificationParameters.TopSmall;
		}

		// A null icon keeps whatever sprite the prefab already has.
		if(icon != null)
		{
			this.icon.sprite = icon;
		}
			
		// The message is treated as a localization key; a key missing from the table is shown as
		// given.
		this.message.text = XLocalization.Get(message);
			
        this.hideOnClickOnScreen = hideOnClickOnScreen;
        this.onClick = onClick;

		// Zero or a negative time starts no timer, so the panel stays until it is clicked.
		if(showTime > 0f)
		{
			StartCoroutine(CloseDelayed(showTime));
		}

        // The lambda captures the onClick parameter, which is the same delegate stored in the
        // field.
        notificationPanel.GetComponent<Button>().onClick.AddListener(delegate
        {
            if (onClick != null)
            {
                onClick();
            }
            Close();
        });

		// Pivot and both anchors are set to the same point, so a zero anchoredPosition puts the
		// panel's matching edge on that edge of its parent; for example, TOP pins the panel's top
		// centre to the top centre.
		switch(parameters.anchoredTo)
		{
			case UINotificationParameters.NotificationAchor.TOP:
				notificationPanel.pivot = new Vector2(0.5f, 1f);
				notificationPanel.anchorMax = new Vector2(0.5f, 1f);
				notificationPanel.anchorMin = new Vector2(0.5f, 1f);
				notificationPanel.anchoredPosition = Vector3.zero;
			break;
			case UINotificationParameters.NotificationAchor.MIDDLE:
				notificationPanel.pivot = new Vector2(0.5f, 0.5f);
				notificationPanel.anchorMax = new Vector2(0.5f, 0.5f);
                notificationPanel.anchorMin = new Vector2(0.5f, 0.5f);
				notificationPanel.anchoredPosition = Vector3.zero;
			break;
			case UINotificationParameters.NotificationAchor.BOTTOM:
				notificationPanel.pivot = new Vector2(0.5f, 0f);
				notificationPanel.anchorMax = new Vector2(0.5f, 0f);
				notificationPanel.anchorMin = new Vector2(0.5f, 0f);
				notificationPanel.anchoredPosition = Vector3.zero;
			break;
		}

		notificationPanel.sizeDelta = parameters.size;

		// The resting world position is recorded after anchoring and sizing, and it becomes the
		// target of the tween below.
		Vector3 startPos = notificationPanel.position;

		// Each slide case shifts the panel by one width or height, so a 400 by 100 panel with
		// FROMTOP starts 100 units higher in world position and drops back into place. NONE and
		// ALPHA leave it where it is, so the tween has no distance to cover.
		switch(parameters.startAnim)
		{
			case UINotificationParameters.AnimationType.NONE:
			break;
			case UINotificationParameters.AnimationType.FROMBOTTOM:
				notificationPanel.position = new Vector2(notificationPanel.position.x, notificationPanel.position.y - notificationPanel.sizeDelta.y);
			break;
			case UINotificationParameters.AnimationType.FROMLEFT:
				notificationPanel.position = new Vector2(notificationPanel.position.x - notificationPanel.sizeDelta.x, notificationPanel.position.y);
			break;
			case UINotificationParameters.AnimationType.FROMRIGHT:
				notificationPanel.position = new Vector2(notificationPanel.position.x + notificationPanel.sizeDelta.x, notificationPanel.position.y);
			break;
			case UINotificationParameters.AnimationType.FROMTOP:
				notificationPanel.position = new Vector2(notificationPanel.position.x, notificationPanel.position.y + notificationPanel.sizeDelta.y);
			break;
			case UINotificationParameters.AnimationType.ALPHA:
			break;
		}

		// The tween ignores timeScale, so it still plays while the game is paused at timeScale
		// zero.
		LeanTween.move(notificationPanel.gameObject, startPos, 1f).setEase(LeanTweenType.easeOutElastic)
			.setIgnoreTimeScale(true);
	}
		
	public void Close()
	{
		Destroy(gameObject);
	}
		
	/// <summary>
	/// The realtime wait keeps the auto-close timer running while timeScale is zero.
	/// </summary>
	System.Collections.IEnumerator CloseDelayed(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		Close();
	}

	/// <summary>
	/// Fires for pointer clicks that reach this component's object, in addition to the button
	/// listener added in Setup.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if(onClick != null)
		{
			onClick();
		}
		Close();
	}
}
