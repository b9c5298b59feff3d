/*
 * Toggles between the in-game UI and the pause UI on pointer down, pausing or resuming the
 * ThemeMusic track through AudioManager and freezing or restoring game time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour, IPointerDownHandler
{
    public GameObject inGameUI;
    public GameObject pauseUI;
    public bool ui = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        Toggle();
    }

    public void Toggle()
    {
        // The ui flag holds the pause state and flips first, so calls alternate between pausing
        // and resuming, starting from unpaused.
        ui = !ui;
        if (ui == true)
        {
            inGameUI.SetActive(false);
            pauseUI.SetActive(true);
            FindObjectOfType<AudioManager>().Pause("ThemeMusic");
            // A timeScale of zero halts time-scaled updates and physics until the next toggle sets
            // it back to 1.
            Time.timeScale = 0f;
        }
        else
        {
            pauseUI.SetActive(false);
            inGameUI.SetActive(true);
            FindObjectOfType<AudioManager>().Play("ThemeMusic");
            Time.timeScale = 1f;
        }
    }
}
