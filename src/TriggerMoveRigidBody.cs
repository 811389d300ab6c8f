/*
 * Carries rigidbodies inside this object's trigger along with it. Entering colliders that have a
 * Rigidbody are recorded per body, and exits remove them. Each frame every recorded body has its
 * velocity zeroed and is shifted by how far this object moved since the last frame. Entries whose
 * body or collider is gone or disabled are collected and removed after the loop, since the
 * dictionary cannot change while it is being enumerated.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerMoveRigidBody : MonoBehaviour
{
    private Dictionary<Rigidbody, Collider> _bodys = new Dictionary<Rigidbody, Collider>();
    private Vector3 _prevPosition = Vector3.zero;

    void Start()
    {
        _bodys = new Dictionary<Rigidbody, Collider>();
        // Starting from the current position keeps the first frame from shifting bodies by this
        // object's full distance from the origin.
        _prevPosition = transform.position;
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<Rigidbody>())
        {
            // The same body may enter twice, for example through a second collider.
            _bodys[c.GetComponent<Rigidbody>()] = c;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.GetComponent<Rigidbody>())
        {
            _bodys.Remove(c.GetComponent<Rigidbody>());
        }
    }

    void Update()
    {
        List<Rigidbody> container = new List<Rigidbody>();

        foreach (Rigidbody r in _bodys.Keys)
        {
            Collider collider;
            if (_bodys.TryGetValue(r, out collider))
            {
                // Bodies whose collider was disabled or destroyed are dropped, since no exit event
                // arrives for them.
                if (r == null || collider == null || !collider.enabled)
                {
                    container.Add(r);
                }
                else
                {
                    r.velocity = Vector3.zero;
                    r.transform.position += transform.position - _prevPosition;
                }
            }
            else
            {
                container.Add(r);
            }

        }

        foreach (Rigidbody r in container)
        {
            _bodys.Remove(r);
        }

        _prevPosition = transform.position;

    }
}
