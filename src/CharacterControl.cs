/*
 * Drives a bow: Start copies the stored arrow damage (10 if none is saved) into the static
 * ArrowScript.DamageToGive. IsCharge arms a shot, Shooting fires the "Shoot" animation and sound
 * once per charge, Finish clears both flags, and ShootFonction spawns a Rigidbody arrow at
 * ArrowPos.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour
{
    public Camera Cam;
    public Animator Anim;
    public bool Charge, Shoot;
    public Vector3 Target;
    public LayerMask mask;
    public float Speed;
    public Transform ArrowPos;
    public Rigidbody CurrentArrow, Arrow;
    private int DamageToGive;

    private void Start()
    {
        DamageToGive = ZPlayerPrefs.GetInt("ArrowDamage", 10);
        // The field is static, so one value is shared by every arrow.
        ArrowScript.DamageToGive = DamageToGive;
    }

    public void Shooting()
    {
        // A second call while Shoot is already true does nothing until Finish resets it.
        if (Charge && Shoot == false)
        {
            Shoot = true;
            Anim.SetBool("Shoot", true);
            FindObjectOfType<AudioManager>().Play("Arrow");
        }
    }
    public void IsCharge()
    {
        Charge = true;
    }

    public void Finish()
    {
        Charge = false;
        Shoot = false;
        Anim.SetBool("Shoot", false);
    }

    private void ShootFonction()
    {
        CurrentArrow = Instantiate(Arrow, ArrowPos.position, ArrowPos.rotation);
        // The arrow flies along the camera's forward axis, not ArrowPos's, scaled by Speed.
        CurrentArrow.velocity = Cam.transform.forward * Speed;
    }
}
