/*
 * Sets the DedicatedServer PlayerPrefs key to 0, then loads MainMenu after three seconds.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	void Start ()
	{
		PlayerPrefs.SetInt("DedicatedServer", 0);
		InvokeRepeating("NextScene", 3.0f, 30.0f);
	}
	
	void NextScene()
	{
		Application.LoadLevel("MainMenu");
	}
}
