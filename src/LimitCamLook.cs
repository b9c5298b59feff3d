/*
 * Component storing four public float values, settable in Unity's Inspector.
 */
using UnityEngine;

public class LimitCamLook : MonoBehaviour
{
    public float LimitX1;
    public float LimitX2;
    public float LimitY1;
    public float LimitY2;
}
