/*
 * Every half second, after a random first delay of at most one second, shows the fire icon on this
 * button while the Player-tagged character holds a RangedWeapon and is active and enabled, and the
 * fist icon otherwise. The character is looked up lazily; the tick that finds it returns without
 * changing the sprite, so the first icon update waits one more tick.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireBtnAutoImage : MonoBehaviour
{
    [SerializeField]
    private Sprite _fistIcon;
    [SerializeField]
    private Sprite _fireIcon;

    UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _playerPersonal;

    UnityEngine.UI.Image _btnImage;

    private void Start()
    {
        _btnImage = GetComponent<Image>();
        InvokeRepeating("Work", Random.value, 0.5f);
    }
    private void Work()
    {
        if (_playerPersonal == null)
        {
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                if (GameObject.FindGameObjectWithTag("Player").GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>())
                {
                    _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
                }
            }
            return;
        }

        // The implicit bool check on currentWeapon also rejects a weapon object that was destroyed
        // but not yet set to null.
        if (_playerPersonal.currentWeapon && Condition() && _playerPersonal.isActiveAndEnabled)
        {
            _btnImage.sprite = _fireIcon;
        }
        else
        {
            _btnImage.sprite = _fistIcon;
        }
    }

    bool Condition()
    {
        bool result = false;
        if (_playerPersonal.currentWeapon is RangedWeapon)
        {
            result = true;
        }

        return result;
    }
}
