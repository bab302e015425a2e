using System;
using System.IO;

/// <summary>
/// The game's start: scenes registered, the start scene loaded and run, then a player's typed
/// lines (from the files given as arguments, then from the keyboard), one action a line.
/// Usage: dotnet run --project example [script.txt ...]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		var player = new Player(Console.Out);
		Console.WriteLine("Type help for the commands.");
		player.Start();
		foreach (string file in args)
			foreach (string line in File.ReadLines(file))
			{
				Console.WriteLine("> " + line);
				if (!player.Do(line)) return 0;
			}
		string typed;
		while ((typed = Console.ReadLine()) != null)
			if (!player.Do(typed)) break;
		return 0;
	}
}
