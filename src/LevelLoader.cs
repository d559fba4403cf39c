/*
 * On start, loads LevelToLoad asynchronously in a coroutine and logs a message before and after
 * the load.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour
{
	public string LevelToLoad;
	
	void Start ()
	{
		StartCoroutine(LoadWithProgress());
	}
	
	IEnumerator LoadWithProgress ()
	{
		Debug.Log("started");
		AsyncOperation async = Application.LoadLevelAsync(LevelToLoad);
		// Yielding the AsyncOperation resumes the coroutine only once loading has finished.
		yield return async;
		Debug.Log("Loading complete");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
