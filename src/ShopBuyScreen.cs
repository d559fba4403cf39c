using UnityEngine;

/// <summary>
/// Fills the shop's slots from the item list passed to SetUpShop and shows the local player's gold
/// every frame. SetUpShop first blanks every slot, then fills as many as both arrays allow.
/// </summary>
public class ShopBuyScreen : MonoBehaviour
{
	public UIImageButton[] SlotButtons;
	public ItemName[] Items;
	
	void Start ()
	{
	}
	
	void Update()
	{
		// Reads LocalPlayer with no null check, so it needs a local player to exist whenever this
		// screen updates.
		transform.FindChild("Gold").GetComponent<UILabel>().text = GameObject.Find("Network Manager").GetComponent<NetworkManager>().LocalPlayer.GetComponent<StatManager>().Gold + " Gold";
	}
	
	public void SetUpShop(ItemName[] items)
	{
		Items = items;
		ResetSlots();
		
		// Extra items beyond the slot count are left out and extra slots stay blank; for example,
		// 5 items and 8 slots fill slots 0 to 4.
		for (int i = 0; i < Items.Length && i < SlotButtons.Length; i++)
		{
			SlotButtons[i].normalSprite = Item.GetItem(Items[i]).SpriteName;
			SlotButtons[i].hoverSprite = Item.GetItem(Items[i]).SpriteName;
			SlotButtons[i].pressedSprite = Item.GetItem(Items[i]).SpriteName;
			SlotButtons[i].GetComponent<ShopBuyButton>().ItemName = Items[i];
			
			SlotButtons[i].enabled = false;
			SlotButtons[i].enabled = true;
		}
	}
	
	private void ResetSlots()
	{
		foreach (UIImageButton button in SlotButtons)
		{
			button.normalSprite = "ButtonBase";
			button.hoverSprite = "ButtonBase";
			button.pressedSprite = "ButtonBase";
			button.GetComponent<ShopBuyButton>().ItemName = ItemName.None;
			
			button.enabled = false;
			button.enabled = true;
		}
	}
}
