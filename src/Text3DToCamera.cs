using UnityEngine;

/// <summary>
/// Keeps this object's rotation equal to the main camera's, so it always faces the same way as the
/// view.
/// </summary>
public class Text3DToCamera : MonoBehaviour
{
	public GameObject _Camera;
	
	private Transform cameraTransform;
	
	void Start ()
	{
		if (_Camera == null)
		{
			_Camera = GameObject.Find("Main Camera");
		}
		cameraTransform = _Camera.transform;
		
		transform.LookAt(new Vector3(cameraTransform.position.x, transform.position.y, cameraTransform.position.z));
		transform.rotation = cameraTransform.rotation;
	}
	
	void Update ()
	{
		// The camera is looked up again every frame, so a replacement Main Camera is picked up; if
		// none exists, the last rotation stays in place.
		_Camera = GameObject.Find("Main Camera");
		if (_Camera != null)
		{
			cameraTransform = _Camera.transform;
			transform.rotation = cameraTransform.rotation;
		}
	}
}
