using UnityEngine;

/// <summary>
/// A message over the game: green for 1, red otherwise, hidden again after a few seconds.
/// </summary>
public class Popup : MonoBehaviour
{
	public UILabel label;
	public Color green = Color.green;
	public Color red = Color.red;
	public float show_time = 3f;

	float shown_at;

	public void Go(string msg, int col)
	{
		label.text = msg;
		label.color = col == 1 ? green : red;
		label.gameObject.SetActive(true);
		shown_at = Time.time;
	}

	void Update()
	{
		if (label.gameObject.activeSelf && Time.time - shown_at > show_time)
		{
			label.gameObject.SetActive(false);
		}
	}
}
