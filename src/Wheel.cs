using UnityEngine;

/// <summary>
/// Follows the train's power and direction, so the whole train responds to power as one.
/// </summary>
public class Wheel : MonoBehaviour
{
	public float Max_Torque;
	public float Accelerate_Rate;
	public float Brake_Drag;
	public float Idle_Drag;

	[HideInInspector] public float torque;
	TrainController train;

	void Start()
	{
		train = (TrainController)FindObjectOfType(typeof(TrainController));
	}

	void Update()
	{
		if (train.power > 0)
		{
			// rises toward power, at most Max_Torque, by Accelerate_Rate a second
			torque = Mathf.MoveTowards(torque, Mathf.Min(train.power, Max_Torque), Accelerate_Rate * Time.deltaTime);
			rigidbody.drag = Idle_Drag;
		}
		else
		{
			torque = 0;
			rigidbody.drag = train.power == -1 ? Brake_Drag : Idle_Drag;
		}
		rigidbody.AddRelativeTorque(torque * train.direction, 0, 0);
	}
}
