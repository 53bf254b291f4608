using UnityEngine;
using Xunit;

/// <summary>The rules of the game's own classes that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void WheelsFollowThePowerOfTheTrain()
	{
		MainGameplay game = Play();
		Wheel wheel = game.vagoane.vagoane[2].wheels[1];
		Do("set power_slider value 0.8", "wait 1");
		Assert.InRange(wheel.torque, 45f, 52f);	// Accelerate_Rate 50 a second
		Do("wait 2");
		Assert.Equal(80f, wheel.torque);	// power 0.8 * Max_Torque 100
		Assert.Equal(0.2f, wheel.rigidbody.drag);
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
		road.transform.GetChild(1).tag = "semaforOff";
		GameObject player = new GameObject("player");
		player.transform.position = new Vector3(150, 0, 0);	// only wp0 lies 45 to 55 m away
		new GameObject("traffic").AddComponent<AI_Traffic>().Go(road, player, 45, 55, false, false, 1, false, true);
		Do("wait 3");
		Transform car = Host.Named("traffic_car(Clone)").transform;
		Assert.Equal(114f, car.position.x, 0.01f);	// 6 m before the red light
		Assert.True(Host.Named("headlight_left").activeSelf);
		road.transform.GetChild(1).tag = "semaforOn";
		Do("wait 1");
		Assert.True(car.position.x > 120f);
	}
}
