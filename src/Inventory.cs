using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's bag. Capacity matches the number of inventory slots on screen.
/// </summary>
public class Inventory : MonoBehaviour {

	public List<Item>	Bag			= new List<Item>();
	public int			Capacity	= 8;

	public bool HasRoom {
		get { return Bag.Count < Capacity; }
	}

	// Use this for initialization
	void Start () {
		// The owner starts with the rusty sword in the bag and in hand, so it can attack.
		// It is selected directly, because StatManager may not have started yet.
		if (networkView.isMine) {
			Weapon sword = (Weapon)Item.GetItem(ItemName.ShortSword_Rusty);
			Bag.Add(sword);
			GetComponent<WeaponManager>().SelectWeapon(sword);
		}
	}

	// Returns false when the bag is full
	public bool AddToBag(Item item) {
		if (!HasRoom) {
			return false;
		}
		Bag.Add(item);
		return true;
	}

	// Items handed in are fresh copies, so the first one with the same name goes
	public void RemoveFromBag(Item item) {
		for (int i = 0; i < Bag.Count; ++i) {
			if (Bag[i].ItemName == item.ItemName) {
				Bag.RemoveAt(i);
				return;
			}
		}
	}

	public void Equip(Item item) {
		if (item is Weapon) {
			GetComponent<WeaponManager>().SelectWeapon((Weapon)item);
		}
		else if (item is Shield) {
			GetComponent<WeaponManager>().SelectShield((Shield)item);
		}
		GetComponent<StatManager>().CalculateStats();
	}

	// Folder where the name, skin and stats files are kept
	public static string GetDocumentsPath () {
		return Application.persistentDataPath;
	}
}
