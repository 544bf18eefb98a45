// The start: it does the engine's part, building the game's scenes (Scenes.cs) and playing from typed
// commands, one a line, with frames of 1/60 s. See README for the commands.
using System;
using System.Globalization;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Commands = "click NAME, slide NAME VALUE, press KEY, hold KEY SECONDS, wait SECONDS, show";

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // From the start: the Menu scene and its first frame.
    public static void Start()
    {
        Scenes.Register();
        Engine.Start("Menu");
    }

    // One command, then at least one frame.
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click" when words.Length == 2:
                Scenes.Click(words[1]);
                break;
            case "slide" when words.Length == 3 && Number(words[2], out float value):
                Scenes.Slide(words[1], value);
                break;
            case "press" when words.Length == 2 && Key(words[1], out KeyCode key):
                Hold(key, 0f);
                return;
            case "hold" when words.Length == 3 && Key(words[1], out KeyCode key) && Number(words[2], out float seconds):
                Hold(key, seconds);
                return;
            case "wait" when words.Length == 2 && Number(words[1], out float seconds):
                Frames(seconds);
                return;
            case "show" when words.Length == 1:
                Show();
                break;
            case "":
                return;
            default:
                Console.WriteLine($"Not a command: '{command}'. Commands: {Commands}; keys: {string.Join(", ", Enum.GetNames<KeyCode>())}");
                break;
        }
        Frames(0f);
    }

    // As many frames as the seconds take, at least one; a frame that loads a scene is followed by the scene's first frame.
    static void Frames(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds * 60f)); i > 0 && !Engine.Quit; i--)
        {
            while (Engine.Frame() && !Engine.Quit)
            {
            }
        }
    }

    static void Hold(KeyCode key, float seconds)
    {
        Engine.Key(key, true);
        Frames(seconds);
        Engine.Key(key, false);
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static bool Key(string word, out KeyCode key) =>
        Enum.TryParse(word, true, out key) && char.IsLetter(word[0]);

    // Each active object, indented under its parent, with its position and what it shows.
    static void Show()
    {
        Console.WriteLine($"Scene {SceneManager.GetActiveScene().name} at {Time.time:F2} s");
        foreach ((GameObject obj, int depth) in Engine.Shown())
        {
            string line = new string(' ', 2 * depth + 2) + obj.name + " " + obj.transform.position;
            TMP_Text text = obj.GetComponent<TMP_Text>();
            if (text != null) line += $" text \"{text.text}\" colour {text.color} scale {obj.transform.localScale.x:F3}";
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null) line += " sprite " + sprite.sprite.name;
            Camera camera = obj.GetComponent<Camera>();
            if (camera != null) line += $" camera size {camera.orthographicSize:F2}";
            Console.WriteLine(line);
        }
    }
}
