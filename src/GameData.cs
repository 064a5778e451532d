/*
 * A plain-object singleton, made on first request, that supplies the user id: the device's unique
 * identifier from SystemInfo.
 */
using UnityEngine;

public class GameData
{
	static GameData instance;

	public static GameData GetInstance()
	{
		if (instance == null) {
			instance = new GameData();
		}
		return instance;
	}

	public string GetUserId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
