/*
 * Door health starts from the saved "DoorHealth" (100 if unset) and drops with each ApplyDamage.
 * It drives the health bar fill, and at zero or below the door hides its mesh and ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorScript : MonoBehaviour
{
    public GameManager gameManager;

    public float StartHealth;
    public float Health;
    public Image HealthBar;

    public MeshRenderer Mesh;

    private void Start()
    {
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");
        StartHealth = ZPlayerPrefs.GetInt("DoorHealth", 100);
        Health = StartHealth;

        Mesh = gameObject.GetComponent<MeshRenderer>();
    }

    public void ApplyDamage(int DamageToGive)
    {
        Health -= DamageToGive;
        // The fill is a fraction of the starting health, e.g. 75 left of 150 gives 0.5.
        HealthBar.fillAmount = Health / StartHealth;
        if (Health <= 0)
        {
            Mesh.enabled = false;
            gameManager.EndGame();
        }
    }
}
