/*
 * Every 0.3 seconds tracks the Player-tagged character and switches between two aim displays. With
 * a RangedWeapon and no BattleTarget it shows this Image as a crosshair and collapses the line.
 * With a BattleTarget it hides the Image, and ManualLateUpdate draws a 30-unit LineRenderer
 * segment from the weapon's fireSpot along its forward axis. ManualLateUpdate is subscribed to
 * charManualLateUpdateEvent when the character is first found and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetImage : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and the latest Work call of any of them sets it.
    /// It is true while a ranged weapon is held and the character is active and enabled.
    /// </summary>
    private static bool _isAimModeOn = false;
    public static bool IsAimModeOn
    {
        get { return TargetImage._isAimModeOn; }
    }

    private Image _image;
    private LineRenderer _line;
    UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _playerPersonal;

    UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl _playerUserController;

    private Transform _fireSpot;

    void Start()
    {
        _image = GetComponent<Image>();
        _line = GetComponent<LineRenderer>();
        InvokeRepeating("Work", 0f, 0.3f);
    }

    void OnDestroy()
    {
        if (_playerPersonal != null)
        {
            _playerPersonal.charManualLateUpdateEvent -= ManualLateUpdate;
        }
    }

    void ManualLateUpdate()
    {
        // Null while no target is locked, which leaves the line as Work last set it.
        if (_fireSpot != null)
        {
            _line.SetPosition(0, _fireSpot.position);
            _line.SetPosition(1, _fireSpot.position + _fireSpot.forward * 30);
        }
    }

    void Work()
    {
        if (_playerPersonal == null)
        {
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                if (GameObject.FindGameObjectWithTag("Player").GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>())
                {
                    _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
                    _playerPersonal.charManualLateUpdateEvent += ManualLateUpdate;
                    _playerUserController = _playerPersonal.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>();
                }
            }
            return;
        }

        if (_playerPersonal.currentWeapon && _playerPersonal.currentWeapon is RangedWeapon && _playerPersonal.isActiveAndEnabled)
        {
            _isAimModeOn = true;
            if (_playerUserController.BattleTarget == null)
            {
                _image.enabled = true;

                // Placing both ends at the origin makes the line zero-length, so it is hidden
                // without disabling the renderer.
                _line.SetPosition(0, Vector3.zero);
                _line.SetPosition(1, Vector3.zero);
                _fireSpot = null;
                return;
            }
            else
            {
                _image.enabled = false;
                _fireSpot = (_playerPersonal.currentWeapon as RangedWeapon).fireSpot;
            }
        }
        else
        {
            _line.SetPosition(0, Vector3.zero);
            _line.SetPosition(1, Vector3.zero);
            _fireSpot = null;

            _image.enabled = false;
            _isAimModeOn = false;
        }
    }
}
