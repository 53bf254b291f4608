// Stand-ins for the store (GoogleIAB), ad (AdmobAd, HZInterstitialAd), sign-in (GoogleGPGS) and
// social (FacebookSNS) plug-ins, not rebuilt: each prints what it was asked. The store answers
// unpaid, so nothing is bought and nothing unlocks.
using System;

public class GoogleIAB
{
	static readonly GoogleIAB instance = new GoogleIAB();
	public static GoogleIAB Instance() { return instance; }
	/// <summary>
	/// It only prints: unlike the real store plug-in, no Google Play purchase flow opens and no
	/// result comes back, so nothing is ever bought.
	/// </summary>
	public void Purchase(string sku) { Console.WriteLine("GoogleIAB Purchase " + sku + ": not paid"); }
}

public class AdmobAd
{
	public enum BannerAdType { Universal_Banner_320x50 }
	public enum AdLayout { Top_Centered }
	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }
	public void LoadBannerAd(BannerAdType type, AdLayout layout) { Console.WriteLine("AdmobAd LoadBannerAd " + type + " " + layout); }
}

public static class HZInterstitialAd
{
	public static void show(string tag) { Console.WriteLine("HZInterstitialAd show " + tag); }
}

public class GoogleGPGS
{
	static readonly GoogleGPGS instance = new GoogleGPGS();
	public static GoogleGPGS Instance() { return instance; }
	public bool loggedIn;
	public bool IsUserLoggedIn() { return loggedIn; }
	public void Login() { loggedIn = true; Console.WriteLine("GoogleGPGS Login"); }
	public void ShowAchievements() { Console.WriteLine("GoogleGPGS ShowAchievements"); }
	public void ShowAllLeaderboards() { Console.WriteLine("GoogleGPGS ShowAllLeaderboards"); }
	public void SubmitScore(string leaderboardId, long score) { Console.WriteLine("GoogleGPGS SubmitScore " + leaderboardId + " " + score); }
}

public class FacebookSNS
{
	static readonly FacebookSNS instance = new FacebookSNS();
	public static FacebookSNS Instance() { return instance; }
	public void PostStoryWithFeedDialog(string to, string name, string caption, string description, string link, string picture, string source)
	{
		Console.WriteLine("FacebookSNS PostStoryWithFeedDialog " + name + " " + link);
	}
	public void Login() { Console.WriteLine("FacebookSNS Login"); }
	public void LikePage(string pageId) { Console.WriteLine("FacebookSNS LikePage " + pageId); }
}
