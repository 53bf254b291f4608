using UnityEngine;

/// <summary>
/// The locomotive: MainGameplay sets its power (-1 brake, 0 idle, above 0 torque) and direction;
/// its wheels and those of the carriages follow them. Speed is read from the rigidbody.
/// </summary>
public class TrainController : MonoBehaviour
{
	[HideInInspector] public MainGameplay main;
	public float direction = 1f;
	public Transform spawn_vagoane;
	public Transform joint_rear;
	public Transform stop_cam_pos;
	public GameObject vagon_carbuni;

	public float Max_Torque;
	public float Accelerate_Rate;
	public float Brake_Drag;
	public float Idle_Drag;

	[HideInInspector] public GameObject[] doors;
	[HideInInspector] public GameObject[] passenger_steps;

	[HideInInspector] public float power;
	[HideInInspector] public float speed;
	public float speed_limit;

	void Update()
	{
		// m/s to km/h (3.6) or mph (2.237), as the player chose
		speed = rigidbody.velocity.magnitude * (Level.GetSpeed() == 0 ? 3.6f : 2.237f);
	}
}
