/*
 * Loads a map's prefabs in Awake by reading a comma-separated list from Resources, chosen by
 * Level.map, then loads the two station prefabs and sets done.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainLoader : MonoBehaviour {

	public  List <GameObject> prefabs;
	public bool done;
	[HideInInspector]
	public GameObject station;
	[HideInInspector]
	public GameObject station_finish;

	void Awake()
	{
		string path = "MapsTXT/map"+Level.map;
		TextAsset data = Resources.Load(path) as TextAsset;
		
		string[] lines = data.text.Split(',');     
		// The last split piece is skipped, so "a,b," yields prefabs a and b but not the empty
		// string.
		for(int i=0;i<lines.Length-1;i++)
		{
			prefabs.Add(Resources.Load("Prefabs/"+lines[i]) as GameObject);
		}
		station = Resources.Load("Station") as GameObject;
		station_finish = Resources.Load("Station_Finish") as GameObject; 
		done = true;
	}
}
