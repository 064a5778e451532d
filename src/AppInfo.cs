/*
 * A ScriptableObject asset that holds a single setting: the language, either Chinese or English.
 */
using UnityEngine;

public class AppInfo : ScriptableObject
{
	public enum Language {
		Chinese,
		English
	}

	public Language language;
}
