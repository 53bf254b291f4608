/*
 * Runs in LateUpdate, after the frame's movement, and picks one view: the stop view's transform
 * while BusStopCam holds it on, else the vehicle plus offset when m_currCamera is 1, else Target
 * plus follow_offset.
 */
using UnityEngine;

/// <summary>
/// The gameplay camera: at the stop view's position while a station holds it, else inside the
/// vehicle (interior) or following Target (exterior).
/// </summary>
public class CameraControl : MonoBehaviour
{
	[System.Serializable]
	public class InteriorView
	{
		public GameObject vehicle;
		public Vector3 offset = new Vector3(0, 2.5f, 4);
	}

	[HideInInspector] public CarCameras m_targetCams;
	[HideInInspector] public Transform Target;
	public InteriorView m_camInt = new InteriorView();
	[HideInInspector] public int m_currCamera = 0;	// 0 exterior, 1 interior
	public Vector3 follow_offset = new Vector3(0, 6, -14);

	bool bus_stop_cam;
	Transform bus_stop_pos;

	public int GetCurrentCam()
	{
		return m_currCamera;
	}

	public void UpdateTarget(Transform t)
	{
		Target = t;
	}

	public void ExteriorCamera()
	{
		m_currCamera = 0;
	}

	public void InteriorCamera()
	{
		m_currCamera = 1;
	}

	public void BusStopCam(bool on, Transform pos)
	{
		bus_stop_cam = on;
		bus_stop_pos = pos;
	}

	void LateUpdate()
	{
		if (bus_stop_cam)
		{
			// BusStopCam(true, null) would throw here every frame.
			transform.position = bus_stop_pos.position;
			transform.rotation = bus_stop_pos.rotation;
		}
		else if (m_currCamera == 1)
		{
			// The offset is added in world axes, so it does not turn with the vehicle.
			transform.position = m_camInt.vehicle.transform.position + m_camInt.offset;
			transform.rotation = m_camInt.vehicle.transform.rotation;
		}
		else if (Target != null)
		{
			// Only the position follows, so the rotation stays as it last was.
			transform.position = Target.position + follow_offset;
		}
	}
}
