/*
 * Swaps a prefab instance in and out by camera distance, keeping substitute colliders in its place
 * while it is absent. At Start, BuildColliders copies the prefab's colliders into a "colliders"
 * child of this point. Work then polls once per second. When the main camera comes within
 * _distance times the LOD bias, Work hides those colliders and instantiates the prefab as a child.
 * When the spawned object is farther than that, Work destroys it and re-enables the colliders. In
 * the editor, gizmos draw the prefab's meshes where a spawn would appear.
 */
using UnityEngine;
using System.Reflection;

public class DynamicObjectSpawnPoint : MonoBehaviour {

	[SerializeField] private Transform _prefubDynamicObject;
	/// <summary>
	/// Non-null only while a spawned instance exists; Work uses this to decide whether to spawn or
	/// to check for despawn.
	/// </summary>
	private Transform _dynamicObject;
	private Transform _colliders;
	[SerializeField] private float _distance = 30;

	// Use this for initialization
	void Start () {
		BuildColliders();
		// The random first delay of 0 to 1 s spreads the once-per-second checks of many spawn
		// points across different frames.
		InvokeRepeating ("Work", Random.value, 1);
	}

	void BuildColliders(){
		// The container is created before the null-prefab return, so Work can always toggle it,
		// even if it stays empty.
		_colliders = new GameObject("colliders").transform;
		_colliders.SetParent(transform);
		_colliders.position = transform.position;
		_colliders.rotation = transform.rotation;

		if (_prefubDynamicObject == null)
			return;

		Collider[] cs = _prefubDynamicObject.GetComponentsInChildren<Collider> ();
		foreach (var item in cs) {
			// A collider on the prefab root goes directly onto the container. Each child collider
			// gets its own "subCol" object, posed relative to the prefab root.
			if (item.transform == _prefubDynamicObject) {
				Component c = _colliders.gameObject.AddComponent (item.GetType ());
				// Public fields are copied by reflection; collider settings exposed as properties
				// are copied explicitly.
				FieldInfo[] fieldInfos = item.GetType ().GetFields ();
				foreach (var field in fieldInfos) {
					field.SetValue (c, field.GetValue (item));
				}
				CopyColliderProperties (item, c);
				// The container takes the root's world scale, so copied sizes match the prefab's
				// when this spawn point is unscaled.
				_colliders.localScale = item.transform.lossyScale;
			} else {
				Transform t = new GameObject ("subCol").transform;
				t.SetParent (_colliders);
				Component c = t.gameObject.AddComponent (item.GetType ());
				FieldInfo[] fieldInfos = item.GetType ().GetFields ();
				foreach (var field in fieldInfos) {
					field.SetValue (c, field.GetValue (item));
				}
				CopyColliderProperties (item, c);
				// Position and rotation are taken in the root's frame, and scale is the child's
				// world scale divided per axis by the root's. For example, a root of (2,2,2) and a
				// child of (4,2,1) give a local scale of (2,1,0.5). Under the root-scaled
				// container, this reproduces the child's world size.
				t.localPosition = _prefubDynamicObject.InverseTransformPoint (item.transform.position);
				t.localRotation = Quaternion.Inverse (_prefubDynamicObject.rotation) * item.transform.rotation;
				Vector3 rootScale = _prefubDynamicObject.lossyScale;
				Vector3 itemScale = item.transform.lossyScale;
				t.localScale = new Vector3 (itemScale.x / rootScale.x, itemScale.y / rootScale.y, itemScale.z / rootScale.z);
			}
		}
	}

	/// <summary>
	/// The target must have been created from the source's type, since it is cast to the same
	/// subclass. Shape settings are copied for box, sphere, capsule and mesh colliders; any other
	/// type receives only the material and trigger flag.
	/// </summary>
	private void CopyColliderProperties(Collider source, Component target){
		Collider dst = (Collider)target;
		if (source is BoxCollider) {
			((BoxCollider)dst).center = ((BoxCollider)source).center;
			((BoxCollider)dst).size = ((BoxCollider)source).size;
		} else if (source is SphereCollider) {
			((SphereCollider)dst).center = ((SphereCollider)source).center;
			((SphereCollider)dst).radius = ((SphereCollider)source).radius;
		} else if (source is CapsuleCollider) {
			((CapsuleCollider)dst).center = ((CapsuleCollider)source).center;
			((CapsuleCollider)dst).radius = ((CapsuleCollider)source).radius;
			((CapsuleCollider)dst).height = ((CapsuleCollider)source).height;
			((CapsuleCollider)dst).direction = ((CapsuleCollider)source).direction;
		} else if (source is MeshCollider) {
			((MeshCollider)dst).sharedMesh = ((MeshCollider)source).sharedMesh;
			((MeshCollider)dst).convex = ((MeshCollider)source).convex;
		}
		dst.sharedMaterial = source.sharedMaterial;
		dst.isTrigger = source.isTrigger;
	}

	void Work() {
		// Each check is skipped while no camera is tagged MainCamera.
		if (Camera.main == null) {
			return;
		}

		if (_dynamicObject == null) {
			// With _distance 30 and lodBias 2, a spawn happens within 60 units of the spawn point.
			// The despawn test measures from the spawned object's current position instead, so an
			// object that has moved away is judged where it now is.
			if (Vector3.Distance (Camera.main.transform.position, transform.position) < _distance * QualitySettings.lodBias) {
				_colliders.gameObject.SetActive (false);
				Spawn ();
			}
		} else {
			if (Vector3.Distance (Camera.main.transform.position, _dynamicObject.position) > _distance * QualitySettings.lodBias) {
				Destroy (_dynamicObject.gameObject);
				_colliders.gameObject.SetActive (true);
			}
		}
	}

	void Spawn(){
		// Instantiating a Transform returns the clone's Transform. SetParent keeps the world pose
		// by default, so the clone stays at this point.
		_dynamicObject = Instantiate (_prefubDynamicObject, transform.position, transform.rotation);
		_dynamicObject.SetParent (transform);
	}

	[ExecuteInEditMode]
	void OnDrawGizmos(){
		// Preview is drawn only in edit mode, and only once a prefab is assigned.
		if (Application.isPlaying || _prefubDynamicObject == null)
			return;
		Gizmos.color = new Color (0, 1, 0, 1);
		MeshFilter[] mfs = _prefubDynamicObject.GetComponentsInChildren<MeshFilter> ();
		foreach (var item in mfs) {
			// Child meshes are placed by their offset and rotation relative to the prefab root,
			// then rotated by this point's rotation and moved to its position. Their world scale
			// is used unchanged.
			if (item.transform != _prefubDynamicObject.transform) {
				Gizmos.DrawMesh (item.sharedMesh, 
					(transform.rotation * _prefubDynamicObject.transform.InverseTransformPoint (item.transform.position)) + transform.position,
					transform.rotation * (item.transform.rotation * Quaternion.Inverse (_prefubDynamicObject.transform.rotation)), item.transform.lossyScale);
			} else {
				Gizmos.DrawMesh (item.sharedMesh, transform.position, transform.rotation, item.transform.lossyScale);
			}
		}
	}
}
