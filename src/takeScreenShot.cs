/*
 * Survives scene loads; pressing G sets a 640x1136 windowed resolution, increments the saved
 * "number" counter and logs the screen size.
 */
using UnityEngine;

public class takeScreenShot : MonoBehaviour {
	string resolution;

	void Start(){
		
		DontDestroyOnLoad(gameObject);
	}
	void Update () {
	
		if (Input.GetKeyDown (KeyCode.G)) {
			Screen.SetResolution (640, 1136, false);
			resolution = "" + Screen.width + "X" + Screen.height;
			PlayerPrefs.SetInt("number",PlayerPrefs.GetInt("number",0)+1);
			Debug.Log("takenShot with "+ resolution);
		}

	}
}
