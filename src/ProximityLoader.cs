/*
 * Shows, hides or destroys a tile by its distance to a tracked player. CheckDistances first runs
 * 10 seconds after Start, then every 5 seconds; Update picks the target, the local player when
 * there are no connections, and on a server the nearest player found by FindNearestTarget.
 */
using UnityEngine;

public class ProximityLoader : MonoBehaviour {

	Transform	target;
	Transform	myTransform;

	Transform	nearestTarget;

	public bool	DeleteOnUnload		= true;

	bool		currentlyActive		= true;
	/// <summary>
	/// Beyond 400 units an active tile unloads; within 400 an inactive tile loads again.
	/// </summary>
	float		distanceToUnloadAt	= 400;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		FindNearestTarget();
		InvokeRepeating("CheckDistances", 10, 5);
	}

	void Update() {
		if (target == null) {
			if(GameObject.Find("Network Manager").GetComponent<NetworkManager>().LocalPlayer != null && Network.connections.Length == 0) {
				target = GameObject.Find("Network Manager").GetComponent<NetworkManager>().LocalPlayer.transform;
				return;
			}
		}

		if (Network.peerType == NetworkPeerType.Server) {
			// Overwrites the target each frame, while the nearest player is refreshed only in
			// CheckDistances.
			target = nearestTarget;
		}

	}

	void FindNearestTarget() {
		Transform	t		= null;
		float		minDist = 10000000f;

		// Off the server no search happens, so nearestTarget becomes null.
		if (Network.peerType == NetworkPeerType.Server) {
			GameObject[] Players = GameObject.FindGameObjectsWithTag("Player");
			foreach(GameObject player in Players) {
				if(Vector3.Distance(player.transform.position, myTransform.position) < minDist) {
					minDist = Vector3.Distance(player.transform.position, myTransform.position);
					t = player.transform;
				}
			}
		}

		nearestTarget = t;

	}

	void CheckDistances() {

		FindNearestTarget();

		if (target != null) {
			if (currentlyActive == false) {
				if(Vector3.Distance(target.position, myTransform.position) < distanceToUnloadAt) {
					SetTileActive(true);
				}
			} else {
				if(Vector3.Distance(target.position, myTransform.position) > distanceToUnloadAt) {

					if(DeleteOnUnload == true) {
						Destroy(gameObject);
					} else {
						SetTileActive(false);
					}
				}
			}
		} else {
			// With no target, a server that has no connections destroys tiles marked
			// DeleteOnUnload.
			if(Network.peerType == NetworkPeerType.Server) {
				if(Network.connections.Length == 0) {
					if(DeleteOnUnload == true) {
						Destroy(gameObject);
					}
				}
			}
		}
	}

	public void SetTileActive(bool val) {
		if (val == true) {
			ToggleChildObjects(true);
			currentlyActive = true;
		} else {
			ToggleChildObjects(false);
			currentlyActive = false;
		}
	}

	/// <summary>
	/// Only direct children are toggled; the tile object itself stays active, so its checks keep
	/// running.
	/// </summary>
	private void ToggleChildObjects(bool active) {
		for (int u = 0; u < transform.childCount; u++) {
			transform.GetChild(u).gameObject.SetActive(active);
		}
	}

}
