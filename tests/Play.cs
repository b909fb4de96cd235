using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as the host does and plays it with the host's commands.</summary>
public static class Play
{
    public static Utils U { get { return Utils.m_instance; } }

    /// <summary>A new player: fresh saved data, billing unpaid.</summary>
    public static void Boot()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");
        com.unity3d.player.UnityPlayer.paid = false;
        Program.Boot();
    }

    /// <summary>The game started again on the same saved data.</summary>
    public static void Restart()
    {
        PlayerPrefs.path = PlayerPrefs.path;
        Program.Boot();
    }

    /// <summary>A player back after the first visit's teaching.</summary>
    public static void BootSeen()
    {
        Boot();
        Restart();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Do(command);
    }

    public static void Load(string scene)
    {
        Application.LoadLevelAsync(scene);
        Engine.Frame();
    }

    public static GameObject At(string path)
    {
        return Program.Find(path);
    }

    public static T At<T>(string path)
    {
        return At(path).GetComponent<T>();
    }

    public static string Text(string path)
    {
        GameObject go = At(path);
        return go.GetComponents<UILabel>().Length > 0 ? go.GetComponent<UILabel>().text : go.GetComponent<tk2dTextMesh>().text;
    }

    public static float MapX { get { return At("layer_map/data").transform.position.x; } }

    /// <summary>What the game and the phone print while the action runs.</summary>
    public static string Said(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter said = new StringWriter();
        Console.SetOut(said);
        try { action(); }
        finally { Console.SetOut(old); }
        return said.ToString();
    }
}
