using UnityEngine;

/// <summary>
/// Plays the walk clip at a speed that follows the character's horizontal speed.
/// </summary>
public class AnimationControllerExt : MonoBehaviour {

	// Set by CameraRelativeControlExtForWeb to its speed
	public float maxForwardSpeed;
	public Animation animationTarget;
	public string walkAnimationName = "p_walk";
	private CharacterController character;

	public virtual void Start () {
		character = (CharacterController)GetComponent(typeof(CharacterController));
	}

	public virtual void Update () {
		if(animationTarget == null || maxForwardSpeed <= 0) return;
		AnimationState walk = animationTarget[walkAnimationName];
		if(walk == null) return;

		Vector3 flatVelocity = character.velocity;
		flatVelocity.y = 0;
		// At full speed the clip plays at its normal rate.
		walk.speed = flatVelocity.magnitude / maxForwardSpeed;
	}
}
