/*
 * Turns on-screen car controls into CrossPlatformInputManager axes every frame. Gas and brake
 * buttons set Vertical, and each button in a pair only counts when both are assigned. Horizontal
 * comes from the left and right buttons, or else from the steering wheel, or else from device
 * tilt.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Effects;
using UnityStandardAssets.ImageEffects;

public class GTAButtonsManager : MonoBehaviour {

	[SerializeField]
	private RCC_UIController _gasButton;

	[SerializeField]
	private RCC_UIController _brakeButton;

	[SerializeField]
	private RCC_UIController _leftButton;

	[SerializeField]
	private RCC_UIController _rightButton;

	[SerializeField]
	private RCC_UISteeringWheelController _steerWheel;

	private const string _jump = "Jump";//button for jump and on vehicle
	private const string _fire1 = "Fire1";//button for kick and shodt
	private const string _fire3 = "Fire3";//button for hit
	private const string _nextWeapon = "NextWeapon";

	private const string _horizontal = "Horizontal";
	private const string _vertical = "Vertical";
	private const string _mouseX = "Mouse X";
	private const string _enterBtn = "Submit";	
	
	void Start()
	{
	}

	void Update() {
	
		// Without both buttons, Vertical is not written here at all. Gas wins when both buttons
		// are held.
		if (_gasButton != null && _brakeButton != null) {
			if (_gasButton.pressing) {
				CrossPlatformInputManager.SetAxis (_vertical, 1);
			} else if (_brakeButton.pressing) {
				CrossPlatformInputManager.SetAxis (_vertical, -1);
			} else
				CrossPlatformInputManager.SetAxis (_vertical, 0);
		}

		if (_leftButton != null && _rightButton != null) {
			// Left wins when both buttons are held.
			if (_leftButton.pressing) {
				CrossPlatformInputManager.SetAxis (_horizontal, -1);
			} else if (_rightButton.pressing) {
				CrossPlatformInputManager.SetAxis (_horizontal, 1);
			} else
				CrossPlatformInputManager.SetAxis (_horizontal, 0);
		} else if (_steerWheel != null) {
			CrossPlatformInputManager.SetAxis (_horizontal, _steerWheel.input);
		}
		else CrossPlatformInputManager.SetAxis (_horizontal, Input.acceleration.x * 2);
	}
}
