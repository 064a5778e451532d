/*
 * Hands rank response text to the JSONNode parser; text that is not valid JSON makes
 * JsonDocument.Parse throw.
 */
using CalnoFen.SimpleJSON;

public class RankController
{
	public static JSONNode Parse(string text)
	{
		return JSONNode.Parse(text);
	}
}
