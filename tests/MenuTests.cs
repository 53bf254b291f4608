/*
 * Taps through the main menu with Host "click" commands on named buttons. The checks cover which
 * panels are shown, the Level statics and PlayerPrefs the choices write, and the lines that store,
 * ad and social service calls print to the captured console. Panel 0 is the main menu, 4 the
 * vehicle garage, and 5 the panel that follows selecting a vehicle. A run loads only on start or
 * free ride.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu, tapped as a player would.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void NavigationOpensEachPanelAndBackReturns()
	{
		// The personal and marfar buttons both open the garage, setting freight to 0 and 1.
		Do("click personal");
		Assert.Equal(0, Level.freight);
		Assert.True(Shown("panel4") && Shown("garage_view") && !Shown("menu_view") && !Shown("panel0"));
		Do("click back");
		Assert.True(Shown("panel0") && Shown("menu_view") && !Shown("garage_view") && !Shown("panel4"));
		Do("click marfar");
		Assert.Equal(1, Level.freight);
		Do("click back", "click multiplayer");
		Assert.True(Shown("panel4") && Shown("garage_view"));
		Do("click back");
		// Stats and leaderboards share panel 1; back returns to panel 0 each time.
		foreach (var (button, panel) in new[] { ("stats", 1), ("leaderboards", 1), ("about", 2), ("settings", 3) })
		{
			Do("click " + button);
			Assert.True(Shown("panel" + panel) && !Shown("panel0"));
			Do("click back");
			Assert.True(Shown("panel0") && !Shown("panel" + panel));
		}
	}

	[Fact]
	public void VehicleChooserWrapsShowsPricesAndSelects()
	{
		Do("click personal");
		Assert.Equal("UNLOCKED", Text("vehicle_price"));
		// From vehicle 0, next shows vehicle 1 locked at 5,000 XP, offering purchase instead of
		// select.
		Do("click next_bus");
		Assert.Equal("UNLOCK AT\n5,000 XP", Text("vehicle_price"));
		Assert.True(Shown("purchase_bus") && !Shown("select_bus"));
		// Two steps back from vehicle 1 wrap past 0 to the last vehicle, 13, priced at 120,000 XP.
		// Only that one locomotive model is in the scene.
		Do("click prev_bus", "click prev_bus");
		Assert.Equal("UNLOCK AT\n120,000 XP", Text("vehicle_price"));
		Assert.Equal("locomotiva13(Clone)", Assert.Single(Engine.Objects(), g => g.name.StartsWith("locomotiva")).name);
		Level.SetTotalXP(120000);
		// The label is refreshed on the next move, so stepping away and back shows the vehicle
		// unlocked once total XP reaches its price.
		Do("click next_bus", "click prev_bus");
		Assert.Equal("UNLOCKED", Text("vehicle_price"));
		Assert.True(Shown("select_bus") && !Shown("purchase_bus"));
		// Selecting stores vehicle 13 and moves on to panel 5.
		Do("click select_bus");
		Assert.Equal(13, Level.GetVehicle());
		Assert.True(Shown("panel5"));
		Do("click back");
		Assert.True(Shown("panel4") && Shown("garage_view"));
	}

	[Fact]
	public void SharingUnlocksVehicleOne()
	{
		// Sharing from vehicle 1 posts a story and unlocks it. The unlock is kept, so the share
		// button stays hidden after stepping away and back.
		Do("click personal", "click next_bus", "click share_unlock_bus");
		Assert.Contains("FacebookSNS PostStoryWithFeedDialog", output.ToString());
		Assert.Equal("UNLOCKED", Text("vehicle_price"));
		Assert.True(Shown("select_bus") && !Shown("share_unlock_bus") && !Shown("purchase_bus"));
		Do("click next_bus", "click prev_bus");
		Assert.Equal("UNLOCKED", Text("vehicle_price"));
		Assert.False(Shown("share_unlock_bus"));
	}

	[Fact]
	public void PurchasesStayUnpaidUntilOneIsRecorded()
	{
		// Each buy press (vehicle 2, all vehicles, no ads) only prints that it was not paid, and
		// vehicle 2 stays locked at 10,000 XP.
		Do("click personal", "click next_bus", "click next_bus", "click purchase_bus", "click purchase_all_busses", "click back", "click remove_ads");
		string said = output.ToString();
		Assert.Contains("GoogleIAB Purchase train2: not paid", said);
		Assert.Contains("GoogleIAB Purchase unlocktrains: not paid", said);
		Assert.Contains("GoogleIAB Purchase ads: not paid", said);
		Do("click personal");
		Assert.Equal("UNLOCK AT\n10,000 XP", Text("vehicle_price"));
		// Recording the purchase alone does not change the screen; UpdateGUIPurchasedVehicle must
		// run for the label and buttons to follow.
		Level.SetPurchasedVehicle(2, 1);
		Do("call garage_view UpdateGUIPurchasedVehicle");
		Assert.Equal("UNLOCKED", Text("vehicle_price"));
		Assert.True(Shown("select_bus") && !Shown("purchase_bus"));
	}

	[Fact]
	public void MapChooserWrapsBothWays()
	{
		// Maps run 0 to 4 and wrap: next from 0 gives 1, two backs give 4, and next from 4 gives
		// 0.
		Do("click personal", "click select_bus", "click next_map");
		Assert.Equal(1, Level.map);
		Assert.True(Shown("map_preview1") && !Shown("map_preview0"));
		Do("click prev_map", "click prev_map");
		Assert.Equal(4, Level.map);
		Assert.True(Shown("map_preview4") && !Shown("map_preview1"));
		Do("click next_map");
		Assert.Equal(0, Level.map);
	}

	[Fact]
	public void DayNightAndWeatherSetTheRunsWeather()
	{
		// Day or night plus a kind picks the weather. Night then fog gives night_fog, and day
		// keeps the kind, giving day_foggy.
		Do("click personal", "click select_bus", "click weather_night", "click weather_fog");
		Assert.Equal(Map.Weather.night_fog, Level.weather);
		Do("click weather_day");
		Assert.Equal(Map.Weather.day_foggy, Level.weather);
		Do("click weather_rain");
		Assert.Equal(Map.Weather.day_rainy, Level.weather);
		Do("click weather_night", "click weather_snow");
		Assert.Equal(Map.Weather.night_snow, Level.weather);
		// Clear at night gives nigh_starry.
		Do("click weather_clear");
		Assert.Equal(Map.Weather.nigh_starry, Level.weather);
	}

	[Fact]
	public void StartAndFreeRideLoadTheirMaps()
	{
		// Two nexts pick map 2; start loads the gameplay with loadGame 1 and map2 in the scene.
		Do("click personal", "click select_bus", "click next_map", "click next_map", "click start");
		Assert.Contains("LoadLevel LoadGameplay", output.ToString());
		Assert.Equal(1, Level.loadGame);
		Assert.NotNull(Host.Named("map2(Clone)"));
		// Free-ride button i loads map freeRideMaps[i], not map i. Host.Start returns to the menu
		// before each.
		int[] freeRideMaps = { 1, 2, 0, 4 };
		for (int i = 0; i < freeRideMaps.Length; i++)
		{
			Host.Start();
			Do("click freeride_map" + i);
			Assert.NotNull(Host.Named("map" + freeRideMaps[i] + "(Clone)"));
		}
	}

	[Fact]
	public void SpeedUnitTurnsKeepsAndReachesTheGameplay()
	{
		// Both arrows step the unit through a cycle of two: right from KMH gives MPH, left gives
		// KMH, and left again gives MPH, stored as 1.
		Do("click settings");
		Assert.Equal("KMH", Text("lbl_metrics"));
		Do("click settings_metrics_right");
		Assert.Equal("MPH", Text("lbl_metrics"));
		Do("click settings_metrics_left");
		Assert.Equal("KMH", Text("lbl_metrics"));
		Do("click settings_metrics_left");
		Assert.Equal(1, Level.GetSpeed());
		Play();
		Assert.Equal("MPH", Text("txt_speed"));
		// 10 m/s reads 22 in miles per hour (10 × 3600 / 1609.344 ≈ 22.4).
		Do("set locomotiva0(Clone) velocity 0,0,10", "wait 0.1");
		Assert.Equal("22", Text("val_speed"));
	}

	[Fact]
	public void LinksOpenTheirPages()
	{
		// Rating stores game_rated 1 and stays on panel 0.
		Do("click rate");
		Assert.Equal(1, PlayerPrefs.GetInt("game_rated"));
		Assert.True(Shown("panel0"));
		Do("click tweet", "click share_google", "click share_fb", "click moreGames", "click privacy_policy");
		// Until fb_login is 1, share_fb posts nothing.
		Assert.DoesNotContain("FacebookSNS", output.ToString());
		PlayerPrefs.SetInt("fb_login", 1);
		Do("click share_fb", "click about", "click about_site", "click about_forum", "click about_fb", "click about_google", "click about_twitter");
		string said = output.ToString();
		Assert.Contains("FacebookSNS PostStoryWithFeedDialog", said);
		// Each address is matched with its trailing newline, so it must be the whole rest of an
		// OpenURL line.
		foreach (string url in new[] { "https://play.google.com/store/apps/details?id=com.example.traindriver",
			"https://twitter.com/home?status=https://play.google.com/store/apps/details?id=com.example.traindriver",
			"https://plus.google.com/share?url=https://play.google.com/store/apps/details?id=com.example.traindriver",
			"https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.traindriver",
			"http://play.google.com/store/apps/developer?id=Example+Developer", "http://www.gamestudio.example/privacy-policy/",
			"http://www.studio.example/", "http://www.studio.example/forum/", "https://www.facebook.com/pages/Example-Studio/000000000000000",
			"https://plus.google.com/+ExampleStudio/posts", "http://www.twitter.com/examplestudio" })
			Assert.Contains("OpenURL " + url + "\n", said);
	}

	[Fact]
	public void PlayGamesSignsInFirstThenShowsAndSubmits()
	{
		// The first press while signed out only signs in; the next press shows achievements.
		Do("click achievements");
		Assert.Contains("GoogleGPGS Login", output.ToString());
		Assert.DoesNotContain("ShowAchievements", output.ToString());
		Do("click achievements");
		Assert.Contains("GoogleGPGS ShowAchievements", output.ToString());
		Do("click stats");
		foreach (string button in new[] { "view_scores", "submit_scores" })
		{
			// While signed out, each leaderboard button signs in instead of showing or submitting.
			GoogleGPGS.Instance().loggedIn = false;
			Do("click " + button);
			Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
		}
		Assert.DoesNotContain("ShowAllLeaderboards", output.ToString());
		Assert.DoesNotContain("SubmitScore", output.ToString());
		Level.SetTotalXP(1234);
		// Once signed in, submit sends the total XP, 1234.
		Do("click view_scores", "click submit_scores");
		Assert.Contains("GoogleGPGS ShowAllLeaderboards", output.ToString());
		Assert.Contains("GoogleGPGS SubmitScore YOUR_LEADERBOARD_ID 1234", output.ToString());
		GoogleGPGS.Instance().loggedIn = false;
		// The main menu's sign-in button also signs in.
		Do("click back", "click login_google");
		Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
	}

	[Fact]
	public void FacebookLoginAndLike()
	{
		// Liking stores fb_liked 1.
		Do("click login_fb", "click like_fb");
		Assert.Contains("FacebookSNS Login", output.ToString());
		Assert.Contains("FacebookSNS LikePage YOUR_FACEBOOK_PAGE_ID", output.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("fb_liked"));
	}

	[Fact]
	public void CrossPromotionOpensOrCountsAndReturns()
	{
		// Panel 6 is the cross-promotion. Opening the game's page sets new_game_ad to 100 and
		// returns to panel 0.
		Do("call MainMenu SetPanel 6", "click newGameAdd");
		Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.newgame", output.ToString());
		Assert.True(Shown("panel0") && !Shown("panel6"));
		Assert.Equal(100, PlayerPrefs.GetInt("new_game_ad"));
		// Closing instead adds one to the count, taking it from 100 to 101, and also returns to
		// panel 0.
		Do("call MainMenu SetPanel 6", "click closeNewGameAdd");
		Assert.True(Shown("panel0") && !Shown("panel6"));
		Assert.Equal(101, PlayerPrefs.GetInt("new_game_ad"));
	}

	[Fact]
	public void QuitQuits()
	{
		// Quitting prints Quit to the console.
		Do("click quit");
		Assert.Contains("Quit", output.ToString());
	}
}
