/*
 * Holds icon sprites assigned in the inspector and this object's Image. Every half second, after a
 * random first delay of at most one second, it tries to find the GTAThirdPersonCharacter on the
 * Player-tagged object and caches it once found.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeGunBtnImageSwitcher : MonoBehaviour
{
    [SerializeField]
    private Sprite _defIcon;
    [SerializeField]
    private Sprite _knifeIcon;
    [SerializeField]
    private Sprite _pistolIcon;
    [SerializeField]
    private Sprite _shotgunIcon;
    [SerializeField]
    private Sprite _automateIcon;
    [SerializeField]
    private Sprite _rocketlunchIcon;
    [SerializeField]
    private Sprite _molotovlunchIcon;


    UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _playerPersonal;

    UnityEngine.UI.Image _btnImage;

    void Start ()
    {
        _btnImage = GetComponent<Image>();
        InvokeRepeating("Work", Random.value, 0.5f);
    }
	
	void Work ()
    {
        // Unity's overloaded null check treats a destroyed player as null, so the lookup runs
        // again after the player is destroyed.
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
    }
}
