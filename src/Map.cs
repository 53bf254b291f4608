/*
 * Holds per-map settings as public fields, set in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class Map : MonoBehaviour {

	public enum Weather{day_sunny, day_rainy, day_snow, day_foggy, nigh_starry, night_rainy, night_snow, night_fog};
	public DrawWaypoints[] waypoints;
	public Weather weather;
	public int[] stations_time;
	/// <summary>
	/// These initial values apply only until the inspector serializes others.
	/// </summary>
	public float min_traffic_spawn_dist = 100;
	public float max_traffic_spawn_dist = 250;
	public int freight_time = 500;
}
