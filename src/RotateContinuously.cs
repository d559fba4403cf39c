/*
 * Spins the object about one local axis at a set rate.
 */
using UnityEngine;

public class RotateContinuously : MonoBehaviour {

	public float RotationsPerMinute = 10;
	public RotationAxis Axis = RotationAxis.Y;
	
	void Update() {
		// 360 degrees per rotation over 60 seconds gives 6, so 10 rpm is 60 degrees a second.
		float degreesThisFrame = 6.0f * RotationsPerMinute * Time.deltaTime;

		switch(Axis) {
			case RotationAxis.X:
				transform.Rotate(degreesThisFrame, 0, 0);
				break;
			case RotationAxis.Y:
				transform.Rotate(0, degreesThisFrame, 0);
				break;
			case RotationAxis.Z:
				transform.Rotate(0, 0, degreesThisFrame);
				break;
			default:
				break;
		}


	}


}
