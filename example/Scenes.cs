// The engine's part that Unity's editor would hold: the scenes of the build list, built in code from
// the game's own classes with the fields an inspector would set (art is blank placeholders), and the
// animation events and arrow hits that the engine would deliver.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Build order after Menu (0) and Tutorial (1): Levels[i] gets build index i + 2, and that same
    /// number is passed as nextLevelNumber. For example, Level01 sits at index 2 with
    /// NextLevelNumber 2, and Level10 at index 9 with 9.
    /// </summary>
    public static readonly string[] Levels = { "Level01", "Level02", "Level03", "Level06", "Level07", "Level08", "Level09", "Level10" };
    /// <summary>
    /// Matched to Levels by position, so the two arrays must keep the same length and order;
    /// SpawnMap10 is also what marks the big boss level.
    /// </summary>
    static readonly Type[] SpawnMaps = { typeof(SpawnMap01), typeof(SpawnMap02), typeof(SpawnMap03), typeof(SpawnMap06), typeof(SpawnMap07), typeof(SpawnMap08), typeof(SpawnMap09), typeof(SpawnMap10) };

    // Starts the game as the engine would: the build list, then the "Menu" scene.
    public static void Start()
    {
        EngineHost.BuildList.Clear();
        EngineHost.BuildList.Add(("Menu", BuildMenu));
        EngineHost.BuildList.Add(("Tutorial", () => BuildLevel("Tutorial", typeof(SpawnMap00), 1)));
        for (int i = 0; i < Levels.Length; i++)
        {
            // Copied on each pass because the lambdas run later, when Load builds the scene;
            // capturing i itself would give every lambda the final i, which is past the end of
            // both arrays.
            int index = i;
            EngineHost.BuildList.Add((Levels[i], () => BuildLevel(Levels[index], SpawnMaps[index], index + 2)));
        }
        // LoadScene only queues the scene; this Frame builds and wakes it, so the menu's
        // GameManager can be found as soon as Start returns.
        SceneManager.LoadScene("Menu");
        EngineHost.Frame();
    }

    // The bow's animation events around one shot, and the arrow's hit on the target, if any.
    public static void Shoot(EnemyScript target)
    {
        CharacterControl archer = Object.FindObjectOfType<CharacterControl>();
        // Each message throws unless a component on the archer's object has a method of that name;
        // that object holds only CharacterControl and an Animator, so CharacterControl must keep
        // IsCharge, ShootFonction and Finish.
        archer.SendMessage("IsCharge");
        archer.Shooting();
        archer.SendMessage("ShootFonction");
        // The hit goes to whatever CurrentArrow is after ShootFonction; its ArrowScript damages
        // the target's EnemyScript and destroys the arrow. With a null target no hit is sent and
        // only the bow events run.
        if (target != null)
            archer.CurrentArrow.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        archer.SendMessage("Finish");
    }

    static void BuildMenu()
    {
        var menu = new GameObject("GameManager");
        AddSounds(menu);
        // Fill gives every empty GameObject field a hidden child, so the first menu panel is
        // switched on afterwards; during the build SetActive wakes nothing, since Load wakes the
        // whole scene once the build ends.
        GameManager gameManager = Fill(menu.AddComponent<GameManager>());
        gameManager.FirstMenu.SetActive(true);
        gameManager.EarlyAccess.AddComponent<MessageEndEarlyAccess>().This = gameManager.EarlyAccess;
        Fill(menu.AddComponent<Settings>());

        LevelMaster levels = new GameObject("LevelMaster").AddComponent<LevelMaster>();
        levels.LevelButtons = new GameObject[Levels.Length];
        for (int i = 0; i < Levels.Length; i++)
        {
            var button = new GameObject(Levels[i]);
            button.transform.SetParent(levels.transform);
            button.AddComponent<Button>();
            ImageLevel image = Fill(button.AddComponent<ImageLevel>());
            image.Level = Levels[i];
            image.Component.sprite = image.Star0;
            new GameObject("Text").AddComponent<Text>().transform.SetParent(button.transform);
            levels.LevelButtons[i] = button;
        }

        CoinsAndUpdates coins = new GameObject("CoinsAndUpdates").AddComponent<CoinsAndUpdates>();
        coins.DoorPrice1 = coins.DamagePrice1 = 100;
        coins.DoorPrice2 = coins.DamagePrice2 = 300;
        coins.DoorPrice3 = coins.DamagePrice3 = 600;
        coins.ArcherPrice1 = 200;
        coins.ArcherPrice2 = 500;
        coins.ArcherPrice3 = 1000;
        Fill(coins);

        StoreManager store = Fill(new GameObject("StoreManager").AddComponent<StoreManager>());
        store.CoinAndUpgrade = coins;
        foreach (string id in new[] { "gold.500.", "gold.1500", "gold.3000", "gold.20000", "no.ads" })
        {
            IAPButton button = new GameObject(id).AddComponent<IAPButton>();
            button.transform.SetParent(store.transform);
            button.productId = id;
            button.onPurchaseComplete = store.OnPurchaseCompleted;
        }
    }

    // One level scene: its SpawnMap with the enemy prefabs, the door, spawn positions, sky ways,
    // camera and joystick, archer, pause button and sounds.
    static void BuildLevel(string level, Type spawnMap, int nextLevelNumber)
    {
        var manager = new GameObject("GameManager");
        AddSounds(manager);
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.Level = level;
        gameManager.NextLevelNumber = nextLevelNumber;
        gameManager.IsBigBossLevel = spawnMap == typeof(SpawnMap10);
        // Level, NextLevelNumber and IsBigBossLevel are set before Fill, which only touches empty
        // reference fields; EarlyAccess is cleared after Fill so level scenes have no such panel,
        // and inGameUI is the one panel shown from the start.
        Fill(gameManager).EarlyAccess = null;
        gameManager.inGameUI.SetActive(true);

        var door = new GameObject("Door");
        door.AddComponent<MeshRenderer>();
        Fill(door.AddComponent<DoorScript>()).gameManager = gameManager;

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 5, 0);
        camera.AddComponent<Camera>();
        LimitCamLook limit = camera.AddComponent<LimitCamLook>();
        limit.LimitX1 = -60;
        limit.LimitX2 = 60;
        limit.LimitY1 = -30;
        limit.LimitY2 = 10;
        CameraController controller = camera.AddComponent<CameraController>();
        controller.LimitCam = limit;
        controller.LeftJoystick = new GameObject("Joystick").AddComponent<FixedJoystick>();
        Fill(manager.AddComponent<Settings>()).CamControl = controller;

        CharacterControl archer = new GameObject("Archer").AddComponent<CharacterControl>();
        archer.Cam = camera.GetComponent<Camera>();
        archer.Anim = archer.gameObject.AddComponent<Animator>();
        archer.ArrowPos = camera.transform;
        archer.Speed = 40;
        // Prefab keeps the arrow out of the scene; it holds a Rigidbody, the field's type, and an
        // ArrowScript, so instantiating it clones both and returns the clone's Rigidbody.
        archer.Arrow = Prefab("Arrow").AddComponent<Rigidbody>();
        archer.Arrow.gameObject.AddComponent<ArrowScript>();

        PauseMenu pause = new GameObject("PauseButton").AddComponent<PauseMenu>();
        // Set before Fill, so the pause menu shares the GameManager's inGameUI instead of getting
        // a hidden child of its own.
        pause.inGameUI = gameManager.inGameUI;
        Fill(pause);

        // Six ground spawn points 4 apart along x at z = 30: i = 1 gives x = -6 and tag SpawnPos,
        // and i = 6 gives x = 14 and tag SpawnPos6.
        for (int i = 1; i <= 6; i++)
            new GameObject("SpawnPos" + i) { tag = i == 1 ? "SpawnPos" : "SpawnPos" + i }.transform.position = new Vector3(-10 + 4 * i, 0, 30);
        for (int i = 1; i <= 5; i++)
            new GameObject("SkySpawnPos" + i) { tag = "SkySpawnPos" + i }.transform.position = new Vector3(-12 + 4 * i, 10, 35);
        AddWay<SkyWayPoints1>(-1);
        AddWay<SkyWayPoints2>(1);

        // Enemy prefabs by field name, with health, speed, damage, rate and whether they fly; only
        // those a map declares a field for reach its spawner.
        var prefabs = new Dictionary<string, GameObject>
        {
            ["SkeletonLv1"] = Enemy("SkeletonLv1", 20, 2, 10, 1, false),
            ["SkeletonLv2"] = Enemy("SkeletonLv2", 40, 2, 15, 1, false),
            ["SkeletonLv3"] = Enemy("SkeletonLv3", 60, 2, 20, 1, false),
            ["BossSkeleton"] = Enemy("BossSkeleton", 150, 1.5f, 40, 2, false),
            ["DogLv1"] = Enemy("DogLv1", 30, 4, 10, 1, false),
            ["Bird"] = Enemy("Bird", 10, 4, 5, 1, true),
            ["BigBossDog"] = Enemy("BigBossDog", 500, 1.5f, 50, 2, false),
        };
        var map = new GameObject("Map");
        CurrentMap currentMap = map.AddComponent<CurrentMap>();
        Component spawner = AddComponent(map, spawnMap);
        // Every public field of the map whose name matches a prefab key gets that prefab; a field
        // with any other name stays as it is.
        foreach (FieldInfo field in spawnMap.GetFields())
            if (prefabs.TryGetValue(field.Name, out GameObject prefab))
                field.SetValue(spawner, prefab);

        // The tutorial places its three skeletons itself at x = -4, 0 and 4, matching EnemysAlive
        // = 3; Instantiate does not wake them during the build, Load does.
        if (spawner is SpawnMap00)
        {
            currentMap.EnemysAlive = 3;
            currentMap.CloseToEnd = true;
            Tutoriel tutoriel = new GameObject("Tutoriel").AddComponent<Tutoriel>();
            tutoriel.MainCam = camera;
            tutoriel.Skeleton1 = Object.Instantiate(prefabs["SkeletonLv1"], new Vector3(-4, 0, 30), Quaternion.identity).GetComponent<Animator>();
            tutoriel.Skeleton2 = Object.Instantiate(prefabs["SkeletonLv1"], new Vector3(0, 0, 30), Quaternion.identity).GetComponent<Animator>();
            tutoriel.Skeleton3 = Object.Instantiate(prefabs["SkeletonLv1"], new Vector3(4, 0, 30), Quaternion.identity).GetComponent<Animator>();
            Fill(tutoriel);
            tutoriel.First.SetActive(true);
            tutoriel.TutoObject.SetActive(true);
            tutoriel.ControlUI.SetActive(true);
        }

        if (spawner is SpawnMap10 bossMap)
        {
            new GameObject("CinematicCam") { tag = "Cam1" }.AddComponent<Camera>().enabled = false;
            new GameObject("WaitForTouch") { tag = "WaitForTouch" };
            bossMap.Mess = new GameObject("MessageFirstBoss").AddComponent<MessageFirstBoss>();
            bossMap.Mess.This = bossMap.Mess.gameObject;
            bossMap.Mess.enabled = false;

            // The BigBossDog prefab is changed in place after the spawner already holds it, so the
            // spawner sees the change. Every clone copies the tag, the disabled EnemyScript and
            // the two disabled cinematic scripts.
            GameObject boss = prefabs["BigBossDog"];
            boss.tag = "CinematicScript";
            boss.GetComponent<EnemyScript>().enabled = false;
            CinematicScript cinematic = boss.AddComponent<CinematicScript>();
            cinematic.enabled = false;
            cinematic.Anim = boss.GetComponent<Animator>();
            cinematic.BossScript = boss.AddComponent<BigBossDogScript>();
            cinematic.BossScript.enabled = false;
        }
    }

    /// <summary>
    /// Every scene gets these named sounds in the groups Music and Effect; AudioManager.Play with
    /// any other name throws.
    /// </summary>
    static void AddSounds(GameObject go)
    {
        go.AddComponent<AudioManager>().sounds = new[]
        {
            new Sound { name = "MenuMusic", group = "Music" },
            new Sound { name = "ThemeMusic", group = "Music" },
            new Sound { name = "GameOver", group = "Music" },
            new Sound { name = "Arrow", group = "Effect" },
            new Sound { name = "DogCinematic", group = "Effect" },
        };
    }

    static void AddWay<T>(int side) where T : Component, new()
    {
        var way = new GameObject(typeof(T).Name);
        way.AddComponent<T>();
        new GameObject("Point1").transform.SetParent(way.transform);
        way.transform.GetChild(0).position = new Vector3(8 * side, 10, 20);
        new GameObject("Point2").transform.SetParent(way.transform);
        way.transform.GetChild(1).position = new Vector3(4 * side, 8, 10);
    }

    /// <summary>
    /// An enemy prefab: the Collider is what Shoot passes to the arrow, and the Animator is what
    /// Tutoriel takes from each skeleton clone.
    /// </summary>
    static GameObject Enemy(string name, float health, float speed, int damage, float rate, bool flying)
    {
        GameObject enemy = Prefab(name);
        EnemyScript script = enemy.AddComponent<EnemyScript>();
        script.Health = health;
        script.Speed = speed;
        script.Damage = damage;
        script.Rate = rate;
        script.Flying = flying;
        enemy.AddComponent<Collider>();
        enemy.AddComponent<Animator>();
        return enemy;
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        EngineHost.MakePrefab(prefab);
        return prefab;
    }

    /// <summary>
    /// Calls the generic AddComponent with a type known only at run time; MakeGenericMethod throws
    /// if the type is not a Component with a parameterless constructor.
    /// </summary>
    static Component AddComponent(GameObject go, Type type) =>
        (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);

    // What the inspector holds and no other part sets: a child object for each panel (hidden),
    // UI element, sprite and mixer left empty.
    static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            // Fields already set, by the caller or by an earlier Fill, are kept, so Fill can run
            // after fields have been set by hand.
            if (field.GetValue(component) != null)
                continue;
            if (field.FieldType == typeof(GameObject) || field.FieldType.Namespace == "UnityEngine.UI")
            {
                var part = new GameObject(field.Name);
                part.transform.SetParent(component.transform);
                // A GameObject field gets an inactive child named after the field, so gameOverUI,
                // for one, starts hidden; a UI field gets an active child carrying that component.
                part.SetActive(field.FieldType != typeof(GameObject));
                field.SetValue(component, field.FieldType == typeof(GameObject) ? part : AddComponent(part, field.FieldType));
            }
            else if (field.FieldType == typeof(Sprite) || field.FieldType == typeof(AudioMixer))
            {
                // Sprites and mixers become blank assets named after their field; fields of any
                // other type are left as they are.
                var asset = (Object)Activator.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(component, asset);
            }
        }
        return component;
    }
}
