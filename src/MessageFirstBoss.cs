/*
 * Dismisses a message panel and switches on the CinematicScript component found by tag when the
 * scene starts.
 */
using UnityEngine;

public class MessageFirstBoss : MonoBehaviour
{
    public GameObject This;
    CinematicScript CinematicScript;

    void Start()
    {
        // Start must run before OnClick, otherwise the cached reference is still null.
        CinematicScript = GameObject.FindGameObjectWithTag("CinematicScript").GetComponent<CinematicScript>();
    }

    public void OnClick()
    {
        CinematicScript.enabled = true;
        This.SetActive(false);
    }
}
