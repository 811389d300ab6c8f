/*
 * Drives one tutorial stage. When enabled it shows the stage message, starts flashing the chosen
 * UI elements, gives the player weapons with ammo, and swaps the player's fly, pick-up and climb
 * flags for its own after saving the old values. OnDisable reverses all of this. While active, it
 * feeds progress into the parent TutorialQuest from the input that matches its stage type, or from
 * the player entering its trigger. TutorialQuest activates points one at a time, so each point's
 * OnEnable and OnDisable bracket its stage.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;

/// <summary>
/// <para> Стадия обучения. </para>
/// </summary>
public class TutorialPoint : MonoBehaviour
{
    [SerializeField]
    private TutorialQuest.TutorialStageType _tutorialStageType;

    /// <summary>
    /// Set in OnEnable from the parent chain; the trigger, Update and OnDisable all rely on it.
    /// </summary>
    private TutorialQuest _tutorialQuest;

    private const string _jump = "Jump";
    private const string _fire1 = "Fire1";
    private const string _nextWeapon = "NextWeapon";
    private const string _horizontal = "Horizontal";
    private const string _vertical = "Vertical";
    private const string _mouseX = "Mouse X";
    private const string _mouseY = "Mouse Y";
    private const string _enterBtn = "Submit";
    private const string _pickUpObjectBtn = "PickUpObject";

    /// <summary>
    /// Captured in OnEnable only when a Player exists, and written back in OnDisable.
    /// </summary>
    private bool _canFlyDefaultValue;
    private bool _canPickUpObjectsDefaultValue;
    private bool _canClimbDefaultValue;

    [SerializeField]
    private bool _canFly;

    [SerializeField]
    private bool _canPickUpObjects;

    [SerializeField]
    private bool _canClimb;

    [SerializeField]
    private UIElement[] _flashingUI = new UIElement[0];

    [SerializeField]
    private Weapon.WeaponID[] _givenWeapon = new Weapon.WeaponID[0];

    [SerializeField]
    private string _message = string.Empty;

    /// <summary>
    /// <para> При входе в зону обнаружения триггера увеличивает прогресс. </para>
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        // A trigger adds a full stage of progress, so touching the point completes any stage type
        // in one go.
        if (c.gameObject.tag.Equals("Player"))
        {
            _tutorialQuest.AddProgress(1f);
        }
    }

    /// <summary>
    /// <para> Обновление окна обучения. </para>
    /// </summary>
    private void Update()
    {
        switch (_tutorialStageType)
        {
            // Stages of type other advance only through the trigger or the DestroyableObject path
            // in OnDisable.
            case TutorialQuest.TutorialStageType.other:
                break;
            case TutorialQuest.TutorialStageType.lookAround:
                // The sum of both absolute mouse axes times 0.01 is added each frame. A per-frame
                // total of 2 adds 0.02, so about 50 such frames fill the stage, and the rate
                // depends on frame rate.
                float axis = Mathf.Abs(CrossPlatformInputManager.GetAxis(_mouseX)) + Mathf.Abs(CrossPlatformInputManager.GetAxis(_mouseY));
                _tutorialQuest.AddProgress(axis * .01f);
                break;
            case TutorialQuest.TutorialStageType.walkAround:
                // Full input on one movement axis adds 0.01 per frame, so about 100 frames of
                // walking fill the stage.
                axis = Mathf.Abs(CrossPlatformInputManager.GetAxis(_horizontal)) + Mathf.Abs(CrossPlatformInputManager.GetAxis(_vertical));
                _tutorialQuest.AddProgress(axis * .01f);
                break;
            case TutorialQuest.TutorialStageType.takeGun:
                if (CrossPlatformInputManager.GetButtonDown(_nextWeapon))
                {
                    // Three presses at .34 reach 1.02, which clears the threshold of 1.
                    _tutorialQuest.AddProgress(.34f);
                }
                break;
            case TutorialQuest.TutorialStageType.shoot:
                if (CrossPlatformInputManager.GetButtonDown(_fire1))
                {
                    // About five shots at .20 fill the stage.
                    _tutorialQuest.AddProgress(.20f);
                }
                break;
            case TutorialQuest.TutorialStageType.jump:
                if (CrossPlatformInputManager.GetButtonDown(_jump))
                {
                    _tutorialQuest.AddProgress(.34f);
                }
                break;
        }
    }

    /// <summary>
    /// <para> При включении объекта настраивает обучение. </para>
    /// </summary>
    void OnEnable()
    {
        // TutorialUI is expected as a live singleton whenever a point is enabled.
        TutorialUI.Instance.SetMessage(_message);

        _tutorialQuest = GetComponentInParent<TutorialQuest>();

        for (int i = 0; i < _flashingUI.Length; i++)
        {
            UIChanger.Instance.StartFlashingUIElement(_flashingUI[i]);
        }

        for (int i = 0; i < _givenWeapon.Length; i++)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().AddWeapon(_givenWeapon[i]);
            // Each granted weapon gets 999999 bullets; OnDisable removes a larger count.
            GameObject.FindGameObjectWithTag("Player").GetComponent<Inventory>().AddBullets(_givenWeapon[i], 999999);
        }

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            var player = GameObject.FindGameObjectWithTag("Player").GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();

            // Saves the current abilities before overwriting them, so OnDisable can restore them.
            _canFlyDefaultValue = player.canFly;
            _canPickUpObjectsDefaultValue = player.CanPickUpObjects;
            _canClimbDefaultValue = player.canClimbing;


            player.canFly = _canFly;
            player.CanPickUpObjects = _canPickUpObjects;
            player.canClimbing = _canClimb;
        }
    }

    /// <summary>
    /// <para> При выключении объекта все настраивает под обычный режим. </para>
    /// </summary>
    void OnDisable()
    {
        var player = GameObject.FindGameObjectWithTag("Player") == null ? null : GameObject.FindGameObjectWithTag("Player").GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        if (player != null)
        {
            player.canFly = _canFlyDefaultValue;
            player.CanPickUpObjects = _canPickUpObjectsDefaultValue;
            player.canClimbing = _canClimbDefaultValue;

            // Switches the player to noWeapon before the granted weapons and their ammo are
            // removed.
            player.TakeWeapon(Weapon.WeaponID.noWeapon);

            for (int i = 0; i < _givenWeapon.Length; i++)
            {
                player.gameObject.GetComponent<Inventory>().RemoveWeapon(_givenWeapon[i]);
                player.gameObject.GetComponent<Inventory>().RemoveBullets(_givenWeapon[i], 999999999);
            }
        }



        for (int i = 0; i < _flashingUI.Length; i++)
        {
            UIChanger.Instance.StopFlashingUIElement(_flashingUI[i]);
        }

        // Disabling a point that carries a DestroyableObject adds a full stage of progress.
        if (GetComponent<DestroyableObject>() != null)
        {
            _tutorialQuest.AddProgress(1);
        }
    }
}
