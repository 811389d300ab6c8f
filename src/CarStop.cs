using UnityEngine;

/// <summary>
/// Brakes a car to a standstill, taking off up to 50 units per second of speed each second.
/// </summary>
public class CarStop : MonoBehaviour
{
    private Rigidbody m_rigidbody;

    private float speed = 50f;

    // Use this for initialization
    private void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    private void Update()
    {
        m_rigidbody.velocity = Vector3.MoveTowards(m_rigidbody.velocity, Vector3.zero, Time.deltaTime * speed);
    }
}
