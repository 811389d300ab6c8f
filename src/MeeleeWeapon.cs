/*
 * A close-range weapon: each attack casts one ray from the character root and hurts the first
 * CharLife it finds. The hit body is pushed in proportion to the attack strength.
 */
using UnityEngine;

public class MeeleeWeapon : Weapon
{
    public override void Start()
    {
        base.Start();
    }

	// Update is called once per frame
	void Update ()
    {
	    
	}
    
    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        Debug.DrawRay(transform.position, transform.root.forward);
        RaycastHit hit ;

        // The ray starts one unit above the root and follows the root's forward direction up to
        // range, so it does not follow the weapon's own orientation.
        if (Physics.Raycast(transform.root.position + Vector3.up, transform.root.forward, out hit, range))
        {
            if(hit.rigidbody != null)
            {
                CharLife life = hit.rigidbody.GetComponent<CharLife>();
                if (life)
                {

                    // Blood effects on a Player-tagged target get no delay; all other targets get
                    // 0.2 seconds.
                    float bloodMoveSecs = 0.2f;
                    if (hit.transform.root.gameObject.CompareTag("Player"))
                        bloodMoveSecs = 0;
                    
                    life.TakeDamage(damage*strength, gameObject, bloodMoveSecs);
                    // The push is along the weapon's forward plus up, normalized. For example,
                    // strength 2 gives a force of 15000 and strength 1 gives 7500.
                    if (hit.rigidbody)
                      hit.rigidbody.AddForce( (transform.forward + Vector3.up * 1).normalized * 15000 * (strength / 2));
                }
            }
        }
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }
}
