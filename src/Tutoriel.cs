/*
 * Walks through a four-panel tutorial driven by button clicks. Each click hides the current panel,
 * shows the next, and switches the active camera object: main, then door view, then enemies view,
 * then main again. Time stays frozen from Start until the final click, which hides the tutorial,
 * sets Run on the three skeleton animators and restores normal time.
 */
using UnityEngine;
using System.Collections;

public class Tutoriel : MonoBehaviour
{
    public GameObject First;
    public GameObject Second;
    public GameObject Third;
    public GameObject Fourth;
    public GameObject TutoObject;
    public GameObject ControlUI;
    public GameObject MainCam;
    public GameObject DoorCam;
    public GameObject EnemysCam;
    public Animator Skeleton1;
    public Animator Skeleton2;
    public Animator Skeleton3;


    void Start()
    {
        Time.timeScale = 0f;
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so this wait only elapses while timeScale is above zero.
    /// </summary>
    IEnumerator ForWait()
    {
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0f;
    }
    
    public void FirstClick()
    {
        First.SetActive(false);
        // The control UI stays hidden while the camera tour runs and returns in ThirdClick.
        ControlUI.SetActive(false);
        DoorCam.SetActive(true);
        MainCam.SetActive(false);
        Second.SetActive(true);
    }

    public void SecondClick()
    {
        Third.SetActive(true);
        Second.SetActive(false);
        EnemysCam.SetActive(true);
        DoorCam.SetActive(false);
    }

    public void ThirdClick()
    {
        Third.SetActive(false);
        Fourth.SetActive(true);
        ControlUI.SetActive(true);
        EnemysCam.SetActive(false);
        MainCam.SetActive(true);
    }

    public void FourthClick()
    {
        Fourth.SetActive(false);
        TutoObject.SetActive(false);
        // The skeletons start running only once the tutorial ends, together with time resuming
        // below.
        Skeleton1.SetBool("Run", true);
        Skeleton2.SetBool("Run", true);
        Skeleton3.SetBool("Run", true);
        Time.timeScale = 1f;
    }
}
