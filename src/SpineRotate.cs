/*
 * After animation each frame, tilts this bone by ang_kof degrees about axis while the root is in
 * machine-gun mode, alive and not ragdolled.
 */
using UnityEngine;

public class SpineRotate : MonoBehaviour
{
    private Animator antr;
    private CharLife cl;
    public Vector3 axis = Vector3.right;
    public float ang_kof = -70;
    float ang_cur;
    RagdollHelper rdhlper;
    void Start()
    {
        rdhlper = GetComponentInParent<RagdollHelper>();
        antr = transform.root.GetComponent<Animator>();
        cl = transform.root.GetComponent<CharLife>();
    }
    void LateUpdate()
    {
        // Halving eases the tilt back out after the mode ends: -70, then -35, then -17.5.
        ang_cur = ang_cur / 2;
        if (antr.GetBool("MachineGunMode") && cl.CurrentHealth > 0 && !rdhlper.ragdolled)
        {
            ang_cur = ang_kof;
        }
        transform.rotation *= Quaternion.AngleAxis(ang_cur, axis.normalized);
    }
}
