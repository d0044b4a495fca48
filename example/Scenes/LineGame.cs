using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Lines: draw every line between the circles once, in one stroke. Drag from a circle to a
    /// neighbour (the grey line between them takes the circles' colour); after the first line
    /// only the circle last reached starts the next. Level 1 is a triangle with a tail D, so the
    /// stroke must start or end at D or C; ReloadButton restarts a level when stuck.
    /// </summary>
    public static void LineGame() {
        MainCamera();
        GameObject templates = Templates();

        LineGame game = Obj("GameManager").AddComponent<LineGame>();
        game.GoodFX = Clip("good");
        game.ReloadButton = Button("ReloadButton", null, -8, 4).transform;
        GameObject stars = Effect("Stars", templates, 0.5f);
        game.StarsFX = stars.AddComponent<ParticleSystemCleaner>();

        InputHandler one = LineLevel("Level 1", "A", -3, -2, "B", 3, -2, "C", 0, 2, "D", 5, 2);
        LineEdge(one, "A", "B");
        LineEdge(one, "B", "C");
        LineEdge(one, "C", "A");
        LineEdge(one, "C", "D");

        InputHandler two = LineLevel("Level 2", "A", -3, -2, "B", 3, -2, "C", 0, 2);
        LineEdge(two, "A", "B");
        LineEdge(two, "B", "C");
        LineEdge(two, "C", "A");

        game.Levels = new[] { one, two };
    }

    static readonly string[] LineColours = { "green", "yellow", "cyan", "grey" };

    /// <summary>An inactive level at the origin with its circles (name, x, y, ...): each shows one
    /// of three colours, each colour pulsing with its own Animator.</summary>
    static InputHandler LineLevel(string name, params object[] circles) {
        GameObject root = Obj(name);
        root.SetActive(false);
        InputHandler level = root.AddComponent<InputHandler>();
        level.AllCircles = new ObjectSequence[circles.Length / 3];
        for (int i = 0; i < level.AllCircles.Length; i++) {
            GameObject circle = Obj((string)circles[3 * i], root, System.Convert.ToSingle(circles[3 * i + 1]),
                System.Convert.ToSingle(circles[3 * i + 2]));
            for (int c = 0; c < 3; c++)
                Sprite(LineColours[c], circle).AddComponent<Animator>();
            level.AllCircles[i] = circle.AddComponent<ObjectSequence>();
            circle.AddComponent<CircleCollider2D>();
            circle.AddComponent<LineRenderer>();
            DrawLine draw = circle.AddComponent<DrawLine>();
            draw.Level = level;
            draw.ConnectedNeighbors = new ObjectSequence[0];
            draw.ConnectedLines = new ConnectedLine[0];
        }
        return level;
    }

    /// <summary>The line between two circles, grey until drawn, known to both circles.</summary>
    static void LineEdge(InputHandler level, string a, string b) {
        DrawLine from = level.transform.Find(a).GetComponent<DrawLine>(), to = level.transform.Find(b).GetComponent<DrawLine>();
        Vector3 middle = (from.transform.position + to.transform.position) / 2;
        GameObject go = Obj(a + "-" + b, level.gameObject, middle.x, middle.y);
        foreach (string colour in LineColours)
            Sprite(colour, go);
        go.AddComponent<ObjectSequence>().currentIndex = 3;
        ConnectedLine line = go.AddComponent<ConnectedLine>();
        line.ConnectedCircles = new[] { from, to };
        LineJoin(from, to, line);
        LineJoin(to, from, line);
    }

    static void LineJoin(DrawLine circle, DrawLine neighbour, ConnectedLine line) {
        System.Array.Resize(ref circle.ConnectedNeighbors, circle.ConnectedNeighbors.Length + 1);
        circle.ConnectedNeighbors[circle.ConnectedNeighbors.Length - 1] = neighbour.GetComponent<ObjectSequence>();
        System.Array.Resize(ref circle.ConnectedLines, circle.ConnectedLines.Length + 1);
        circle.ConnectedLines[circle.ConnectedLines.Length - 1] = line;
    }
}
