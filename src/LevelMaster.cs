/*
 * Locks every level button beyond the saved "levelReached" (default 1). It swaps in the button's
 * Lock sprite and disables its Button and child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMaster : MonoBehaviour
{
    public GameObject[] LevelButtons;

    private void Start()
    {
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");
        int levelReached = ZPlayerPrefs.GetInt("levelReached", 1);

        for (int i = 0; i < LevelButtons.Length; i++)
        {
            // The index is 0-based, so with levelReached 3, indexes 0 to 2 stay open and index 3
            // onward is locked.
            if (i + 1 > levelReached)
            {
                LevelButtons[i].GetComponent<ImageLevel>().Component.sprite = LevelButtons[i].GetComponent<ImageLevel>().Lock;
                LevelButtons[i].GetComponent<Button>().enabled = false;
                LevelButtons[i].GetComponentInChildren<Text>().enabled = false;
            }
        }
    }
}
