/*
 * Applies the shared static DamageToGive to any EnemyScript whose collider the arrow's trigger
 * touches, then destroys the arrow; other colliders are ignored.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    public static int DamageToGive;

    void OnTriggerEnter(Collider other)
    {
        EnemyScript Enemy = other.GetComponent<EnemyScript>();
        if (Enemy != null)
        {
            Enemy.ApplyDamage(DamageToGive);
            Destroy(gameObject);
        }
    }
}
