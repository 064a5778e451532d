// Stand-in for the ad service's manager: a full-screen ad is always loaded, and showing one
// only logs it.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	static AdsManager instance;
	public int AdsTime;

	public static AdsManager GetInstance()
	{
		if (instance == null) instance = new GameObject("AdsManager").AddComponent<AdsManager>();
		return instance;
	}

	public bool IsFullReady() => true;

	public void ShowFullAds() => Debug.Log("Ads: a full-screen ad was shown");
}
