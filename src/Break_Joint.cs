using UnityEngine;

public class Break_Joint : MonoBehaviour
{
	private Transform This_Transform;
	
	private void Start ()
	{
		This_Transform = transform;
	}
	
	private void Update ()
	{
		// DeltaAngle wraps the angle, so 350 counts as 10.
		if(Mathf.Abs(Mathf.DeltaAngle(This_Transform.localEulerAngles.z, 0))>30f)    //Check if it's rotated more than 30 degrees on local z axis.
		{
			Destroy(hingeJoint); //Destroy HingeJoint component.
			// Once the joint is gone, the check stops.
			Destroy(this); //Destroy this script.
		}
	}
}
