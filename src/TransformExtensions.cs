/*
 * Extension method that sorts an array of transforms in place by their distance from t, nearest
 * first.
 */
using UnityEngine;
using System;

public static class TransformExtensions
{
    public static void SortTransformsByDistance(this Transform t, Transform[] tArray)
    {
        //Sort the array in place by comparing the distance of the 2 transform positions - comparisons go
        //-1: x < y  :   0: x==y   : 1: x > y
        Array.Sort(tArray, (x, y) =>
        {
            //If using transform positions
            float distanceToX = Vector3.Distance(t.position, x.position);
            float distanceToY = Vector3.Distance(t.position, y.position);

            // Ties return 0, and Array.Sort is not stable, so transforms at equal distance may end
            // up in any order.
            if (distanceToX > distanceToY) return 1;
            if (distanceToX < distanceToY) return -1;
            return 0;
        });

    }
}
