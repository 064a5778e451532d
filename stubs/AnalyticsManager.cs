// Stand-in for the analytics service's manager: what would be sent is written as log lines.
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	static AnalyticsManager instance;
	string userId;

	public static AnalyticsManager GetInstance()
	{
		if (instance == null) instance = new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		return instance;
	}

	public void SetUserID(string id) => userId = id;

	public void Log(string text) => Debug.Log("Analytics [" + userId + "]: " + text);
}
