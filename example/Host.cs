using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using EduUtils;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The host: builds the scene of a game in code, runs the engine stand-in's player loop and plays
/// the game from commands typed one a line.
/// </summary>
public static class Host {
    const float FRAME = 0.02f;

    static bool over;

    /// <summary>The games: each is a static method of Scenes named after its main script's class.</summary>
    public static List<string> Games() {
        return typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static)
            .Select(m => m.Name).OrderBy(n => n, StringComparer.Ordinal).ToList();
    }

    /// <summary>Builds GAME's scene and plays it from the commands read from input until the game ends,
    /// `quit` or the end of input. Returns false if there is no such game.</summary>
    public static bool Play(string game, int seed, TextReader input) {
        if (!Start(game, seed))
            return false;
        string line;
        while (!over && (line = input.ReadLine()) != null && Do(line)) {
        }
        return true;
    }

    /// <summary>Builds GAME's scene and runs its first frame. Returns false if there is no such game.</summary>
    public static bool Start(string game, int seed) {
        MethodInfo build = typeof(Scenes).GetMethod(game, BindingFlags.Public | BindingFlags.Static);
        if (build == null)
            return false;
        EngineHost.Reset();
        UnityEngine.Random.InitState(seed);
        over = false;
        MainGameScript.GameOver -= OnGameOver;
        MainGameScript.GameOver += OnGameOver;
        EngineHost.Loading = true;
        try {
            build.Invoke(null, null);
        } finally {
            EngineHost.Loading = false;
        }
        Step(1);
        return true;
    }

    /// <summary>Runs one typed command; false for `quit`.</summary>
    public static bool Do(string line) {
        line = line.Trim();
        if (line == "quit")
            return false;
        if (line.Length == 0 || line.StartsWith("#") || over)
            return true;
        try {
            Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        } catch (HostException e) {
            Console.WriteLine(e.Message);
        }
        return true;
    }

    static void OnGameOver(int score) {
        over = true;
    }

    class HostException : Exception {
        public HostException(string message) : base(message) { }
    }

    static void Command(string[] w) {
        switch (w[0]) {
            case "click":
                float x, y;
                if (w.Length == 3 && IsNumber(w[1], out x) && IsNumber(w[2], out y))
                    MoveTo(new Vector2(x, y));
                else if (w.Length > 1)
                    MoveTo(Target(Name(w, 1, w.Length)));
                Step(1);
                Press(true);
                Press(false);
                break;
            case "down":
                MoveTo(Target(Name(w, 1, w.Length)));
                Step(1);
                Press(true);
                break;
            case "up":
                Press(false);
                break;
            case "move":
                MoveTo(new Vector2(Number(Arg(w, 1)), Number(Arg(w, 2))));
                Step(1);
                break;
            case "drag": {
                Vector2 from = Target(Name(w, 1, w.Length - 2));
                Vector2 by = new Vector2(Number(w[w.Length - 2]), Number(w[w.Length - 1]));
                MoveTo(from);
                Step(1);
                Press(true);
                const int steps = 10;
                for (int i = 1; i <= steps && !over; i++) {
                    MoveTo(from + by * i / steps);
                    Step(1);
                }
                Press(false);
                break;
            }
            case "key":
                EngineHost.SetKey(Key(Arg(w, 1)), true);
                Step(1);
                EngineHost.SetKey(Key(Arg(w, 1)), false);
                Step(1);
                break;
            case "hold":
                EngineHost.SetKey(Key(Arg(w, 1)), true);
                Wait(Number(Arg(w, 2)));
                EngineHost.SetKey(Key(Arg(w, 1)), false);
                Step(1);
                break;
            case "wait":
                Wait(Number(Arg(w, 1)));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                throw new HostException("unknown command: " + w[0]);
        }
    }

    static string Arg(string[] w, int i) {
        if (i >= w.Length)
            throw new HostException("missing argument to " + w[0]);
        return w[i];
    }

    /// <summary>The words from..to-1 as one name: names may hold spaces.</summary>
    static string Name(string[] w, int from, int to) {
        if (to <= from)
            throw new HostException("missing argument to " + w[0]);
        return string.Join(" ", w, from, to - from);
    }

    static bool IsNumber(string s, out float f) {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    static float Number(string s) {
        float f;
        if (!IsNumber(s, out f))
            throw new HostException("not a number: " + s);
        return f;
    }

    static KeyCode Key(string s) {
        KeyCode k;
        if (!Enum.TryParse(s, true, out k))
            throw new HostException("unknown key: " + s);
        return k;
    }

    /// <summary>The world point to aim at on the object NAME: the centre of its collider, else its position.</summary>
    static Vector2 Target(string name) {
        GameObject go = EngineHost.Find(name);
        if (go == null || !go.activeInHierarchy)
            throw new HostException("no active object " + name);
        Collider2D c = go.GetComponent<Collider2D>();
        if (c != null && c.enabled)
            return c.bounds.center;
        return go.transform.position;
    }

    static void MoveTo(Vector2 world) {
        EngineHost.SetMouseWorld(world);
    }

    static void Press(bool held) {
        EngineHost.SetMouseButton(0, held);
        Step(1);
    }

    static void Step(int frames) {
        for (int i = 0; i < frames && !over; i++)
            EngineHost.Step();
    }

    static void Wait(float seconds) {
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FRAME));
        Step(frames);
    }

    /// <summary>Each active object's path and position, the current child of each ObjectSequence, the
    /// state an Animator plays, how full a ScalingBar is and the size of a sprite the game sizes.</summary>
    public static string Show() {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in EngineHost.RootObjects())
            Show(root.transform, "", sb);
        return sb.ToString();
    }

    static void Show(Transform t, string parent, StringBuilder sb) {
        if (!t.gameObject.activeSelf)
            return;
        string path = parent + t.name;
        Vector3 p = t.position;
        sb.Append(path).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
        ObjectSequence seq = t.GetComponent<ObjectSequence>();
        if (seq != null && seq.CurrentChild != null)
            sb.Append(" [").Append(seq.CurrentChild.name).Append("]");
        Animator anim = t.GetComponent<Animator>();
        if (anim != null && anim.CurrentState != null)
            sb.Append(" <").Append(anim.CurrentState).Append(">");
        ScalingBar bar = t.GetComponent<ScalingBar>();
        if (bar != null)
            sb.Append(string.Format(CultureInfo.InvariantCulture, " {0:0}%", bar.precentage));
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.size != Vector2.one)
            sb.Append(string.Format(CultureInfo.InvariantCulture, " {0:0.##} x {1:0.##}", sprite.size.x, sprite.size.y));
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), path + "/", sb);
    }
}
