// Stand-in for the joystick asset's FixedJoystick: the host sets inputVector as a drag would.
using UnityEngine;

public class FixedJoystick : MonoBehaviour
{
    public Vector2 inputVector;
}
