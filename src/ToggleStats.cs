/*
 * Hides Stats Screen at start and flips its visibility on C or a click; it is found by name, so it
 * must be active when Start runs.
 */
using UnityEngine;

public class ToggleStats : MonoBehaviour
{
	private GameObject statsScreen;
	
	void Start ()
	{
		statsScreen = GameObject.Find("Stats Screen");
		statsScreen.SetActive(false);
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.C))
		{
			Toggle();
		}
	}
	
	void OnClick()
	{
		Toggle();
	}
	
	private void Toggle()
	{
		if (statsScreen.activeSelf)
		{
			statsScreen.SetActive(false);
		}
		else
		{
			statsScreen.SetActive(true);
		}
	}
}
