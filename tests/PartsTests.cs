/*
 * Each test checks one scene part or trigger from outside. Play is called first, except in the
 * loader test, which only adds a MainLoader. Do then sends script lines such as call, set and
 * wait. The results are read back from objects found by name through Host and Get.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The parts that a scene or a trigger calls.</summary>
public class PartsTests : GameTest
{
	[Fact]
	public void LevelCrossingLowersTheBarriersAndStopsTheRoad()
	{
		Play();
		// The crossing retags both road waypoints to caleferata_stop straight away, since no wait
		// comes before these asserts.
		Do("call cale_ferata Initiate");
		Assert.Equal("caleferata_stop", Host.Named("road_crossing_wp2").tag);
		Assert.Equal("caleferata_stop", Host.Named("road_crossing_wp3").tag);
		// After four seconds both barriers must be down within 5 degrees of zero, and traffic_go
		// must be false.
		Do("wait 4");
		Assert.InRange(Host.Named("bariera0").transform.localEulerAngles.z, 0f, 5f);
		Assert.InRange(Host.Named("bariera1").transform.localEulerAngles.z, 0f, 5f);
		Assert.False(Get<CaleFerata>("cale_ferata").traffic_go);
	}

	[Fact]
	public void TrafficLightShowsOneColourAndTagsTheRoad()
	{
		Play();
		SemaforPart semafor = Get<SemaforPart>("road_semafor_wp2");
		// Each tuple pairs a call with the only lamp that may show and the tag it sets. Red alone
		// tags semaforOff and leaves isOn false, while yellow counts as on.
		foreach (var (call, shown, tag) in new[] { ("SetGreen", "semafor_green", "semaforOn"), ("SetRed", "semafor_red", "semaforOff"), ("SetYellow", "semafor_yellow", "semaforOn") })
		{
			Do("call road_semafor_wp2 " + call);
			Assert.Equal(tag, semafor.tag);
			Assert.Equal(tag == "semaforOn", semafor.isOn);
			// Filtering the three lamp names through Shown must leave exactly the expected lamp,
			// so the other two are hidden.
			Assert.Equal(new[] { shown }, new[] { "semafor_red", "semafor_green", "semafor_yellow" }.Where(Shown));
		}
	}

	[Fact]
	public void BreakJointGoesOnceTiltedOver30Degrees()
	{
		Play();
		// 350 degrees is a tilt of 10, so the joint stays. 320 is a tilt of 40, so the HingeJoint
		// and the Break_Joint component are both removed.
		Do("set vagon1_coupling localEulerAngles 0,0,350", "wait 0.1");
		Assert.NotNull(Get<HingeJoint>("vagon1_coupling"));
		Do("set vagon1_coupling localEulerAngles 0,0,320", "wait 0.1");
		Assert.Null(Get<HingeJoint>("vagon1_coupling"));
		Assert.Null(Get<Break_Joint>("vagon1_coupling"));
	}

	[Fact]
	public void MainLoaderLoadsTheMapFilesPiecesAndStations()
	{
		Do("add loader MainLoader");
		MainLoader loader = Get<MainLoader>("loader");
		Assert.True(loader.done);
		// The prefabs keep their load order, so a piece named twice appears twice.
		Assert.Equal(new[] { "track_straight", "track_curve", "track_straight" }, loader.prefabs.Select(p => p.name));
		Assert.Equal("Station", loader.station.name);
		Assert.Equal("Station_Finish", loader.station_finish.name);
	}
}
