/*
 * Empty marker component that DestroyableObject removes from its children at zero health.
 */
using UnityEngine;
public class TargetableObject : MonoBehaviour {
}
