/*
 * Plays an intro cinematic: switches to the tagged cinematic camera and holds the animator's
 * "Cinematic" flag for one second. After three more seconds it hides the wait panel, restores the
 * main camera, and enables and starts the boss through Go.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CinematicScript : MonoBehaviour
{
    public Camera MainCam, CinematicCam;
    public GameObject WaitForTouchPanel;
    public Animator Anim;
    public BigBossDogScript BossScript;

    void Awake()
    {
        MainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        CinematicCam = GameObject.FindGameObjectWithTag("Cam1").GetComponent<Camera>();
        WaitForTouchPanel = GameObject.FindGameObjectWithTag("WaitForTouch");
    }

    private void Start()
    {
        StartCoroutine(Animation());
    }

    IEnumerator Animation()
    {
        CinematicCam.enabled = true;
        MainCam.enabled = false;
        Anim.SetBool("Cinematic", true);

        yield return new WaitForSeconds(1f);

        Anim.SetBool("Cinematic", false);

        yield return new WaitForSeconds(3f);

        WaitForTouchPanel.SetActive(false);
        MainCam.enabled = true;
        CinematicCam.enabled = false;
        // The boss component is enabled before Go so its own updates run from then on.
        BossScript.enabled = true;
        BossScript.Go();
    }

    public void Roar()
    {
        FindObjectOfType<AudioManager>().Play("DogCinematic");
    }
}
