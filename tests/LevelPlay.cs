using UnityEngine;
using UnityEngine.UI;

/// <summary>"Level 4" from its start, with its players at hand.</summary>
public abstract class LevelPlay : Play
{
    protected readonly GameObject p1, p2;

    protected LevelPlay()
    {
        Load("Level 4");
        p1 = Find("Player 1");
        p2 = Find("Player 2");
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static bool Bool(string name, string parameter)
    {
        return Get<Animator>(name).GetBool(parameter);
    }

    protected static int Int(GameObject o, string parameter)
    {
        return o.GetComponent<Animator>().GetInteger(parameter);
    }

    protected static float Alpha(string name)
    {
        return Get<Image>(name).color.a;
    }

    protected static float Hp(GameObject player)
    {
        return player.GetComponent<Health>().Hp;
    }

    /// <summary>Player 1 walks to the vase before it and picks it up.</summary>
    protected static void PickUpVase()
    {
        Run("", "20 W D", "10", "E", "30");
    }
}

public static class Throws
{
    /// <summary>Launches a vase from above a spot, as a throw that arrives there would.</summary>
    public static void Onto(GameObject vase, Vector3 spot)
    {
        vase.transform.position = spot + new Vector3(0, 2, 0);
        vase.GetComponent<ThrowingEffect>().IsMidAir = true;
        vase.GetComponent<ThrowingEffect>().SetThrowingValues(new Vector3(0, -3, 0));
    }
}
