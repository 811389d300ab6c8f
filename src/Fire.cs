using UnityEngine;

/// <summary>
/// Burning area. It damages IFire objects every physics step they stay in its trigger, and it
/// spreads by copying itself onto them.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour
{
    public float damage;
    public float lifeTime;

    private float currentLifeTime;
	// Use this for initialization
	void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        currentLifeTime += Time.deltaTime;
        if (lifeTime < currentLifeTime)
            Destroy(gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.GetComponent<IFire>() != null)
        {
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);
            // It spreads once resistance is not above zero and the target has no Fire
            // underneath it yet.
            if( other.gameObject.GetComponent<IFire>().FireResistance <= 0 && other.transform.GetComponentsInChildren<Fire>().Length == 0)
            {
                // The copy includes the current age. A fire with little time left spawns one that
                // burns out just as soon.
                GameObject go = Instantiate(gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                go.transform.SetParent(other.gameObject.transform);
                go.transform.localPosition = Vector3.zero;
            }
        }
    }
}
