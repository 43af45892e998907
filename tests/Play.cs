using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes: each test starts from MainScene with nothing saved and the same
/// random rolls, then loads GameScene, presses buttons by name and reads what is shown and saved.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
        Program.Start("MainScene");
        PlayerPrefs.DeleteAll();
        Engine.quit = false;
        UnityEngine.Random.InitState(1);
    }

    protected static DataManager Data => DataManager.Instance;

    protected static void Game() => Program.Start("GameScene");

    /// <summary>Loads GameScene as if the player had been away this long.</summary>
    protected static void Away(int seconds)
    {
        Program.Start("MainScene");
        PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddSeconds(-seconds).Ticks.ToString());
        Game();
    }

    protected static void Press(params string[] buttons)
    {
        foreach (string button in buttons) Assert.Null(Program.Press(button));
    }

    protected static string Text(string path) => Program.Find(path).GetComponent<Text>().text;
    protected static bool Shown(string path) => Program.Find(path).activeInHierarchy;

    protected static string Logged(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>Puts part number i of each kind on the board, buying it first.</summary>
    protected static void Board(int i)
    {
        foreach (string kind in new[] { "CPU", "Ram", "GPU" })
            Press("Change " + kind, kind.ToUpper() + " " + i + "/Buy", kind.ToUpper() + " " + i + "/Use");
    }

    /// <summary>How many parts are in stock, counting from part number first on.</summary>
    protected static int Stock(int first = 1)
    {
        var parts = new List<GameObject>();
        foreach (string kind in new[] { "CPU", "RAM", "GPU" })
            for (int i = first; i <= 5; i++) parts.Add(Program.Find(kind + " " + i));
        return parts.Sum(p => p.GetComponent<CPU>()?.num ?? p.GetComponent<Ram>()?.num ?? p.GetComponent<GPU>().num);
    }
}
