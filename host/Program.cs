// The start of the game: does the engine host's part. Builds the first scene, then reads one
// command a line from standard input until the input ends or the game quits.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		int scene = 0;
		string prefs = "player.prefs";
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (!int.TryParse(args[i], out scene)) {
				Console.Error.WriteLine("usage: host [first scene index] [--prefs file]");
				return 2;
			}
		}
		Game.Start(scene, prefs);
		string line;
		while (!UnityEngine.Engine.quit && (line = Console.ReadLine()) != null)
			Game.Run(line);
		return 0;
	}
}
