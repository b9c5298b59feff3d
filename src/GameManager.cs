/*
 * Runs both the main menu and in-level flow: menu panels, level and difficulty choice, win/lose
 * screens, rewards, ads and async scene loading. Progress is kept in ZPlayerPrefs under "Coin",
 * "levelReached", "Ads", "EarlyAccessMessage" and Level + "levelDifficulty". The static
 * DifficultyStatic and LoadWithNextFonction survive scene loads: the menu or Next sets them before
 * loading, and the new scene's Awake reads them into Difficulty. WinLevel and EndGame freeze time;
 * the load coroutines restore timeScale while loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    public int CoinCount;

    public GameObject gameOverUI;
    public GameObject inGameUI;
    public bool gameIsOver;
    public GameObject OptionPause;

    public GameObject WinMenu;
    public GameObject OneStar, TwoStar, ThreeStar;
    public GameObject OneGrayStar, TwoGrayStar, ThreeGrayStar;
    /// <summary>
    /// Static, so the value chosen before a scene load is still there when the loaded scene's Awake
    /// runs.
    /// </summary>
    public static int DifficultyStatic;
    public int Difficulty;
    public int DifficultyAlreadyDone;
    /// <summary>
    /// Set by Next or WaitForAd before loading the next level; the new scene's Awake consumes it
    /// and resets it to false.
    /// </summary>
    public static bool LoadWithNextFonction;

    public List<GameObject> EnemysAlive;

    public bool IsBigBossLevel;

    public GameObject Click;

    public GameObject ParentMenu;
    public GameObject FirstMenu, PlayMenu, UpgradeMenu, ShopMenu, OptionMenu;

    public GameObject PanneauSelectLevel, PanneauUpgrade, PanneauShop, PanneauOption;

    public string Level;
    public int NextLevelNumber;
    public int LevelAlreadyReached;
    public GameObject SelectDif;
    public Button SelectDifButton;
    public GameObject Tutoriel;
    public Image Easy, Medium, Hard;
    public Text EasyTxt, MediumTxt, HardTxt;

    public int Ads;
    public bool IsAdOver;
    private bool IsLevelWin;

    public GameObject LoadingScreen;
    public Slider slider;

    public GameObject CreditsPanel;

    //Acces Anticipe
    public GameObject EarlyAccess;
    public int EarlyAcc;

    void Awake()
    {
        // ZPlayerPrefs is initialized before any of the reads below.
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");
        // Level must already hold this scene's name from the Inspector; for a Level of "L2" the
        // key is "L2levelDifficulty".
        DifficultyAlreadyDone = ZPlayerPrefs.GetInt(Level + "levelDifficulty");

        // After Next, the difficulty is one above the best done, capped at 3: done 1 gives 2, done
        // 3 stays 3. A stored value outside 0 to 3 leaves DifficultyStatic as it was.
        if (LoadWithNextFonction)
        {
            if (DifficultyAlreadyDone == 0)
            {
                DifficultyStatic = 1;
            }
            if (DifficultyAlreadyDone == 1)
            {
                DifficultyStatic = 2;
            }
            if (DifficultyAlreadyDone == 2)
            {
                DifficultyStatic = 3;
            }
            if (DifficultyAlreadyDone == 3)
            {
                DifficultyStatic = 3;
            }

            Difficulty = DifficultyStatic;
            LoadWithNextFonction = false;
        }
        else
        {
            Difficulty = DifficultyStatic;
        }

        CoinCount = ZPlayerPrefs.GetInt("Coin");

        EarlyAcc = ZPlayerPrefs.GetInt("EarlyAccessMessage", 0);
        // The early-access panel is shown until ClickingTEMPORAIRE stores 1 under
        // "EarlyAccessMessage".
        if (EarlyAcc == 0 && EarlyAccess != null)
        {
            EarlyAccess.SetActive(true);
        }

        // 0 means an ad is shown before Next or Menu after a win; 1 skips ads.
        Ads = ZPlayerPrefs.GetInt("Ads", 0);
    }

    void Update()
    {

    }

    public void Clicking()
    {
        SceneManager.LoadScene("Menu");
    }

    public void ClickingTEMPORAIRE()
    {
        EarlyAccess.SetActive(false);
        ZPlayerPrefs.SetInt("EarlyAccessMessage", 1);
    }

    public void Play()
    {
        FirstMenu.SetActive(false);
        PlayMenu.SetActive(true);
        PanneauSelectLevel.SetActive(true);
    }

    public void Upgrade()
    {
        FirstMenu.SetActive(false);
        UpgradeMenu.SetActive(true);
        PanneauUpgrade.SetActive(true);
    }

    public void Shop()
    {
        FirstMenu.SetActive(false);
        ShopMenu.SetActive(true);
        PanneauShop.SetActive(true);
    }
    
    public void Option()
    {
        FirstMenu.SetActive(false);
        OptionMenu.SetActive(true);
        PanneauOption.SetActive(true);
    }
    
    public void Quit()
    {
        Application.Quit();
    }

    public void Retour(GameObject WhichMenu)
    {
        WhichMenu.SetActive(false);
        FirstMenu.SetActive(true);
    }
    public void Retour2(GameObject WhichPanneau)
    {
        WhichPanneau.SetActive(false);
    }

    public void SelectDifficulty()
    {
        SelectDif.SetActive(true);
    }
    public void RetourDif()
    {
        SelectDif.SetActive(false);
    }

    public void SelectLevel(string name)
    {
        Level = name;
    }

    /// <summary>
    /// Hides the buttons of difficulties up to the one given: 0 hides Easy, 1 hides Easy and
    /// Medium, 2 and 3 hide all three; other values change nothing.
    /// </summary>
    public void DifAlreadyDone(int Dif)
    {
        if (Dif == 0)
        {
            Easy.enabled = false;
            EasyTxt.enabled = false;

            Medium.enabled = true;
            MediumTxt.enabled = true;

            Hard.enabled = true;
            HardTxt.enabled = true;
        }
        if (Dif == 1)
        {
            Easy.enabled = false;
            EasyTxt.enabled = false;

            Medium.enabled = false;
            MediumTxt.enabled = false;

            Hard.enabled = true;
            HardTxt.enabled = true;
        }
        if (Dif == 2)
        {
            Easy.enabled = false;
            EasyTxt.enabled = false;

            Medium.enabled = false;
            MediumTxt.enabled = false;

            Hard.enabled = false;
            HardTxt.enabled = false;
        }
        if (Dif == 3)
        {
            Easy.enabled = false;
            EasyTxt.enabled = false;

            Medium.enabled = false;
            MediumTxt.enabled = false;

            Hard.enabled = false;
            HardTxt.enabled = false;
        }
    }

    public void EasyDif()
    {
        // SelectDifButton is disabled while the level loads; the other two difficulties are shown
        // again before DifficultyStatic is set for the next scene.
        SelectDifButton.enabled = false;
        Medium.enabled = true;
        MediumTxt.enabled = true;
        Hard.enabled = true;
        HardTxt.enabled = true;

        DifficultyStatic = 1;
        StartCoroutine(LoadLevel());
    }
    public void MediumDif()
    {
        SelectDifButton.enabled = false;
        Easy.enabled = true;
        EasyTxt.enabled = true;
        Hard.enabled = true;
        HardTxt.enabled = true;

        DifficultyStatic = 2;
        StartCoroutine(LoadLevel());
    }
    public void HardDif()
    {
        SelectDifButton.enabled = false;
        Easy.enabled = true;
        EasyTxt.enabled = true;
        Medium.enabled = true;
        MediumTxt.enabled = true;

        DifficultyStatic = 3;
        StartCoroutine(LoadLevel());
    }

    public void Tuto()
    {
        Tutoriel.SetActive(true);
    }
    public void TutoDif()
    {
        // Difficulty 0 matches no star branch in WinLevel, so the tutorial gives neither stars nor
        // coins.
        DifficultyStatic = 0;
        StartCoroutine(LoadLevel());
    }
    public void RetourTuto()
    {
        Tutoriel.SetActive(false);
    }

    public IEnumerator LoadLevel()
    {
        LoadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(Level);

        while (!operation.isDone)
        {
            // Async loading reports at most 0.9 until activation, so dividing by 0.9 maps it to 0
            // to 1: a progress of 0.45 shows 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;

            yield return null;
        }
    }
    public IEnumerator LoadMenu()
    {
        LoadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync("Menu");

        while (!operation.isDone)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            // WinLevel and EndGame set timeScale to 0; it is set back to 1 so the loaded scene
            // does not start frozen.
            Time.timeScale = 1;

            yield return null;
        }
    }
    public IEnumerator LoadRetry()
    {
        LoadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

        while (!operation.isDone)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            Time.timeScale = 1;

            yield return null;
        }
    }

    public IEnumerator LoadNext()
    {
        LoadingScreen.SetActive(true);
        // Depends on build order: the next level must sit at the following build index.
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);

        while (!operation.isDone)
        {
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            Time.timeScale = 1;

            yield return null;
        }
    }
    public void EnabledCredits()
    {
        CreditsPanel.SetActive(true);
        FindObjectOfType<AudioManager>().Pause("MenuMusic");
    }
    public void DisabledCredits()
    {
        CreditsPanel.SetActive(false);
        FindObjectOfType<AudioManager>().Play("MenuMusic");
    }

    public void WinLevel()
    {
        Time.timeScale = 0f;
        gameIsOver = true;

        WinMenu.SetActive(true);
        IsLevelWin = true;

        // DifficultyAlreadyDone keeps the value read in Awake, so the checks below compare against
        // the best before this win.
        if (DifficultyAlreadyDone < Difficulty)
        {
            ZPlayerPrefs.SetInt(Level + "levelDifficulty", Difficulty);
        }

        // Rewards come only for a new best: with 1 done, winning on 2 saves 2, shows TwoStar and
        // adds 150 coins; winning on 1 again shows OneGrayStar and adds nothing.
        if (Difficulty == 1 && Difficulty > DifficultyAlreadyDone)
        {
            OneStar.SetActive(true);
            ZPlayerPrefs.SetInt("Coin", CoinCount += 50);
        }
        if (Difficulty == 2 && Difficulty > DifficultyAlreadyDone)
        {
            TwoStar.SetActive(true);
            ZPlayerPrefs.SetInt("Coin", CoinCount += 150);
        }
        if (Difficulty == 3 && Difficulty > DifficultyAlreadyDone)
        {
            ThreeStar.SetActive(true);
            ZPlayerPrefs.SetInt("Coin", CoinCount += 300);
        }

        if (Difficulty == 1 && Difficulty <= DifficultyAlreadyDone)
        {
            OneGrayStar.SetActive(true);
        }
        if (Difficulty == 2 && Difficulty <= DifficultyAlreadyDone)
        {
            TwoGrayStar.SetActive(true);
        }
        if (Difficulty == 3 && Difficulty <= DifficultyAlreadyDone)
        {
            ThreeGrayStar.SetActive(true);
        }

        LevelAlreadyReached = ZPlayerPrefs.GetInt("levelReached");
        // levelReached only ever rises; replaying an earlier level does not lower it.
        if (LevelAlreadyReached < NextLevelNumber)
        {
            ZPlayerPrefs.SetInt("levelReached", NextLevelNumber);
        }
    }

    public void EndGame()
    {
        gameIsOver = true;
        Time.timeScale = 0f;
        inGameUI.SetActive(false);
        gameOverUI.SetActive(true);

        FindObjectOfType<AudioManager>().Pause("ThemeMusic");
        FindObjectOfType<AudioManager>().Play("GameOver");
    }

    public void OptionInGame()
    {
        OptionPause.SetActive(true);
    }
    public void OptionInGameRetour()
    {
        OptionPause.SetActive(false);
    }

    public void Next()
    {
        // With Ads 0 the next level loads after the ad through WaitForAd; any value other than 0
        // or 1 does nothing.
        if (Ads == 0)
            ShowAd(0);

        else if (Ads == 1)
        {
            LoadWithNextFonction = true;
            StartCoroutine(LoadNext());
        }
    }

    public void Retry()
    {
        StartCoroutine(LoadRetry());
    }

    public void Menu()
    {
        // Without a win, or with ads off, the menu loads at once; after a win with Ads 0 it loads
        // after the ad. After a win with Ads neither 0 nor 1, neither branch runs.
        if (!IsLevelWin || Ads == 1)
        {
            StartCoroutine(LoadMenu());
        }

        if (IsLevelWin && Ads == 0)
        {
            ShowAd(1);
        }
    }

    public void ShowAd(int whatNext)
    {
        // The waiting coroutine starts first; if no ad is ready, it still goes on to the load once
        // isShowing reads false.
        StartCoroutine(WaitForAd(whatNext));
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    IEnumerator WaitForAd(int whatNext)
    {
        FindObjectOfType<AudioManager>().Pause("ThemeMusic");
        // Waits one frame so isShowing can turn true after Show before the loop checks it.
        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }
        // 0 continues to the next level with the raised difficulty, 1 returns to the menu.
        if (whatNext == 0)
        {
            LoadWithNextFonction = true;
            StartCoroutine(LoadNext());
        }
        if (whatNext == 1)
        {
            StartCoroutine(LoadMenu());
        }
    }
}
