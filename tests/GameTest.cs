using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew on the main menu, with its own empty PlayerPrefs file.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Environment.CurrentDirectory = AppContext.BaseDirectory;
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.SetOut(output);
		Level.map = Level.freight = 0;
		Level.weather = Map.Weather.day_sunny;
		Time.timeScale = 1;
		GoogleGPGS.Instance().loggedIn = false;
		Host.Start();
	}

	/// <summary>A script that threw (printed, as Unity's console does) fails the test.</summary>
	public void Dispose()
	{
		Assert.DoesNotContain("Exception: ", output.ToString());
	}

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines) Host.Do(line);
	}

	/// <summary>Loads a run as the menu's start does, on map 1 (no tutorial) unless told otherwise.</summary>
	protected static MainGameplay Play(int map = 1, int freight = 0)
	{
		Level.map = map;
		Level.freight = freight;
		Application.LoadLevel("LoadGameplay");
		Host.Frame();
		return Get<MainGameplay>("MainGameplay");
	}

	protected static T Get<T>(string name) where T : Component { return Host.Named(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
}
