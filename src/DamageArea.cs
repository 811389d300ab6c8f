/*
 * Damages any CharLife staying inside this trigger at damage per second, scaled by frame time.
 */
using UnityEngine;

public class DamageArea : MonoBehaviour {
    public float damage;

    private void OnTriggerStay(Collider col)
    {
        CharLife character = col.GetComponent<CharLife>();
        if (character)
        {
            character.TakeDamage(damage * Time.deltaTime);
        }
    }
}
