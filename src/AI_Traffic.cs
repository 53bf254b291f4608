using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps up to max_cars traffic cars on one road (a DrawWaypoints' children), spawned between
/// min_dist and max_dist from the player and removed beyond max_dist. A car waits before a
/// waypoint whose collider is tagged "semaforOff" or "caleferata_stop" and goes on once the tag
/// turns to "semaforOn" or "caleferata_go".
/// </summary>
public class AI_Traffic : MonoBehaviour
{
	Transform[] waypoints;
	GameObject player;
	float min_dist, max_dist;
	bool closed;
	int max_cars;
	bool lightsOn;
	float car_speed;
	float stop_dist = 6f;

	List<Transform> cars = new List<Transform>();
	List<int> targets = new List<int>();

	public void Go(GameObject path, GameObject player, float min_dist, float max_dist, bool closed, bool highway, int max_cars, bool reverse, bool lightsOn)
	{
		waypoints = new Transform[path.transform.childCount];
		for (int i = 0; i < waypoints.Length; i++)
		{
			waypoints[i] = path.transform.GetChild(i);
		}
		this.player = player;
		this.min_dist = min_dist;
		this.max_dist = max_dist;
		this.closed = closed;
		this.max_cars = max_cars;
		this.lightsOn = lightsOn;
		car_speed = highway ? 25f : 12f;	// m/s
	}

	void Update()
	{
		for (int i = cars.Count - 1; i >= 0; i--)
		{
			if (!Drive(i) || Vector3.Distance(cars[i].position, player.transform.position) > max_dist)
			{
				Destroy(cars[i].gameObject);
				cars.RemoveAt(i);
				targets.RemoveAt(i);
			}
		}
		if (cars.Count < max_cars)
		{
			Spawn();
		}
	}

	// Moves car i toward its waypoint; false once it has left an open road's end.
	bool Drive(int i)
	{
		Transform wp = waypoints[targets[i]];
		float dist = Vector3.Distance(cars[i].position, wp.position);
		if ((wp.tag == "semaforOff" || wp.tag == "caleferata_stop") && dist <= stop_dist)
		{
			return true;
		}
		if (dist > car_speed * Time.deltaTime)
		{
			cars[i].position = Vector3.MoveTowards(cars[i].position, wp.position, car_speed * Time.deltaTime);
			return true;
		}
		cars[i].position = wp.position;
		if (targets[i] + 1 < waypoints.Length)
			targets[i]++;
		else if (closed)
			targets[i] = 0;
		else
			return false;
		return true;
	}

	void Spawn()
	{
		List<int> free = new List<int>();
		for (int i = 0; i < waypoints.Length; i++)
		{
			float d = Vector3.Distance(waypoints[i].position, player.transform.position);
			if (d >= min_dist && d <= max_dist && (closed || i + 1 < waypoints.Length))
				free.Add(i);
		}
		if (free.Count == 0)
			return;

		int at = free[Random.Range(0, free.Count)];
		GameObject car = (GameObject)Instantiate(Resources.Load("traffic_car"), waypoints[at].position, waypoints[at].rotation);
		VehicleLight[] lights = car.GetComponentsInChildren<VehicleLight>(true);
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].TurnLight(lightsOn);
		}
		cars.Add(car.transform);
		targets.Add((at + 1) % waypoints.Length);
	}
}
