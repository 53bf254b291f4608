/*
 * Data for one carriage: its wheels and the point a camera looks at, both filled in by
 * Scenes.Carriages.
 */
using UnityEngine;

public class Vagon : MonoBehaviour
{
	public Wheel[] wheels;
	public Transform CameraLookAt;
}
