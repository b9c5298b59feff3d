using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine keeps static state (the loaded scene, time, saved prefs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    // A player starting the game for the first time.
    public static GameManager NewPlayer()
    {
        PlayerPrefs.DeleteAll();
        return Restart();
    }

    // The program started again: what is saved stays, the rest is as at launch.
    public static GameManager Restart()
    {
        // Statics outlive a scene load, so reset them as at launch; a pause or a game over may
        // have left time stopped.
        Time.timeScale = 1f;
        GameManager.DifficultyStatic = 0;
        GameManager.LoadWithNextFonction = false;
        UnityEngine.Purchasing.IAPButton.StorePaid = false;
        Scenes.Start();
        return Find<GameManager>();
    }

    // From the menu: picks the level, then the difficulty's button; returns the level's GameManager.
    public static GameManager Play(string level, Action<GameManager> difficulty)
    {
        GameManager menu = Find<GameManager>();
        menu.SelectLevel(level);
        difficulty(menu);
        // A level load takes time to finish, so the level's GameManager is looked up only after
        // it.
        EngineHost.Run(0.1f);
        return Find<GameManager>();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static AudioSource Sound(string name) => Array.Find(Find<AudioManager>().sounds, sound => sound.name == name).source;

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so a throwing action still gives the console back.
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
