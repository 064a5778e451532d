using UnityEngine;

public static class Utilities
{
	/// <summary>
	/// Escape quits the game.
	/// </summary>
	public static void CheckShowQuit()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
