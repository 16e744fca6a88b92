using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example host: plays Unity's part. It loads a scene, runs the frames and feeds the players'
/// input, a line of standard input at a time.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.Load(args.Length > 0 ? args[0] : "Ms03_MainMenu");

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>Runs one line of input and returns what it prints (show).</summary>
    public static string Run(string line)
    {
        int comment = line.IndexOf('#');
        if (comment >= 0)
        {
            if (line.Substring(0, comment).Trim().Length == 0) return "";
            line = line.Substring(0, comment);
        }

        string[] tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length == 0)
        {
            Engine.Frame();
            return "";
        }
        if (tokens[0] == "show") return Show();
        if (tokens[0] == "send")
        {
            GameObject target = GameObject.Find(tokens[1]);
            if (target == null) return "no active object " + tokens[1] + "\n";
            target.SendMessage(tokens[2], tokens.Length > 3 ? tokens[3] : null);
            return "";
        }

        int frames;
        if (int.TryParse(tokens[0], out frames)) tokens = tokens.Skip(1).ToArray();
        else frames = 1;
        Hold(tokens, true);
        for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame();
        Hold(tokens, false);
        return "";
    }

    static void Hold(string[] tokens, bool held)
    {
        foreach (string token in tokens)
        {
            int eq = token.IndexOf('=');
            KeyCode key;
            if (eq > 0) Input.SetAxis(token.Substring(0, eq), held ? float.Parse(token.Substring(eq + 1), CultureInfo.InvariantCulture) : 0);
            else if (Enum.TryParse(token, out key)) Input.SetKey(key, held);
            else Console.WriteLine("unknown input " + token);
        }

        // The keyboard axes follow the keys, as the game's input settings would.
        Input.SetAxis("DandA", Keys(KeyCode.D, KeyCode.A));
        Input.SetAxis("SandW", Keys(KeyCode.W, KeyCode.S));
        Input.SetAxis("RightAndLeft", Keys(KeyCode.RightArrow, KeyCode.LeftArrow));
        Input.SetAxis("DownAndUp", Keys(KeyCode.UpArrow, KeyCode.DownArrow));
    }

    static float Keys(KeyCode plus, KeyCode minus)
    {
        return (Input.GetKey(plus) ? 1 : 0) - (Input.GetKey(minus) ? 1 : 0);
    }

    /// <summary>The scene as text: each active object with what a player would see of it.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
            Show(root.transform, 0, text);
        text.AppendFormat("scene {0}, timeScale {1}, fullScreen {2}, quality {3}\n", SceneManager.GetActiveScene().name,
            Time.timeScale, Screen.fullScreen, QualitySettings.names[QualitySettings.GetQualityLevel()]);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy) return;
        List<string> seen = new List<string>();
        Text label = t.GetComponent<Text>();
        if (label != null) seen.Add("text \"" + label.text + "\" " + label.color);
        Image image = t.GetComponent<Image>();
        if (image != null) seen.Add("image " + (image.sprite != null ? image.sprite.name + " " : "") + image.color + " fill " + image.fillAmount.ToString("0.00"));
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && animator.Parameters.Count > 0) seen.Add("animator " + string.Join(" ", animator.Parameters.Select(p => p.Key + "=" + p.Value)));
        AudioSource audio = t.GetComponent<AudioSource>();
        if (audio != null && audio.lastPlayed != null) seen.Add("played " + audio.lastPlayed.name + " at " + audio.lastVolume.ToString("0.00") + (audio.isPlaying ? ", playing" : ""));
        if (audio != null && audio.isPlaying) seen.Add("volume " + audio.volume.ToString("0.00"));
        Rigidbody body = t.GetComponent<Rigidbody>();
        if (body != null && body.velocity != Vector3.zero) seen.Add("velocity " + body.velocity);
        text.Append(new string(' ', depth * 2)).Append(t.name).Append(' ').Append(t.position);
        if (seen.Count > 0) text.Append(": ").Append(string.Join(", ", seen));
        text.Append('\n');
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, text);
    }
}
