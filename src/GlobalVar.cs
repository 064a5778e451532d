/*
 * Holds game-wide settings: language check, score cap, colour keys, generation and game modes, the
 * Resources path for localized sprites and the ad-frequency threshold.
 */
using UnityEngine;
using CalnoFen;

public class GlobalVar : Singleton<GlobalVar>
{
	public bool IsChina {
		get {
			// Loads the AppInfo asset from Resources on every access.
			AppInfo info = Resources.Load<AppInfo>("AppInfo");
			return info.language == AppInfo.Language.Chinese;
		}
	}
	public static int MAX_SCORE = 999999;

	/// <summary>
	/// Indexed by `sprite_id - 1` in `Block.GetSpriteKey`, in the same order as `Block.colors`.
	/// </summary>
	public static string[] spriteKeys = new string[] {
		"blue",
		"green",
		"red",
	};

	[System.NonSerialized] [HideInInspector]
	public GenerateMode generateMode;
	[System.NonSerialized] [HideInInspector]
	public GameMode gameMode = GameMode.Level;
	public string lSpriteItemKey = "LSprite";
	/// <summary>
	/// `GameManager.OnError` compares this with the failure count and rerolls it after each shown
	/// ad.
	/// </summary>
	public int timesShowAds = 3;
}

public enum GenerateMode {
	Word,
	Picture
}

public enum GameMode {
	Level
}
