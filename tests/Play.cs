using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, with the statics the scripts keep as a new game has them,
/// and plays a scene through the host's input lines.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        JoiningMenu.player1InputMethod = InputMethod.None;
        JoiningMenu.player2InputMethod = InputMethod.None;
        VolumeOptions.soundVolume = 1;
        SFXOptions.sfxVolume = 1;
        QualityOptions.selectedQuality = 0;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        SceneManager.Load(scene);
    }

    /// <summary>Runs host input lines, e.g. "5 E RightControl" or "" for one empty frame.</summary>
    protected static string Run(params string[] lines)
    {
        string printed = "";
        foreach (string line in lines) printed += Host.Run(line);
        return printed;
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static Color TextColor(string name)
    {
        return Find(name).GetComponent<Text>().color;
    }

    protected static bool Highlighted(string name)
    {
        return TextColor(name) == new Color(0, 140f / 255f, 1);
    }

    protected static string ActiveScene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static string Printed(System.Action action)
    {
        TextWriter old = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try { action(); }
        finally { System.Console.SetOut(old); }
        return output.ToString();
    }
}
