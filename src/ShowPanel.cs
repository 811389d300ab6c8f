using UnityEngine;

/// <summary>
/// A panel-showing component. ResetPoints keeps a field of this type but never assigns or uses it,
/// so it has no members.
/// </summary>
public class ShowPanel : MonoBehaviour
{
}
