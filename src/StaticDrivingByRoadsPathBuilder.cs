/*
 * Static NavMesh helpers on area mask 8. GetPointOnNavMeshEdge finds edge points for spawning
 * outside blocked areas. GetRandomTargetPosition picks a distant NavMesh point.
 * CalculatePathByRoads takes a NavMesh path, splits it into steps of at most 15 units and shifts
 * points toward the right-hand edge through FindRoadRightSidePosition. It then adds in-between
 * points and the target, and OptimizePath thins the result. A temporary GameObject serves as a
 * moving reference frame and is destroyed before it returns.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class StaticDrivingByRoadsPathBuilder {

	/// <summary>
	/// Static list shared by all callers; each transform blocks spawns inside its local ±0.5 box,
	/// so its scale sets the box size.
	/// </summary>
	private static List<Transform> areasBlockedForSpawn = new List<Transform>();
		
	public static List<Transform> AreasBlockedForSpawn{
		get{return areasBlockedForSpawn;}
	}

	public static bool GetPointOnNavMeshEdge(Vector3 centrForSearch, float radius, out Vector3 position, out Vector3 normal, int areaMask = 8){

		position = Vector3.zero;
		normal = Vector3.zero;
		NavMeshHit hit;
		if(NavMesh.SamplePosition(centrForSearch, out hit, radius, areaMask)){
			if(NavMesh.FindClosestEdge(hit.position, out hit, areaMask)){
				position = hit.position;
				normal = hit.normal;
				Debug.DrawRay(position, normal * 10, Color.blue, 60);
				Debug.DrawRay(position + Vector3.up, (Quaternion.AngleAxis(90, Vector3.down) * normal) * 10, Color.magenta, 60);
				Debug.DrawRay(position + Vector3.up, (Quaternion.AngleAxis(-90, Vector3.down) * normal) * 10, Color.yellow, 60);
				if(AreasBlockedForSpawn.Count > 0){
					foreach(Transform area in AreasBlockedForSpawn){
						Vector3 localPos = area.InverseTransformPoint(position);
						if(Mathf.Abs(localPos.x) < 0.5f && Mathf.Abs(localPos.y) < 0.5f && Mathf.Abs(localPos.z) < 0.5f)
							return false;
					}
				}

				RaycastHit raycastHit;
				// The ray runs from 100 units above down to 1 unit above the point, so any
				// collider in that span rejects the point.
				if(Physics.Raycast(position + Vector3.up * 100, Vector3.down, out raycastHit, 99))
					return false;

				return true;
			}
			return false;
		}

		return false;
	}

    public static Vector3 GetRandomTargetPosition(Vector3 center, Vector3 dirrection)
    {
        Vector3 target = center;
        Vector3 temp = Vector3.zero;
        if (dirrection == Vector3.zero)
        {
            // Random direction on the XZ plane, 1000 units from center.
            temp = target + new Vector3(Random.value - 0.5f, 0, Random.value - 0.5f).normalized * 1000;
        }
        else
        {
            temp = target + dirrection.normalized * 1000;
        }

        NavMeshHit hit;
        // Snaps within 1000 units and lifts the point 2 units along the hit normal; returns zero
        // on failure.
        if (NavMesh.SamplePosition(temp, out hit, 1000, 8))
        {
            return hit.position + hit.normal * 2;
        }
        return Vector3.zero;
    }

    public static bool CalculatePathByRoads(Transform carTransform, Vector3 target, out Vector3[] pathForDriving){
		
		NavMeshHit hit;
		NavMeshHit sourceHit;
		
		NavMeshPath targetedroadPath = new NavMeshPath();
		NavMesh.SamplePosition(target, out hit, 100, 8);
		NavMesh.SamplePosition(carTransform.position, out sourceHit, 100, 8);
		NavMesh.CalculatePath(sourceHit.position, hit.position, 8, targetedroadPath);

        // Temporary frame whose position and forward drive FindRoadRightSidePosition; destroyed on
        // both return paths.
        Transform pathBuilder = new GameObject().transform;
        pathBuilder.position = sourceHit.position;
        pathBuilder.forward = carTransform.forward;

        pathForDriving = targetedroadPath.corners;

        Vector3 pastPoint = Vector3.zero;
		
		List<Vector3> tempPath = new List<Vector3>();
		tempPath.AddRange(pathForDriving);
		int step = 1;

        // Splits long segments. For corners 0 and 40 on one axis, it inserts 15 and 30, and step
        // then moves past the end corner.
        for (int i = 0; i < pathForDriving.Length-1; i++){
			
			float distan = Vector3.Distance(pathForDriving[i], pathForDriving[i + 1]);
			while(distan > 15){
				distan -= 15;
				tempPath.Insert(step, tempPath[step - 1] + (pathForDriving[i + 1] - pathForDriving[i]).normalized * 15);
				step++;
			}
			step++;
		}

        pathForDriving = tempPath.ToArray();

        Vector3 pos;
        for (int i = 0; i < pathForDriving.Length; i++){
            pos = pathForDriving[i];
			
			// The first point keeps the car's forward because pastPoint is still zero.
			if(pastPoint != Vector3.zero){
				Vector3 forv = pos - pastPoint;
				forv.Normalize();
                pathBuilder.forward = forv;
			}

            // Probes 2 units behind the point, then moves the result 2 units forward again.
            pathBuilder.position = pos - pathBuilder.forward * 2;

            if (FindRoadRightSidePosition(pathBuilder, out pos, 1)){
                pathForDriving[i] = pos + pathBuilder.forward * 2;
                Debug.DrawRay(pos, Vector3.up * 10, Color.gray, 60);
            }
            pastPoint = pathBuilder.position;
        }
		
		if(pathForDriving.Length == 0){
			Object.Destroy(pathBuilder.gameObject);
			return false;
		}
			
        // One midpoint per segment, plus one slot when the target lies over 1 unit from its
        // NavMesh sample. For example, 4 points give 7, or 8 with the target.
        int newLength = pathForDriving.Length + (pathForDriving.Length - 1);
        if (Vector3.Distance(target, hit.position) > 1){
            newLength++;
        }
        tempPath = new List<Vector3>(pathForDriving);
        pathForDriving = new Vector3[newLength];

        int pointNum = 0;
        for (int i = 0; i < pathForDriving.Length; i++){
            if (i == 0){
                pathForDriving[i] = tempPath[pointNum];
                pointNum++;

            }else if (i == pathForDriving.Length - 1){
                if (Vector3.Distance(target, hit.position) > 1){
                    pathForDriving[i] = target;
                    
                }else{
                    pathForDriving[i] = tempPath[pointNum];
                }
                break;
            }else{
                Vector3 dirr = (tempPath[pointNum] - tempPath[pointNum - 1]).normalized;
                float dist = Vector3.Distance(tempPath[pointNum], tempPath[pointNum - 1]);
                // The midpoint sits min(10, half the segment) from the previous point: 10 on a
                // 30-unit segment, 6 on a 12-unit one.
                pathForDriving[i] = tempPath[pointNum - 1] + dirr * Mathf.Clamp(10, 0, dist / 2);
				
				pathBuilder.position = pathForDriving[i];
				pathBuilder.forward = dirr;
				if (FindRoadRightSidePosition(pathBuilder, out pos, 1)){
					pathForDriving[i] = pos;
					Debug.DrawRay(pos, Vector3.up * 10, Color.white, 60);
				}
				
                // Skips to the next slot to write the segment's end point right after its
                // midpoint.
                i++;
				pathForDriving[i] = tempPath[pointNum];
				
                pointNum++;
            }
        }
		
		pathForDriving = OptimizePath(pathForDriving);
		
		Object.Destroy(pathBuilder.gameObject);
		return true;
	}

	/// <summary>
	/// The first pass drops a middle point within 2 units of its neighbours' midpoint and steps
	/// back to recheck. For example, (5,1,0) between (0,0,0) and (10,0,0) is 1 unit from (5,0,0),
	/// so it is dropped. The second pass merges neighbours closer than 3 units into their midpoint.
	/// </summary>
	private static Vector3[] OptimizePath(Vector3[] path){
		List<Vector3> tempPath = new List<Vector3>();
		tempPath.AddRange(path);
		
		int i = 0;
		i = 0;
		while(i < tempPath.Count - 2){//удаление промежуточных точек на прямой
			Vector3 distvector = tempPath[i] + (tempPath[i + 2] - tempPath[i]) / 2;
			if((tempPath[i + 1] - distvector).magnitude < 2f){
				tempPath.RemoveAt(i + 1);
				if(i > 0)
					i--;
			}else
				i++;
		}
		
		for(i = 0; i < tempPath.Count - 1; i++){
			Vector3 distvector = tempPath[i + 1] - tempPath[i];
			if(distvector.magnitude < 3f){
				tempPath[i] += distvector / 2;
				tempPath.RemoveAt(i + 1);
			}
		}
		
		return tempPath.ToArray();
	}

    /// <summary>
    /// Uses the nearest edge if its normal has negative local x in the frame; otherwise it samples
    /// 10 units to the right and applies the same test. The result is 4 × lineNum units along the
    /// normal; on failure it returns the frame position and false.
    /// </summary>
    private static bool FindRoadRightSidePosition(Transform carTransform, out Vector3 roadRightSide, int lineNum = 1){
         NavMeshHit hit;

        Debug.DrawRay(carTransform.position, Vector3.up * 100, Color.red, 60);

        if (NavMesh.FindClosestEdge(carTransform.position, out hit, 8))
        {
			
			Vector3 normal = carTransform.InverseTransformDirection(hit.normal);
			if(normal.x < 0)
            {
				Debug.DrawLine(hit.position, hit.position + normal * 10, Color.green, 60);
                roadRightSide = hit.position + hit.normal * 4 * lineNum;
				return true;
				
			}else{
				
				if(NavMesh.SamplePosition(carTransform.position + carTransform.right * 10, out hit, 10, 8)) {
                    if (NavMesh.FindClosestEdge(hit.position - carTransform.right, out hit, 8))
                    {
						if(carTransform.InverseTransformDirection(hit.normal).x < 0)
                        {
                            roadRightSide = hit.position + hit.normal * 4 * lineNum;
							return true;
						}
					}
				}
			}
		
		}
		
        roadRightSide = carTransform.position;
        return false;
    }
}
