/*
 * Drives a level crossing. Initiate starts a one-time closing, after which LateUpdate lowers both
 * barriers and blinks the red halos while traffic_go is false. An opening pass later restores the
 * go tags. Other code reads the state from the colliders' tags and traffic_go.
 */
using UnityEngine;

public class CaleFerata : MonoBehaviour {

public Collider dont_cross0;
public Collider dont_cross1;
public Transform bariera0;
public Transform bariera1;

public bool already_done;
bool close_barriers;
bool open_barriers;

float last_update_halos;

public GameObject halo_red0;
public GameObject halo_red1;

public bool traffic_go = true;

// Use this for initialization
	void Start () {
		halo_red0.SetActive(false);
		halo_red1.SetActive(false);
	}
	
	public void Initiate()
	{
		// already_done makes this one-shot, so later calls do nothing.
		if(!already_done)
		{
			already_done = true;
			close_barriers = true;
			dont_cross0.tag = "caleferata_stop";
			dont_cross1.tag = "caleferata_stop";
			traffic_go = false;
		}
	}
	
	void LateUpdate () {
	
	if(!MainGameplay.paused)
	{
		if(close_barriers)
		{
			// Lerp with t = deltaTime covers a fraction of the remaining angle each frame (z 90 at
			// dt 0.02 becomes 88.2), so closing slows and stops below 5.
			bariera0.localEulerAngles = new Vector3(bariera0.localEulerAngles.x, bariera0.localEulerAngles.y, Mathf.Lerp(bariera0.localEulerAngles.z, 0, Time.deltaTime));
			bariera1.localEulerAngles = new Vector3(bariera1.localEulerAngles.x, bariera1.localEulerAngles.y, Mathf.Lerp(bariera1.localEulerAngles.z, 0, Time.deltaTime));
			if(bariera1.localEulerAngles.z <= 5)
			{
				close_barriers = false;
			}
		}
		
		if(open_barriers)
		{
			bariera0.localEulerAngles = new Vector3(bariera0.localEulerAngles.x, bariera0.localEulerAngles.y, bariera0.localEulerAngles.z+2);
			bariera1.localEulerAngles = new Vector3(bariera1.localEulerAngles.x, bariera1.localEulerAngles.y, bariera1.localEulerAngles.z+2);
			if(bariera1.localEulerAngles.z >= 85)
			{
				open_barriers = false;
				dont_cross0.tag = "caleferata_go";
				dont_cross1.tag = "caleferata_go";
				traffic_go = true;
				halo_red0.SetActive(false);
				halo_red1.SetActive(false);
			}
		}
		
		if(!traffic_go)
		{
			// The halos blink on a 1.5 s cycle, off for 0.75 s after last_update_halos and then
			// on: with last at 10, they are off at 10.5, on at 11, and reset at 11.6.
			if(Time.time - 0.75f > last_update_halos)
			{
				halo_red0.SetActive(true);
				halo_red1.SetActive(true);
			}
			else
			{
				halo_red0.SetActive(false);
				halo_red1.SetActive(false);
			}
			
			if(Time.time - 1.5f > last_update_halos)
			{
				last_update_halos = Time.time;
			}
		}
	}//!paused
	}
}
