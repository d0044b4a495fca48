using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a game through the host as a player types it: Start, then Do each command; Out holds
/// all that was printed, Show() the scene as the `show` command prints it.
/// </summary>
class Play : IDisposable {
    readonly TextWriter old = Console.Out;
    readonly StringWriter output = new StringWriter();

    public Play(string game, int seed = 1) {
        Console.SetOut(output);
        Assert.True(Host.Start(game, seed), "no game " + game);
    }

    public Play Do(params string[] commands) {
        foreach (string c in commands)
            Host.Do(c);
        return this;
    }

    public string Out {
        get { return output.ToString(); }
    }

    /// <summary>The lines of `show` whose path contains the text.</summary>
    public string[] Show(string text = "") {
        return Host.Show().Split('\n').Where(l => l.Length > 0 && l.Contains(text)).ToArray();
    }

    public bool Won {
        get { return Out.Contains("Game over: won"); }
    }

    public bool Lost {
        get { return Out.Contains("Game over: lost"); }
    }

    public void Dispose() {
        Console.SetOut(old);
    }
}
