// The host's part, which the Unity editor and engine play for a built game: it registers what each
// scene holds, runs a frame of 1/60 s for each line of an input script and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    public static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var host = new Host(args.Length > 1 ? int.Parse(args[1]) : 0);
        TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        for (string line; (line = script.ReadLine()) != null;) host.Run(line);
        host.Show();
        return 0;
    }

    /// <summary>Forgets what ran before, then opens the scene.</summary>
    public Host(int firstScene)
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(firstScene);
    }

    /// <summary>
    /// One line of the input script: an optional count of frames, then keys, pad buttons,
    /// mouse=X,Y, NAME=VALUE for a pad axis, click=OBJECT and show. "#" starts a comment.
    /// </summary>
    public void Run(string line)
    {
        string text = line.Split('#')[0];
        if (line.Contains('#') && text.Trim() == "") return;
        var words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        if (words.Count > 0 && int.TryParse(words[0], out int count))
        {
            frames = count;
            words.RemoveAt(0);
        }
        bool show = words.Remove("show");
        var keys = new List<KeyCode>();
        var buttons = new List<string>();
        var clicks = new List<string>();
        foreach (string word in words)
        {
            string[] pair = word.Split('=', 2);
            if (pair.Length == 2 && pair[0] == "mouse")
                Input.mousePosition = new Vector3(Number(pair[1].Split(',')[0]), Number(pair[1].Split(',')[1]));
            else if (pair.Length == 2 && pair[0] == "click") clicks.Add(pair[1]);
            else if (pair.Length == 2) Input.SetAxis(pair[0], Number(pair[1]));
            else if (!char.IsDigit(word[0]) && Enum.TryParse(word, out KeyCode key)) keys.Add(key);
            else buttons.Add(word);
        }
        for (int i = 0; i < frames; i++)
        {
            Input.SetFrame(keys, buttons);
            foreach (string name in clicks) Click(name);
            Engine.Frame(1f / 60);
        }
        if (show) Show();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // As the event system would: the Button of a live, active object of that name.
    static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null && button.enabled) button.onClick.Invoke();
        else Console.WriteLine($"nothing to click named {name}");
    }

    /// <summary>The frame and scene, then each live active object with what it shows.</summary>
    public void Show()
    {
        Console.WriteLine($"-- frame {Engine.frameCount}, scene {Engine.scene}");
        foreach (GameObject go in Engine.Live()) Console.WriteLine(Describe(go));
    }

    public static string Describe(GameObject go)
    {
        var parts = new List<string> { $"{go.name} {go.transform.position}" };
        foreach (Component c in go.GetComponents<Component>())
            switch (c)
            {
                case Text t: parts.Add(t.enabled ? $"text \"{t.text}\"" : "text off"); break;
                case Image i:
                    parts.Add(!i.enabled ? "image off" : $"image {i.sprite?.name}"
                        + (i.fillAmount != 1 ? $" fill {i.fillAmount:F2}" : "") + (!i.color.Equals(Color.white) ? $" colour {i.color}" : ""));
                    break;
                case SpriteRenderer s:
                    parts.Add($"sprite {s.sprite?.name}" + (s.flipX ? " flipX" : "") + (s.flipY ? " flipY" : "") + (s.color.a != 1 ? $" alpha {s.color.a:F2}" : ""));
                    break;
                case Animator a: parts.Add("animator " + string.Join(" ", a.Parameters.OrderBy(p => p.Key).Select(p => $"{p.Key}={p.Value}"))); break;
                case AudioSource a when a.LastPlayed != null: parts.Add($"played {a.LastPlayed.name}"); break;
                case ParticleSystem p: parts.Add($"particles {p.State}"); break;
            }
        if (go.transform.localRotation.zAngle > 0.5f && go.transform.localRotation.zAngle < 359.5f) parts.Add($"turned {go.transform.localRotation.zAngle:F0}");
        return string.Join(" | ", parts);
    }
}
