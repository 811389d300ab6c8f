/*
 * Context-menu command that strips ragdoll physics from this object and its children by
 * immediately destroying every Joint, then every Rigidbody, then every Collider found beneath it.
 */
using UnityEngine;

public class ClearRagdoll : MonoBehaviour {

	[ContextMenu("Clear")]
	void Clear(){
		Joint[] joints = GetComponentsInChildren<Joint>();
		Rigidbody[] rigidbodys= GetComponentsInChildren<Rigidbody>();
		Collider[] colliders= GetComponentsInChildren<Collider>();

		// Joints are removed first because a Joint requires a Rigidbody on its object, and Unity
		// refuses to destroy a Rigidbody that a Joint still depends on.
		ClearComponents(joints);
		ClearComponents(rigidbodys);
		ClearComponents(colliders);
	}

	void ClearComponents(Component[] array){
		for( int i = array.Length - 1; i >= 0; i-- ){
			DestroyImmediate(array[i]);
		}
	}
}
