/*
 * Each physics step sets Detect to whether any collider on the mask layers overlaps a sphere of
 * radius centred five units ahead along forward. The gizmo draws that same sphere in green.
 */
using UnityEngine;

public class AICarTrigger : MonoBehaviour
{
	private bool _detect = false;
	public bool Detect 
	{
		get
		{
			return _detect;
		}
		set
		{
			_detect = value;
		}
	}

	public LayerMask mask;
	[SerializeField]
	public float radius=3;
	[SerializeField]
	[Range(0.0f,100.0f)]
	public float stoppingChance;
    void FixedUpdate()
    {
        _detect = Check();
    }

    void OnDrawGizmos()
    {
        Gizmos.color=Color.green;
        Gizmos.DrawWireSphere(transform.position+transform.forward*5, radius);
    }

	bool Check()
	{
		Collider[] cols = Physics.OverlapSphere (transform.position+transform.forward*5, radius,mask.value);

        if (cols.Length>0)
		{
			return true;
		}
		return false;
	}
}
