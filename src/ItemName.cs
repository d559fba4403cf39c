/*
 * Unity stores enum fields by their integer value, so changing a number here changes what saved
 * fields and inspector values refer to.
 */
using UnityEngine;

// Weapon names
// Rusty - 65536
// Bronze - 65537
// Iron - 65538
// Steel - 4099

// Shield names
// Wooden - 262144
// Metal - 262145

[System.Serializable]
public enum ItemName
{
	/// <summary>
	/// None is -1, which the slot buttons treat as an empty slot and ignore on click.
	/// </summary>
	None = -1,
	ShortSword_Rusty = 65536,
	ShortSword_Bronze = 65537,
	ShortSword_Iron = 65538,
	ShortSword_Steel = 4099,
	/// <summary>
	/// The values are sums, for example Hammer_Bronze = 65536 + 4096 = 69632 and Hammer_Steel =
	/// 65538 + 4096 = 69634.
	/// </summary>
	Hammer_Bronze = 65536 + 4096,
	Hammer_Iron = 65537 + 4096,
	Hammer_Steel = 65538 + 4096,
	Axe_Bronze = 65536 + 8192,
	Axe_Iron = 65537 + 8192,
	Axe_Steel = 65538 + 8192,
	Mace_Bronze = 65536 + 12288,
	Mace_Iron = 65537 + 12288,
	Mace_Steel = 65538 + 12288,
	Scimitar_Bronze = 65536 + 16384,
	Scimitar_Iron = 65537 + 16384,
	Scimitar_Steel = 65538 + 16384,
	
	// Magic weapons
	Gem_Encrusted_Scimitar = 65536 + 20480,
	/// <summary>
	/// The magic weapons count up from 86016, so this one is 86017 and Tarnished_Sabre_Of_The_Abyss
	/// is 86024.
	/// </summary>
	Enchanted_Black_Mace = 65536 + 20480 + 1,
	Jade_Hammer_Of_Pestilence = 65536 + 20480 + 2,
	Arcane_Sabre_Of_Obliteration = 65536 + 20480 + 3,
	Dark_Blade_Of_Searing = 65536 + 20480 + 4,
	Broken_Sabre_Of_The_Ancients = 65536 + 20480 + 5,
	Azure_Blade = 65536 + 20480 + 6,
	Ethereal_Blade = 65536 + 20480 + 7,
	Tarnished_Sabre_Of_The_Abyss = 65536 + 20480 + 8,
	
	Round_Wooden_Battered = 262144,
	Round_Wooden = 262145,
	Kite_Wooden = 262144 + 4096,
	Tower_Wooden = 262144 + 8192,
	
	Armour_Plate_Bronze = 65536 * 5,

	/// <summary>
	/// Key is 196608, and Apple and Egg follow as 196609 and 196610.
	/// </summary>
	Key = 65536 * 3,
	Apple = 65536 * 3 + 1,
	Egg = 65536 * 3 + 2
}
