using UnityEngine;

/// <summary>
/// An inventory slot that, when clicked while holding an item, opens the inspect panel on that item
/// and hides the inventory screen.
/// </summary>
public class InventoryButton : MonoBehaviour
{
	public GameObject inspectItemScreen;
	public GameObject inventoryScreen;
	
	public ItemName ItemName = ItemName.None;
	
	void Awake ()
	{
		// GameObject.Find only returns active objects, so Inventory Screen must be active when
		// Awake runs.
		inventoryScreen = GameObject.Find("Inventory Screen");
	}
	
	void Start ()
	{
	}
	
	void OnClick()
	{
		if (ItemName == ItemName.None)
		{
			return;
		}
		
		inspectItemScreen.GetComponent<InspectItem>().ItemToInspect = Item.GetItem(ItemName);
		// Use and Sell are set from the screen's Selling flag as opposites, and Buy is always off
		// for bag items.
		inspectItemScreen.GetComponent<InspectItem>().AllowUse = !inventoryScreen.GetComponent<InventoryScreen>().Selling;
		inspectItemScreen.GetComponent<InspectItem>().AllowBuy = false;
		inspectItemScreen.GetComponent<InspectItem>().AllowSell = inventoryScreen.GetComponent<InventoryScreen>().Selling;
		inspectItemScreen.SetActive(true);
		inventoryScreen.SetActive(false);
	}
}
