/*
 * Static fields hold a run's setup across a LoadLevel, and each method reads or writes one
 * PlayerPrefs integer key, which reads 0 until it is first set.
 */
using UnityEngine;

/// <summary>
/// What one run is set up with (static fields kept across scene loads) and the player's progress
/// and settings, kept in PlayerPrefs.
/// </summary>
public static class Level
{
	public static int map;
	public static int route;
	public static int freight;
	/// <summary>
	/// MainMenu.StartGame sets it to 1 just before it loads LoadGameplay.
	/// </summary>
	public static int loadGame;
	/// <summary>
	/// MainMenu sets it as dayNight * 4 + weather, so night (1) with weather 2 gives 6.
	/// </summary>
	public static Map.Weather weather;

	public static int GetVehicle() { return PlayerPrefs.GetInt("vehicle"); }
	public static void SetVehicle(int v) { PlayerPrefs.SetInt("vehicle", v); }

	public static int GetFreeRide() { return PlayerPrefs.GetInt("free_ride"); }
	public static void SetFreeRide(int v) { PlayerPrefs.SetInt("free_ride", v); }

	// 0 km/h, 1 mph
	public static int GetSpeed() { return PlayerPrefs.GetInt("speed"); }
	public static void SetSpeed(int v) { PlayerPrefs.SetInt("speed", v); }

	public static int GetRemoveAds() { return PlayerPrefs.GetInt("remove_ads"); }

	public static int GetTotalXP() { return PlayerPrefs.GetInt("total_xp"); }
	public static void SetTotalXP(int v) { PlayerPrefs.SetInt("total_xp", v); }

	// 0 low, 1 medium, 2 high
	public static int GetDeviceRange() { return PlayerPrefs.GetInt("device_range"); }

	/// <summary>
	/// One key per vehicle: index 3 reads and writes purchased_vehicle3.
	/// </summary>
	public static int GetPurchasedVehicle(int index) { return PlayerPrefs.GetInt("purchased_vehicle" + index); }
	public static void SetPurchasedVehicle(int index, int v) { PlayerPrefs.SetInt("purchased_vehicle" + index, v); }

	public static int GetFbShareUnlockVehicle() { return PlayerPrefs.GetInt("fb_share_unlock_vehicle"); }
	public static void SetFbShareUnlockVehicle(int v) { PlayerPrefs.SetInt("fb_share_unlock_vehicle", v); }

	public static void SetGameRated(int v) { PlayerPrefs.SetInt("game_rated", v); }

	public static int GetFbLogin() { return PlayerPrefs.GetInt("fb_login"); }
	public static void SetFbLiked(int v) { PlayerPrefs.SetInt("fb_liked", v); }
}
