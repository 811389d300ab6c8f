/*
 * Tracks health for an object and reports every change through OnHealthChanged as (current, max).
 * Start fills health to maxHealth. Damage is scaled by _damageMultiplier. When health reaches
 * zero, a TargetableObject in the children is removed and the GameObject may be scheduled for
 * destruction.
 */
using UnityEngine;


public class DestroyableObject : MonoBehaviour {

  #region Fields
  public float currentHealth = 100;
  [SerializeField]
  private float maxHealth = 100f;

  public bool destroyGOAfterDeath = true;
  public float destroyTime = 3f;

  [SerializeField]
  protected float _damageMultiplier = 1f;
  #endregion

  #region Properties
  public float CurrentHealth {
    get { return currentHealth; }
  }

  public float MaxHealth {
    get { return maxHealth; }
    set { maxHealth = value; }
  }
  #endregion
  #region MonoMethods
  protected virtual void Start() {
    RestoreHealth();
  }

  protected virtual void OnDestroy() {

  }
  #endregion
  #region Public
  public event System.Action<float, float> OnHealthChanged;

  public virtual void RestoreHealth() {
    currentHealth = maxHealth;
    // Clamping keeps health inside 0..MaxHealth, which also pins a negative maxHealth to zero.
    currentHealth = Mathf.Clamp(currentHealth, 0f, MaxHealth);
    if (OnHealthChanged != null) {
      OnHealthChanged(currentHealth, maxHealth);
    }
  }

  public virtual void RestoreHealth(float count) {
    currentHealth += count;
    // Healing is capped at MaxHealth, so with 100 max and 90 current, RestoreHealth(30) leaves
    // 100.
    currentHealth = Mathf.Clamp(currentHealth, 0f, MaxHealth);
    if (OnHealthChanged != null) {
      OnHealthChanged(currentHealth, maxHealth);
    }
  }

  public virtual void RestoreHealthPercentage(float p) {
    // p is a fraction of maxHealth, so p = 0.25 with a max of 100 heals 25 points.
    RestoreHealth(maxHealth * p);
    if (OnHealthChanged != null) {
      OnHealthChanged(currentHealth, maxHealth);
    }
  }

  public virtual void TakeDamage(float damage) {
    // With damage 40 and a multiplier of 1.5, health drops by 60.
    currentHealth -= damage * _damageMultiplier;
    if (currentHealth <= 0) {
      // Removing the TargetableObject component stops the object from being picked as a target
      // once it is dead.
      if (GetComponentInChildren<TargetableObject>()) {Destroy(GetComponentInChildren<TargetableObject>());}
      currentHealth = 0;
      DestroyObject();
    }
    if (OnHealthChanged != null) {
      OnHealthChanged(currentHealth, maxHealth);
    }
  }

  public virtual void TakeDamage(float damage, GameObject damageSource) {
    TakeDamage(damage);
  }

  public virtual void DestroyObject() {
    if (destroyGOAfterDeath) {
      // The delay is destroyTime plus a random 0..1 s, so the default gives 3 to 4 seconds.
      Destroy(gameObject, destroyTime + Random.value);
    }
  }
  #endregion
}
