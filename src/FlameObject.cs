/*
 * An object that burns: fire damage first wears down its fire resistance and then its health. Each
 * hit on health reports completion to a parent BaseQuest, and the object is destroyed once health
 * drops below zero.
 */
using UnityEngine;

public class FlameObject : MonoBehaviour, IFire
{
    [SerializeField]
    private float health;
    private float fireResistance;
    [SerializeField]
    private float maxFireResistance;
    // Use this for initialization
    void Start () {
        RenewFireResistance();
    }

    public float MaxFireResistance
    {
        get
        {
            return maxFireResistance;
        }
    }

    public float FireResistance
    {
        set
        {
            fireResistance = value;
        }
        get
        {
            return fireResistance;
        }
    }

    public void DealFireDamage(float damage)
    {
        // For example, with resistance 10 and damage 4, three hits leave resistance at -2, and the
        // fourth hit goes to health. Damage beyond zero resistance is not carried over to health.
        // GetComponentInParent needs a BaseQuest on this object or a parent.
        if (fireResistance > 0){
            fireResistance -= damage;
        } else {
            health -= damage;
            GetComponentInParent<BaseQuest>().Completed(true                                                                                                                                            );
            if (health < 0)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Called from Start so that a new object begins at full resistance.
    /// </summary>
    public void RenewFireResistance()
    {
        fireResistance = maxFireResistance;
    }
}
