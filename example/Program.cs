using System;
using System.Globalization;

/// <summary>
/// dotnet run --project example -- GAME [--seed N]: plays GAME from commands on standard input;
/// without GAME, lists the games.
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        string game = null;
        int seed = 1;
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--seed" && i + 1 < args.Length)
                seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
            else
                game = args[i];
        }
        if (game == null) {
            Console.WriteLine("Games:");
            foreach (string g in Host.Games())
                Console.WriteLine("  " + g);
            return 0;
        }
        if (!Host.Play(game, seed, Console.In)) {
            Console.WriteLine("No game " + game + ". Run without arguments to list the games.");
            return 1;
        }
        return 0;
    }
}
