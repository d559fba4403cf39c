using UnityEngine;

public class DestroyAfterDuration : MonoBehaviour {

	/// <summary>
	/// Duration is in milliseconds of wall-clock time, so pausing through Time.timeScale does not
	/// stop it.
	/// </summary>
	public int Duration = 2000;		// 2 seconds

	private System.DateTime startTime = System.DateTime.Now;

	// Use this for initialization
	void Start () {
		// The timer restarts in Start.
		startTime = System.DateTime.Now;
	}
	
	// Update is called once per frame
	void Update () {
		if ((System.DateTime.Now - startTime).TotalMilliseconds > Duration) {
			Destroy (gameObject);
		}
	}
}
