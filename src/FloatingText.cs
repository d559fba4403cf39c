/*
 * Places this object each frame at the viewport point two units above Target, plus a rise that
 * grows by 0.0005 per frame. It destroys itself once the rise passes 0.25, after about 500 frames,
 * or after five seconds, whichever comes first.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{
	public Transform Target;
	private float rise;
	private System.DateTime startTime = System.DateTime.Now;
	
	private void Update ()
	{
		Vector3 worldPos = new Vector3(Target.position.x, Target.position.y + 2.0f, Target.position.z);
        transform.position = GameObject.Find("Main Camera").GetComponent<Camera>().WorldToViewportPoint(worldPos);
		
		// A negative z means the point is behind the camera, so the text is moved far above the
		// view.
		if (transform.position.z < 0)
		{
			transform.position = Vector3.up * 100;
		}
		
		transform.position += rise * Vector3.up;
		rise += 0.0005f;
		if (rise > 0.25f)
		{
			Destroy(gameObject);
		}
		
		System.TimeSpan elapsed = System.DateTime.Now.Subtract(startTime);
		if (elapsed.TotalSeconds > 5.0)
		{
			Destroy(gameObject);
		}
	}
}
