using UnityEngine;

/// <summary>
/// Plays clips on the model of a player or mob. Every peer gets the RPCs; only the object
/// whose view ID is named acts.
/// </summary>
public class NetworkAnimations : MonoBehaviour {

	public GameObject	Model;
	public string		AttackAnimationName	= "p_attack";
	public string		RollAnimationName	= "p_roll";

	[RPC]
	void AttackAnim (NetworkViewID viewId) {
		if (viewId == networkView.viewID) {
			Play(AttackAnimationName);
		}
	}

	[RPC]
	void StopAnims (NetworkViewID viewId) {
		if (viewId == networkView.viewID) {
			StopAll();
		}
	}

	[RPC]
	void RollAnim (NetworkViewID viewId) {
		if (viewId == networkView.viewID) {
			Play(RollAnimationName);
		}
	}

	[RPC]
	void HitAnim (NetworkViewID viewId) {
		if (viewId == networkView.viewID) {
			Play(GetComponent<HealthController>().HitAnimationName);
		}
	}

	[RPC]
	void DieAnim (NetworkViewID viewId) {
		if (viewId == networkView.viewID) {
			Play(GetComponent<HealthController>().DeathAnimationName);
		}
	}

	[RPC]
	void RespawnAnim (NetworkViewID viewId) {
		if (viewId == networkView.viewID) {
			StopAll();
		}
	}

	void Play (string clip) {
		// No model yet: nothing to play
		if (Model != null) {
			Model.animation.CrossFade(clip);
		}
	}

	void StopAll () {
		if (Model != null) {
			Model.animation.Stop();
		}
	}
}
