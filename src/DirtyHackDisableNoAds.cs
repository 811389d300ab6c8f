/*
 * Shows the game object only while AdsManager reports both an internet connection and a ready
 * rewarded video. It checks once on start and again on every physics step.
 */
using UnityEngine;

/// <summary>
///  Grand auto car theft 2020
///  Logic for disabled NoAds button
/// </summary>
public class DirtyHackDisableNoAds : MonoBehaviour {

	void Start ()
	{
		if(!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
	}

	void FixedUpdate ()
	{
		if(!AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
	}
}
