/*
 * Turns a button click into one menu action, picked by whichever public bool flag is set on this
 * component in the inspector. OnClick tests the flags in a fixed if/else chain, so only the first
 * true flag in that order runs. Actions go to MainMenu (panels, camera, day/night, weather),
 * Options, MapChooser and mainMenu.vehChooser. They also write static Level fields and
 * PlayerPrefs, open web pages, and call the GoogleGPGS, GoogleIAB and FacebookSNS singletons for
 * sign-in, purchases and sharing.
 */
using UnityEngine;

public class MainMenu_Buttons : MonoBehaviour 
{

	/// <summary>
	/// Assigned in the inspector; mainMenu is used by most branches, options only by the metrics
	/// buttons and mapChooser only by the map arrows.
	/// </summary>
	public MainMenu	mainMenu;
	public Options options;
	public MapChooser mapChooser;
	
	/// <summary>
	/// Set one flag per button; if several are true, OnClick runs only the earliest one in its
	/// chain and ignores the rest.
	/// </summary>
	public bool back;
	public bool rate;
	public bool personal;
	public bool marfar;
	public bool quit;
	public bool share_fb;
	public bool share_google;
	public bool login_fb;
	public bool like_fb;
	public bool multiplayer;
	public bool start;
	public bool settings;
	public bool about;
	public bool stats;
	public bool tweet;
	public bool achievements;
	public bool leaderboards;
	
	public bool remove_ads;
	
	// settings
	public bool settings_metrics_left, settings_metrics_right;
	public bool settings_engine;
	public bool settings_transmission_left, settings_transmission_right;
	public bool settings_steeringmode_left, settings_steeringmode_right;
	
	public bool login_google;
	// end settings
	
	public bool next_map;			// map chooser
	public bool prev_map;
	
	public bool next_bus;	
	public bool prev_bus;
	public bool select_bus;	
	public bool purchase_bus;
	public bool purchase_all_busses;
	public bool share_unlock_bus;	
	public bool bus_info;
	public bool bus_info_close;		// end map chooser
	
	// weather, free ride
	public bool weather_day;
	public bool weather_night;
	public bool weather_clear;
	public bool weather_rain;
	public bool weather_snow;
	public bool weather_fog;
	public bool freeride_map0; // 1
	public bool freeride_map1; // 2
	public bool freeride_map2; // 0
	public bool freeride_map3; // 4
	// end freeride
	
	// about
	public bool about_site;
	public bool about_forum;
	public bool about_fb;
	public bool about_google;
	public bool about_twitter;
	
	// leaderboards
	public bool view_scores;
	public bool submit_scores;
	public bool multiplayer_invite;
	public bool multiplayer_showInbox;
	// end leaderboards
	public bool newGameAdd;
	public bool closeNewGameAdd;
	public bool moreGames;
	
	/// <summary>
	/// Nothing in this class calls OnClick; it is reached by name as the click message, so renaming
	/// it disconnects every button using this component.
	/// </summary>
	void OnClick()
	{
		// bus and level selection 
		if (back) {
			mainMenu.Back();
		}else if (personal) {
			// The personal and marfar branches are identical except for the static Level.freight
			// value (0 or 1) left for later code to read.
			Level.freight = 0;
			mainMenu.SetPanel(4);
			mainMenu.SwitchCamera();
		}else if (marfar) {
			Level.freight = 1;
			mainMenu.SetPanel(4);
			mainMenu.SwitchCamera();
		}
		else if (start) {	// go to bus selection
			mainMenu.StartGame();
		}else if (rate) {	// rate
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.traindriver");
			// The rated flag is stored as soon as the store page is opened, then the menu goes
			// back.
			Level.SetGameRated(1);
			mainMenu.Back();
		}else if (multiplayer) {	// go to multiplayer
			mainMenu.SetPanel(4);
			mainMenu.SwitchCamera();		
		}else if (stats) {			// stats
			mainMenu.SetPanel(1);
		}else if (achievements) {
			// When the player is not signed in, this click only starts Login; a further click is
			// needed to show achievements, and view_scores and submit_scores work the same way.
			if (GoogleGPGS.Instance ().IsUserLoggedIn ()) {
				GoogleGPGS.Instance ().ShowAchievements ();
			} else {
				GoogleGPGS.Instance ().Login ();
			}
		}else if (settings) {
			mainMenu.SetPanel(3);
		}else if (about) {
			mainMenu.SetPanel(2);
		}else if (quit) {
			Application.Quit();
		}else if (leaderboards) {
			mainMenu.SetPanel(1);
			
		}else if (select_bus) {
			// The current vehicle is saved through Level before panel 5 is shown.
			mainMenu.vehChooser.SelectVehicle();
			mainMenu.SetPanel(5);
		}else if (prev_bus) {
			mainMenu.vehChooser.ChangeVehicle(false);
		}else if (next_bus) {
			mainMenu.vehChooser.ChangeVehicle(true);
		}else if (share_unlock_bus) {
			// facebok share and unlock current bus (if free)
			FacebookSNS.Instance().PostStoryWithFeedDialog(null, "Train Driver 15",
				"Android", "FREE DOWNLOAD!", "https://play.google.com/store/apps/details?id=com.example.traindriver",
				"http://www.studio.example/wp-content/uploads/2015/04/icon.png", string.Empty);
			// The unlock runs in the same click, straight after the post request is made.
			mainMenu.vehChooser.FbSharedToUnlock();
				
		}else if (purchase_bus) {
			// The product id is the prefix plus the vehicle index; for example, vehicle 3 gives
			// "train3".
			GoogleIAB.Instance().Purchase("train"+mainMenu.vehChooser.currVehicle);
		}else if (purchase_all_busses) {
			GoogleIAB.Instance().Purchase("unlocktrains");
			
		}else if (remove_ads) {
			GoogleIAB.Instance().Purchase("ads");
			
		}else if (next_map) {
			mapChooser.NextMap();
		}else if (prev_map) {
			mapChooser.PrevMap();
			
		// settings	
		}else if (settings_metrics_left) {
			options.ChangeMetrics(false);
		}else if (settings_metrics_right) {
			options.ChangeMetrics(true);
			
		}else if (tweet) {
			Application.OpenURL("https://twitter.com/home?status=https://play.google.com/store/apps/details?id=com.example.traindriver");
		}else if (weather_day) {
			// DayNight takes 0 for day and 1 for night; WeatherChange takes 0 clear, 1 rain, 2
			// snow and 3 fog.
			mainMenu.DayNight(0);
		}else if (weather_night) {
			mainMenu.DayNight(1);
		}else if (weather_clear) {
			mainMenu.WeatherChange(0);
		}else if (weather_rain) {
			mainMenu.WeatherChange(1);
		}else if (weather_snow) {
			mainMenu.WeatherChange(2);
		}else if (weather_fog) {
			mainMenu.WeatherChange(3);
		}else if (freeride_map0) {
			// The flag suffix is not the map index: map0 loads 1, map1 loads 2, map2 loads 0 and
			// map3 loads 4. The static Level fields are set before LoadLevel so they already hold
			// these values when the scene changes.
			Level.map = 1;
			Level.loadGame = 1;
			Application.LoadLevel("LoadGameplay");
		}else if (freeride_map1) {
			Level.map = 2;
			Level.loadGame = 1;
			Application.LoadLevel("LoadGameplay");
		}else if (freeride_map2) {
			Level.map = 0;
			Level.loadGame = 1;
			Application.LoadLevel("LoadGameplay");
		}else if (freeride_map3) {
			Level.map = 4;
			Level.loadGame = 1;
			Application.LoadLevel("LoadGameplay");
			
		// about	
		}else if (about_site) {
			Application.OpenURL("http://www.studio.example/");
		}else if (about_forum) {
			Application.OpenURL("http://www.studio.example/forum/");
		}else if (about_fb) {
			Application.OpenURL("https://www.facebook.com/pages/Example-Studio/000000000000000");
		}else if (about_google) {
			Application.OpenURL("https://plus.google.com/+ExampleStudio/posts");
		}else if (about_twitter) {
			Application.OpenURL("http://www.twitter.com/examplestudio");
		}
			
		// leaderboards
		else if (view_scores) {
			if (GoogleGPGS.Instance().IsUserLoggedIn())	 {
				GoogleGPGS.Instance().ShowAllLeaderboards();
		    } else {
				GoogleGPGS.Instance().Login();		   
			}
		}else if (submit_scores) {
			if (GoogleGPGS.Instance().IsUserLoggedIn()) {
				// The score sent is the player's total XP from Level.
				GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID", Level.GetTotalXP());
			} else {
				GoogleGPGS.Instance().Login();
			}
		}
		else if (share_fb) {
			// A stored Facebook login value of 1 uses the in-app feed dialog; any other value
			// opens the web share page instead.
			if (Level.GetFbLogin() == 1) {
				FacebookSNS.Instance().PostStoryWithFeedDialog(null, "Train Driver 15",
					"Android", "FREE DOWNLOAD!", "https://play.google.com/store/apps/details?id=com.example.traindriver",
					"http://www.studio.example/wp-content/uploads/2015/04/icon.png", string.Empty);
			}else {
				Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.example.traindriver");
			}
		}else if (share_google) {
			Application.OpenURL("https://plus.google.com/share?url=https://play.google.com/store/apps/details?id=com.example.traindriver");
		}
		else if (login_fb) {
			FacebookSNS.Instance().Login();
		}
		else if (like_fb) {
			FacebookSNS.Instance().LikePage("YOUR_FACEBOOK_PAGE_ID");
			// The liked flag is stored right after the like request, in the same click.
			Level.SetFbLiked(1);
		}
		else if (login_google) {
			GoogleGPGS.Instance().Login();					
		}
		// multiplayer
		else if (multiplayer_invite || multiplayer_showInbox) {
		}
		else if (newGameAdd) {
			Application.OpenURL(mainMenu.futureAd.link_app);
			mainMenu.SetPanel(0);
			// futureAd.variabila is used as a PlayerPrefs key; opening the advertised app sets it
			// to 100.
			PlayerPrefs.SetInt(mainMenu.futureAd.variabila,100);			   
		}else if (closeNewGameAdd) {
			mainMenu.SetPanel(0);
			// Closing adds one to the stored count, so 2 becomes 3; PlayerPrefs.GetInt returns 0
			// for a missing key, so the first close stores 1.
			PlayerPrefs.SetInt(mainMenu.futureAd.variabila,(PlayerPrefs.GetInt(mainMenu.futureAd.variabila)+1));
		}
		else if (moreGames) {
			Application.OpenURL("http://play.google.com/store/apps/developer?id=Example+Developer");
		}
	}
}
