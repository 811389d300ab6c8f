using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A parked car that the player may get into. EmptyCarsGenerator sets ID to its spawn index; live
/// parked cars are kept in a shared list while enabled.
/// </summary>
public class StayCar : MonoBehaviour
{
    public static List<StayCar> listOfStayCars = new List<StayCar>();

    public int ID;

    /// <summary>
    /// Returns the first enabled parked car within radius of point, not the nearest one, or null.
    /// </summary>
    public static Transform CompareDistanceToCar(Vector3 point, float radius)
    {
        for (int i = 0; i < listOfStayCars.Count; i++)
        {
            if ((point - listOfStayCars[i].transform.position).sqrMagnitude < radius * radius)
            {
                return listOfStayCars[i].transform;
            }
        }
        return null;
    }

    void OnEnable()
    {
        listOfStayCars.Add(this);
    }

    void OnDisable()
    {
        listOfStayCars.Remove(this);
    }
}
