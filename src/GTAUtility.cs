/*
 * Static helpers for the spawners: a screen-space visibility test and a radius test over a list of
 * transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GTAUtility : MonoBehaviour {

    public static bool TransformInViewport(Transform t, Camera cam)
    {
        Vector3 point = cam.WorldToScreenPoint(t.position);
        if (point.z > 0 && point.x > 0 && point.x < Screen.width && point.y > 0 && point.y < Screen.height)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true as soon as any transform is within the radius, comparing squared distances (5
    /// becomes 25); an empty list gives false.
    /// </summary>
    public static bool CheckSpaceIsFree(Vector3 targetPoint, float radiuse, List<Transform> listTransform)
    {
        var rad = radiuse;
        rad *= rad;

        for (int i = listTransform.Count, j = 0; j < i; j++)
        {
            var item = listTransform[j];

            if ((targetPoint - listTransform[j].position).sqrMagnitude <= rad)
            {
                return true;
            }
        }

        return false;
    }

}
