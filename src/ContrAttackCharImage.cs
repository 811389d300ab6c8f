/*
 * Keeps this marker 2.5 units above its target and facing the main camera, and destroys it once
 * the target is gone or no longer in ContrAttackTargets.
 */
using UnityEngine;

public class ContrAttackCharImage : MonoBehaviour
{
    private Transform _target;


    public void SetTarget(Transform target)
    {
        _target = target;
    }

    void Update ()
    {
        if (_target == null || !ContrAttackTargetManager.ContrAttackTargets.Contains(_target))
        {
            Destroy(gameObject);
            return;
        }
        transform.position = _target.position + Vector3.up * 2.5f;
        transform.LookAt(Camera.main.transform);
	}
}
