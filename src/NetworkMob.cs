using UnityEngine;
using System;

/// <summary>
/// Enemy brain, run by the server only: chases the player who hit it and strikes back with the
/// TakeDamage RPC. Some seconds after death it is removed from the network.
/// </summary>
public class NetworkMob : MonoBehaviour {

	public int		Level			= 1;
	public float	Damage			= 5;
	public float	Speed			= 2;
	public float	AttackRange		= 2;
	public int		AttackInterval	= 1500;		// milliseconds
	public float	RemoveAfter		= 5;		// seconds after death

	private GameObject			target;
	private HealthController	healthController;
	private DateTime			lastAttack	= DateTime.Now;
	private bool				removed		= false;

	// Use this for initialization
	void Start () {
		healthController = GetComponent<HealthController>();
	}

	// The player with this view ID becomes the target
	public void SetTarget (NetworkViewID viewId) {
		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
			if (player.networkView.viewID == viewId) {
				target = player;
				break;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Network.peerType != NetworkPeerType.Server) {
			return;
		}

		// Dead: wait, then remove it (which also drops it from players' targets)
		if (healthController.Dead) {
			if (!removed && (DateTime.Now - healthController.TimeOfDeath).TotalSeconds > RemoveAfter) {
				removed = true;
				Network.Destroy(gameObject);
			}
			return;
		}

		if (target == null || target.GetComponent<HealthController>().Dead) {
			return;
		}

		// Face the target, turning only around the vertical axis
		Vector3 targetPosition = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
		transform.LookAt(targetPosition);

		if (Vector3.Distance(transform.position, targetPosition) > AttackRange) {
			// Close in
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, Speed * Time.deltaTime);
		}
		else if ((DateTime.Now - lastAttack).TotalMilliseconds > AttackInterval) {
			// Strike: damage from 1 up to Damage plus level
			lastAttack = DateTime.Now;
			networkView.RPC("AttackAnim", RPCMode.All, networkView.viewID);
			NetworkViewID targetViewId = target.networkView.viewID;
			target.networkView.RPC("TakeDamage", RPCMode.All, targetViewId, UnityEngine.Random.Range(1f, Damage + Level), networkView.viewID);
		}
	}
}
