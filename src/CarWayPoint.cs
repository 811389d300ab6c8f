/*
 * Node in a car waypoint graph. list_otm holds the outgoing links, and GetNext picks one of them
 * at random, or returns this node when there are none. The node runs in edit mode so its gizmos
 * draw the links, and a context menu clones a node that is linked after this one.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CarWayPoint : MonoBehaviour
{
	public enum Mark
	{
		none,upper,down,left,right
	}
	public Mark mark;

	public List<CarWayPoint> list_otm = new List<CarWayPoint> ();
	public List<CarWayPoint> _previousWaypoints=new List<CarWayPoint>();

	[ContextMenu("Clone")]
	void CloneWaypoint()
	{
		// Instantiate copies the serialized lists, so the clone's outgoing links are cleared. That
		// leaves the clone as a dead end which this node links to.
		CarWayPoint wp = Instantiate (this, transform.position, transform.rotation) as CarWayPoint;
		wp.list_otm.Clear ();
		this.list_otm.Add (wp);

		wp.transform.SetParent (this.transform.parent);
		wp.gameObject.name = "Waypoint";
	}


	void OnDrawGizmos()
	{
		if (Application.isPlaying)
			return;
		Gizmos.color = new Color (1, 1, 1, 0.5f);
			Gizmos.DrawCube(transform.position, Vector3.one * 5);

		if(list_otm.Count>0)
		{
			for (int i = 0; i < list_otm.Count; i++) 
			{
				// A null link ends drawing for this node, so later links in the list are not
				// drawn.
				if(list_otm[i]==null)
					return;
				Gizmos.color = Color.green;
				Vector3 curPos = transform.position + Vector3.up;
				Vector3 nextPos = list_otm[i].transform.position + Vector3.up;
				Gizmos.DrawLine (curPos, nextPos);
				Gizmos.color = Color.blue;
				Vector3 dir = nextPos - curPos;
				float dirMagnitude=dir.magnitude;
				Vector3 dirNormalize=dir / dirMagnitude;
				// The small cube three units short of the next node marks which way the link
				// points.
				Gizmos.DrawCube(nextPos -  dirNormalize* 3, Vector3.one);

			}
		}

	}
	/// <summary>
	/// Gets the next waypoint.
	/// </summary>
	/// <returns>The next waypoint.</returns>
	public CarWayPoint GetNext()
	{
		if (list_otm == null)
			return this;
		if(list_otm.Count<=0)
			return this;
		// The integer Random.Range excludes its upper bound, so each link from 0 to Count-1 is
		// equally likely.
		return list_otm [Random.Range(0,list_otm.Count)];

	}


}
