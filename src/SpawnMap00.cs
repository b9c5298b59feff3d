/*
 * Plays the theme music and reads the difficulty at start, but spawns nothing; each frame it asks
 * GameManager to win the level once CurrentMap reports CloseToEnd with EnemysAlive at zero.
 */
using UnityEngine;

public class SpawnMap00 : MonoBehaviour
{
    public string name;
    public int Difficulty;
    public CurrentMap CurrentMap;

    void Awake()
    {
        
        CurrentMap = gameObject.GetComponent<CurrentMap>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Difficulty = FindObjectOfType<GameManager>().Difficulty;
        FindObjectOfType<AudioManager>().Play("ThemeMusic");
    }

    void Update()
    {

        if (CurrentMap.CloseToEnd == true)
        {
            if (CurrentMap.EnemysAlive == 0)
            {
                if(FindObjectOfType<GameManager>().gameIsOver == false)
                FindObjectOfType<GameManager>().WinLevel();
            }
        }
    }
}
