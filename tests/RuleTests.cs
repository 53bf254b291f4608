/*
 * The game's own rules are checked through short scripted runs: wheel torque and drag, traffic
 * stopping at tags, vehicle unlocks, carriage sets, free rides and freight, the power slider, the
 * timer, crash margins, pausing and the crossing lights. Most tests take the MainGameplay that
 * Play returns and change values with Do before reading them back. The traffic test instead builds
 * its own road of three waypoints and a player, with no Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of the game's own classes that play rests on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void WheelsFollowThePowerOfTheTrain()
	{
		MainGameplay game = Play();
		Wheel wheel = game.vagoane.vagoane[2].wheels[1];
		Do("set power_slider value 0.8", "wait 1");
		Assert.InRange(wheel.torque, 45f, 52f);	// Accelerate_Rate 50 a second
		// The rate would pass 80 by three seconds, so the torque is held at 80.
		Do("wait 2");
		Assert.Equal(80f, wheel.torque);	// power 0.8 * Max_Torque 100
		Assert.Equal(0.2f, wheel.rigidbody.drag);
		// 0.1 lies below the neutral 0.15, so torque is cut and drag rises from 0.2 to 5. 0.15
		// itself counts as not braking.
		Do("set power_slider value 0.1", "wait 0.1");
		Assert.Equal(0f, wheel.torque);
		Assert.Equal(5f, wheel.rigidbody.drag);
		Do("set power_slider value 0.15", "wait 0.1");
		Assert.Equal(0.2f, wheel.rigidbody.drag);
	}

	[Fact]
	public void ATrafficCarWaitsAtAStopTagAndGoesOnAfterIt()
	{
		GameObject road = new GameObject("road");
		for (int i = 0; i < 3; i++)
		{
			GameObject wp = new GameObject("wp" + i);
			wp.transform.parent = road.transform;
			wp.transform.position = new Vector3(100 + 20 * i, 0, 0);
		}
		// Only the middle waypoint, at x 120, carries the stop tag.
		road.transform.GetChild(1).tag = "semaforOff";
		GameObject player = new GameObject("player");
		player.transform.position = new Vector3(150, 0, 0);	// only wp0 lies 45 to 55 m away
		new GameObject("traffic").AddComponent<AI_Traffic>().Go(road, player, 45, 55, false, false, 1, false, true);
		Do("wait 3");
		Transform car = Host.Named("traffic_car(Clone)").transform;
		Assert.Equal(114f, car.position.x, 0.01f);	// 6 m before the red light
		Assert.True(Host.Named("headlight_left").activeSelf);
		// Retagging the waypoint to semaforOn releases the car, which must pass x 120 within one
		// second.
		road.transform.GetChild(1).tag = "semaforOn";
		Do("wait 1");
		Assert.True(car.position.x > 120f);
	}

	[Fact]
	public void ShareButtonOnlyForVehicleOneUntilItsXpIsMet()
	{
		// The share unlock shows only on the vehicle reached by one next_bus, and hides on the
		// vehicle after it.
		Do("click personal", "click next_bus");
		Assert.True(Shown("share_unlock_bus"));
		Do("click next_bus");
		Assert.False(Shown("share_unlock_bus"));
		// With 5000 total XP that vehicle counts as unlocked, so the share button hides and the
		// price reads UNLOCKED.
		Level.SetTotalXP(5000);
		Do("click prev_bus");
		Assert.False(Shown("share_unlock_bus"));
		Assert.Equal("UNLOCKED", Text("vehicle_price"));
	}

	[Fact]
	public void CarriageSetsFollowTheVehicleAndTheMode()
	{
		foreach (var (vehicle, set) in new[] { (5, "vagoane0"), (12, "vagoane1"), (8, "vagoane2") })
		{
			Level.SetVehicle(vehicle);
			Assert.Equal(set + "(Clone)", Play().vagoane.name);
		}
		// Play(1, 1) may give any set from 3 to 7, so only the range is checked.
		Assert.Matches(@"^vagoane[3-7]\(Clone\)$", Play(1, 1).vagoane.name);
	}

	[Fact]
	public void FreeRideFreightAndRemovedAdsChangeTheRun()
	{
		PlayerPrefs.SetInt("remove_ads", 1);
		// Play(10) with remove_ads set must give a free ride with 90 seconds to the next stop, no
		// XP and no AdmobAd output.
		MainGameplay game = Play(10);
		Do("set locomotiva0(Clone) velocity 0,0,10", "wait 2");
		Assert.Equal(1, Level.GetFreeRide());
		Assert.Equal(90, game.sec_to_next_stop);
		Assert.Equal(0, game.xp_points);
		Assert.DoesNotContain("AdmobAd", output.ToString());
		Assert.Equal(499, Play(1, 1).sec_to_next_stop);	// the freight time, one second gone
		// Play(0, 1) shows the freight tutorials instead of the people ones.
		Play(0, 1);
		Assert.True(Shown("freight_tutorials") && !Shown("people_tutorials") && Shown("tutorial_freight(Clone)"));
	}

	[Fact]
	public void PowerSliderSnapsToNeutralAndBrakesBelowIt()
	{
		MainGameplay game = Play();
		// 0.16 snaps back to 0.15, giving zero power. 0.1, below neutral, gives power −1.
		Do("set power_slider value 0.16", "call MainGameplay PowerSlider");
		Assert.Equal(0.15f, game.power_slider.value);
		Assert.Equal(0f, game.train.power);
		Do("set power_slider value 0.1", "wait 0.1");
		Assert.Equal(-1f, game.train.power);
	}

	[Fact]
	public void TimerShowsMinutesAndSecondsRedBelowZero()
	{
		MainGameplay game = Play();
		// About 1.1 s after −74 the timer reads −75 or −76, shown in red as −01:15 or −01:16. From
		// 5 it falls to 3 or 4 seconds, shown in white.
		Do("set MainGameplay sec_to_next_stop -74", "wait 1.1");
		Assert.Matches("^-01:1[56]$", Text("val_timer"));
		Assert.Equal(game.popup.red, Get<UILabel>("val_timer").color);
		Do("set MainGameplay sec_to_next_stop 5", "wait 1.1");
		Assert.Matches("^00:0[34]$", Text("val_timer"));
		Assert.Equal(Color.white, Get<UILabel>("val_timer").color);
	}

	[Fact]
	public void NoCrashUnderTheMarginInLineOrOnSlowLimits()
	{
		MainGameplay game = Play();
		// No case may crash: a 30 degree yaw at 82.8 km/h, a straight run at 25 m/s or 90 km/h,
		// and the yaw again under a 40 limit.
		Do("set vagon1 localEulerAngles 0,30,0", "set locomotiva0(Clone) velocity 0,0,23", "wait 0.1");	// 82.8 km/h
		Assert.False(game.trainCrash);
		Do("set vagon1 localEulerAngles 0,0,0", "set locomotiva0(Clone) velocity 0,0,25", "wait 0.1");
		Assert.False(game.trainCrash);
		Do("set locomotiva0(Clone) speed_limit 40", "set vagon1 localEulerAngles 0,30,0", "wait 0.1");
		Assert.False(game.trainCrash);
	}

	[Fact]
	public void EscapeDoesNotPauseAFinishedRun()
	{
		Play();
		// After WinFail false shows ROUTE FAIL!, Escape must not open Panel_Pause or stop time.
		Do("call MainGameplay WinFail false \"\"", "key Escape");
		Assert.Equal("ROUTE FAIL!", Text("wf_title"));
		Assert.False(Shown("Panel_Pause"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CrossingBarriersStopAndItsLightsBlinkEveryThreeQuartersOfASecond()
	{
		Play();
		Do("call cale_ferata Initiate", "wait 4");
		float angle = Host.Named("bariera1").transform.localEulerAngles.z;
		string blink = "";
		// Over 120 frames the barrier angle must not move. The first and last blink runs are cut
		// off by the window, so only the inner runs are held to 22–24 frames.
		for (int frame = 0; frame < 120; frame++)
		{
			Host.Frame();
			blink += Host.Named("halo_red0").activeSelf ? "1" : "0";
		}
		Assert.Equal(angle, Host.Named("bariera1").transform.localEulerAngles.z);
		string[] runs = System.Text.RegularExpressions.Regex.Matches(blink, "0+|1+").Select(m => m.Value).ToArray();
		Assert.All(runs.Skip(1).Take(runs.Length - 2), run => Assert.InRange(run.Length, 22, 24));
	}
}
