/*
 * Drives the gameplay scene end to end. Each test sets any run options (Level statics,
 * PlayerPrefs) before Play loads the run, so the run reads them at load. It then steers the run
 * through Host text commands such as set, call, wait and key, or by calling MainGameplay directly.
 * Checks read back MainGameplay fields, labels and objects found by name, and engine state such as
 * Time.timeScale and AudioListener.volume. Positions are compared through ToString, which in the
 * stub prints raw floats, so those checks are exact.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Driving in the gameplay scene that the menu's start loads.</summary>
public class GameplayTests : GameTest
{
	/// <summary>
	/// The locks a running train or carriage carries: height fixed and rotation about X and Y
	/// locked. The crash test expects them cleared to None.
	/// </summary>
	const RigidbodyConstraints Frozen = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

	[Fact]
	public void LoadingARunPutsTogetherMapTrainTrafficAndView()
	{
		Level.SetVehicle(3);
		MainGameplay game = Play(2);
		Assert.Equal("map2(Clone)", game.map.name);
		Assert.Equal("locomotiva3(Clone)", game.train.name);
		Assert.Equal("vagoane0(Clone)", game.vagoane.name);
		// The coupling joint must hang on the first carriage's rigidbody, so the train pulls the
		// rest through it.
		Assert.Same(game.vagoane.fist_vagon.rigidbody, Get<HingeJoint>("coupling").connectedBody);
		Assert.Equal(50f, game.vagoane.vagoane[2].wheels[1].Accelerate_Rate);
		Assert.Equal(2, game.gameObject.GetComponents<AI_Traffic>().Length);
		Assert.Equal("01:29", Text("val_timer"));
		Assert.Equal("KMH", Text("txt_speed"));
		Assert.Same(game.train.GetComponent<CarCameras>().CameraLookAtPoint, game.main_camera.Target);
		Assert.Contains("AdmobAd LoadBannerAd", output.ToString());
		// Audio starts muted under the transition; three seconds later the transition is gone and
		// volume is back to 1.
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Shown("transition"));
		Do("wait 3");
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Shown("transition"));
	}

	[Fact]
	public void DrivingShowsSpeedLimitXpTimerAndSound()
	{
		// Power follows the slider times 100: 0.8 gives 80.
		MainGameplay game = Play();
		Do("set power_slider value 0.8", "call MainGameplay PowerSlider");
		Assert.Equal(80f, game.train.power);
		Assert.Equal(Frozen, game.train.rigidbody.constraints);
		Assert.Equal(Frozen, game.vagoane.vagoane[2].rigidbody.constraints);
		// The speed label shows metres per second times 3.6: 10 m/s gives 36, under the 60 limit,
		// so the label stays white.
		Do("set locomotiva0(Clone) velocity 0,0,10", "wait 3");
		Assert.Equal("36", Text("val_speed"));
		Assert.Equal(Color.white, Get<UILabel>("val_speed").color);
		Assert.Equal("60", Text("val_limit"));
		int xp = game.xp_points;
		Assert.InRange(xp, 10, 15);	// 5 a second
		// After three seconds the timer has dropped from 01:29 to 01:25–01:27, a range that allows
		// for frame timing.
		Assert.Matches("^01:2[5-7]$", Text("val_timer"));
		Assert.True(game.sound_loop_highspeed.isPlaying);
		Assert.Equal(0.05f, game.sound_loop_highspeed.volume);
		// 20 m/s gives 72, over the limit. The label turns red, XP stops growing and the
		// high-speed loop rises from 0.05 to 0.2.
		Do("set locomotiva0(Clone) velocity 0,0,20", "wait 2");
		Assert.Equal("72", Text("val_speed"));
		Assert.Equal(game.popup.red, Get<UILabel>("val_speed").color);
		Assert.Equal(xp, game.xp_points);
		Assert.Equal(0.2f, game.sound_loop_highspeed.volume);
	}

	[Fact]
	public void CameraSliderLooksAtACarriageEachStepAndAtTheLocomotiveOnTop()
	{
		MainGameplay game = Play();
		Vagon[] carriages = game.vagoane.vagoane;
		Assert.Equal(5, game.cam_slider.numberOfSteps);
		// Five steps over 0–1: 0 and 0.25 both look at the last carriage, 0.5 and 0.75 walk toward
		// the front, and 1 returns to the locomotive.
		foreach (var (value, carriage) in new[] { ("0", carriages[2]), ("0.25", carriages[2]), ("0.5", carriages[1]), ("0.75", carriages[0]) })
		{
			// The wait lets the camera take its new target before the check.
			Do("set cam_slider value " + value, "wait 0.1");
			Assert.Same(carriage.CameraLookAt, game.main_camera.Target);
		}
		Do("set cam_slider value 1", "wait 0.1");
		Assert.Same(game.train.GetComponent<CarCameras>().CameraLookAtPoint, game.main_camera.Target);
	}

	[Fact]
	public void ChangeDirectionTurnsTheTrainAndTheArrow()
	{
		MainGameplay game = Play();
		// Each call flips direction between 1 and -1 and turns the arrow 180 degrees about Z, so
		// two calls restore both.
		Do("call MainGameplay ChangeDirection");
		Assert.Equal(-1f, game.train.direction);
		Assert.Equal(180f, game.dir_changer.transform.localEulerAngles.z);
		Do("call MainGameplay ChangeDirection");
		Assert.Equal(1f, game.train.direction);
		Assert.Equal(0f, game.dir_changer.transform.localEulerAngles.z);
	}

	[Fact]
	public void StationsStopTheViewAndPayOnTimeOrLate()
	{
		MainGameplay game = Play();
		// Arriving sets power to -1 at once; the panels and camera change only after a frame.
		game.Station(true);
		Assert.Equal(-1f, game.train.power);
		Host.Frame();
		Assert.False(Shown("Panel_Dashboard"));
		Assert.True(Shown("sprite_doors_open") && !Shown("sprite_doors_close"));
		Assert.Equal(game.train.stop_cam_pos.position.ToString(), game.main_camera.transform.position.ToString());
		// Leaving on time pays 250 XP in green. With sec_to_next_stop set to -1 the stop counts as
		// late and pays 100, so the total goes 250 + 100 = 350.
		Do("call MainGameplay Station false");
		Assert.True(Shown("Panel_Dashboard"));
		Assert.Equal("Station\n250 XP", Text("popup_label"));
		Assert.Equal(game.popup.green, Get<UILabel>("popup_label").color);
		Assert.Equal(250, game.xp_points);
		Do("set MainGameplay sec_to_next_stop -1", "call MainGameplay Station false");
		Assert.Equal("Station\n100 XP", Text("popup_label"));
		Assert.Equal(350, game.xp_points);
	}

	[Fact]
	public void OverspeedWithTheCarriagesTurnedApartCrashes()
	{
		MainGameplay game = Play();
		// At 25 m/s, with carriage 1 turned 30 degrees off the train, the run crashes within one
		// frame.
		Do("set locomotiva0(Clone) velocity 0,0,25", "set vagon1 localEulerAngles 0,30,0");
		Host.Frame();
		Assert.True(game.trainCrash);
		Assert.True(Shown("Panel_crash"));
		// The crash destroys the coupling joint and frees the train's rigidbody.
		Assert.Null(Get<HingeJoint>("coupling"));
		Assert.Equal(20f, game.train.transform.eulerAngles.y, 0.01f);
		Assert.Equal(60f, game.vagoane.vagoane[1].transform.eulerAngles.y, 0.01f);
		Assert.Equal(RigidbodyConstraints.None, game.train.rigidbody.constraints);
		// A second frame leaves the yaws at 20 and 60 degrees, checked to within 0.01.
		Host.Frame();
		Assert.Equal(20f, game.train.transform.eulerAngles.y, 0.01f);
		Assert.Equal(60f, game.vagoane.vagoane[1].transform.eulerAngles.y, 0.01f);
	}

	[Fact]
	public void EscapePausesAndResumesOrClosesTheTutorial()
	{
		Play();
		// Pausing sets timeScale and volume to 0 and swaps the dashboard for the pause panel; a
		// second Escape undoes it.
		Do("key Escape");
		Assert.True(Shown("Panel_Pause") && !Shown("Panel_Dashboard") && MainGameplay.paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		Do("key Escape");
		Assert.True(!Shown("Panel_Pause") && Shown("Panel_Dashboard") && !MainGameplay.paused);
		Assert.Equal(1f, Time.timeScale);
		// Map 0 opens the tutorial, and there Escape closes it without pausing.
		Play(0);
		Do("key Escape");
		Assert.False(Shown("Panel_Tutorial") || Shown("Panel_Pause") || MainGameplay.paused);
	}

	[Fact]
	public void WinAddsTheBonusToTheTotalAndFailShowsRed()
	{
		Level.SetTotalXP(500);
		Play();
		// The total starts at 500. The win screen shows 1100 and adds it, giving 1600.
		Do("call MainGameplay PopupXP Bonus 1 100", "call MainGameplay WinFail true \"\"");
		Assert.True(Shown("Panel_Winfail"));
		Assert.Equal("ROUTE COMPLETE!", Text("wf_title"));
		Assert.Equal("1100", Text("wf_xp"));
		Assert.Equal(1600, Level.GetTotalXP());
		Play();
		// A failed run shows its reason in red as the title and leaves the total at 1600.
		Do("call MainGameplay WinFail false Derailed");
		Assert.Equal("Derailed", Text("wf_title"));
		Assert.Equal(Color.red, Get<UILabel>("wf_title").color);
		Assert.Equal(1600, Level.GetTotalXP());
		// One interstitial line is printed per WinFail call, for a win and a fail alike.
		Assert.Equal(2, Regex.Matches(output.ToString(), "HZInterstitialAd show default").Count);
	}

	[Fact]
	public void PopupXpAddsShowsOrSubtracts()
	{
		MainGameplay game = Play();
		// A zero amount shows only the label name. A negative amount is subtracted and shown in
		// red: 50 - 30 = 20.
		Do("call MainGameplay PopupXP Overtake 1 50");
		Assert.Equal("Overtake\n+50 XP", Text("popup_label"));
		Assert.Equal(50, game.xp_points);
		Do("call MainGameplay PopupXP Horn 1 0");
		Assert.Equal("Horn", Text("popup_label"));
		Assert.Equal(50, game.xp_points);
		Do("call MainGameplay PopupXP Late 0 -30");
		Assert.Equal("Late\n-30 XP", Text("popup_label"));
		Assert.Equal(game.popup.red, Get<UILabel>("popup_label").color);
		Assert.Equal(20, game.xp_points);
		// The popup hides itself within four seconds.
		Do("wait 4");
		Assert.False(Shown("popup_label"));
	}

	[Fact]
	public void TunnelsGoInsideAndHideTheWeather()
	{
		Level.weather = Map.Weather.day_rainy;
		MainGameplay game = Play();
		// Inside a tunnel, camera 1 sits at the train's position plus its interior offset, and the
		// rain effect and camera button are hidden; leaving restores both.
		Do("call MainGameplay Tunnel true");
		Assert.Equal(1, game.main_camera.m_currCamera);
		Assert.Equal((game.train.transform.position + game.main_camera.m_camInt.offset).ToString(), game.main_camera.transform.position.ToString());
		Assert.False(Shown("FX_Rain(Clone)") || Shown("btn_camera"));
		Do("call MainGameplay Tunnel false");
		Assert.Equal(0, game.main_camera.m_currCamera);
		Assert.True(Shown("FX_Rain(Clone)") && Shown("btn_camera"));
	}

	[Fact]
	public void TutorialPagesStopTimeWhileOpen()
	{
		// The tutorial map opens page 0 and hides the dashboard on load.
		Play(0);
		Assert.True(Shown("tutorial_people_page0") && Shown("tutorial_people(Clone)") && !Shown("Panel_Dashboard"));
		Do("call MainGameplay ContinueTutorial");
		Assert.True(!Shown("Panel_Tutorial") && Shown("Panel_Dashboard"));
		// Reopening moves to page 1 and stops time: Time.time does not move over a one-second
		// wait.
		Do("call MainGameplay OpenTutorial");
		Assert.True(Shown("tutorial_people_page1") && !Shown("tutorial_people_page0"));
		Assert.Equal(0f, Time.timeScale);
		float time = Time.time;
		Do("wait 1");
		Assert.Equal(time, Time.time);
		Do("call MainGameplay ContinueTutorial");
		Assert.False(Shown("tutorial_people_page1"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EachWeatherAndDeviceTierHasItsLook()
	{
		// The arrays are indexed by Map.Weather value, 0 to 7; null means no effect or no skybox.
		float[] sun = { 0.5f, 0.3f, 0.3f, 0.35f, 0.13f, 0.1f, 0.1f, 0.05f };
		string[] fx = { null, "FX_Rain(Clone)", "FX_Snow(Clone)", null, null, "FX_Rain(Clone)", "FX_Snow(Clone)", null };
		string[] sky = { null, "sky_fog", "sky_fog", "sky_fog", "sky_night", "sky_night", "sky_night", "sky_night" };
		for (int w = 0; w < 8; w++)
		{
			// Cleared before each load, so a weather that sets no skybox reads as null rather than
			// keeping the last one.
			RenderSettings.skybox = null;
			Level.weather = (Map.Weather)w;
			MainGameplay game = Play();
			Assert.Equal(sun[w], game.sun_light.intensity);
			Assert.Equal(fx[w], game.fx_weather == null ? null : game.fx_weather.name);
			Assert.Equal(sky[w], RenderSettings.skybox == null ? null : RenderSettings.skybox.name);
		}
		// Device tiers 0, 1 and 2 give a far clip of 600, 800 or 1000, with fog only above tier 0.
		float[] far = { 600, 800, 1000 };
		for (int tier = 0; tier < 3; tier++)
		{
			PlayerPrefs.SetInt("device_range", tier);
			Play();
			Assert.Equal(far[tier], Get<Camera>("main_camera").farClipPlane);
			Assert.Equal(tier > 0, RenderSettings.fog);
		}
	}

	[Fact]
	public void TrafficDrivesWithLightsAtNightAndWaitsAtARedLight()
	{
		Level.weather = Map.Weather.nigh_starry;
		Play();
		// With the light red and 30 seconds passed, 3 or 4 cars are out, each 100 to 250 m from
		// the origin.
		Do("call road_semafor_wp2 SetRed", "wait 30");
		GameObject[] cars = Engine.Objects().Where(g => g.name == "traffic_car(Clone)").ToArray();
		Assert.InRange(cars.Length, 3, 4);
		Assert.All(cars, car => Assert.InRange(car.transform.position.magnitude, 100f, 250f));
		// The true argument takes inactive children too, so a light left off is still found and
		// fails the check.
		Assert.All(cars.SelectMany(car => car.GetComponentsInChildren<VehicleLight>(true)), light => Assert.True(light.gameObject.activeSelf));
		// Cars on the negative-z side are the ones held at the red light.
		Transform[] waiting = cars.Where(car => car.transform.position.z < 0).Select(car => car.transform).ToArray();
		Assert.Equal(2, waiting.Length);
		Assert.All(waiting, car => Assert.InRange(car.position.x, 151.5f, 152.5f));	// 6 m before the light
		// One second of green moves the waiting cars past x 153.
		Do("call road_semafor_wp2 SetGreen", "wait 1");
		Assert.All(waiting, car => Assert.True(car.position.x > 153f));
	}
}
