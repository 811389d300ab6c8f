using UnityEngine;

/// <summary>
/// Marker component of the go-to-the-cinema quest: ConfiguaratorBaseQuest gives such a quest the
/// goto_cinema type, and QuestUI shows no interstitial after it.
/// </summary>
public class CinimaJob : MonoBehaviour
{
}
