/// <summary>
/// Script marker for point for random Event Quest!
/// </summary>

using UnityEngine;

public class EventQuestPoint : MonoBehaviour
{
    

    public EventQuestTypeAvailable[] questType;
    
    /// <summary>
    /// Values are powers of two.
    /// </summary>
    public enum EventQuestTypeAvailable
    {
        none = 1,
        KillEnemy = 2,
        type2 = 4,
        type3 =8
    }

}
