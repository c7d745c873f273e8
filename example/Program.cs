// The start: reads the stored values and the leaderboards, loads a scene, then reads a player's
// commands from standard input, one a line, and after each prints one line of what the player would
// see. When the input ends, it stores the values and the leaderboards, as the app does when it quits.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.Load("PlayerPrefs.txt");
        PlayGamesPlatform.Load("Leaderboards.txt");
        Scenes.Register();
        Host.SetScreen(1080, 1920);
        Host.Load(args.Length > 0 ? args[0] : "0");
        Console.WriteLine(Screenshot());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "frames": Host.Step(int.Parse(words[1])); break;
                case "tap": Host.Tap(); Host.Step(); break;
                case "swipe": Host.Swipe(Swipes[words[1]]); Host.Step(); break;
                case "click": if (!Click(words[1])) Console.WriteLine("(" + words[1] + " can't be clicked)"); Host.Step(); break;
                default: Console.WriteLine("(commands: frames N, tap, swipe left|right|up|down, click NAME)"); continue;
            }
            Console.WriteLine(Screenshot());
        }
        PlayerPrefs.Save();
        PlayGamesPlatform.Save();
    }

    static readonly Dictionary<string, Vector2> Swipes = new Dictionary<string, Vector2>
    {
        ["left"] = new Vector2(-100, 0), ["right"] = new Vector2(100, 0), ["up"] = new Vector2(0, 100), ["down"] = new Vector2(0, -100),
    };

    // Runs what the button is wired to, when it is shown and interactable.
    public static bool Click(string name)
    {
        Button button = Host.Objects.Where(o => o.name == name && Shown(o)).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    static bool Shown(GameObject o)
    {
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return false;
        }
        return true;
    }

    public static string Screenshot()
    {
        var parts = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
        foreach (GameObject o in Host.Objects.Where(Shown))
        {
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            Button button = o.GetComponent<Button>();
            Camera camera = o.GetComponent<Camera>();
            CharacterController character = o.GetComponent<CharacterController>();
            if (o.GetComponent<Canvas>() != null) parts.Add("canvas " + o.name);
            if (text != null && text.enabled) parts.Add(o.name + " \"" + text.text + "\"");
            if (image != null && image.enabled) parts.Add("image " + o.name);
            if (button != null) parts.Add("button " + o.name + (button.interactable ? "" : " (not interactable)"));
            if (camera != null) parts.Add("camera at " + o.transform.position + " size " + camera.orthographicSize.ToString("0.00"));
            if (character != null)
            {
                string seen = o.name + " " + o.transform.position + " " + o.GetComponent<Animator>().lastTrigger;
                if (character is SnakeController snake) seen += " length " + snake.length.ToString("0.00") + " sounds " + o.GetComponent<AudioSource>().timesPlayed;
                if (character is GhostController ghost) seen += " " + ghost.GetState();
                parts.Add(seen);
            }
        }
        GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
        if (dots.Length > 0) parts.Add("dots " + dots.Length + (dots.Length <= 64 ? " at " + string.Join(" ", dots.Select(d => d.transform.position)) : ""));
        return string.Join(" | ", parts);
    }
}
