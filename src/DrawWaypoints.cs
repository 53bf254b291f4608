using UnityEngine;

/// <summary>
/// A traffic road: its children, in order, are the road's waypoints.
/// </summary>
public class DrawWaypoints : MonoBehaviour
{
	public bool closed;		// the last waypoint leads back to the first
	public bool Highway;
	public int max_cars;
}
