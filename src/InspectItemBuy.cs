using UnityEngine;

/// <summary>
/// Buys the item named by ItemName for the local player on click. It checks the gold, then the bag
/// room, subtracts the price, adds the item and shows a HUD message, and finally hides the Inspect
/// Item panel.
/// </summary>
public class InspectItemBuy : MonoBehaviour
{
	public ItemName ItemName = ItemName.None;
	
	void Start ()
	{
	}
	
	void OnClick()
	{
		if (ItemName == ItemName.None)
		{
			return;
		}
		
		GameObject player = GameObject.Find("Network Manager").GetComponent<NetworkManager>().LocalPlayer;
		StatManager playerStats = player.GetComponent<StatManager>();
		Item itemToBuy = Item.GetItem(ItemName);
		// With enough gold but a full bag, nothing is bought and no message is shown, but the
		// panel still closes.
		if (playerStats.Gold >= itemToBuy.Price)
		{
			Inventory playerInventory = player.GetComponent<Inventory>();
			if (playerInventory.HasRoom)
			{
				playerStats.Gold -= itemToBuy.Price;
				playerInventory.AddToBag(itemToBuy);
				GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("Bought " + itemToBuy.Name);
			}
		}
		else
		{
			GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("You cannot afford that item");
		}
		
		GameObject.Find("Inspect Item").SetActive(false);
	}
}
