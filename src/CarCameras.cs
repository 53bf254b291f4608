/*
 * Holds the transform a camera looks at; Scenes.Locomotive gives each locomotive a child
 * CameraLookAtPoint for it.
 */
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	public Transform CameraLookAtPoint;
}
