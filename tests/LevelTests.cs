/*
 * Drives whole levels through the engine host. Each test starts from a new player through
 * Game.NewPlayer, most reach a level from the menu with Game.Play, then time is advanced with
 * EngineHost.Run or Frame and the game's button methods are called directly. The tests check the
 * tutorial panels, wave spawning and enemy counts, enemy paths, door damage and game over, camera
 * limits, arrows and the bow, winning rewards, ads, retry, pause and the boss cinematic. Values a
 * level reads at load are saved through ZPlayerPrefs before Game.Play.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    [Fact]
    public void TutorialClicksSwitchPanelsAndCamerasWhileTimeStandsThenTheLevelIsWon()
    {
        // A new player opens the tutorial panel and closes it again before TutoDif loads the
        // tutorial; after a second of engine time the difficulty is 0 and time scale stays 0 while
        // the tutorial panels are up.
        GameManager menu = Game.NewPlayer();
        menu.SelectLevel("Tutorial");
        menu.Tuto();
        Assert.True(menu.Tutoriel.activeSelf);
        menu.RetourTuto();
        Assert.False(menu.Tutoriel.activeSelf);
        menu.TutoDif();
        EngineHost.Run(1f);
        Assert.Equal(0, Game.Find<GameManager>().Difficulty);
        Tutoriel tutoriel = Game.Find<Tutoriel>();
        Vector3 start = Game.Find<EnemyScript>().transform.position;
        Assert.Equal(0f, Time.timeScale);

        // Each click must swap to the next panel and camera: FirstClick shows the door camera,
        // SecondClick the enemies camera, ThirdClick the main camera with the controls.
        tutoriel.FirstClick();
        Assert.True(tutoriel.DoorCam.activeSelf && tutoriel.Second.activeSelf);
        Assert.False(tutoriel.MainCam.activeSelf || tutoriel.ControlUI.activeSelf || tutoriel.First.activeSelf);
        tutoriel.SecondClick();
        Assert.True(tutoriel.EnemysCam.activeSelf && tutoriel.Third.activeSelf);
        Assert.False(tutoriel.DoorCam.activeSelf);
        tutoriel.ThirdClick();
        Assert.True(tutoriel.MainCam.activeSelf && tutoriel.ControlUI.activeSelf && tutoriel.Fourth.activeSelf);
        // Time scale is still 0 after ThirdClick, so a second of engine time must leave the enemy
        // exactly where it stood.
        EngineHost.Run(1f);
        Assert.Equal(start, Game.Find<EnemyScript>().transform.position);

        // Only FourthClick closes the tutorial and brings time scale back to 1, after which the
        // same second moves the enemy.
        tutoriel.FourthClick();
        Assert.False(tutoriel.TutoObject.activeSelf);
        EngineHost.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(start, Game.Find<EnemyScript>().transform.position);
        // Each shot aims at whichever enemy Find returns at that moment; one frame after the sixth
        // the win menu must be up.
        for (int shot = 0; shot < 6; shot++)
            Scenes.Shoot(Game.Find<EnemyScript>());
        EngineHost.Frame();
        Assert.True(Game.Find<GameManager>().WinMenu.activeSelf);
    }

    [Fact]
    public void EachLevelSpawnsItsWavesAndCountsEveryEnemy()
    {
        foreach (string level in new[] { "Level01", "Level02", "Level03", "Level06", "Level07", "Level08", "Level09" })
        {
            Game.NewPlayer();
            // Door health saved as 1000000 before the level loads keeps the door standing through
            // the waves, so only winning can end these rounds.
            ZPlayerPrefs.SetInt("DoorHealth", 1000000);
            GameManager gameManager = Game.Play(level, m => m.EasyDif());
            CurrentMap map = Game.Find<CurrentMap>();
            // Up to a minute of waves runs until the map reports CloseToEnd, then one more second
            // so the last spawns are in the scene before counting.
            for (int second = 0; second < 60 && !map.CloseToEnd; second++)
                EngineHost.Run(1f);
            EngineHost.Run(1f);

            int alive = map.EnemysAlive, killed = 0;
            Assert.True(alive > 2, level);
            // Each enemy found takes 100000 damage until Find returns null; killed must then equal
            // the count read before, so every spawned enemy was counted once in EnemysAlive. The
            // loop relies on a destroyed enemy no longer being found.
            for (EnemyScript enemy; (enemy = Game.Find<EnemyScript>()) != null; killed++)
                enemy.ApplyDamage(100000);
            Assert.Equal(alive, killed);
            Assert.Equal(0, map.EnemysAlive);
            // One frame lets the level see zero enemies alive and show the win menu.
            EngineHost.Frame();
            Assert.True(gameManager.WinMenu.activeSelf, level);
        }
    }

    [Fact]
    public void FlyingEnemiesFollowTheirSkyWayAndOthersGoStraightForTheDoor()
    {
        Game.NewPlayer();
        // Level02 on Medium; all four test enemies start from the first sky spawn point.
        Game.Play("Level02", m => m.MediumDif());
        SpawnMap02 spawner = Game.Find<SpawnMap02>();
        Vector3 door = Game.Find<DoorScript>().transform.position, from = spawner.SkySpawnPos1.position;
        // Birds given way 1 or 2 head for the first point of that sky way; a bird given way 3, and
        // a skeleton given way 1 because it does not fly, get no waypoints in GetWay and go
        // straight for the door.
        var ways = new (GameObject prefab, int way, Vector3 target)[]
        {
            (spawner.Bird, 1, SkyWayPoints1.points[0].position),
            (spawner.Bird, 2, SkyWayPoints2.points[0].position),
            (spawner.Bird, 3, door),
            (spawner.SkeletonLv1, 1, door),
        };
        foreach (var way in ways)
        {
            EnemyScript enemy = UnityEngine.Object.Instantiate(way.prefab, from, Quaternion.identity).GetComponent<EnemyScript>();
            enemy.GetWay(way.way);
            EngineHost.Run(1f);
            // After one second at Speed units a second the enemy must be where a single
            // MoveTowards of Speed from the spawn lands, within 1e-3: with Speed 2 and a target 10
            // away, 2 units along the line. The frame steps add up to that while the target is not
            // reached.
            Assert.True(Vector3.Distance(Vector3.MoveTowards(from, way.target, enemy.Speed), enemy.transform.position) < 1e-3f);
        }
        EngineHost.Run(20f);
        // Twenty seconds later whichever enemy Find returns must stand on the door, where every
        // path ends once its waypoints run out.
        Assert.Equal(door, Game.Find<EnemyScript>().transform.position);
    }

    [Fact]
    public void EnemiesStrikeTheDoorUntilItBreaksAndTheGameIsOver()
    {
        Game.NewPlayer();
        GameManager gameManager = Game.Play("Level01", m => m.EasyDif());
        DoorScript door = Game.Find<DoorScript>();
        // A new player's door starts at 100; frames run until the first strike, which takes 10: 90
        // health and a bar filled 90/100 = 0.9, checked to three decimals, with the game still on.
        Assert.Equal(100f, door.StartHealth);
        while (door.Health == 100f)
            EngineHost.Frame();
        Assert.Equal(90f, door.Health);
        Assert.Equal(0.9f, door.HealthBar.fillAmount, 3);
        Assert.False(gameManager.gameIsOver);

        // Ten more seconds of strikes break the door: its mesh is hidden, the game-over UI
        // replaces the in-game UI, the theme music stops for the game-over sound and time scale
        // drops to 0.
        EngineHost.Run(10f);
        Assert.True(door.Health <= 0);
        Assert.False(door.Mesh.enabled);
        Assert.True(gameManager.gameIsOver && gameManager.gameOverUI.activeSelf);
        Assert.False(gameManager.inGameUI.activeSelf);
        Assert.False(Game.Sound("ThemeMusic").isPlaying);
        Assert.True(Game.Sound("GameOver").isPlaying);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void CameraTurnsWithTheJoystickWithinItsLimitsUntilTheGameIsOver()
    {
        Game.NewPlayer();
        GameManager gameManager = Game.Play("Level01", m => m.EasyDif());
        CameraController camera = Game.Find<CameraController>();
        // Full right and down input for 0.4 s turns the camera to pitch 30, yaw 40; another second
        // brings only yaw 60 with pitch still 30, the limits the test holds the camera to.
        Game.Find<FixedJoystick>().inputVector = new Vector2(1, -1);
        EngineHost.Run(0.4f);
        Assert.Equal(Quaternion.Euler(30, 40, 0) * Vector3.forward, camera.transform.forward);
        EngineHost.Run(1f);
        Assert.Equal(Quaternion.Euler(30, 60, 0) * Vector3.forward, camera.transform.forward);

        // After EndGame the controller is disabled, so a second of left input leaves the camera
        // facing where it was.
        gameManager.EndGame();
        Game.Find<FixedJoystick>().inputVector = new Vector2(-1, 0);
        EngineHost.Run(1f);
        Assert.False(camera.enabled);
        Assert.Equal(Quaternion.Euler(30, 60, 0) * Vector3.forward, camera.transform.forward);
    }

    [Fact]
    public void ArrowsFlyAlongTheCameraAndKillEnemiesWithTheirDamage()
    {
        Game.NewPlayer();
        Game.Play("Level01", m => m.EasyDif());
        CharacterControl archer = Game.Find<CharacterControl>();
        CurrentMap map = Game.Find<CurrentMap>();
        EnemyScript enemy = Game.Find<EnemyScript>();
        int alive = map.EnemysAlive;

        // SendMessage calls the archer's IsCharge, ShootFonction and Finish by name, in the order
        // a shot passes through: charge, Shooting starts the shot and its sound, the arrow is
        // launched, then Finish clears both Charge and Shoot.
        archer.SendMessage("IsCharge");
        archer.Shooting();
        Assert.True(archer.Shoot);
        Assert.True(Game.Sound("Arrow").isPlaying);
        archer.SendMessage("ShootFonction");
        // The launched arrow's velocity is the camera's forward direction times the archer's
        // Speed.
        Assert.Equal(archer.Cam.transform.forward * archer.Speed, archer.CurrentArrow.velocity);
        // Sending OnTriggerEnter with the enemy's collider stands for a hit: the enemy is left at
        // 10 health and the arrow that hit is no longer the one Find returns.
        archer.CurrentArrow.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.Equal(10f, enemy.Health);
        Assert.NotSame(archer.CurrentArrow, Game.Find<ArrowScript>()?.GetComponent<Rigidbody>());
        archer.SendMessage("Finish");
        Assert.False(archer.Charge || archer.Shoot);

        // Should the enemy already be at zero health after Scenes.Shoot, the early return in
        // EnemyScript.ApplyDamage keeps the next call from lowering the count again, so
        // EnemysAlive falls by exactly one either way.
        Scenes.Shoot(enemy);
        enemy.ApplyDamage(ArrowScript.DamageToGive);
        Assert.Equal(alive - 1, map.EnemysAlive);
        Assert.NotSame(enemy, Game.Find<EnemyScript>());
    }

    [Fact]
    public void TheBowOnlyShootsOnceChargedAndNotAlreadyShooting()
    {
        Game.NewPlayer();
        Game.Play("Level01", m => m.EasyDif());
        CharacterControl archer = Game.Find<CharacterControl>();
        // Without IsCharge, Shooting neither starts a shot nor plays the arrow sound.
        archer.Shooting();
        Assert.False(archer.Shoot);
        Assert.False(Game.Sound("Arrow").isPlaying);

        archer.SendMessage("IsCharge");
        archer.Shooting();
        // The sound of the first charged shot is paused; a second Shooting while Shoot is still
        // set must not start it again.
        Game.Sound("Arrow").Pause();
        archer.Shooting();
        Assert.False(Game.Sound("Arrow").isPlaying);
    }

    [Fact]
    public void LastWaveDeadWinsTheLevelWithStarsCoinsAndTheNextLevel()
    {
        Game.NewPlayer();
        GameManager gameManager = Game.Play("Level01", m => m.EasyDif());
        CurrentMap map = Game.Find<CurrentMap>();
        // Each half second one shot goes at whichever enemy is found; the check inside the loop
        // fails if the game ends before the map reports CloseToEnd.
        while (!gameManager.gameIsOver)
        {
            Scenes.Shoot(Game.Find<EnemyScript>());
            EngineHost.Run(0.5f);
            Assert.True(map.CloseToEnd || !gameManager.gameIsOver);
        }

        // An Easy win of Level01 gives one star, 50 coins, a saved best difficulty of 1 for
        // Level01, level 2 reached, and stops time.
        Assert.True(gameManager.WinMenu.activeSelf && gameManager.OneStar.activeSelf);
        Assert.Equal(50, ZPlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, ZPlayerPrefs.GetInt("Level01levelDifficulty"));
        Assert.Equal(2, ZPlayerPrefs.GetInt("levelReached"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void StarsAndCoinsOnlyForANewBestDifficulty()
    {
        Game.NewPlayer();
        // Winning Level01 at Easy, Medium, then Hard lights 1, 2, then 3 stars and lifts coins to
        // 50, 200 and 500, so +50, +150 and +300; later Easy and Medium wins below the best show
        // gray stars and add nothing.
        var difficulties = new (Action<GameManager> button, Func<GameManager, GameObject> star, int coins)[]
        {
            (m => m.EasyDif(), m => m.OneStar, 50),
            (m => m.MediumDif(), m => m.TwoStar, 200),
            (m => m.HardDif(), m => m.ThreeStar, 500),
            (m => m.EasyDif(), m => m.OneGrayStar, 500),
            (m => m.MediumDif(), m => m.TwoGrayStar, 500),
        };
        foreach (var difficulty in difficulties)
        {
            GameManager level = Game.Play("Level01", difficulty.button);
            level.WinLevel();
            Assert.True(difficulty.star(level).activeSelf);
            Assert.Equal(difficulty.coins, ZPlayerPrefs.GetInt("Coin"));
            // Menu and a tenth of a second bring back the menu scene for the next round's
            // Game.Play.
            level.Menu();
            EngineHost.Run(0.1f);
        }
        // The saved best difficulty stays 3 after the lower wins.
        Assert.Equal(3, ZPlayerPrefs.GetInt("Level01levelDifficulty"));
    }

    [Fact]
    public void NextAndMenuShowAnAdAfterAWinUnlessNoAdsWasBought()
    {
        // Each pair is the saved Ads value and Level02's saved best difficulty: Ads 0 must show an
        // ad on both Next and Menu, Ads 1 none. Next starts Level02 one above its best, so 2 gives
        // 3 and 1 gives 2.
        foreach ((int ads, int done) in new[] { (0, 2), (1, 1) })
        {
            Game.NewPlayer();
            ZPlayerPrefs.SetInt("Ads", ads);
            ZPlayerPrefs.SetInt("Level02levelDifficulty", done);
            GameManager level = Game.Play("Level01", m => m.EasyDif());
            level.WinLevel();
            // Game.Output captures what the Advertisement stub logs, so a shown ad appears as the
            // text Advertisement shown.
            string output = Game.Output(() => { level.Next(); EngineHost.Run(0.1f); });
            Assert.Equal(ads == 0, output.Contains("Advertisement shown"));
            Assert.Equal("Level02", SceneManager.GetActiveScene().name);
            Assert.Equal(done + 1, Game.Find<GameManager>().Difficulty);

            level = Game.Find<GameManager>();
            level.WinLevel();
            output = Game.Output(() => { level.Menu(); EngineHost.Run(0.1f); });
            Assert.Equal(ads == 0, output.Contains("Advertisement shown"));
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // Leaving for the menu after a win puts time scale, 0 since the win, back to 1.
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void RetryReloadsTheLevelAndMenuWithoutAWinShowsNoAd()
    {
        Game.NewPlayer();
        GameManager level = Game.Play("Level03", m => m.EasyDif());
        // Retry after EndGame reloads Level03 with a new GameManager that keeps Easy's difficulty
        // 1, and time scale is back to 1.
        level.EndGame();
        level.Retry();
        EngineHost.Run(0.1f);
        Assert.Equal("Level03", SceneManager.GetActiveScene().name);
        Assert.NotSame(level, Game.Find<GameManager>());
        Assert.Equal(1, Game.Find<GameManager>().Difficulty);
        Assert.Equal(1f, Time.timeScale);

        // Going to the menu without a win must print nothing at all, so no ad.
        Assert.Equal("", Game.Output(() => { Game.Find<GameManager>().Menu(); EngineHost.Run(0.1f); }));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseHoldsTheWavesAndTheMusicUntilItIsToggledBack()
    {
        Game.NewPlayer();
        GameManager gameManager = Game.Play("Level01", m => m.EasyDif());
        PauseMenu pause = Game.Find<PauseMenu>();
        CurrentMap map = Game.Find<CurrentMap>();
        // The first press pauses: the pause UI replaces the in-game UI, the theme music stops, and
        // ten seconds change neither the enemy count nor the enemy's position.
        pause.OnPointerDown(new PointerEventData());
        Assert.True(pause.pauseUI.activeSelf);
        Assert.False(gameManager.inGameUI.activeSelf);
        Assert.False(Game.Sound("ThemeMusic").isPlaying);
        Vector3 position = Game.Find<EnemyScript>().transform.position;
        int alive = map.EnemysAlive;
        EngineHost.Run(10f);
        Assert.Equal(alive, map.EnemysAlive);
        Assert.Equal(position, Game.Find<EnemyScript>().transform.position);

        // The option panel opens and closes while paused.
        gameManager.OptionInGame();
        Assert.True(gameManager.OptionPause.activeSelf);
        gameManager.OptionInGameRetour();
        Assert.False(gameManager.OptionPause.activeSelf);

        // The second press brings back the UI and music, and five seconds of waves raise the count
        // above what it was at the pause.
        pause.OnPointerDown(new PointerEventData());
        Assert.True(gameManager.inGameUI.activeSelf && Game.Sound("ThemeMusic").isPlaying);
        EngineHost.Run(5f);
        Assert.True(map.EnemysAlive > alive);
    }

    [Fact]
    public void BossStartsOnlyWhenItsCinematicIsOver()
    {
        Game.NewPlayer();
        Game.Play("Level10", m => m.EasyDif());
        EnemyScript boss = Game.Find<EnemyScript>();
        MessageFirstBoss message = Game.Find<MessageFirstBoss>();
        // Until the boss message is clicked, three seconds leave the boss at its start.
        Assert.True(message.enabled);
        Vector3 start = boss.transform.position;
        EngineHost.Run(3f);
        Assert.Equal(start, boss.transform.position);

        // The click hides the message; a second later the main camera is off and the Cam1 camera
        // on, and a Roar plays the cinematic sound with the boss still in place.
        message.OnClick();
        Assert.False(message.This.activeSelf);
        EngineHost.Run(1f);
        Camera main = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        Assert.False(main.enabled);
        Assert.True(GameObject.FindGameObjectWithTag("Cam1").GetComponent<Camera>().enabled);
        boss.SendMessage("Roar");
        Assert.True(Game.Sound("DogCinematic").isPlaying);
        Assert.Equal(start, boss.transform.position);

        // After 3.5 more seconds the main camera is back, the boss enabled and moved, and no
        // WaitForTouch object remains.
        EngineHost.Run(3.5f);
        Assert.True(main.enabled && boss.enabled);
        Assert.Null(GameObject.FindGameObjectWithTag("WaitForTouch"));
        Assert.NotEqual(start, boss.transform.position);
    }
}
