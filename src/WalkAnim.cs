/*
 * Plays the walk animation on this object while the Parent's CharacterController moves, and stops
 * it when still; Parent defaults to this object.
 */
using UnityEngine;

public class WalkAnim : MonoBehaviour {

	public GameObject			Parent;

	public string				WalkAnimName = "p_walk";
	
	private PlayerController	playerController;
	private CharacterController	cc;

	void Start() {
		if(Parent == null) {
			Parent = gameObject;
		}

		if(Parent.GetComponent<PlayerController>() != null) {
			playerController = Parent.GetComponent<PlayerController>();
		}
		cc = Parent.GetComponent<CharacterController>();
	}
	void Update() {

		if (cc.velocity.x != 0 || cc.velocity.y != 0 || cc.velocity.z != 0) {
			// A new walk starts only when nothing is playing, and for a player only while not
			// rolling.
			if (animation.isPlaying == false && playerController == null) {
				animation.CrossFade(WalkAnimName);
			} else if (animation.isPlaying == false && playerController.rolling == false) {
				animation.CrossFade (WalkAnimName);
			}
		} else {
			if(animation.isPlaying) {
				animation.Stop(WalkAnimName);
			}
		}
	}

}
