/*
 * Hides MenuScreen at start, then flips its visibility each time Escape is pressed or this object
 * is clicked.
 */
using UnityEngine;

public class ToggleMenu : MonoBehaviour
{
	public GameObject MenuScreen;
	
	void Start ()
	{
		MenuScreen.SetActive(false);
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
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
		if (MenuScreen.activeSelf)
		{
			MenuScreen.SetActive(false);
		}
		else
		{
			MenuScreen.SetActive(true);
		}
	}
}
