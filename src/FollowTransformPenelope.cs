/*
 * Keeps this object at a fixed world offset from the target and can copy the target's facing.
 */
using UnityEngine;

[System.Serializable]
public class FollowTransformPenelope : MonoBehaviour
{
	public Transform targetTransform;
	public bool faceForward = false;
	Transform thisTransform;
	Vector3 offsetLocation;
	public virtual void Start ()
	{
		thisTransform = transform;
		// Places it 1.79 above and 1.16 back along world z from the target, and that gap is then
		// stored as the offset.
		thisTransform.position = new Vector3 (targetTransform.position.x, targetTransform.position.y + 1.79f, targetTransform.position.z - 1.16f);
		offsetLocation = thisTransform.position - targetTransform.position;
	}
	// Update is called once per frame
	public virtual void Update ()
	{
		thisTransform.position = targetTransform.position + offsetLocation;
		if (faceForward)
			thisTransform.forward = targetTransform.forward;
		// Z copies the target's facing once, even with faceForward off.
		if (Input.GetKeyDown (KeyCode.Z))LookForward ();
	}
	public virtual void LookForward ()
	{
		thisTransform.forward = targetTransform.forward;
	}
}
