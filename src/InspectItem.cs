using UnityEngine;

/// <summary>
/// Redraws an item detail panel from ItemToInspect every frame: the portrait sprite, the coloured
/// name, and a description made from weapon, shield or food details, stat bonuses and, when buying,
/// the price. Other scripts set ItemToInspect and the Allow flags and then activate this object.
/// Update shows or hides the Use and Buy buttons to match the flags and passes the item name on to
/// the Buy button's InspectItemBuy. Nothing is drawn until the local player's Inventory has been
/// found by tag.
/// </summary>
public class InspectItem : MonoBehaviour
{
	private Inventory inventory;
	public Item ItemToInspect;
	
	public bool AllowUse;
	public bool AllowBuy;
	public bool AllowSell;
	
	public GameObject UseButton;
	public GameObject BuyButton;
	
	UISprite itemPortrait;
	UILabel itemNameLabel;
	UILabel itemDescriptionLabel;
	
	void Start ()
	{
		FindInventory();
		
		itemPortrait = transform.FindChild("ItemPortrait").gameObject.GetComponent<UISprite>();
		itemNameLabel = transform.FindChild("ItemName").gameObject.GetComponent<UILabel>();
		itemDescriptionLabel = transform.FindChild("ItemDescription").gameObject.GetComponent<UILabel>();
		
		// Gives ItemToInspect a value before any caller sets one, because Update reads its fields
		// without a null check.
		ItemToInspect = Item.GetItem(ItemName.Hammer_Bronze);
		
		// The panel hides itself after caching its child widgets; callers show it later with
		// SetActive(true).
		gameObject.SetActive(false);
	}
	
	void Update ()
	{
		if (inventory == null)
		{
			FindInventory();
			return;
		}
		
		if (AllowUse && UseButton.activeSelf == false)
		{
			UseButton.SetActive(true);
		}
		else if (AllowUse == false && UseButton.activeSelf == true)
		{
			UseButton.SetActive(false);
		}
		
		if (AllowBuy && BuyButton.activeSelf == false)
		{
			BuyButton.SetActive(true);
		}
		else if (AllowBuy == false && BuyButton.activeSelf == true)
		{
			BuyButton.SetActive(false);
		}
		
		BuyButton.GetComponent<InspectItemBuy>().ItemName = ItemToInspect.ItemName;
		
		itemPortrait.spriteName = ItemToInspect.SpriteName;
		itemNameLabel.text = ItemToInspect.Name;
		itemNameLabel.color = Item.GetColor(ItemToInspect);
		
		// The description is rebuilt from empty each frame, so appended text never piles up across
		// frames.
		itemDescriptionLabel.text = string.Empty;
		
		// Only the first matching branch runs, so a weapon is never also described as a shield or
		// as food.
		if (ItemToInspect is Weapon)
		{
			itemDescriptionLabel.text += ((Weapon)ItemToInspect).WeaponType + "\n";
			itemDescriptionLabel.text += ((Weapon)ItemToInspect).Damage + " Damage\n";
		}
		else if (ItemToInspect is Shield)
		{
			itemDescriptionLabel.text += "AC: " + ((Shield)ItemToInspect).AC;
		}
		else if (ItemManager.IsFood(ItemToInspect))
		{
			itemDescriptionLabel.text += "This looks edible.";
		}
		
		foreach (StatBonus bonus in ItemToInspect.Bonuses)
		{
			// Bonuses are appended with no separator between them; for example, a Str bonus of 2
			// adds "+2 Str".
			itemDescriptionLabel.text += "+" + bonus.Value + " " + bonus.Stat.ToString();
		}
		
		if (AllowBuy)
		{
			itemDescriptionLabel.text += "\n" + ItemToInspect.Price + " Gold";
		}
	}
	
	void FindInventory()
	{
		// If several Player objects report isMine, the last one found supplies the inventory.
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
