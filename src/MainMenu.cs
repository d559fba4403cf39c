/*
 * Quits the application while Escape is held, checking on every frame.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
