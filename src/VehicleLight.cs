/*
 * Switches a light by showing or hiding its own object, so any children of that object are hidden
 * with it.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour
{
	public void TurnLight(bool on)
	{
		gameObject.SetActive(on);
	}
}
