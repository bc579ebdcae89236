// Stand-in for the native ad plug-in WebMediator: there is no ad network, so it prints each request and answers as the native SDK does, by SendMessage to the scene's Manager object.
using System.IO;
using UnityEngine;

public static class WebMediator
{
	public static void Install(bool debug) { Debug.Log("[ad] Install debug=" + debug); }

	public static void ShowBanner() { Debug.Log("[ad] ShowBanner"); }

	public static void SaveGallery(string path) { Debug.Log("[ad] SaveGallery " + path + (File.Exists(path) ? " (" + new FileInfo(path).Length + " bytes)" : " (no file)")); }

	public static void LoadVideo() { Answer("LoadVideo", "videoAdLoaded"); }

	public static void PlayVideo() { Answer("PlayVideo", "videoAdPlayed"); }

	public static void LoadInterstitial() { Answer("LoadInterstitial", "interstitialAdLoaded"); }

	public static void ShowInterstitial() { Answer("ShowInterstitial", "interstitialAdShowed"); }

	static void Answer(string request, string callback)
	{
		Debug.Log("[ad] " + request);
		GameObject manager = GameObject.Find("Manager");
		if (manager != null)
		{
			manager.SendMessage(callback, string.Empty);
		}
	}
}
