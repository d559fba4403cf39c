/*
 * Loads the neighbouring scene tile when the local player enters this hidden trigger, building the
 * tile name from grid coordinates and a compass direction.
 */
using UnityEngine;
using System;

public class SceneTrigger : MonoBehaviour {

	public string	ZoneName;
	public string	CoordAlpha;
	public int		CoordNumeric;
	public CompassDirection Direction;
	public bool		NewZone = false;

	void Start() {
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}

	void OnTriggerEnter(Collider collider) {

		if (collider.gameObject.tag == "Player") {
			if(collider.gameObject.networkView.isMine == true) {

				string coords = "Tile " + ZoneName + " " + GetNextSceneCoords();
				// Loads only when no object has that name yet, both locally and on the server by
				// RPC.
				if(!GameObject.Find(coords)) {
					GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("Loading");
					GameObject.Find("Network Manager").GetComponent<NetworkManager>().LoadLevel(coords);
					GameObject.Find("Network Manager").GetComponent<NetworkManager>().networkView.RPC("LoadLevel", RPCMode.Server, coords);
				}
			}
		}

	}
	
	public string GetNextSceneCoords() {
		// From C4, North gives B4, South D4, East C5 and West C3; a NewZone trigger keeps C4.
		char newCoordAlpha = CoordAlpha.ToUpper()[0];
		int	newCoordNumeric = CoordNumeric;

		if (NewZone == false) {
			switch (Direction) {
			case CompassDirection.North:
				newCoordAlpha--;
				break;
			case CompassDirection.South:
				newCoordAlpha++;
				break;
			case CompassDirection.East:
				newCoordNumeric++;
				break;
			case CompassDirection.West:
				newCoordNumeric--;
				break;
			default:
				break;
				
			}
		}


		return string.Empty + newCoordAlpha + newCoordNumeric;


	}

}
