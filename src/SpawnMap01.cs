/*
 * Spawns timed waves of enemies on this map and wins the level once they are all gone. Awake
 * resolves six tagged spawn points and the CurrentMap on this object, and Start reads the
 * difficulty and launches one schedule coroutine. A schedule starts burst coroutines at set
 * delays. Each burst instantiates enemies, gives each a path through GetWay and increments
 * CurrentMap.EnemysAlive. The schedule ends by setting CloseToEnd, which Update waits for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnMap01 : MonoBehaviour
{
    public string name;

    public GameObject SkeletonLv1;
    public GameObject SkeletonLv2;
    public GameObject SkeletonLv3;
    public GameObject BossSkeleton;
    public GameObject Bird;

    public Transform SpawnPos1;
    public Transform SpawnPos2;
    public Transform SpawnPos3;
    public Transform SpawnPos4;
    public Transform SpawnPos5;
    public Transform SpawnPos6;

    public int Difficulty;
    public CurrentMap CurrentMap;

    void Awake()
    {
        // Each tag must be on a scene object, as .transform is read straight from the find result.
        SpawnPos1 = GameObject.FindGameObjectWithTag("SpawnPos").transform;
        SpawnPos2 = GameObject.FindGameObjectWithTag("SpawnPos2").transform;
        SpawnPos3 = GameObject.FindGameObjectWithTag("SpawnPos3").transform;
        SpawnPos4 = GameObject.FindGameObjectWithTag("SpawnPos4").transform;
        SpawnPos5 = GameObject.FindGameObjectWithTag("SpawnPos5").transform;
        SpawnPos6 = GameObject.FindGameObjectWithTag("SpawnPos6").transform;
        CurrentMap = gameObject.GetComponent<CurrentMap>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Difficulty = FindObjectOfType<GameManager>().Difficulty;

        // Only 1, 2 and 3 start a schedule; any other value leaves CloseToEnd unset here, so
        // Update never wins.
        if (Difficulty == 1)
        {
            StartCoroutine(SpawnDif1());
        }
        if (Difficulty == 2)
        {
            StartCoroutine(SpawnDif2());
        }
        if (Difficulty == 3)
        {
            StartCoroutine(SpawnDif3());
        }

        FindObjectOfType<AudioManager>().Play("ThemeMusic");

    }

    public void Update()
    {

        // Checking CloseToEnd first stops a zero count before or between waves from winning early.
        if (CurrentMap.CloseToEnd == true)
        {
            if (CurrentMap.EnemysAlive == 0)
            {
                if (FindObjectOfType<GameManager>().gameIsOver == false)
                    FindObjectOfType<GameManager>().WinLevel();
            }
        }
    }
    //SpawnDif//

    IEnumerator SpawnDif1()
    {
        // StartCoroutine runs a burst up to its first yield at once, so its first enemy is counted
        // before the schedule goes on. Bursts fire at 0, 4 and 10 seconds.
        StartCoroutine(SpawnCo1Pos1());
        yield return new WaitForSeconds(4f);
        StartCoroutine(SpawnCo2Pos2());
        yield return new WaitForSeconds(6f);
        StartCoroutine(SpawnCo1Pos1());
        CurrentMap.CloseToEnd = true;
    }

      IEnumerator SpawnDif2()
    {
        // No enemy spawns here; after 2 seconds the win waits only on EnemysAlive reading zero.
        yield return new WaitForSeconds(2f);

        CurrentMap.CloseToEnd = true;

    }
    IEnumerator SpawnDif3()
    {
        // Nine bursts, at 0, 2, 5, 7, 9, 12, 13, 14 and 16 seconds.
        StartCoroutine(SpawnCo1Pos1());
        yield return new WaitForSeconds(2f);
        StartCoroutine(SpawnCo2Pos2());
        yield return new WaitForSeconds(3f);
        StartCoroutine(SpawnCo1Pos1());
        yield return new WaitForSeconds(2f);
        StartCoroutine(SpawnCo3PosAll());
        yield return new WaitForSeconds(2f);
        StartCoroutine(SpawnCo2Pos2());
        yield return new WaitForSeconds(3f);
        StartCoroutine(SpawnCo1Pos1());
        yield return new WaitForSeconds(1f);
        StartCoroutine(SpawnCo2Pos2());
        yield return new WaitForSeconds(1f);
        StartCoroutine(SpawnCo1Pos1());
        yield return new WaitForSeconds(2f);
        StartCoroutine(SpawnCo3PosAll());
        // Set in the frame the last burst starts, before its later enemies are spawned.
        CurrentMap.CloseToEnd = true;


    }
    //SpawnCo//
    IEnumerator SpawnCo1Pos1()
        {
        // WaitForSeconds(0) still yields, so the three path-1 skeletons appear on successive
        // frames.
        Instantiate(SkeletonLv1, SpawnPos1.position, SpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);

        Instantiate(SkeletonLv1, SpawnPos2.position, SpawnPos2.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv1, SpawnPos3.position, SpawnPos3.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;

    }    
    IEnumerator SpawnCo2Pos2()
    {
        // Points 4 to 6 on path 2, one second apart, so the burst spans 2 seconds.
        Instantiate(SkeletonLv1, SpawnPos4.position, SpawnPos4.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(1);
        Instantiate(SkeletonLv1, SpawnPos5.position, SpawnPos5.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(1);
        Instantiate(SkeletonLv1, SpawnPos6.position, SpawnPos6.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;

    }
    IEnumerator SpawnCo3PosAll()
    {
        // Six enemies: a boss and two level-3 skeletons on points 4 to 6 with path 2, then three
        // level-2 skeletons on points 1 to 3 with path 1.
        Instantiate(BossSkeleton, SpawnPos4.position, SpawnPos4.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(1);
        Instantiate(SkeletonLv3, SpawnPos5.position, SpawnPos5.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(1);
        Instantiate(SkeletonLv3, SpawnPos6.position, SpawnPos6.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        Instantiate(SkeletonLv2, SpawnPos1.position, SpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv2, SpawnPos2.position, SpawnPos2.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv2, SpawnPos3.position, SpawnPos3.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;

    }

}
