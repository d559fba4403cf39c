using UnityEngine;

/// <summary>
/// Shows text on this object's UILabel and hides it again once more than 3000 ms have passed since
/// the last ShowMessage call.
/// </summary>
public class HUDMessage : MonoBehaviour
{
	UILabel label;
	System.DateTime lastMessage = System.DateTime.Now;
	
	private void Start ()
	{
		label = GetComponent<UILabel>();
		label.enabled = false;
	}
	
	private void Update ()
	{
		if (label.enabled)
		{
			if ((System.DateTime.Now - lastMessage).TotalMilliseconds > 3000)
			{
				label.enabled = false;
			}
		}
	}
	
	public void ShowMessage(string message)
	{
		label.text = message;
		label.enabled = true;
		// Resetting the time restarts the three-second window, so each new message gets its full
		// display time.
		lastMessage = System.DateTime.Now;
	}
	
	public void HideMessage()
	{
		label.enabled = false;
	}
}
