/*
 * Watches the player's health and stamina and reacts while the fight panel is wanted: it
 * highlights the aid or energy button, briefly slows game time on low health, and opens a
 * second-chance window some time after health reaches zero. FixedUpdate finds the tagged player,
 * caches its CharLife and subscribes to its health event, then polls stamina from the shared
 * CharParameters_Kostil instance every fixed step. Flags stop each alert from re-firing until its
 * condition clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerListner : MonoBehaviour
{
    [SerializeField] private float _slowDownLength;
    [SerializeField] private float _slowDownMultiplier;
    [SerializeField] private float _startSlowingDownTimeAtHealt;
    [SerializeField] private float _stopSlowingDownTimeAtHealt;
    [SerializeField] private float _timeBeforeSecondChance;
    private bool _secondChanceWindowWillShown;
    private GameObject _player;
    private CharLife _playersLife;
    private bool isShownHealthAllert;
    private bool isShownEnergyAllert;

    private bool isTimeSlowedDown;

    /// <summary>
    /// Subscribes only if the life component was already found, as on re-enable; the first
    /// subscription happens in FixedUpdate.
    /// </summary>
    private void OnEnable()
    {
        if(_playersLife != null) {
            _playersLife.OnHealthChanged += HealthChanged;
        }
    }

    private void OnDisable()
    {
        if(_playersLife != null) {
            _playersLife.OnHealthChanged -= HealthChanged;
        }
    }

    private void FixedUpdate()
    {
        // The tag lookup repeats each fixed step until a player exists; after that this branch is
        // skipped, so the handler is added once.
        if(_player == null) {
            FindPlayer();
            if(_player != null) {
                _playersLife = _player.GetComponent<CharLife>();
                _playersLife.OnHealthChanged += HealthChanged;
            }
        }
        StaminaChanged();
    }

    private void StaminaChanged()
    {
        if(CharParameters_Kostil.inst != null) {
            UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter TPC = CharParameters_Kostil.inst.tpc;
            // The threshold is a fraction of the maximum: with Max_stamina 100 and a fraction of
            // 0.3, the alert starts at stamina 30 or below. Stamina reuses the health-named start
            // fraction.
            if(TPC.staminaParam <= CharParameters_Kostil.inst.Max_stamina * _startSlowingDownTimeAtHealt &&
                PlayerState.Instance.neededUIPanel == UIPanelState.fight) {
                if(!isShownEnergyAllert) {
                    ExecuteLowEnergyLogic();
                }
            } else if(isShownEnergyAllert) {
                isShownEnergyAllert = false;
                UnHighlightButton(UIElement.energy);
            }
        }
    }

    private void HealthChanged(float currentHealth, float maxHealth)
    {
        // Clearing isTimeSlowedDown here lets a later drop in health slow time again.
        if(currentHealth >= maxHealth * _stopSlowingDownTimeAtHealt) {
            OnHealthRestored();
        }
        if(currentHealth <= maxHealth * _startSlowingDownTimeAtHealt && PlayerState.Instance.neededUIPanel == UIPanelState.fight) {
            if(!isShownHealthAllert) {
                ExecuteLowHealthLogic();
            }
        } else if(isShownHealthAllert) {
            isShownHealthAllert = false;
            UnHighlightButton(UIElement.aids);
        }
        // The flag allows only one delayed window to be scheduled while health stays at or below
        // zero; ShowSecondChanceWindow clears it.
        if(currentHealth <= 0 && !_secondChanceWindowWillShown) {
            _secondChanceWindowWillShown = true;
            // Invoke finds the method by its name string, so renaming ShowSecondChanceWindow
            // breaks this call.
            Invoke("ShowSecondChanceWindow", _timeBeforeSecondChance);
        }
    }

    private void ShowSecondChanceWindow()
    {
        SecondСhanceDeathController.OpenWindow();
        _secondChanceWindowWillShown = false;
    }

    private void FindPlayer()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    private void ExecuteLowEnergyLogic()
    {
        ShowLowEnergyAllert();
        HighLightButton(UIElement.energy);
        isShownEnergyAllert = true;
    }

    private void OnHealthRestored()
    {
        isTimeSlowedDown = false;
        UnHighlightButton(UIElement.aids);
    }

    private void ShowLowEnergyAllert()
    {

    }

    private void ExecuteLowHealthLogic()
    {
        ShowLowHealtAllert();
        if(!isTimeSlowedDown) {
            SlowDownTime();
        }
        HighLightButton(UIElement.aids);
        isShownHealthAllert = true;
    }

    private void ShowLowHealtAllert()
    {

    }

    private void SlowDownTime()
    {
        isTimeSlowedDown = true;
        StartCoroutine(SlowDownTimeCoroutine());
    }

    private void HighLightButton(UIElement button)
    {
        UIChanger.Instance.StartHightLightingUIElement(button);
    }

    private void UnHighlightButton(UIElement button)
    {
        UIChanger.Instance.StopHightLightingUIElement(button);
    }

    private IEnumerator SlowDownTimeCoroutine()
    {
        Time.timeScale *= _slowDownMultiplier;
        // fixedDeltaTime is saved for restoring, then scaled by the same factor so physics keeps
        // roughly the same steps per real second.
        float deltaTime = Time.fixedDeltaTime;
        Time.fixedDeltaTime*= _slowDownMultiplier;
        // WaitForSeconds counts scaled time; from a time scale of 1, length 2 and multiplier 0.5
        // give a 1-second scaled wait, which is 2 real seconds.
        yield return new WaitForSeconds(_slowDownLength * _slowDownMultiplier);
        // The time scale goes back to 1, not to its value before the slow-down.
        Time.timeScale = 1;
        Time.fixedDeltaTime = deltaTime;
    }
}
