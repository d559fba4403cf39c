using UnityEngine;

public class ToggleHUD : MonoBehaviour
{
	void Start ()
	{
		bool showOnStart = false;
		// The HUD therefore always starts shown.
		showOnStart = true;
		
		this.gameObject.SetActive(showOnStart);
	}
	
	void Update ()
	{

	}
}
