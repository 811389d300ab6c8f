/*
 * Every 3 seconds from start, rebuilds a road path from _car to _targetPos and shows each point as
 * a sphere parented to this object, destroying the previous spheres first.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class TestNavMesh : MonoBehaviour {

    public Transform _targetPos;
	public Transform _car;
	/// <summary>
	/// Spheres from the last run, destroyed and cleared before each new set.
	/// </summary>
	private List<GameObject> pimitives = new List<GameObject>();

    void Start () {
        InvokeRepeating("Work", 0, 3);
	}
	
	private void Work () {
		Vector3[] path = new Vector3[0];
		StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_car, _targetPos.position, out path);
		ClearPrimitives();
		foreach(Vector3 v in path)
			CreatePrimitive(v);
	}
		
	private void ClearPrimitives() {
        foreach (GameObject go in pimitives)
            Destroy(go);
        pimitives.Clear();
    }
	
	private void CreatePrimitive(Vector3 pos){
        GameObject primitive = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        pimitives.Add(primitive);
        primitive.transform.SetParent(transform);
        primitive.transform.position = pos;
    }
	
	// Update is called once per frame	
	void Update () {
	}
}
