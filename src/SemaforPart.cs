/*
 * Switches one traffic light between red, yellow and green. Each setter lights only its own group,
 * turns the other two off, and sets isOn and the collider tag that other code reads.
 */
using UnityEngine;

public class SemaforPart : MonoBehaviour {

public VehicleLight[] greens;
public VehicleLight[] yellows;
public VehicleLight[] reds;
public bool isOn;

public void SetRed()
{
	isOn = false;
	for(int i=0; i<greens.Length; i++)
	{
		greens[i].TurnLight(false);
	}
	for(int i=0; i<reds.Length; i++)
	{
		reds[i].TurnLight(true);
	}
	for(int i=0; i<yellows.Length; i++)
	{
		yellows[i].TurnLight(false);
	}
	// Only red marks the light as off; yellow counts as on, like green.
	collider.tag = "semaforOff";
}

public void SetGreen()
{
	isOn = true;
	for(int i=0; i<greens.Length; i++)
	{
		greens[i].TurnLight(true);
	}
	for(int i=0; i<reds.Length; i++)
	{
		reds[i].TurnLight(false);
	}
	for(int i=0; i<yellows.Length; i++)
	{
		yellows[i].TurnLight(false);
	}
	collider.tag = "semaforOn";
}

public void SetYellow()
{
	isOn = true;
	for(int i=0; i<greens.Length; i++)
	{
		greens[i].TurnLight(false);
	}
	for(int i=0; i<reds.Length; i++)
	{
		reds[i].TurnLight(false);
	}
	for(int i=0; i<yellows.Length; i++)
	{
		yellows[i].TurnLight(true);
	}
	collider.tag = "semaforOn";
}

}
