/*
 * Go turns this object's EnemyScript back on.
 */
using UnityEngine;

public class BigBossDogScript : MonoBehaviour
{
    public void Go()
    {
        GetComponent<EnemyScript>().enabled = true;
    }
}
