using UnityEngine;

/// <summary>
/// The combo widget's highlight; ComboWidget shows its GameObject from the third hit of a combo.
/// </summary>
public class HighlightingImage : MonoBehaviour
{
}
