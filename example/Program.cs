// Starts the game on the "MainMenu" scene and reads the host's commands from standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Host.Do(line); }
			catch (Exception e) { Console.WriteLine(line + ": " + e.Message); }
		}
	}
}
