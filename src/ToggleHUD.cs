using UnityEngine;

public class ToggleHUD : MonoBehaviour
{
	void Start ()
	{
		// The HUD always starts shown.
		bool showOnStart = true;
		
		this.gameObject.SetActive(showOnStart);
	}
	
	void Update ()
	{

	}
}
