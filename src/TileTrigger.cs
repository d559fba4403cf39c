/*
 * Activates an assigned inactive tile, showing a Loading message, when the local player walks into
 * this trigger.
 */
using UnityEngine;

public class TileTrigger : MonoBehaviour {

	public GameObject tileToLoad;

	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Player" && collider.gameObject.networkView.isMine && tileToLoad != null && tileToLoad.activeSelf == false) {
			GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("Loading");
			tileToLoad.SetActive(true);
		}
	}

}
