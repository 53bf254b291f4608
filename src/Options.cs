using UnityEngine;

public class Options : MonoBehaviour
{
	public UILabel lbl_metrics;

	void Start()
	{
		ShowMetrics();
	}

	// Two units only, so either arrow turns km/h (0) into mph (1) and back.
	public void ChangeMetrics(bool right)
	{
		Level.SetSpeed(1 - Level.GetSpeed());
		ShowMetrics();
	}

	void ShowMetrics()
	{
		lbl_metrics.text = Level.GetSpeed() == 0 ? "KMH" : "MPH";
	}
}
