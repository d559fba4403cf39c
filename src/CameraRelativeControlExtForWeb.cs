/*
 * Drives the locally owned networked character relative to the camera from one on-screen joystick,
 * and turns the camera pivot with the same input. Start caches components, passes speed to the
 * animation controller and moves to a "PlayerSpawn" object if one exists. Update finds the camera,
 * pivot and joystick by name when missing, moves the CharacterController, faces it along its flat
 * velocity, then rotates the pivot.
 */
using UnityEngine;

[System.Serializable()]
[RequireComponent (typeof (CharacterController))]
public class CameraRelativeControlExtForWeb : MonoBehaviour {

	public JoystickCircleForWeb joystickSingle;
	public Transform cameraPivot;
	public Transform cameraTransform;
	public float speed = 5.0f;
	/// <summary>
	/// Boxed copy of the starting speed; it stays null until Start runs, so DecreaseSpeed does
	/// nothing before then.
	/// </summary>
	private object startSpeed;
	public float jumpSpeed = 8.0f;
	public float inAirMultiplier = 0.25f;
	public Vector2 rotationSpeed = new Vector2 (50.0f, 25.0f);
	private Transform thisTransform;
	private CharacterController character;
	private AnimationControllerExt animationController;
	private Vector3 velocity;

	public virtual void Start () {
		startSpeed = speed;
		enabled = true; //true by default;
		thisTransform = (Transform)GetComponent(typeof(Transform));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		animationController = (AnimationControllerExt)GetComponent(typeof(AnimationControllerExt));
		animationController.maxForwardSpeed = speed;
		
		GameObject spawn = GameObject.Find("PlayerSpawn");
		if(spawn) {
			thisTransform.position = spawn.transform.position;
		}
	}

	public virtual void FaceMovementDirection () {
		Vector3 flatVelocity = character.velocity;
		flatVelocity.y = 0;
		// Rotate the character towards the movement direction
		if(flatVelocity.magnitude > 0.1f) {
			thisTransform.forward = flatVelocity.normalized;
		}
	}
	
	public virtual void OnEndGame () {
		joystickSingle.Disable();
		enabled = false;
	}

	public virtual void Update () {
	
		// Only the owning peer reads input and moves this character; other copies skip the whole
		// update.
		if(!networkView.isMine) return;
	
		if(cameraTransform == null) {
			cameraTransform = GameObject.Find("Main Camera").transform;
			cameraPivot = GameObject.Find("Pivot").transform;
		}
		
		if(joystickSingle== null){
			joystickSingle= (JoystickCircleForWeb)GameObject.Find("JoystickCircle").GetComponent("JoystickCircleForWeb");
		}
		
		// Calculate actual motion
		Vector3 movement = cameraTransform.TransformDirection(new Vector3(Mathf.Sin(joystickSingle.outputAngleRad), 0, Mathf.Cos(joystickSingle.outputAngleRad)));
		movement.Normalize();
		movement *= speed * joystickSingle.outputForce;
		// if not grounded get down fast and dissapate momentum
		if(!character.isGrounded) {
			// Vertical velocity builds up only while airborne and is reset to zero once the
			// controller lands.
			velocity.y += Physics.gravity.y * Time.deltaTime;
			movement.x *= inAirMultiplier;
			movement.z *= inAirMultiplier;
		}
		
		
		// Move the controller
		movement += velocity;
		// Gravity is added every frame even on the ground, so Move keeps pressing the controller
		// down and isGrounded stays true.
		movement += Physics.gravity;
		movement *= Time.deltaTime;
		character.Move(movement);
		
		if(character.isGrounded)
			velocity = Vector3.zero;
		FaceMovementDirection();
		
		
		
		// Camera rotate sector
		Vector2 camRot = new Vector2 (Mathf.Sin(joystickSingle.outputAngleRad), Mathf.Cos(joystickSingle.outputAngleRad));
		// The joystick's horizontal part yaws the pivot around world Y; its vertical part, scaled
		// by -5 below, pitches it around its own X axis.
		camRot.x *= rotationSpeed.x;
		camRot.y *= rotationSpeed.y;
		// Make the rotation frame rate independant
		camRot *= Time.deltaTime * joystickSingle.outputForce;
		
		cameraPivot.Rotate(0, camRot.x , 0, Space.World);
		cameraPivot.Rotate((camRot.y*-5) , 0, 0);
	}
	
	public virtual void IncreaseSpeed () {
		// Compounds on each call, so from 5 two calls give 80; DecreaseSpeed restores the start
		// value.
		speed *= 4;
	}
	
	public virtual void DecreaseSpeed () {
		if (startSpeed != null) {
			speed = (float)startSpeed;
		}
	}
}
