using UnityEngine;

/// <summary>
/// A shop slot that shows its item's name and price every frame, or blank labels when ItemName is
/// None. On click it hides the Shop Buy Screen and opens the inspect panel set up for buying.
/// </summary>
public class ShopBuyButton : MonoBehaviour
{
	public GameObject inspectItemScreen;
	
	public ItemName ItemName = ItemName.None;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if (ItemName != ItemName.None)
		{
			// GetItem is called twice per frame, once for the name and once for the price.
			transform.FindChild("Item Name").GetComponent<UILabel>().text = Item.GetItem(ItemName).Name;
			transform.FindChild("Price").GetComponent<UILabel>().text = Item.GetItem(ItemName).Price + " Gold";
		}
		else
		{
			transform.FindChild("Item Name").GetComponent<UILabel>().text = string.Empty;
			transform.FindChild("Price").GetComponent<UILabel>().text = string.Empty;
		}
	}
	
	void OnClick()
	{
		if (ItemName == ItemName.None)
		{
			return;
		}
	
		GameObject.Find("Shop Buy Screen").SetActive(false);
		
		inspectItemScreen.GetComponent<InspectItem>().ItemToInspect = Item.GetItem(ItemName);
		// Only Buy is allowed here, so InspectItem shows the price and the Buy button and hides
		// Use.
		inspectItemScreen.GetComponent<InspectItem>().AllowUse = false;
		inspectItemScreen.GetComponent<InspectItem>().AllowBuy = true;
		inspectItemScreen.GetComponent<InspectItem>().AllowSell = false;
		inspectItemScreen.SetActive(true);
	}
}
