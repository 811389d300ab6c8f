using UnityEngine;

/// <summary>
/// Shows a panel. ResetPoints keeps a field of this type but never uses it.
/// </summary>
public class ShowPanel : MonoBehaviour
{
}
