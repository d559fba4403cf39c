using UnityEngine;

/// <summary>
/// On-screen joystick driven by the mouse: while the left button is held, the offset of the
/// pointer from the centre gives the direction and force.
/// </summary>
public class JoystickCircleForWeb : MonoBehaviour {

	public Vector2 centre = new Vector2 (100, 100);	// screen pixels
	public float radius = 80;
	// 0 is forward (up on screen); callers take Sin for x and Cos for z.
	public float outputAngleRad;
	// 0 to 1; full force at the radius and beyond.
	public float outputForce;
	private bool disabled = false;

	public virtual void Update () {
		if(disabled || !Input.GetMouseButton(0)) {
			outputForce = 0;
			return;
		}

		Vector2 offset = new Vector2 (Input.mousePosition.x - centre.x, Input.mousePosition.y - centre.y);
		outputAngleRad = Mathf.Atan2(offset.x, offset.y);
		outputForce = Mathf.Min(1, offset.magnitude / radius);
	}

	public virtual void Disable () {
		disabled = true;
		outputForce = 0;
	}
}
