using System;
using UnityEngine;

/// <summary>
/// Plays the game in a console: reads one command a line (click NAME, key escape, press NAME,
/// drag CARD TARGET, choose LANGUAGE, wait SECONDS, background, foreground, quit) and prints the screen
/// after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Console.Write(Game.Start());
		string line;
		while (!Engine.bQuit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(Game.Do(line));
		}
		Engine.Shutdown();
		// The heartbeat thread, stopped as its Admob is destroyed, ends only after its minute's sleep.
		Environment.Exit(0);
	}
}
