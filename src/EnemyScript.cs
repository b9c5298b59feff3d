/*
 * Moves an enemy each frame toward its next sky waypoint or, once none is left or none was given,
 * straight to the door found at Start, and strikes the door for Damage every Rate seconds while
 * standing on it. ApplyDamage lowers CurrentMap.EnemysAlive and destroys the enemy only on the hit
 * that takes Health to zero or below.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public float Health;
    public float Speed;
    public int Damage;
    public float Rate;
    public bool Flying;

    private Transform[] WayPoints;
    private int WayPointIndex;
    private DoorScript Door;
    private float NextStrike;

    public void GetWay(int Way)
    {
        // Only a flying enemy given way 1 or 2 gets waypoints; otherwise WayPoints stays null and
        // Update heads for the door.
        if (Flying && Way == 1 && !SkyWayPoints1.nullArray)
        {
            WayPoints = SkyWayPoints1.points;
        }
        if (Flying && Way == 2 && !SkyWayPoints2.nullArray)
        {
            WayPoints = SkyWayPoints2.points;
        }
    }

    void Start()
    {
        Door = FindObjectOfType<DoorScript>();
    }

    void Update()
    {
        bool OnWay = WayPoints != null && WayPointIndex < WayPoints.Length;
        Vector3 Target = OnWay ? WayPoints[WayPointIndex].position : Door.transform.position;

        transform.position = Vector3.MoveTowards(transform.position, Target, Speed * Time.deltaTime);

        if (transform.position == Target && OnWay)
        {
            WayPointIndex++;
        }
        else if (transform.position == Target)
        {
            // NextStrike starts at 0, so the first strike lands on the first frame spent at the
            // door.
            NextStrike -= Time.deltaTime;
            if (NextStrike <= 0)
            {
                Door.ApplyDamage(Damage);
                NextStrike = Rate;
            }
        }
    }

    public void ApplyDamage(int DamageToGive)
    {
        if (Health <= 0)
        {
            return;
        }
        Health -= DamageToGive;
        if (Health <= 0)
        {
            FindObjectOfType<CurrentMap>().EnemysAlive--;
            Destroy(gameObject);
        }
    }
}
