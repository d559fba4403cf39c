using UnityEngine;

public class Text3DToCamera : MonoBehaviour
{
	public GameObject _Camera;
	
	private Transform _camera;
	
	void Start ()
	{
		if (_Camera == null)
		{
			_Camera = GameObject.Find("Main Camera");
		}
		_camera = _Camera.transform;
		
		// The rotation copied on the next line replaces this LookAt.
		transform.LookAt(new Vector3(_camera.position.x, transform.position.y, _camera.position.z));
		transform.rotation = _camera.rotation;
	}
	
	void Update ()
	{
		// The camera is looked up every frame, so a replaced Main Camera is picked up.
		_Camera = GameObject.Find("Main Camera");
		if (_Camera != null)
		{
			_camera = _Camera.transform;
			transform.rotation = _camera.rotation;
		}
	}
}
