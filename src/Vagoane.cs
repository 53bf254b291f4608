using UnityEngine;

/// <summary>
/// One set of carriages, front first. fist_vagon is the one coupled to the locomotive.
/// </summary>
public class Vagoane : MonoBehaviour
{
	public Vagon[] vagoane;
	public GameObject fist_vagon;
	public GameObject[] doors;
	public GameObject[] passenger_steps;
}
