/*
 * Collects this object's direct child transforms into a static array in Awake, so the array is
 * shared by every instance and a later Awake overwrites it.
 */
using UnityEngine;

public class SkyWayPoints1 : MonoBehaviour
{
    public static Transform[] points;
    public static bool nullArray;

    void Awake()
    {
        points = new Transform[transform.childCount];
        for (int x = 0; x < points.Length; x++)
        {
            points[x] = transform.GetChild(x);
        }
        // nullArray is true exactly when there are no children; the array itself is never null
        // after Awake.
        if (points.Length == 0)
            nullArray = true;
        if (points.Length > 0)
            nullArray = false;
    }
}
