// The start: plays the game once as a player would, the host doing the engine's part.
//   dotnet run --project example          a new player wins level 1 on Easy, then goes on to level 2
//   dotnet run --project example -- door  the player lets the skeletons break the door
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

bool door = args.Contains("door");
if (!door)
    PlayerPrefs.DeleteAll();

Scenes.Start();
GameManager menu = Object.FindObjectOfType<GameManager>();
Console.WriteLine($"Menu: {menu.CoinCount} coins, level {ZPlayerPrefs.GetInt("levelReached", 1)} reached");
menu.Play();
menu.SelectLevel("Level01");
menu.SelectDifficulty();
menu.EasyDif();
EngineHost.Run(0.1f);

GameManager level = Object.FindObjectOfType<GameManager>();
Console.WriteLine($"{SceneManager.GetActiveScene().name} loaded, difficulty {level.Difficulty}");
Object.FindObjectOfType<FixedJoystick>().inputVector = new Vector2(0.5f, 0.2f);
EngineHost.Run(1f);
Object.FindObjectOfType<FixedJoystick>().inputVector = new Vector2(0, 0);
Console.WriteLine($"Camera turned, aiming along {Object.FindObjectOfType<CharacterControl>().Cam.transform.forward}");

float time = 1f;
CurrentMap map = Object.FindObjectOfType<CurrentMap>();
DoorScript castleDoor = Object.FindObjectOfType<DoorScript>();
while (!level.gameIsOver && time < 120f)
{
    if (!door)
        Scenes.Shoot(Object.FindObjectOfType<EnemyScript>());
    EngineHost.Run(0.5f);
    time += 0.5f;
    Console.WriteLine($"{time,5:F1}s  enemies alive {map.EnemysAlive}, door {castleDoor.Health}/{castleDoor.StartHealth}");
}

if (level.gameOverUI.activeSelf)
{
    Console.WriteLine($"Game over: the door is broken (shown: {castleDoor.Mesh.enabled}), game over screen shown");
    return;
}

string[] stars = { "OneStar", "TwoStar", "ThreeStar", "OneGrayStar", "TwoGrayStar", "ThreeGrayStar" };
Console.WriteLine("Level won, stars: " + string.Join(", ", stars.Where(star => ((GameObject)typeof(GameManager).GetField(star).GetValue(level)).activeSelf)));
Console.WriteLine($"Coins: {ZPlayerPrefs.GetInt("Coin")}, level {ZPlayerPrefs.GetInt("levelReached")} reached");
level.Next();
EngineHost.Run(0.1f);
Console.WriteLine($"Next: {SceneManager.GetActiveScene().name} loaded, difficulty {Object.FindObjectOfType<GameManager>().Difficulty}");
