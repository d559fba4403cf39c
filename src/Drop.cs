using UnityEngine;

/// <summary>
/// Dropped item in the world. While the local player stands in its trigger, it shows the shared
/// pick-up button, points it at this drop and labels it with the item name.
/// </summary>
public class Drop : MonoBehaviour {

	private Inventory				inventory	= null;

	private GameObject				pickUpButton;

	public ItemName					ItemName	= ItemName.None;


	// Use this for initialization
	void Start () {
		// CommonUI found the button while it was active; Find cannot see it once hidden.
		pickUpButton = ((CommonUI)FindObjectOfType(typeof(CommonUI))).pickUpButton;
		FindInventory();
	}
	
	void Update() {
		// The local player can spawn after this drop does, so the lookup is retried every frame
		// until it finds one.
		if(inventory == null) {
			FindInventory();
		}
	}

	void OnTriggerEnter(Collider other) {
		// Only the locally owned player shows the button. Remote players walking through the
		// trigger leave it alone.
		if (other.gameObject.tag == "Player" && other.gameObject.networkView.isMine == true) {
			pickUpButton.SetActive(true);
			pickUpButton.GetComponent<PickUp>().ItemToPickUp = gameObject;

			//Update the Pick Up text to display the name of the item to pick up.
			pickUpButton.transform.FindChild("Label").GetComponent<UILabel>().enabled = true;
			pickUpButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Tap to pick up\n" + Item.GetItem(ItemName).Name;
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Player" && other.gameObject.networkView.isMine == true) {
			pickUpButton.SetActive(false);
		}
	}

	public void Despawn() { 
		// Clears this view's buffered RPCs before destroying it, so players joining later do not
		// replay calls for an object that is gone.
		Network.RemoveRPCs(networkView.viewID);
		Network.Destroy(gameObject);
	}

	void FindInventory() {
		GameObject[] Players = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject player in Players) {
			NetworkView nw = player.GetComponent<NetworkView>();
			if(nw.isMine) {
				inventory = player.GetComponent<Inventory>();
			}
		}
	}

}
