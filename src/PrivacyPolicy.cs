/*
 * Opens a fixed privacy policy web page when OnClick is invoked.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour {

	void OnClick () {
		Application.OpenURL("http://www.gamestudio.example/privacy-policy/");
	}
	
}
