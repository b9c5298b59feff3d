/*
 * Turns joystick input into yaw and pitch that build up over frames and sets them as this object's
 * rotation, clamped to limits copied from LimitCam in Awake. Sensitivity is read from the
 * "SensibilityJoystick" pref in Awake, and ApplySensitivity reads it again so a changed setting
 * takes effect.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public FixedJoystick LeftJoystick;
    public LimitCamLook LimitCam;

    public float CameraAngleSpeed;
    private float RotX;
    private float RotY;
    private float AngleY;
    private float AngleX;

    [HideInInspector] public float LimitX1, LimitX2, LimitY1, LimitY2;

    private void Awake()
    {
        CameraAngleSpeed = ZPlayerPrefs.GetFloat("SensibilityJoystick", 2);

        LimitX1 = LimitCam.LimitX1;
        LimitX2 = LimitCam.LimitX2;
        LimitY1 = LimitCam.LimitY1;
        LimitY2 = LimitCam.LimitY2;
    }
    
    public void ApplySensitivity()
    {
        CameraAngleSpeed = ZPlayerPrefs.GetFloat("SensibilityJoystick", 2);
    }

    // Update is called once per frame
    void Update()
    {
        // Once the GameManager reports game over, the component disables itself and no more input
        // is applied.
        if (FindObjectOfType<GameManager>().gameIsOver)
        {
            enabled = false;
            return;
        }

        RotX = LeftJoystick.inputVector.x * CameraAngleSpeed;
        RotY = LeftJoystick.inputVector.y * CameraAngleSpeed;

        AngleY += RotY;
        AngleX += RotX;

        // Folds angles above 180 into the signed range so limits can be negative, e.g. 190 becomes
        // -170.
        AngleY = AngleY > 180 ? AngleY - 360 : AngleY;
        AngleX = AngleX > 180 ? AngleX - 360 : AngleX;

        AngleX = ClampAngle(AngleX, LimitX1, LimitX2);
        AngleY = ClampAngle(AngleY, LimitY1, LimitY2);

        // Pitch is negated because a positive Euler X tilts downward in Unity, so pushing the
        // stick up looks up.
        transform.rotation = Quaternion.Euler(-AngleY, AngleX, 0);
    }

    /// <summary>
    /// Folds one full turn off values beyond ±360 before clamping, e.g. 370 becomes 10, which is
    /// then limited to [min, max].
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
