/*
 * Runs one train level: Awake loads the map, locomotive and carriage set from resources and
 * couples them with a hinge joint. It copies drive settings to every carriage wheel, applies
 * weather and device-range render settings, and adds one traffic component per map waypoint.
 * OnEnable sets the timer, tutorial panels, camera target and neutral power, then raises the go
 * flag that LateUpdate waits for. Each LateUpdate turns the power slider into train power, checks
 * for an overspeed crash, picks the camera target, awards XP, counts down the station timer and
 * fades the start overlay. Other methods handle station, tunnel, tutorial, pause and win/fail
 * events, sharing xp_points, the static paused flag and Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class MainGameplay : MonoBehaviour
{
    /// <summary>
    /// Coroutine that raises the widget's alpha from 0 to 1 over the given seconds, one step per
    /// frame. It uses scaled Time.deltaTime, so the fade stalls while Time.timeScale is 0. With a
    /// duration of 0 or less the loop is skipped and alpha jumps straight to 1.
    /// </summary>
    IEnumerator FadeIn(UIWidget w, float durationInSeconds) {
       
         float currentTime = 0f;       
     
       // Loop over the duration
       while (currentTime < durationInSeconds) {
            w.alpha = Mathf.Lerp(0f, 1f, currentTime / durationInSeconds);
            currentTime += Time.deltaTime;
            yield return null;
       }
       
       // The loop exits while currentTime / duration is still below 1, so the last frame can leave
       // alpha just under 1; this sets it exactly.
       w.alpha = 1f;
    }
    
    /// <summary>
    /// Coroutine that lowers alpha to 0 over the given seconds, starting from whatever alpha the
    /// widget has now rather than from 1. If it starts at 0.6 with a 2.5 s duration, alpha is about
    /// 0.3 after 1.25 s.
    /// </summary>
    IEnumerator FadeOut(UIWidget w, float durationInSeconds) {
         
       float startA = w.alpha;
       float currentTime = 0f;       
     
       // Loop over the duration
       while (currentTime < durationInSeconds) {
            w.alpha = Mathf.Lerp(startA, 0f, currentTime / durationInSeconds);

            currentTime += Time.deltaTime;

            yield return null;
       }
        
       // Forces the end value, since the last loop step lands just short of 0; LateUpdate's
       // overlay check (alpha <= 0.1) is met once this runs.
       w.alpha = 0f;
    }

    /// <summary>
    /// Flips train.direction between 1 and -1 and turns the direction sprite 180 degrees to match.
    /// Any value other than exactly 1, such as 0, falls to the else branch and becomes 1.
    /// </summary>
    public void ChangeDirection()
    {
        if (train.direction == 1f){
            train.direction = -1f;
            dir_changer.transform.localEulerAngles = new Vector3(0,0,180);
        }
        else{
            train.direction = 1f;
            dir_changer.transform.localEulerAngles = new Vector3(0,0,0);
        }
 
    }

    public CameraControl main_camera;
    public Light sun_light;

    /// <summary>
    /// go stays false until OnEnable finishes setup; LateUpdate does nothing before then.
    /// </summary>
    bool go = false;
    /// <summary>
    /// Set once the 1.5 s start delay has passed and audio has been unmuted, so the unmute runs
    /// only once.
    /// </summary>
    bool doneOnce = false;
    /// <summary>
    /// Time.time when OnEnable ran; LateUpdate measures the 1.5 s unmute delay from it.
    /// </summary>
    float initial_last_update = 0f;

    public int xp_points = 0;

    public Popup popup;
	[HideInInspector]public int current_station = 0;

    /// <summary>
    /// Set by DeviceRange for the lowest range; SetWeather reads it last and turns fog off after
    /// the weather case has set fog values.
    /// </summary>
    bool disable_fog = false;

    public Transform fx_weather;

    /// <summary>
    /// Time.time of the last station-timer tick; the timer counts down one second each time at
    /// least 1 s has passed since then.
    /// </summary>
    float late_update_station = 0f;

    /// <summary>
    /// Becomes true after PowerSlider has applied the rigidbody constraints once, so later slider
    /// moves skip that work.
    /// </summary>
    bool freeze_height = false;
    public GameObject Panel_Dashboard;
    public GameObject Panel_Left;
    public GameObject Panel_Right;
    public GameObject Panel_Pause;
    public GameObject Panel_Winfail;
    public GameObject Panel_Doors;
    public GameObject Panel_Tutorial;
    public GameObject Panel_crash;
    public GameObject panel_cinematic_up;
    public GameObject panel_cinematic_down;
    /// <summary>
    /// Index into tutorial_containers or tutorial_containers2, advanced by ContinueTutorial and
    /// used by OpenTutorial; it must stay inside the array in use.
    /// </summary>
    int current_tut_page = 0;
    public GameObject[] tutorial_containers;
    public GameObject[] tutorial_containers2;
    public GameObject people_tutorials;
    public GameObject freight_tutorials;
    bool is_tutorial_open = false;

    /// <summary>
    /// Time.time of the last XP check; starts at 0, so the first check happens on the first
    /// LateUpdate.
    /// </summary>
    float last_update_xp;

    public UISlider power_slider;
    /// <summary>
    /// Set by PowerSlider when the slider drops below 0.17; LateUpdate then snaps the slider back
    /// to the neutral 0.15.
    /// </summary>
    bool get_to_init_slider = false;
    public UILabel val_xp;
    public UILabel val_speed;
    public UILabel txt_speed;    
    public UILabel val_limit;
    public UISprite dir_changer;
    public GameObject sprite_doors_open;
    public GameObject sprite_doors_close;

    public UISlider cam_slider;
    public UILabel val_timer;
    /// <summary>
    /// Timer label colour captured in OnEnable, restored whenever the countdown is not negative.
    /// </summary>
    Color init_timer_color;

    public UISprite lights_sprite;

    public GameObject btn_camera;

    //
    //SCHMECKERII
    //
    bool lightsOn = false;
    /// <summary>
    /// m_currCamera value saved on entering a tunnel so Tunnel(false) can return to the exterior
    /// camera when it was 0.
    /// </summary>
    int last_cam_tunnel = 0;
    int last_targetIndex = 0;

    public bool trainCrash = false;

    /// <summary>
    /// Seconds left to the next stop; it goes negative when the train is late, which turns the
    /// timer red, stops XP for speed and lowers the station bonus.
    /// </summary>
    [HideInInspector]public int sec_to_next_stop = 60;

    GameObject tempMap;
    public Map map;
    
    GameObject tempTrain;
    public TrainController train;
    
    GameObject tempVagoane;
    public Vagoane vagoane;
    
    Transform spawnPos;

    /// <summary>
    /// Set by WinFail; once true, Escape no longer opens the pause menu.
    /// </summary>
    public bool win_or_fail = false;

    public UILabel wf_title;
    public UILabel wf_xp;

    public UIWidget transition;

    /// <summary>
    /// One-shot flag from OnEnable; LateUpdate starts the overlay FadeOut and clears it so the
    /// coroutine starts only once.
    /// </summary>
    bool fade_to_transparent = false;

    public AudioSource sound_level_complete;
    public AudioSource sound_popup_green;
    public AudioSource sound_popup_red;

    public AudioSource sound_loop_highspeed;

    void Awake()
    {
		// paused is static, so it keeps its value from a previous scene unless reset here.
		paused = false;
		// Audio stays muted during the start overlay; LateUpdate restores volume 1.5 s after
		// OnEnable.
		AudioListener.volume = 0f;

        // Runs before the map and weather setup because it sets disable_fog, which SetWeather
        // reads at its end.
        DeviceRange();

        //
        //LOAD MAP
        //
        tempMap = (GameObject)Instantiate(Resources.Load("Maps/"+GetMapName()), Vector3.zero, Quaternion.identity);
        // The prefab path is "Maps/" plus GetMapName(), e.g. "Maps/map3" when Level.map is 3.
        map = tempMap.GetComponent<Map>();

        //
        //LOAD TRAIN + VAGONS
        //
        spawnPos = GameObject.Find("SpawnPoint").transform;

        // Map 10 is the free-ride map; free ride stops the station timer and the XP for speed in
        // LateUpdate.
        if (Level.map == 10)
            Level.SetFreeRide(1);
        else
            Level.SetFreeRide(0);

        tempTrain = (GameObject)Instantiate(Resources.Load("Vehicles/locomotiva"+Level.GetVehicle()), spawnPos.position, spawnPos.rotation);
        train = tempTrain.GetComponent<TrainController>();
        // Gives the train a reference back to this script.
        train.main = this;

        // The carriage prefab name comes from GetCarriageType and spawns at the locomotive's
        // spawn_vagoane point.
        tempVagoane = (GameObject)Instantiate(Resources.Load("Vehicles/"+GetCarriageType()), train.spawn_vagoane.position, train.spawn_vagoane.rotation);
        vagoane = tempVagoane.GetComponent<Vagoane>();

        // Collects the HingeJoints found from joint_rear up through its parents; index 1 is the
        // one coupled to the first carriage, so at least two must be found. The overspeed crash
        // later destroys this same joint to uncouple the train.
        joints = train.joint_rear.GetComponentsInParent<HingeJoint>();
        joints[1].connectedBody = vagoane.fist_vagon.rigidbody;

        // Copies the locomotive's torque, acceleration and drag values to every carriage wheel, so
        // carriages roll with the same settings.
        for (int i = 0; i < vagoane.vagoane.Length; i++)
        {
            for (int j = 0; j < vagoane.vagoane[i].wheels.Length; j++)
            {
                vagoane.vagoane[i].wheels[j].Max_Torque = train.Max_Torque;
                vagoane.vagoane[i].wheels[j].Accelerate_Rate = train.Accelerate_Rate;
                vagoane.vagoane[i].wheels[j].Brake_Drag = train.Brake_Drag;
                vagoane.vagoane[i].wheels[j].Idle_Drag = train.Idle_Drag;
                
                
            }
        }

        train.doors = vagoane.doors;
        train.passenger_steps = vagoane.passenger_steps;

        // Runs after the train exists, because the rain and snow cases spawn their effect at the
        // train's position. It also sets lightsOn, which the traffic loop below passes on.
        SetWeather(Level.weather);

        //
        //INIT W NPC
        //
        for (int i=0; i <map.waypoints.Length;i++)
        {
            // Adds one AI_Traffic component to this object per map waypoint, passing that
            // waypoint's spawn distances, closed and highway flags, car count and the night lights
            // flag.
            gameObject.AddComponent<AI_Traffic>().Go(map.waypoints[i].gameObject, train.gameObject,
                                                          map.min_traffic_spawn_dist, map.max_traffic_spawn_dist,
                                                          map.waypoints[i].closed, map.waypoints[i].Highway, map.waypoints[i].max_cars, false, lightsOn);
        }

        // The transition overlay starts visible to cover loading; LateUpdate fades it out and
        // hides it.
        transition.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // In Unity, OnEnable runs after Awake and before Start, so map, train and carriages
        // already exist here.
        InputController.RestartPressed();
        
        // Passenger levels count down to the first station's time; freight levels use one freight
        // time for the whole route.
        if (Level.freight == 0)
            sec_to_next_stop = map.stations_time[0];
        else
            sec_to_next_stop = map.freight_time;
            
       
        Panel_Doors.SetActive(false);

        if (Level.GetSpeed() == 0)
            txt_speed.text = "KMH";
        else
            txt_speed.text = "MPH";

        init_timer_color = val_timer.color;

        
        // Map 0 is the tutorial: dashboard and side panels are hidden, the tutorial panel opens,
        // and a people or freight tutorial prefab is spawned to match the cargo type.
        if (Level.map == 0)
        {
            Panel_Dashboard.SetActive(false);
            Panel_Left.SetActive(false);
            Panel_Right.SetActive(false);
            Panel_Tutorial.SetActive(true);            

            if (Level.freight == 0)
            {
                Instantiate(Resources.Load("tutorial_people"), Vector3.zero, Quaternion.identity);
                people_tutorials.SetActive(true);
                freight_tutorials.SetActive(false);
            }
            else
            {
                Instantiate(Resources.Load("tutorial_freight"), Vector3.zero, Quaternion.identity);                
                people_tutorials.SetActive(false);
                freight_tutorials.SetActive(true);
            }
            // While this is true, Escape advances the tutorial instead of pausing.
            is_tutorial_open = true;
        }

        // One step per carriage plus two, so GetIndexFromSlider can give the locomotive and each
        // carriage a distinct position.
        cam_slider.numberOfSteps = vagoane.vagoane.Length + 2;

        //
        //SET CAMERA
        //
        power_slider.value = 0.15f;
        main_camera.m_targetCams = train.GetComponent<CarCameras>();
        main_camera.Target = main_camera.m_targetCams.CameraLookAtPoint;

        main_camera.m_camInt.vehicle = train.gameObject;

        // Starts the 1.5 s unmute delay and queues the overlay fade; go lets LateUpdate begin its
        // work.
        initial_last_update = Time.time;
        fade_to_transparent = true;
        go = true;
    }

    void Start()
    {
        // The banner ad loads only while remove-ads is 0.
        if (Level.GetRemoveAds() == 0) {
            AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Top_Centered);
        }

    }

    /// <summary>
    /// Any value below 0.17 flags a snap back to neutral, so 0.16 or 0.05 become 0.15 on the next
    /// LateUpdate and power ends at 0. The first call also locks vertical position and X/Y rotation
    /// on the locomotive, the optional vagon_carbuni and every carriage, and freeze_height keeps
    /// that from repeating.
    /// </summary>
    public void PowerSlider()
    {
        if (power_slider.value < 0.17f)
            get_to_init_slider = true;

        if (!freeze_height)
        {
            train.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

            if (train.vagon_carbuni != null){
                train.vagon_carbuni.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
            }

            for (int i = 0; i < vagoane.vagoane.Length; i++){
                vagoane.vagoane[i].rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
            }
            
            freeze_height = true;
        }
    }

    HingeJoint[] joints;

    /// <summary>
    /// Runs only after OnEnable has set go and while the train still exists; all per-frame
    /// gameplay, UI and sound updates happen here.
    /// </summary>
    void LateUpdate()
    {
        if (go && train != null)
        {

            //
            //TEST TRAIN CRASH
            //
            if(trainCrash){
                train.power = -1;
            }

            // Overspeed crash check. It applies only on limits of 50 or more and triggers above
            // limit+25, so with a limit of 60 a speed of 86 qualifies. It also needs the
            // locomotive and the second carriage to differ in rotation y by more than 0.02
            // (quaternion components, not degrees). This needs at least two carriages. A train
            // crashes once.
            if (!trainCrash && train.speed_limit >= 50 && train.speed > (train.speed_limit + 25))
            {
                // The crash turns the locomotive 20 degrees, uncouples it by destroying hinge
                // joint 1, turns every carriage 30 degrees, and frees the locomotive's rigidbody
                // constraints so physics can throw it.
                if(Mathf.Abs(Mathf.Abs(tempTrain.transform.rotation.y) - Mathf.Abs(vagoane.vagoane[1].rigidbody.transform.rotation.y)) > 0.02f){
                    tempTrain.transform.Rotate(0,20,0);
                    Destroy(joints[1]);
                    for (int i = 0; i < vagoane.vagoane.Length; i++){
                        vagoane.vagoane[i].rigidbody.transform.Rotate(0,30,0);
                    }
                    trainCrash = true;
                    train.rigidbody.constraints = RigidbodyConstraints.None;
                    Panel_crash.SetActive(true);
                }
            }
            //
            //SET TRAIN POWER
            //
            if (get_to_init_slider)
            {
                power_slider.value = 0.15f;
                get_to_init_slider = false;
            }

            // Forward power scales with the slider: a value of 0.6 with Max_Torque 100 gives power
            // 60.
            if (power_slider.value > 0.15f)
                train.power = power_slider.value * train.Max_Torque;
            else if (power_slider.value < 0.15f)
                train.power = -1f;
            else if (power_slider.value == 0.15f)
                train.power = 0f;

			//
			//CHECK CAM TARGET
			//
            if (main_camera.GetCurrentCam() == 0)
            {
                // With three carriages numberOfSteps is 5 and the index runs from 1 to 4: 4
                // targets the locomotive's look-at point, and 1, 2, 3 target carriages 2, 1, 0, so
                // the low end of the slider shows the last carriage.
                int targetIndex = GetIndexFromSlider();
                
                if(targetIndex == (cam_slider.numberOfSteps - 1)){
                    main_camera.UpdateTarget(main_camera.m_targetCams.CameraLookAtPoint);
                }
                else
                    main_camera.UpdateTarget(vagoane.vagoane[((cam_slider.numberOfSteps - 2) - targetIndex)].CameraLookAt);
            }

            //
            //XP
            //
            if (Time.time - last_update_xp > 1f)
            {
                // Every second the train earns 5 XP while it is above 5 and under the limit, not
                // late, and not in free ride.
                if (train.speed > 5 && train.speed < train.speed_limit && sec_to_next_stop >= 0 && Level.GetFreeRide() == 0){
                    xp_points += 5;
                }
                    
                last_update_xp = Time.time;
            }
            //
            //UI
            //
            val_speed.text = ((int)train.speed).ToString();
            if (train.speed > train.speed_limit)
                val_speed.color = popup.red;
            else
                val_speed.color = Color.white;

            val_limit.text = ((int)train.speed_limit).ToString();
                        
            val_xp.text = xp_points.ToString();
            // Negative XP shows red and positive white; exactly 0 keeps the previous colour.
            if (xp_points < 0 && val_xp.color != popup.red)
                val_xp.color = popup.red;
            else if (xp_points > 0 && val_xp.color != Color.white)
                val_xp.color = Color.white;

            if (Time.time - late_update_station >= 1f && Level.GetFreeRide() == 0)
            {
                // Ticks once per second outside free ride and keeps counting below zero. At -75
                // the absolute value gives 1 min 15 s and the label reads "-01:15" in red.
                sec_to_next_stop--;

                int seconds = Mathf.Abs(sec_to_next_stop) % 60;
                int mins = Mathf.Abs(sec_to_next_stop) / 60;
                string plus_minus = string.Empty;

                if (sec_to_next_stop < 0){
                    plus_minus = "-";
                    if (val_timer.color != popup.red)
                        val_timer.color = popup.red;
                }
                else if (sec_to_next_stop >= 0){
                    plus_minus = string.Empty;
                    if (val_timer.color != init_timer_color)
                        val_timer.color = init_timer_color;
                }

               val_timer.text = plus_minus+mins.ToString("00") + ":" + seconds.ToString("00");
               late_update_station = Time.time;
            }

            // The high-speed loop plays only above 30, and its volume rises in steps at 40, 50, 60
            // and 80, from 0.05 up to 0.25.
            if (train.speed > 30 && !sound_loop_highspeed.isPlaying)
            {
                sound_loop_highspeed.Play();
            }
            else if (train.speed <= 30 && sound_loop_highspeed.isPlaying)
            {
                sound_loop_highspeed.Stop();
            }

            if (train.speed > 80)
                sound_loop_highspeed.volume = 0.25f;
            else if (train.speed > 60)
                sound_loop_highspeed.volume = 0.2f;
            else if (train.speed > 50)
                sound_loop_highspeed.volume = 0.15f;
            else if (train.speed > 40)
                sound_loop_highspeed.volume = 0.1f;
            else if (train.speed > 30)
                sound_loop_highspeed.volume = 0.05f;

            //
            //TRANSITION
            //
            if (fade_to_transparent)
            {
                StartCoroutine(FadeOut(transition, 2.5f));
                fade_to_transparent = false;
            }

            // The overlay is disabled once its alpha is down to 0.1 or below, before the fade
            // reaches exactly 0.
            if (transition.gameObject.activeSelf)
            {
                if (transition.color.a <= 0.1f)
                {
                    transition.gameObject.SetActive(false);
                }
            }

            //
            //ENVIRONMENT
            //
            if (Time.time - initial_last_update > 1.5f && !doneOnce){//hide inceput joc
                doneOnce = true;

                //unmute
                AudioListener.volume = 1f;
            }

            // Keeps the rain or snow effect centred on the train; fx_weather stays null for
            // weather without one.
            if(train != null && fx_weather != null){
            	fx_weather.position = train.transform.position;
            }
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance and survives scene reloads; Awake resets it.
    /// </summary>
    public static bool paused = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!win_or_fail){
			    if(!is_tutorial_open){
			        // Flips paused and passes the new value to Pause, which sets it again. Escape
			        // is ignored after a win or fail, and while a tutorial page is open it
			        // advances the tutorial instead.
			        if (paused = !paused)
					    Pause(true);
			        else 
					    Pause(false);
                }
                else{
                    ContinueTutorial();
                }
            }                
        }
    }

    //
    //STATION
    //
    public void Station(bool on)
    {
		if (on)
		{
            HideMainPanels(false);
            main_camera.BusStopCam(true, train.stop_cam_pos);
            // -1 is the same braking value the power slider gives below neutral.
            train.power = -1f;

            Panel_Doors.SetActive(false);
            sprite_doors_open.SetActive(true);
            sprite_doors_close.SetActive(false);
		}
		else
		{
            panel_cinematic_down.SetActive(false);
            panel_cinematic_up.SetActive(false);
			HideMainPanels(true);

            Panel_Doors.SetActive(false);
            main_camera.BusStopCam(false, train.stop_cam_pos);
            train.power = 0f;

            if (sec_to_next_stop >= 0)
            {
                popup.Go("Station\n250 XP", 1);
                sound_popup_green.Play();
                xp_points += 250;
            }
            else
            {
                popup.Go("Station\n100 XP", 1);
                sound_popup_green.Play();
                xp_points += 100;
            }
		}
    }

    public void HideMainPanels(bool on)
    {
        Panel_Dashboard.SetActive(on);
        Panel_Left.SetActive(on);
        Panel_Right.SetActive(on);
    }

    //
    //PAUSE|WIN|FAIL
    //
    public void Pause(bool on)
    {
		paused = on;
        if (on)
        {
            Time.timeScale = 0f;
            AudioListener.volume = 0f;

            HideMainPanels(false);

            Panel_Pause.SetActive(true);
        }
        else
        {
            Panel_Pause.SetActive(false);
            Time.timeScale = 1f;
            AudioListener.volume = 1f;

            HideMainPanels(true);
        }
    }

    /// <summary>
    /// Ends the level: power goes to -1, driving and cinematic panels close, and an interstitial is
    /// shown. On a win 1000 XP is added and the level total is added to the saved total; a fail
    /// saves no XP and turns the title red. An empty msg gives the default title.
    /// </summary>
    public void WinFail(bool win,string msg)
    {
		train.power = -1f;
        win_or_fail = true;

        HideMainPanels(false);

        panel_cinematic_up.SetActive(false);        
        panel_cinematic_down.SetActive(false);

        Panel_Winfail.SetActive(true);

        HZInterstitialAd.show("default");

        if (win)
        {
            sound_level_complete.Play();
            xp_points += 1000;
            wf_xp.text = xp_points.ToString();
            
            Level.SetTotalXP(Level.GetTotalXP() + xp_points);

            if (msg == string.Empty)
                wf_title.text = "ROUTE COMPLETE!";
            else 
                wf_title.text = msg;
        }
        else
        {
            wf_title.color = Color.red;
            if (msg == string.Empty)
                wf_title.text = "ROUTE FAIL!";
            else 
                wf_title.text = msg;
        }
    }

    /// <summary>
    /// The sign of xps picks the popup text and sound. 30 shows "msg\n+30 XP" and adds 30; -50
    /// shows "msg\n-50 XP" because the minus comes from ToString, and subtracts 50. 0 shows msg
    /// alone and leaves XP unchanged.
    /// </summary>
    public void PopupXP(string msg, int col, int xps)
    {
        if (xps > 0){
            popup.Go(msg+"\n+"+xps.ToString()+" XP", col);
            sound_popup_green.Play();
            xp_points += xps;
        }
        else if (xps == 0){
            popup.Go(msg, col);
        }
        else{
            popup.Go(msg+"\n"+xps.ToString()+" XP", col);
            sound_popup_red.Play();
            xp_points += xps;
        }

    }

    //
    //TUNNEL
    //

	public void Tunnel(bool on)
    {
		// Entering a tunnel saves the current camera, forces the interior view and hides the
		// camera button, and hides rain or snow effects. Leaving restores the exterior view only
		// when the saved camera was 0.
		if(on){
            btn_camera.SetActive(false);

            last_cam_tunnel = main_camera.m_currCamera;
            main_camera.InteriorCamera();

            if(Level.weather == Map.Weather.day_rainy || Level.weather == Map.Weather.night_snow || Level.weather == Map.Weather.night_rainy || Level.weather == Map.Weather.day_snow){
            	fx_weather.gameObject.SetActive(false);
            }
                
        }
        else{
            btn_camera.SetActive(true);
            if (last_cam_tunnel == 0)
                main_camera.ExteriorCamera();
            else
                main_camera.InteriorCamera();

            if (Level.weather == Map.Weather.day_rainy || Level.weather == Map.Weather.night_snow || Level.weather == Map.Weather.night_rainy || Level.weather == Map.Weather.day_snow){
            	fx_weather.gameObject.SetActive(true);
            }
                
        }
	}

    //
    //TUTORIALS
    //
    public void ContinueTutorial()
    {
        if (Level.freight == 0)
            tutorial_containers[current_tut_page].SetActive(false);
        else
            tutorial_containers2[current_tut_page].SetActive(false);

        current_tut_page++;
        Panel_Dashboard.SetActive(true);
        Panel_Left.SetActive(true);
        Panel_Right.SetActive(true);
        Panel_Tutorial.SetActive(false);
        
        Time.timeScale = 1;
        AudioListener.volume = 1f;
        is_tutorial_open = false;
    }

    /// <summary>
    /// Shows the page at current_tut_page and freezes time and audio until ContinueTutorial runs;
    /// calling it after the last page has been passed indexes past the array.
    /// </summary>
    public void OpenTutorial()
    {
        Panel_Dashboard.SetActive(false);
        Panel_Left.SetActive(false);
        Panel_Right.SetActive(false);
        Panel_Tutorial.SetActive(true);
        
        if (Level.freight == 0)
            tutorial_containers[current_tut_page].SetActive(true);
        else
            tutorial_containers2[current_tut_page].SetActive(true);

        Time.timeScale = 0;
        AudioListener.volume = 0f;
        is_tutorial_open = true;
    }

    //
    //SCHMECKER UTILS
    //
    
    int GetIndexFromSlider()
    {
        // The int cast rounds down, so only a slider value of exactly 1 reaches numberOfSteps.
        // Index 1 is raised to 2 and 1 is subtracted, giving a range from 1 to numberOfSteps - 1.
        int targetIndex = (int)Mathf.Lerp(1f, cam_slider.numberOfSteps, cam_slider.value);

        if (targetIndex == 1)
            targetIndex = 2;

        return targetIndex - 1;
    }

    string GetMapName()
    {
        string _retMap = string.Empty;

        // Both branches give "map" followed by Level.map.
        if (Level.map == 0 && Level.route == 0)
            _retMap = "map" + Level.map.ToString();
        else
            _retMap = "map" + Level.map.ToString();

        return _retMap;
    }

    /// <summary>
    /// Passenger levels pick carriage set 0, 1 or 2 from the vehicle number, e.g. vehicle 8 gives
    /// "vagoane2". A vehicle in none of the lists gives "vagoane" with no suffix. Freight levels
    /// pick a random set from "vagoane3" to "vagoane7", since the int Random.Range excludes its
    /// upper bound.
    /// </summary>
    string GetCarriageType()
    {
        string _retVeh = "vagoane";

        int vehicle = Level.GetVehicle();

        if (Level.freight == 0)
        {
            if (vehicle == 0 || vehicle == 1 || vehicle == 3 || vehicle == 5 || vehicle == 11)
                _retVeh += "0";

            if (vehicle == 2 || vehicle == 4 || vehicle == 6 || vehicle == 7 || vehicle == 9 || vehicle == 10 || vehicle == 12 || vehicle ==13)
                _retVeh += "1";

            if (vehicle == 8)
                _retVeh += "2";

        }
        else
        {
            _retVeh += Random.Range(3, 8);
        }
        return _retVeh;
    }

    /// <summary>
    /// Each weather case sets ambient light, fog colour and density, sun intensity and usually a
    /// skybox. Rain and snow cases spawn an effect at the train and store it in fx_weather for
    /// LateUpdate and Tunnel, and night cases set lightsOn for the traffic setup in Awake. A value
    /// matching no case leaves the render settings unchanged.
    /// </summary>
    void SetWeather(Map.Weather w)
    {
        switch (w)
        {
            case Map.Weather.day_sunny:
                RenderSettings.ambientLight = new Color(0.302f, 0.169f, 0.082f);
                RenderSettings.fogColor = new Color(0.8f, 0.753f, 0.702f);
                RenderSettings.fogDensity = 0.002f;
                sun_light.intensity = 0.5f;
                break;

            case Map.Weather.day_rainy:

                RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f);
                RenderSettings.fogColor = new Color(.32f, 0.32f, 0.32f);
                RenderSettings.fogDensity = 0.008f;
                sun_light.intensity = 0.3f;

                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_fog/sky_fog");

                GameObject rainObj = (GameObject)Instantiate(Resources.Load("FX_Rain"), train.transform.position, train.transform.rotation);
                fx_weather = rainObj.transform;
                break;

            case Map.Weather.day_snow:

                RenderSettings.ambientLight = new Color(.294f,.4f, .565f);
                RenderSettings.fogColor = new Color(.349f,.482f, .584f);
                RenderSettings.fogDensity = 0.015f;
                sun_light.intensity = 0.3f;

                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_fog/sky_fog");

                GameObject snowObj = (GameObject)Instantiate(Resources.Load("FX_Snow"), train.transform.position, train.transform.rotation);
                fx_weather = snowObj.transform;
                break;

            case Map.Weather.day_foggy:

                RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
                RenderSettings.fogColor = new Color(.5f, .5f, .5f);
                RenderSettings.fogDensity = 0.015f;

                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_fog/sky_fog");

                sun_light.intensity = 0.35f;
                break;

            case Map.Weather.nigh_starry:

                RenderSettings.ambientLight = new Color(0.3f, 0.3f, 0.363f);
                RenderSettings.fogColor = new Color( 0.05f, 0.05f, 0.05f);
                RenderSettings.fogDensity = 0.008f;
                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_night/sky_night");
                
                sun_light.intensity = 0.13f;
                lightsOn = true;
                break;

            case Map.Weather.night_rainy:

                RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.463f);
                RenderSettings.fogColor = new Color( 0.1f, 0.1f, 0.1f);
                RenderSettings.fogDensity = 0.009f;

                sun_light.intensity = 0.1f;
                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_night/sky_night");

                GameObject rainObj1 = (GameObject)Instantiate(Resources.Load("FX_Rain"), train.transform.position, train.transform.rotation);
                fx_weather = rainObj1.transform;
                lightsOn = true;
                break;

            case Map.Weather.night_snow:

                RenderSettings.ambientLight = new Color(.294f,.4f, .565f);
                RenderSettings.fogColor = new Color(.349f,.482f, .584f);
                RenderSettings.fogDensity = 0.015f;

                sun_light.intensity = 0.1f;
                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_night/sky_night");

                GameObject snowObj1 = (GameObject)Instantiate(Resources.Load("FX_Snow"), train.transform.position, train.transform.rotation);
                fx_weather = snowObj1.transform;
                lightsOn = true;
                break;

            case Map.Weather.night_fog:
                RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.463f);
                RenderSettings.fogColor = new Color( 0.1f, 0.1f, 0.1f);
                RenderSettings.fogDensity = 0.017f;
                RenderSettings.skybox = (Material)Resources.Load("Skyboxes/sky_night/sky_night");
                
                sun_light.intensity = 0.05f;
                lightsOn = true;
                break;
        }
        // Runs after the switch so the low device range turns fog off whatever the weather set.
        if (disable_fog){
        	RenderSettings.fog = false;
        }
    }

    //
    //OPTIMIZATIONS
    //

    void CameraCullDistances(float normal, float t, float s, float g)
    {
        main_camera.camera.farClipPlane = normal;

        // In Unity a layer cull distance of 0 means that layer uses farClipPlane; only layers 13
        // and 16 (t) and 15 (s) are culled sooner.
        float[] distances = new float[32];
        distances[16] = t;
        distances[13] = t;
        distances[15] = s;

        main_camera.camera.layerCullDistances = distances;
    }

    /// <summary>
    /// Range 0 gives far plane 600 with fog off, 1 gives 800 and 2 gives 1000. Any other value
    /// leaves the camera as it is and disable_fog false.
    /// </summary>
    void DeviceRange()
    {
        if (Level.GetDeviceRange() == 0)
        {
            CameraCullDistances(600f, 220f, 100f, 80f);
            disable_fog = true;
        }
        else if (Level.GetDeviceRange() == 1)
        {
            CameraCullDistances(800f,250f,120f, 80f);
            disable_fog = false;
        }
        else if (Level.GetDeviceRange() == 2)
        {
            CameraCullDistances(1000f, 300f, 150f, 80f);
            disable_fog = false;
        }
    }
}
