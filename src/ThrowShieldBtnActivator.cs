/*
 * Each frame, shows the throw-shield button only when a Player-tagged character with a
 * ShieldController exists, the shield is held, and the saved CurQuest value exceeds the configured
 * quest. Player and shield are looked up lazily, and the button stays hidden on any frame where a
 * lookup runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class ThrowShieldBtnActivator : MonoBehaviour {

    GTAThirdPersonCharacter _player;
    ShieldController _shield;
    /// <summary>
    /// The comparison is strict: with 3 here, CurQuest must be 4 or more for the button to show.
    /// </summary>
    [SerializeField] int _shieldActiveFromQuest;

    [SerializeField] Button _throwShieldButton;

    // Update is called once per frame
    void Update()
    {
        if (_player == null)
        {
            FindPlayer();
            Disable();
            return;
        }
        if (_shield == null)
        {
            FindShield();
            Disable();
            return;
        }
        if(_shield.Thrown)
        {
            Disable();
            return;
        }
        if(_shieldActiveFromQuest < PlayerPrefs.GetInt("CurQuest"))
        {
            Enable();
        }
        else
        {
            Disable();
        }
    }

    void FindPlayer()
    {
        if(GameObject.FindGameObjectWithTag("Player"))
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();
    }

    void FindShield()
    {
        // Includes inactive children, so a disabled shield is still found.
        _shield = _player.GetComponentInChildren<ShieldController>(true);
    }

    void Enable()
    {
        _throwShieldButton.gameObject.SetActive(true);
    }

    void Disable()
    {
        _throwShieldButton.gameObject.SetActive(false);
    }
}
