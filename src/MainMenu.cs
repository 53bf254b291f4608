using UnityEngine;

/// <summary>
/// The menu's panels (0 main, 1 stats, 2 about, 3 settings, 4 vehicles, 5 maps), the two camera
/// views, the run's weather and the start of a run.
/// </summary>
public class MainMenu : MonoBehaviour
{
	[System.Serializable]
	public class FutureAd
	{
		public string link_app;
		public string variabila;	// PlayerPrefs key
	}

	public GameObject[] panels;
	public GameObject menu_view;
	public GameObject garage_view;	// where VehicleChooser shows the vehicle
	public VehicleChooser vehChooser;
	public FutureAd futureAd = new FutureAd();

	int currPanel = 0;
	int dayNight = 0;
	int weather = 0;

	public void SetPanel(int i)
	{
		for (int p = 0; p < panels.Length; p++)
		{
			panels[p].SetActive(p == i);
		}
		currPanel = i;
	}

	public void SwitchCamera()
	{
		bool garage = !garage_view.activeSelf;
		menu_view.SetActive(!garage);
		garage_view.SetActive(garage);
	}

	public void Back()
	{
		if (currPanel == 5) {
			SetPanel(4);
		}else if (currPanel == 4) {
			SetPanel(0);
			SwitchCamera();
		}else {
			SetPanel(0);
		}
	}

	public void StartGame()
	{
		Level.loadGame = 1;
		Application.LoadLevel("LoadGameplay");
	}

	// Map.Weather lists the four day weathers, then the same four at night.
	public void DayNight(int d)
	{
		dayNight = d;
		Level.weather = (Map.Weather)(dayNight * 4 + weather);
	}

	public void WeatherChange(int w)
	{
		weather = w;
		Level.weather = (Map.Weather)(dayNight * 4 + weather);
	}
}
