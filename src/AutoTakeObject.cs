/*
 * Once a second, after a one-second delay, hands this object's CarrybleObject to every nearby
 * character that has both third-person components and holds nothing.
 */
using UnityEngine;

public class AutoTakeObject : MonoBehaviour
{
    void Start()
    {
        InvokeRepeating("Work", 1.0f, 1.0f);
    }

    private void Work()
    {
        // OverlapBox takes half-extents, so Vector3.one * 2 checks a 4x4x4 axis-aligned box
        // centred on this object.
        foreach (var item in Physics.OverlapBox(transform.position, Vector3.one * 2))
        {
            if (item.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>() &&
                item.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>() &&
                item.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand == null 
                )
            {
                item.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand = GetComponent<CarrybleObject>();
            }
        }
    }
}
