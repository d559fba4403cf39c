using UnityEngine;

/// <summary>
/// Adds the drop that ItemToPickUp refers to into the local player's bag, on a click or when F is
/// pressed. This only happens while this object is active and its Label child's UILabel is enabled.
/// Start disables that label, so pickup stays blocked until the label is enabled again.
/// </summary>
public class PickUp : MonoBehaviour
{
	public GameObject ItemToPickUp;
	private Inventory inventory;
	
	void Start ()
	{
		transform.FindChild("Label").GetComponent<UILabel>().enabled = false;
		FindInventory();
	}
	
	void Update ()
	{
		if (inventory == null)
		{
			FindInventory();
		}
		
		// Every PickUp checks F on its own, so one key press picks up each drop whose label is
		// enabled.
		if (Input.GetKeyDown(KeyCode.F))
		{
			PickUpItem();
		}
	}
	
	void FindInventory()
	{
		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
		{
			NetworkView playerNetView = player.GetComponent<NetworkView>();
			if (playerNetView.isMine)
			{
				inventory = player.GetComponent<Inventory>();
			}
		}
	}
	
	private void OnClick()
	{
		PickUpItem();
	}
	
	private void PickUpItem()
	{
		if (gameObject.activeSelf && transform.FindChild("Label").GetComponent<UILabel>().enabled)
		{
			Drop d = ItemToPickUp.GetComponent<Drop>();
			if (inventory.AddToBag(Item.GetItem(d.ItemName)))
			{
				// The button is hidden and the drop despawned only when AddToBag succeeds.
				gameObject.SetActive(false);
				d.Despawn();
			}
			else
			{
				// When AddToBag returns false, the drop and this button stay in place.
				GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("Inventory full");
			}
		}
	}
}
