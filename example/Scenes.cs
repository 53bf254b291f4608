// The engine's scene and prefab files, as the host builds them: the game's two scenes ("MainMenu",
// "LoadGameplay") and the prefabs its scripts load. Data only: none of the game's logic lives here.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// While a scene or prefab is built, Engine.building holds Awake back, so an object's parent
	/// and shown state are set before any script wakes.
	/// </summary>
	static GameObject Obj(string name, Component parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Component parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static void Register()
	{
		// A scene's builder runs on each LoadLevel and a prefab's on each Instantiate, so every
		// load and every clone gets a fresh tree.
		Engine.Scene("MainMenu", MainMenu);
		Engine.Scene("LoadGameplay", LoadGameplay);
		for (int i = 0; i < 14; i++)
		{
			// name is declared inside the loop, so each lambda keeps its own value; capturing i
			// instead would give every builder the final value 14.
			string name = "locomotiva" + i;
			Engine.Prefab("VehiclesGarage/" + name, () => new GameObject(name));
			Engine.Prefab("Vehicles/" + name, () => Locomotive(name));
		}
		for (int i = 0; i < 8; i++)
		{
			string name = "vagoane" + i;
			Engine.Prefab("Vehicles/" + name, () => Carriages(name));
		}
		// Maps 0 to 4 and 10 only; any other map path finds no registered prefab in
		// Resources.Load.
		foreach (int m in new[] { 0, 1, 2, 3, 4, 10 })
			Engine.Prefab("Maps/map" + m, () => Map("map" + m));
		Engine.Prefab("traffic_car", TrafficCar);
		foreach (string blank in new[] { "tutorial_people", "tutorial_freight", "FX_Rain", "FX_Snow", "Station", "Station_Finish", "Prefabs/track_straight", "Prefabs/track_curve" })
			Engine.Prefab(blank, () => new GameObject(blank.Split('/').Last()));
		Engine.Asset("Skyboxes/sky_fog/sky_fog", new Material { name = "sky_fog" });
		Engine.Asset("Skyboxes/sky_night/sky_night", new Material { name = "sky_night" });
	}

	/// <summary>
	/// One line per panel, in panel order: each word becomes a button of that name on that panel
	/// and switches on the MainMenu_Buttons bool field of the same name.
	/// </summary>
	static readonly string[] panelButtons = {
		"personal marfar multiplayer settings about stats leaderboards achievements rate tweet share_fb share_google login_fb like_fb login_google remove_ads moreGames quit freeride_map0 freeride_map1 freeride_map2 freeride_map3",
		"view_scores submit_scores multiplayer_invite multiplayer_showInbox back",
		"about_site about_forum about_fb about_google about_twitter back",
		"settings_metrics_left settings_metrics_right settings_engine settings_transmission_left settings_transmission_right settings_steeringmode_left settings_steeringmode_right back",
		"next_bus prev_bus select_bus purchase_bus purchase_all_busses share_unlock_bus bus_info bus_info_close back",
		"next_map prev_map start weather_day weather_night weather_clear weather_rain weather_snow weather_fog back",
		"newGameAdd closeNewGameAdd" };

	static void MainMenu()
	{
		MainMenu menu = Add<MainMenu>("MainMenu");
		menu.menu_view = Add<Camera>("menu_view").gameObject;
		// The garage camera starts hidden, and with it the VehicleChooser added to it and every
		// child placed under that.
		menu.garage_view = Add<Camera>("garage_view", null, false).gameObject;
		// One panel per line of panelButtons, seven in all; only panel0 starts shown, so buttons
		// elsewhere cannot be tapped until SetPanel shows their panel.
		menu.panels = Enumerable.Range(0, panelButtons.Length).Select(i => Obj("panel" + i, menu, i == 0)).ToArray();
		menu.futureAd = new MainMenu.FutureAd { link_app = "http://play.google.com/store/apps/details?id=com.example.newgame", variabila = "new_game_ad" };

		// Options and the map chooser sit on panels 3 and 5, so neither wakes nor runs Start until
		// its panel is shown.
		Options options = Add<Options>("options", menu.panels[3].transform);
		options.lbl_metrics = Add<UILabel>("lbl_metrics", options);
		MapChooser maps = Add<MapChooser>("map_chooser", menu.panels[5].transform);
		maps.maps = Enumerable.Range(0, 5).Select(i => Obj("map_preview" + i, maps, i == 0)).ToArray();

		VehicleChooser vehicles = menu.garage_view.AddComponent<VehicleChooser>();
		vehicles.mainMenu = menu;
		vehicles.vehicle_price = Add<UILabel>("vehicle_price", vehicles);
		vehicles.vehicle_spawn_pos = Obj("vehicle_spawn_pos", vehicles).transform;
		menu.vehChooser = vehicles;

		for (int p = 0; p < panelButtons.Length; p++)
			foreach (string flag in panelButtons[p].Split(' '))
			{
				MainMenu_Buttons button = Add<MainMenu_Buttons>(flag, menu.panels[p].transform);
				// Every word must name a public field of MainMenu_Buttons; GetField gives null
				// otherwise and the scene build stops at SetValue.
				typeof(MainMenu_Buttons).GetField(flag).SetValue(button, true);
				button.mainMenu = menu;
				button.options = options;
				button.mapChooser = maps;
			}
		Add<PrivacyPolicy>("privacy_policy", menu.panels[0].transform);
		// Looked up through Host.Named because panel 4 is hidden and Find sees shown objects only;
		// this has to follow the loop that makes the buttons.
		vehicles.btn_select = Host.Named("select_bus");
		vehicles.btn_purchase = Host.Named("purchase_bus");
		vehicles.btn_share_unlock = Host.Named("share_unlock_bus");
		vehicles.btn_purchase.SetActive(false);
		vehicles.btn_share_unlock.SetActive(false);
	}

	static readonly string[] hiddenAtStart = { "Panel_Pause", "Panel_Winfail", "Panel_Tutorial", "Panel_crash" };
	/// <summary>
	/// Component fields of these types get no object from this build and are left unset.
	/// </summary>
	static readonly System.Type[] setInAwake = { typeof(Map), typeof(TrainController), typeof(Vagoane), typeof(Transform) };

	/// <summary>Every inspector slot of MainGameplay gets an object named after its field.</summary>
	static void LoadGameplay()
	{
		RenderSettings.fog = true;
		MainGameplay game = Add<MainGameplay>("MainGameplay");
		// DeclaredOnly skips inherited fields; each slot gets an object named after it, e.g. the
		// field Panel_Pause gets a hidden object named Panel_Pause.
		foreach (FieldInfo f in typeof(MainGameplay).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			if (f.FieldType == typeof(GameObject))
				f.SetValue(game, Obj(f.Name, null, !hiddenAtStart.Contains(f.Name)));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !setInAwake.Contains(f.FieldType))
				f.SetValue(game, Obj(f.Name).AddComponent(f.FieldType));
		}
		game.main_camera.gameObject.AddComponent<Camera>();
		// The popup's label is a hidden child, so the first Popup.Go call is what shows it.
		game.popup.label = Add<UILabel>("popup_label", game.popup, false);
		game.cam_slider.value = 1;
		// Both tutorial trees move under Panel_Tutorial, hidden at start, so their pages show only
		// with it; page 0 of each is the one switched on.
		game.people_tutorials.transform.parent = game.Panel_Tutorial.transform;
		game.freight_tutorials.transform.parent = game.Panel_Tutorial.transform;
		game.tutorial_containers = Enumerable.Range(0, 3).Select(i => Obj("tutorial_people_page" + i, game.people_tutorials.transform, i == 0)).ToArray();
		game.tutorial_containers2 = Enumerable.Range(0, 3).Select(i => Obj("tutorial_freight_page" + i, game.freight_tutorials.transform, i == 0)).ToArray();
	}

	static GameObject Locomotive(string name)
	{
		TrainController train = Add<TrainController>(name);
		train.Max_Torque = 100;
		train.Accelerate_Rate = 50;
		train.Brake_Drag = 5;
		train.Idle_Drag = 0.2f;
		train.speed_limit = 60;
		train.gameObject.AddComponent<Rigidbody>();
		train.gameObject.AddComponent<CarCameras>().CameraLookAtPoint = Obj("CameraLookAtPoint", train).transform;
		train.spawn_vagoane = Obj("spawn_vagoane", train).transform;
		// spawn_vagoane sits 14 m behind the locomotive, the same spacing Carriages puts between
		// carriages.
		train.spawn_vagoane.localPosition = new Vector3(0, 0, -14);
		train.stop_cam_pos = Obj("stop_cam_pos", train).transform;
		train.stop_cam_pos.localPosition = new Vector3(8, 3, 0);
		HingeJoint coupling = Add<HingeJoint>("coupling", train);
		train.joint_rear = Add<HingeJoint>("joint_rear", coupling).transform;
		return train.gameObject;
	}

	static GameObject Carriages(string name)
	{
		Vagoane set = Add<Vagoane>(name);
		set.vagoane = Enumerable.Range(0, 3).Select(c => {
			Vagon carriage = Add<Vagon>("vagon" + c, set);
			carriage.gameObject.AddComponent<Rigidbody>();
			// Each carriage is 14 m behind the one before: z is 0, -14 and -28 for c = 0, 1 and 2.
			carriage.transform.localPosition = new Vector3(0, 0, -14 * c);
			carriage.CameraLookAt = Obj("vagon" + c + "_look_at", carriage).transform;
			// Two wheels per carriage, each with a Rigidbody that Wheel.Update drives; Wheel finds
			// its train through FindObjectOfType, the first live TrainController.
			carriage.wheels = Enumerable.Range(0, 2).Select(w => Add<Wheel>("vagon" + c + "_wheel" + w, carriage)).ToArray();
			foreach (Wheel wheel in carriage.wheels) wheel.gameObject.AddComponent<Rigidbody>();
			Add<HingeJoint>("vagon" + c + "_coupling", carriage).gameObject.AddComponent<Break_Joint>();
			return carriage;
		}).ToArray();
		set.fist_vagon = set.vagoane[0].gameObject;
		return set.gameObject;
	}

	/// <summary>A road of six waypoints, 110 to 230 m from the spawn point.</summary>
	static DrawWaypoints Road(string name, Map map, float z, bool closed)
	{
		// AI_Traffic reads a road's children in order as waypoints, so the six here lie at x 110,
		// 134, 158, 182, 206 and 230.
		DrawWaypoints road = Add<DrawWaypoints>(name, map);
		road.closed = closed;
		road.max_cars = 2;
		for (int i = 0; i < 6; i++)
			Obj(name + "_wp" + i, road).transform.localPosition = new Vector3(110 + 24 * i, 0, z);
		return road;
	}

	static GameObject Map(string name)
	{
		Map map = Add<Map>(name);
		map.stations_time = new[] { 90, 120, 150 };
		Obj("SpawnPoint", map);

		// The crossing road is open, so its cars are removed after the last waypoint; the
		// semaphore street is closed and its cars loop.
		DrawWaypoints road = Road("road_crossing", map, 20, false);
		CaleFerata crossing = Add<CaleFerata>("cale_ferata", map);
		crossing.bariera0 = Obj("bariera0", crossing).transform;
		crossing.bariera1 = Obj("bariera1", crossing).transform;
		crossing.bariera0.localEulerAngles = crossing.bariera1.localEulerAngles = new Vector3(0, 0, 85);
		crossing.halo_red0 = Obj("halo_red0", crossing);
		crossing.halo_red1 = Obj("halo_red1", crossing);
		// Colliders on waypoints 2 and 3 (x 158 and 182): a waypoint's tag is its object's tag,
		// which AI_Traffic reads to stop cars.
		crossing.dont_cross0 = road.transform.GetChild(2).gameObject.AddComponent<Collider>();
		crossing.dont_cross1 = road.transform.GetChild(3).gameObject.AddComponent<Collider>();

		DrawWaypoints street = Road("road_semafor", map, -20, true);
		// The traffic light lives on the street's waypoint 2 (x 158), with one light of each
		// colour as its children.
		GameObject stop = street.transform.GetChild(2).gameObject;
		stop.AddComponent<Collider>();
		SemaforPart semafor = stop.AddComponent<SemaforPart>();
		semafor.greens = new[] { Add<VehicleLight>("semafor_green", semafor) };
		semafor.yellows = new[] { Add<VehicleLight>("semafor_yellow", semafor) };
		semafor.reds = new[] { Add<VehicleLight>("semafor_red", semafor) };

		map.waypoints = new[] { road, street };
		return map.gameObject;
	}

	static GameObject TrafficCar()
	{
		// The headlights start hidden; AI_Traffic finds them with includeInactive and TurnLight
		// switches them for the run.
		GameObject car = new GameObject("traffic_car");
		Add<VehicleLight>("headlight_left", car.transform, false);
		Add<VehicleLight>("headlight_right", car.transform, false);
		return car;
	}
}
