using UnityEngine;

/// <summary>
/// Applies a used item to the local player. Weapons and shields are equipped, food is taken out of
/// the bag and health is regenerated with an argument of 25, and any other item does nothing. The
/// player is looked up each frame until found, and IsFood also serves InspectItem's description.
/// </summary>
public class ItemManager : MonoBehaviour
{
	GameObject player;
	
	void Update ()
	{
		if (player == null)
		{
			FindPlayer();
		}
	}
	
	public void Use(Item item)
	{
		// Use reads player, which stays null until Update has found an object with a NetworkView
		// that isMine.
		if (item is Weapon || item is Shield)
		{
			GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("Equipped " + item.Name);
			player.GetComponent<Inventory>().Equip(item);
		}
		else if (IsFood(item))
		{
			GameObject.Find("HUD Message").GetComponent<HUDMessage>().ShowMessage("You eat " + item.Name + "\nIt recovers some health");
			player.GetComponent<Inventory>().RemoveFromBag(item);
			player.GetComponent<HealthController>().RegenHealthPercent(25);
		}
	}
	
	public static bool IsFood(Item item)
	{
		return IsFood(item.ItemName);
	}
	
	public static bool IsFood(ItemName name)
	{
		// Only Apple and Egg count as food.
		return (name == ItemName.Apple || name == ItemName.Egg);
	}
	
	void FindPlayer()
	{
		foreach (GameObject netplayer in GameObject.FindGameObjectsWithTag("Player"))
		{
			NetworkView netView = netplayer.GetComponent<NetworkView>();
			if (netView.isMine)
			{
				player = netplayer;
			}
		}
	}
}
