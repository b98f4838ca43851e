// The player: starts the game at _Splash and reads commands, one a line, from standard input, running
// frames between them: show, tap, swipe, button, gui, key, wait (README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Paced = Environment.GetEnvironmentVariable("PLAYER_UNPACED") != "1";
        SceneTable.Register();
        Engine.Start("_Splash");
        // One frame runs first, so the first scene's scripts have run Start and Update before any
        // command is read.
        Engine.Frame();
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines, and lines whose first word starts with #, run no frames.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Run(words);
        }
    }

    static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            // show and unknown commands return early and skip the two trailing frames.
            case "show": Show(); return;
            case "tap": Touch(words[1], 0, 0); break;
            case "swipe": Touch(words[1], Parse(words[2]), Parse(words[3])); break;
            case "button":
                // GetMethod sees only public methods. The first script in the object or its active
                // children that has one by that name gets it called with no arguments, and the
                // rest are skipped. A name that matches no object makes an empty one through Find,
                // so nothing is called.
                foreach (MonoBehaviour mb in GameObject.Find(words[1]).GetComponentsInChildren<MonoBehaviour>())
                    if (mb.GetType().GetMethod(words[2]) != null) { Engine.Call(mb, words[2]); break; }
                break;
            case "gui": GUI.Press(string.Join(" ", words.Skip(1))); break;
            case "key": Input.Release((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
            // Converts seconds to whole frames: "wait 1.5" runs 45 frames, then the usual two
            // more.
            case "wait": Frames((int)Math.Round(Parse(words[1]) / Engine.FrameTime)); break;
            default: Console.Error.WriteLine("unknown command: " + words[0]); return;
        }
        // A scene load the command asks for is built at the end of the first frame, and the new
        // scene's scripts start in the second.
        Frames(2);
    }

    static float Parse(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>A finger on the object: down, moved by (dx, dy) over a few frames, then up.</summary>
    static void Touch(string objectName, float dx, float dy)
    {
        // Null only when every object of that name is inactive, because a name that matches
        // nothing yields a new empty object.
        GameObject target = GameObject.Find(objectName);
        if (target == null) { Console.Error.WriteLine("no active object " + objectName); return; }
        // If any BoxCollider2D on the target is disabled after this frame, neither down nor up is
        // sent.
        Engine.Frame();
        if (target.GetComponents<Component>().OfType<BoxCollider2D>().Any(b => !b.enabled)) return;
        Input.mousePosition = new Vector3(540, 960, 0);
        Engine.SendToAll(target, "OnMouseDown");
        // A tap sends up right after down. A swipe moves in three frames of a third each: dy 300
        // gives y 1060, 1160, 1260 before the release.
        for (int i = 1; i <= 3 && (dx != 0 || dy != 0); i++)
        {
            Input.mousePosition = new Vector3(540 + dx * i / 3, 960 + dy * i / 3, 0);
            Engine.Frame();
        }
        Engine.SendToAll(target, "OnMouseUp");
    }

    /// <summary>Prints the scene, the texts on screen, the last OnGUI's labels and buttons, the music, the sounds since the last show, the camera, the map nodes.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + Engine.SceneName);
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
            foreach (Component c in go.GetComponents<Component>())
            {
                string text = c is GUIText g && g.enabled && g.color.a > 0 ? g.text : c is Text t && t.enabled && t.color.a > 0 ? t.text : null;
                if (!string.IsNullOrEmpty(text)) Console.WriteLine(go.name + ": " + text.Replace("\n", " / "));
            }
        foreach (string drawn in GUI.Drawn) Console.WriteLine("gui " + drawn);
        AudioSource music = MusicPlayer.Instance == null ? null : MusicPlayer.Instance.GetComponent<AudioSource>();
        if (music != null && music.isPlaying) Console.WriteLine("music: " + music.clip.name);
        if (AudioSource.OneShotsPlayed.Count > 0) Console.WriteLine("sound: " + string.Join(", ", AudioSource.OneShotsPlayed));
        // Cleared here, so each show lists only the one-shots played since the last show.
        AudioSource.OneShotsPlayed.Clear();
        // The map: the camera's height, and the level nodes shown (grey when finished, else open).
        foreach (Camera cam in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Camera>()))
            Console.WriteLine("camera y: " + cam.transform.position.y.ToString("0.##", CultureInfo.InvariantCulture));
        var nodes = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<GameLevel>())
            .Where(l => l.gameObject.GetComponents<SpriteRenderer>().Any(r => r.enabled)).ToList();
        if (nodes.Count > 0)
        {
            // Grey means the first SpriteRenderer shows GameData.GreyLevelSprite. The sorted grey
            // IDs print as first-last plus a count, with no check that they are contiguous: grey
            // 1, 2 and 5 print "1-5 grey (3)".
            var grey = nodes.Where(l => l.gameObject.GetComponents<SpriteRenderer>()[0].sprite == GameData.GreyLevelSprite).Select(l => l.LevelID).OrderBy(i => i).ToList();
            Console.WriteLine("levels: " + (grey.Count > 0 ? grey.First() + "-" + grey.Last() + " grey (" + grey.Count + "), " : "")
                + "open " + string.Join(" ", nodes.Where(l => !grey.Contains(l.LevelID)).Select(l => l.name)));
        }
        Console.Out.Flush();
    }
}
