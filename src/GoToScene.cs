/*
 * When an OnClick message arrives, loads the scene named Scene, asynchronously if Async is set.
 */
using UnityEngine;

public class GoToScene : MonoBehaviour
{
	public string Scene;
	public bool Async;
	
	private void OnClick()
	{
		if (Async)
		{
			Application.LoadLevelAsync(Scene);
		}
		else
		{
			Application.LoadLevel(Scene);
		}
	}
}
