/*
 * Sets a level button's star sprite from the saved difficulty reached for Level, and passes that
 * difficulty to the GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageLevel : MonoBehaviour
{
    public Image Component;
    public Sprite Lock;
    public Sprite Star0, Star1, Star2, Star3;

    public int DifReached;
    public string Level;

    public void Start()
    {
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");
        StartCoroutine(JustSecond());
    }

    IEnumerator JustSecond()
    {
        // A zero-second wait still defers the rest to a later frame, after this frame's Start
        // calls.
        yield return new WaitForSeconds(0f);
        
        // Values outside 1 to 3, including 0, leave the sprite as it was.
        DifReached = ZPlayerPrefs.GetInt(Level + "levelDifficulty");

        if (DifReached == 1)
        {
            Component.sprite = Star1;
        }
        if (DifReached == 2)
        {
            Component.sprite = Star2;
        }
        if (DifReached == 3)
        {
            Component.sprite = Star3;
        }
    }

    public void DifAlreadyDone()
    {
        // Passes one less than the saved value, e.g. 2 becomes 1.
        FindObjectOfType<GameManager>().DifAlreadyDone(DifReached - 1);
    }
}
