/*
 * Runs one level's enemy waves. Awake looks up the spawn transforms by tag and takes the
 * CurrentMap on this object. Start reads the difficulty from GameManager and starts the matching
 * schedule coroutine, which launches wave coroutines after fixed delays. Each wave instantiates
 * prefabs at spawn points, passes an index to EnemyScript.GetWay and raises
 * CurrentMap.EnemysAlive. After the schedule sets CloseToEnd, Update calls WinLevel once the alive
 * count is zero and the game is not over.
 */
using UnityEngine;
using System.Collections;

public class SpawnMap08 : MonoBehaviour
{
    public string name;
    public GameObject SkeletonLv1;
    public GameObject SkeletonLv2;
    public GameObject SkeletonLv3;
    public GameObject BossSkeleton;

    public GameObject Bird;

    public GameObject DogLv1;

    public Transform SpawnPos1;
    public Transform SpawnPos2;
    public Transform SpawnPos3;

    public Transform SkySpawnPos1;
    public Transform SkySpawnPos2;
    public Transform SkySpawnPos3;
    public Transform SkySpawnPos4;
    public Transform SkySpawnPos5;

    public int Difficulty;

    public CurrentMap CurrentMap;

    private void Awake()
    {
        // The three ground tags are required, because FindGameObjectWithTag returns null when
        // nothing carries the tag and .transform would then throw.
        SpawnPos1 = GameObject.FindGameObjectWithTag("SpawnPos").transform;
        SpawnPos2 = GameObject.FindGameObjectWithTag("SpawnPos2").transform;
        SpawnPos3 = GameObject.FindGameObjectWithTag("SpawnPos3").transform;

        // Sky points are optional and stay unassigned when their tag is absent. Only the bird
        // waves read them.
        if(GameObject.FindGameObjectWithTag("SkySpawnPos1") != null) 
            SkySpawnPos1 = GameObject.FindGameObjectWithTag("SkySpawnPos1").transform;
        
        if (GameObject.FindGameObjectWithTag("SkySpawnPos2") != null)
            SkySpawnPos2 = GameObject.FindGameObjectWithTag("SkySpawnPos2").transform;
        
        if (GameObject.FindGameObjectWithTag("SkySpawnPos3") != null)
            SkySpawnPos3 = GameObject.FindGameObjectWithTag("SkySpawnPos3").transform;
        
        if (GameObject.FindGameObjectWithTag("SkySpawnPos4") != null)
            SkySpawnPos4 = GameObject.FindGameObjectWithTag("SkySpawnPos4").transform;
        
        if (GameObject.FindGameObjectWithTag("SkySpawnPos5") != null)
            SkySpawnPos5 = GameObject.FindGameObjectWithTag("SkySpawnPos5").transform;
        
        // CurrentMap must be on this same GameObject, because Update dereferences it every frame.
        CurrentMap = gameObject.GetComponent<CurrentMap>();
    }

    void Start()
    {
        Difficulty = FindObjectOfType<GameManager>().Difficulty;

        // A difficulty outside 1–3 starts no schedule, so this script never sets CloseToEnd and
        // never reaches the win call.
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
        // The win check waits for CloseToEnd, so a zero count in the gaps between waves does not
        // end the level.
        if (CurrentMap.CloseToEnd == true && CurrentMap.EnemysAlive == 0 && FindObjectOfType<GameManager>().gameIsOver == false)
        {
            FindObjectOfType<GameManager>().WinLevel();
        }
    }

    /// <summary>
    /// Timeline: at 2 s three skeletons, at 10 s three birds, at 17 s two dogs, at 19 s three
    /// skeletons and at 31 s three birds, which makes 14 enemies in all. StartCoroutine runs a wave
    /// up to its first yield at once, so the first bird is already counted when CloseToEnd becomes
    /// true.
    /// </summary>
    IEnumerator SpawnDif1()
    {
        yield return new WaitForSeconds(2f);
        StartCoroutine(SpawnCo3Pos());
        yield return new WaitForSeconds(8f);
        StartCoroutine(SpawnCo4Pos());
        yield return new WaitForSeconds(7f);
        StartCoroutine(SpawnCo2Pos());
        yield return new WaitForSeconds(2f);
        StartCoroutine(SpawnCo1Pos());
        yield return new WaitForSeconds(12f);
        StartCoroutine(SpawnCo4Pos());
        CurrentMap.CloseToEnd = true;
    }

    /// <summary>
    /// Difficulties 2 and 3 spawn nothing. With zero enemies alive, marking the end after 2 s lets
    /// Update win the level on the next check.
    /// </summary>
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

    /// <summary>
    /// Every Instantiate is paired with an increment of EnemysAlive. Each WaitForSeconds(0) yield
    /// moves the next spawn to a later frame.
    /// </summary>
    IEnumerator SpawnCo1Pos()
    {
        // The index given to GetWay matches the spawn point number: 1, 2 or 3.
        Instantiate(SkeletonLv1, SpawnPos1.position, SpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv1, SpawnPos2.position, SpawnPos2.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv1, SpawnPos3.position, SpawnPos3.rotation).GetComponent<EnemyScript>().GetWay(3);
        CurrentMap.EnemysAlive++;
    }

    /// <summary>
    /// Two dogs spawn only, at points 1 and 2.
    /// </summary>
    IEnumerator SpawnCo2Pos()
    {
        Instantiate(DogLv1, SpawnPos1.position, SpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(DogLv1, SpawnPos2.position, SpawnPos2.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Level 2 skeletons spawn on the outer points 1 and 3, and a level 1 skeleton spawns in
    /// between.
    /// </summary>
    IEnumerator SpawnCo3Pos()
    {
        Instantiate(SkeletonLv2, SpawnPos1.position, SpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv1, SpawnPos2.position, SpawnPos2.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(SkeletonLv2, SpawnPos3.position, SpawnPos3.rotation).GetComponent<EnemyScript>().GetWay(3);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Needs SkySpawnPos1–3 to have been found in Awake.
    /// </summary>
    IEnumerator SpawnCo4Pos()
    {
        Instantiate(Bird, SkySpawnPos1.position, SkySpawnPos1.rotation).GetComponent<EnemyScript>().GetWay(1);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(Bird, SkySpawnPos2.position, SkySpawnPos2.rotation).GetComponent<EnemyScript>().GetWay(2);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(Bird, SkySpawnPos3.position, SkySpawnPos3.rotation).GetComponent<EnemyScript>().GetWay(3);
        CurrentMap.EnemysAlive++;
    }

    /// <summary>
    /// Both birds receive index 3, even though they spawn at sky points 4 and 5.
    /// </summary>
    IEnumerator SpawnCo5Pos()
    {
        Instantiate(Bird, SkySpawnPos4.position, SkySpawnPos4.rotation).GetComponent<EnemyScript>().GetWay(3);
        CurrentMap.EnemysAlive++;
        yield return new WaitForSeconds(0);
        Instantiate(Bird, SkySpawnPos5.position, SkySpawnPos5.rotation).GetComponent<EnemyScript>().GetWay(3);
        CurrentMap.EnemysAlive++;
    }
}
