/*
 * Defines item data types and a factory that builds each catalogue entry from an ItemName. GetItem
 * switches on the enum and returns a fresh Weapon, Shield, Armour or plain Item, setting name,
 * sprite, damage or AC, price, colour and bonuses; unlisted names fall back to a generic item.
 * GetColor maps an item's Colour to the text colour for its name, and the subclasses carry the
 * extra stats for each kind of equipment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a stat with the flat amount it adds; items keep these in Bonuses.
/// </summary>
public struct StatBonus{
	public Stat	Stat;
	public int	Value;

	public StatBonus(Stat stat, int val) {
		Stat	= stat;
		Value	= val;
	}
}



public class Item {
	public ItemName					ItemName;
	public string					Name;
	public string					SpriteName;
	/// <summary>
	/// Stays at 10 for any item whose GetItem branch sets no price, such as the rusty sword, the
	/// bronze platemail and food.
	/// </summary>
	public int						Price = 10;
	public ItemColour				Colour;
	/// <summary>
	/// Each instance gets its own list, so adding a bonus to one item never changes another.
	/// </summary>
	public List<StatBonus>			Bonuses = new List<StatBonus>();

	public Item(ItemName itemName, string name, string spriteName) {
		ItemName = itemName;
		Name = name;
		SpriteName = spriteName;
	}

	#region GetItem
	//--------------------------------------------------------------------------------
	// GetItem Method
	// Returns a new instance of an item according to a specified ItemName enum
	//--------------------------------------------------------------------------------
	public static Item GetItem(ItemName name) {

		//Temporary weapon and shield variables
		Weapon weapon = null;
		// Each branch fills whichever temporary matches its type, sets the extra fields, then
		// returns it.
		Shield shield = null;


		// Every case constructs a new object, so callers may change the returned item's fields
		// without affecting later results.
		switch (name) {
		//WEAPONS
			#region Weapons
		//Short Swords, Rust/Bronze/Iron/Steel
		case ItemName.ShortSword_Rusty:
			// The cheapest sword sets no price and so keeps the base default of 10.
			return new Weapon(name, "Rusty Short Sword", "Sword", WeaponType.Sword, 3);
		case ItemName.ShortSword_Bronze:
			weapon = new Weapon(name, "Bronze Short Sword", "Sword", WeaponType.Sword, 5);
			weapon.Price = 50;
			return weapon;
		case ItemName.ShortSword_Iron:
			weapon = new Weapon(name, "Iron Short Sword", "Sword", WeaponType.Sword, 10);
			weapon.Price = 250;
			return weapon;
		case ItemName.ShortSword_Steel:
			weapon = new Weapon(name, "Steel Short Sword", "Sword", WeaponType.Sword, 20);
			weapon.Price = 500;
			return weapon;
		//Scimitars, Bronze/Iron/Steel
		case ItemName.Scimitar_Bronze:
			// Scimitars outclass the other common weapons of the same metal, e.g. bronze deals 30
			// against 5, and cost more.
			weapon = new Weapon(name, "Bronze Scimitar", "Scimitar", WeaponType.Scimitar, 30);
			weapon.Price = 750;
			return weapon;
		case ItemName.Scimitar_Iron:
			weapon = new Weapon(name, "Iron Scimitar", "Scimitar", WeaponType.Scimitar, 50);
			weapon.Price = 1000;
			return weapon;
		case ItemName.Scimitar_Steel:
			weapon = new Weapon(name, "Steel Scimitar", "Scimitar", WeaponType.Scimitar, 100);
			weapon.Price = 1250;
			return weapon;
		//Hammers, Bronze/Iron/Steel
		case ItemName.Hammer_Bronze:
			weapon = new Weapon(name, "Bronze Hammer", "Hammer", WeaponType.Hammer, 5);
			weapon.Price = 50;
			return weapon;
		case ItemName.Hammer_Iron:
			weapon = new Weapon(name, "Iron Hammer", "Hammer", WeaponType.Hammer, 10);
			weapon.Price = 250;
			return weapon;
		case ItemName.Hammer_Steel:
			weapon = new Weapon(name, "Steel Hammer", "Hammer", WeaponType.Hammer, 20);
			weapon.Price = 500;
			return weapon;
		//Axes, Bronze/Iron/Steel
		case ItemName.Axe_Bronze:
			weapon = new Weapon(name, "Bronze Axe", "Axe", WeaponType.Axe, 5);
			weapon.Price = 50;
			return weapon;
		case ItemName.Axe_Iron:
			weapon = new Weapon(name, "Iron Axe", "Axe", WeaponType.Axe, 10);
			weapon.Price = 250;
			return weapon;
		case ItemName.Axe_Steel:
			weapon = new Weapon(name, "Steel Axe", "Axe", WeaponType.Axe, 20);
			weapon.Price = 500;
			return weapon;
		//Maces, Bronze/Iron/Steel
		case ItemName.Mace_Bronze:
			weapon = new Weapon(name, "Bronze Mace", "Mace", WeaponType.Mace, 5);
			weapon.Price = 50;
			return weapon;
		case ItemName.Mace_Iron:
			weapon = new Weapon(name, "Iron Mace", "Mace", WeaponType.Mace, 10);
			weapon.Price = 250;
			return weapon;
		case ItemName.Mace_Steel:
			weapon = new Weapon(name, "Steel Mace", "Mace", WeaponType.Mace, 20);
			weapon.Price = 500;
			return weapon;
			#endregion Weapons
		//UNIQUE WEAPONS
			#region Unique Weapons
		case ItemName.Gem_Encrusted_Scimitar:
			weapon = new Weapon(name, "Gem Encrusted Scimitar", "Scimitar_Green", WeaponType.Scimitar, 125);
			// Setting Colour lets GetColor tint the name; blue uniques deal 175 damage against 125
			// or 150 for green.
			weapon.Colour = ItemColour.Green;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Enchanted_Black_Mace:
			weapon = new Weapon(name, "Enchanted Black Mace", "Mace_Green", WeaponType.Mace, 125);
			weapon.Colour = ItemColour.Green;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Jade_Hammer_Of_Pestilence:
			weapon = new Weapon(name, "Jade Hammer Of Pestilence", "Hammer_Green", WeaponType.Hammer, 125);
			weapon.Colour = ItemColour.Green;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Arcane_Sabre_Of_Obliteration:
			weapon = new Weapon(name, "Arcane Sabre Of Obliteration", "Obsidian_Green", WeaponType.Magic, 150f);
			weapon.Colour = ItemColour.Green;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Dark_Blade_Of_Searing:
			weapon = new Weapon(name, "Dark Blade Of Searing", "Obsidian_Green", WeaponType.Magic, 150f);
			weapon.Colour = ItemColour.Green;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Broken_Sabre_Of_The_Ancients:
			weapon = new Weapon(name, "Broken Sabre Of The Ancients", "Obsidian_Blue", WeaponType.Magic, 175f);
			weapon.Colour = ItemColour.Blue;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Tarnished_Sabre_Of_The_Abyss:
			weapon = new Weapon(name, "Tarnished Sabre Of The Abyss", "Obsidian_Blue", WeaponType.Magic, 175f);
			weapon.Colour = ItemColour.Blue;
			weapon.Price = 1250;
			return weapon;
		case ItemName.Azure_Blade:
			weapon = new Weapon(name, "Azure Blade", "Thunderfury_Green", WeaponType.Magic, 150f);
			weapon.Colour = ItemColour.Green;
			// The Azure Blade is the only entry that adds a stat bonus: +1 Str.
			weapon.Bonuses.Add(new StatBonus(Stat.Str, 1));
			weapon.Price = 1250;
			return weapon;
		case ItemName.Ethereal_Blade:
			weapon = new Weapon(name, "Ethereal Blade", "Thunderfury_Blue", WeaponType.Magic, 175f);
			weapon.Colour = ItemColour.Blue;
			weapon.Price = 1250;
			return weapon;
			#endregion
		case ItemName.Round_Wooden:
			// Shield AC rises with size: round 4, kite 6, tower 8.
			shield = new Shield(name, "Wooden Round Shield", "RoundWooden", ShieldType.Round_Wooden, 4);
			shield.Price = 100;
			return shield;
		case ItemName.Kite_Wooden:
			shield = new Shield(name, "Wooden Kite Shield", "KiteWooden", ShieldType.Kite_Wooden, 6);
			shield.Price = 250;
			return shield;
		case ItemName.Tower_Wooden:
			shield = new Shield(name, "Wooden Tower Shield", "TowerWooden", ShieldType.Tower_Wooden, 8);
			shield.Price = 500;
			return shield;
		//ARMOUR
		case ItemName.Armour_Plate_Bronze:
			// The armour sets slot and model name but no AC or price, so it keeps AC 1 and Price
			// 10.
			Armour armour = new Armour(name, "Bronze Platemail", "0088_Plate_Chest_Armor_64", ArmourType.Plate, ArmourSlot.Chest, "Armour_Plate");
			return armour;
		//FOOD
		case ItemName.Apple:
			// Food uses the enum identifier itself as the display name, e.g. Apple.
			return new Item(name, name.ToString(), "Apple");
		case ItemName.Egg:
			return new Item(name, name.ToString(), "Egg");
		default:
			// Any ItemName without a case gets a plain item named after the enum value with the
			// Unknown sprite, rather than an exception.
			return new Item(name, name.ToString(), "Unknown");
		}
	}
	#endregion GetItem

	#region GetColor
	//--------------------------------------------------------------------------------
	// GetColor Method
	// Returns the colour that the text should be according to the item type.
	//--------------------------------------------------------------------------------
	public static Color GetColor(Item item) {
		// Unity colours take channels from 0 to 1, so each byte value is divided by 255; green 207
		// becomes about 0.81.
		switch (item.Colour) {
			case ItemColour.Green:
				return new Color(50f/255f, 207f/255f, 32f/255f);
			case ItemColour.Blue:
				return new Color(41f/255f, 127f/255f, 178f/255f);
			case ItemColour.Purple:
				return new Color(148f/255f, 48f/255f, 248f/255f);
			default:
				// Any other Colour value renders white.
				return Color.white;
		}
	}
	#endregion GetColor

}

#region Weapon Class
/// <summary>
/// Range and Speed keep their defaults of 2.5 and 750, because neither this constructor nor GetItem
/// sets them.
/// </summary>
public class Weapon : Item {
	public WeaponType WeaponType;
	public float Damage = 10f;
	public float Range	= 2.5f;
	public int	Speed	= 750;

	public Weapon(ItemName itemName, string name, string spriteName, WeaponType type, float damage) : base(itemName, name, spriteName){
		WeaponType = type;
		Damage	= damage;
	}
}
#endregion

#region Shield Class
/// <summary>
/// A shield adds only its type and AC to the base item.
/// </summary>
public class Shield : Item {
	public ShieldType ShieldType;
	public float AC = 1;

	public Shield(ItemName itemName, string name, string spriteName, ShieldType type, float ac) : base(itemName, name, spriteName) {
		ShieldType = type;
		AC = ac;
	}

}
#endregion

#region Armour Class
/// <summary>
/// ModelName is stored beside the sprite name; AC is not a constructor argument, so it stays at 1
/// unless set afterwards.
/// </summary>
public class Armour : Item {
	public ArmourType ArmourType;
	public ArmourSlot Slot;
	public string ModelName;
	public float AC = 1;

	public Armour(ItemName itemName, string name, string spriteName, ArmourType type, ArmourSlot slot, string modelName) : base(itemName, name, spriteName) {
		ArmourType	= type;
		Slot		= slot;
		ModelName	= modelName;
	}

}
#endregion
