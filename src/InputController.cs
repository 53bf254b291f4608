using UnityEngine;

public static class InputController
{
	// A new run starts at normal speed, whatever Pause or OpenTutorial left behind.
	public static void RestartPressed()
	{
		Time.timeScale = 1;
	}
}
