/*
 * Moves a character by animator root motion and keeps it grounded from two foot sensors instead of
 * gravity. Start gathers the FootPlacementData children and turns root motion on. OnAnimatorMove
 * adds each animated position and rotation change to the transform, and FixedUpdate switches
 * gravity from the feet's onGraund states.
 */
using UnityEngine;

public class DZCharController : MonoBehaviour {

    Animator m_Animator;
	Rigidbody m_Rigidbody;

    FootPlacementData[] foots;

    private bool bothLegOnGrTrigger;

    private float graunDetectOffset = 1f;


	void Start () {
        foots = GetComponentsInChildren<FootPlacementData>();
        m_Animator = GetComponentInChildren<Animator>();
		m_Rigidbody = GetComponent<Rigidbody>();

		m_Animator.applyRootMotion = true;
	}

    void FixedUpdate()
    {
        // Needs at least two foot sensors. With both nonzero, gravity is off and the body rises at
        // 0.1 per second if both are 2, otherwise it is stopped. With either at 0, gravity
        // returns.
        if (foots[0].onGraund != 0 && foots[1].onGraund != 0)
        {
            if(foots[0].onGraund == 2 && foots[1].onGraund == 2)
            {
                m_Rigidbody.velocity = Vector3.up * 0.1f;
            }
            else
            {
                m_Rigidbody.velocity = Vector3.zero;
            }

            m_Rigidbody.useGravity = false;
        }
        else if(foots[0].onGraund == 0 || foots[1].onGraund == 0)
        {
            m_Rigidbody.useGravity = true;
        }
    }

    void FixedUpdate1()
    {
        print(foots.Length);
        print(foots[0].GetCurrentFootWeight());
        print(foots[1].GetCurrentFootWeight());

        Debug.DrawLine(transform.position + transform.up * graunDetectOffset, transform.position + transform.up * graunDetectOffset - transform.up * graunDetectOffset);
        RaycastHit hit;
        // Casts down on layer mask 1 from graunDetectOffset above the pivot to 0.05 below it, then
        // pulls toward the hit at three times the gap per second or snaps onto it.
        if (Physics.Raycast(transform.position + transform.up * graunDetectOffset, -transform.up, out hit, graunDetectOffset + 0.05f, 1))
        {
            Vector3 hitPoint = hit.point;

            Vector3 direction = -transform.position + hitPoint;

            float power = 3;
            if (direction.magnitude * power > Time.fixedDeltaTime)
            {
                m_Rigidbody.velocity = direction * power;
            }
            else
            {
                transform.position = hitPoint;
                m_Rigidbody.velocity = Vector3.zero;
            }
            m_Rigidbody.useGravity = false;

        }
        else
        {
            m_Rigidbody.useGravity = true;
        }
    }

	public void OnAnimatorMove()
    {
        transform.position += m_Animator.deltaPosition;
        transform.rotation *= m_Animator.deltaRotation;
	}
}
