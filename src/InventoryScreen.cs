using UnityEngine;

/// <summary>
/// Redraws the local player's bag into SlotButtons every frame. Each slot is first reset to the
/// empty ButtonBase sprite with no item, then slot i takes the sprite and ItemName of bag item i.
/// The Inventory is looked up by tag each frame until it is found.
/// </summary>
public class InventoryScreen : MonoBehaviour
{
	public UIImageButton[] SlotButtons;
	
	private Inventory inventory;
	
	public bool Selling;
	
	void Start ()
	{
		FindInventory();
	}
	
	void Update()
	{
		if (inventory == null)
		{
			FindInventory();
			return;
		}
		
		ResetSlots();
		
		// Bag items are mapped to slots by index, so the bag must never hold more items than there
		// are SlotButtons.
		for (int i = 0; i < inventory.Bag.Count; ++i)
		{
			SlotButtons[i].normalSprite = inventory.Bag[i].SpriteName;
			SlotButtons[i].hoverSprite = inventory.Bag[i].SpriteName;
			SlotButtons[i].pressedSprite = inventory.Bag[i].SpriteName;
			SlotButtons[i].GetComponent<InventoryButton>().ItemName = inventory.Bag[i].ItemName;
			
			// Turning enabled off and on runs the button's disable and enable handlers again after
			// its sprite names change.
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
			button.GetComponent<InventoryButton>().ItemName = ItemName.None;
			
			button.enabled = false;
			button.enabled = true;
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
}
