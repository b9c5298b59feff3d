/*
 * Runs a boss level. Start, rather than Awake, looks up the single tagged spawn point and this
 * object's CurrentMap, then picks a schedule from the GameManager difficulty. On difficulty 1 it
 * spawns one boss, counts it and enables the MessageFirstBoss component. Update wins the level
 * once CloseToEnd is set and the count is back to zero.
 */
using UnityEngine;
using System.Collections;

public class SpawnMap10 : MonoBehaviour
{
    public string name;
    public GameObject SkeletonLv1;
    public GameObject SkeletonLv2;
    public GameObject SkeletonLv3;
    public GameObject BossSkeleton;

    public GameObject Bird;

    public GameObject BigBossDog;


    public Transform SpawnPos1;


    public int Difficulty;

    public CurrentMap CurrentMap;
    /// <summary>
    /// Assigned in the inspector, because nothing in this class looks it up.
    /// </summary>
    public MessageFirstBoss Mess;


    void Start()
    {
        SpawnPos1 = GameObject.FindGameObjectWithTag("SpawnPos").transform;
        CurrentMap = gameObject.GetComponent<CurrentMap>();

        Difficulty = FindObjectOfType<GameManager>().Difficulty;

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
        if (CurrentMap.CloseToEnd == true && CurrentMap.EnemysAlive == 0 && FindObjectOfType<GameManager>().gameIsOver == false)
        {
            FindObjectOfType<GameManager>().WinLevel();
        }
    }

    IEnumerator SpawnDif1()
    {
        // The zero-second wait delays the boss by a frame after Start.
        yield return new WaitForSeconds(0f);
        // StartCoroutine runs SpawnCo1Pos up to its yield at once, so EnemysAlive is already 1
        // when CloseToEnd is set. The win then waits for the boss count to drop to zero.
        StartCoroutine(SpawnCo1Pos());
        CurrentMap.CloseToEnd = true;
    }

    IEnumerator SpawnDif2()
    {
        yield return new WaitForSeconds(2f);
        CurrentMap.CloseToEnd = true;
    }

    IEnumerator SpawnDif3()
    {
        yield return new WaitForSeconds(2f);
        CurrentMap.CloseToEnd = true;
    }

    IEnumerator SpawnCo1Pos()
    {
        Instantiate(BigBossDog, SpawnPos1.position, SpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        // Enabled right after the boss spawns.
        Mess.enabled = true;
        yield return new WaitForSeconds(0);
    }    
}
