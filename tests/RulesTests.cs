/*
 * Checks the rule code directly where it is static, and through the start scene where it needs a
 * player. It covers the item catalogue, the experience formulas in StatManager, reading and
 * writing stats.txt, bag capacity and removal in Inventory, and equipping through WeaponManager
 * and StatManager. The catalogue and formula tests open no World. The file test writes stats.txt
 * before loading the start scene, so the player reads it as it starts.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: the item catalogue, levelling, the stats file, the bag and equipping.
public class RulesTests
{
	[Fact]
	public void CatalogueGivesFreshItemsWithTheirStatsAndColours ()
	{
		// Some names are the enum names with underscores shown as spaces, while others, such as
		// the rusty short sword, have names of their own. The Key item has no sprite of its own
		// and shows Unknown.
		Weapon sabre = (Weapon)Item.GetItem (ItemName.Tarnished_Sabre_Of_The_Abyss);
		Assert.Equal ("Tarnished Sabre Of The Abyss", sabre.Name);
		Assert.Equal (WeaponType.Magic, sabre.WeaponType);
		Assert.Equal (175f, sabre.Damage);
		Assert.Equal ("Ethereal Blade", Item.GetItem (ItemName.Ethereal_Blade).Name);
		Assert.Equal (4f, ((Shield)Item.GetItem (ItemName.Round_Wooden)).AC);
		Assert.Equal ("Apple", Item.GetItem (ItemName.Apple).Name);
		Assert.Equal ("Unknown", Item.GetItem (ItemName.Key).SpriteName);

		// GetItem returns a fresh item on each call, so changing one item's price leaves the next
		// at 50.
		Item bought = Item.GetItem (ItemName.ShortSword_Bronze);
		bought.Price = 1;
		Assert.Equal (50, Item.GetItem (ItemName.ShortSword_Bronze).Price);

		Assert.Equal (new Color (50f / 255f, 207f / 255f, 32f / 255f), Item.GetColor (Item.GetItem (ItemName.Azure_Blade)));
		Assert.Equal (new Color (41f / 255f, 127f / 255f, 178f / 255f), Item.GetColor (sabre));
		Assert.Equal (Color.white, Item.GetColor (Item.GetItem (ItemName.ShortSword_Rusty)));
	}

	[Fact]
	public void ExperienceFollowsTheLevelRules ()
	{
		// The first argument is the mob's level and the second the player's. At player level 1 a
		// mob two levels up gives 55, or 2.5 a level over the base 50, and a cap of four levels up
		// gives 60.
		Assert.Equal (400, StatManager.CalculateNextLevel (1));
		Assert.Equal (880, StatManager.CalculateNextLevel (2));
		Assert.Equal (50, StatManager.CalculateExpForMob (1, 1));
		Assert.Equal (55, StatManager.CalculateExpForMob (3, 1));
		// A mob more than four levels up rewards as four levels up.
		Assert.Equal (60, StatManager.CalculateExpForMob (10, 1));
		Assert.Equal (68, StatManager.CalculateExpForMob (8, 10));
		// Grey mobs give nothing.
		Assert.Equal (4f, StatManager.CalculateGreyLevel (10));
		Assert.Equal (0, StatManager.CalculateExpForMob (4, 10));
		Assert.Equal (0f, StatManager.CalculateGreyLevel (3));
		Assert.Equal (18f, StatManager.CalculateGreyLevel (25));
		Assert.Equal (35f, StatManager.CalculateGreyLevel (45));
	}

	[Fact]
	public void StatsFileIsReadToItsFirstBlankLineAndWrittenBack ()
	{
		using (World w = new World ()) {
			string file = Path.Combine (Application.persistentDataPath, "stats.txt");
			// Reading stops at the blank line, so the later gold:999 is ignored and the first four
			// values are taken.
			File.WriteAllLines (file, new[] { "exp:30", "level:2", "gold:40", "str:3", "", "gold:999" });
			w.Load (NetworkManager.StartScene);
			StatManager stats = w.Player.GetComponent<StatManager> ();
			Assert.Equal (new[] { 30, 2, 40, 3 }, new[] { stats.Exp, stats.Level, stats.Gold, stats.Str });

			// A negative gold value is stored as 0, and the file is rewritten at once with every
			// stat in a fixed order. Stats missing from the file are written as 1, and lockpicking
			// as 0.
			stats.Gold = -5;
			Assert.Equal (0, stats.Gold);
			Assert.Equal (new[] { "exp:30", "level:2", "gold:0", "str:3", "dex:1", "con:1", "wis:1", "int:1", "lockpicking:0" }, File.ReadAllLines (file));
			w.NoErrors ();
		}
	}

	[Fact]
	public void BagRefusesWhenFullAndRemovesByItemName ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Inventory bag = w.Player.GetComponent<Inventory> ();
			Assert.Equal (ItemName.ShortSword_Rusty, Assert.Single (bag.Bag).ItemName);
			// The bag starts with the rusty sword alone. Filling indexes 1 to Capacity − 1 adds an
			// egg at each odd index and an apple at each even one, so 4 eggs are added when 3
			// remain after one removal.
			for (int i = 1; i < bag.Capacity; i++) Assert.True (bag.AddToBag (Item.GetItem (i % 2 == 0 ? ItemName.Apple : ItemName.Egg)));
			Assert.False (bag.HasRoom);
			Assert.False (bag.AddToBag (Item.GetItem (ItemName.Apple)));

			// A fresh egg from GetItem removes one egg from the bag, so removal matches by item
			// name, not by instance.
			bag.RemoveFromBag (Item.GetItem (ItemName.Egg));
			Assert.Equal (bag.Capacity - 1, bag.Bag.Count);
			Assert.Equal (3, bag.Bag.FindAll (i => i.ItemName == ItemName.Egg).Count);
		}
	}

	[Fact]
	public void EquippingSelectsTheWeaponAndRecalculatesStats ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			StatManager stats = w.Player.GetComponent<StatManager> ();
			int str = stats.Str;
			w.Player.GetComponent<Inventory> ().Equip (Item.GetItem (ItemName.Azure_Blade));
			Assert.Equal (ItemName.Azure_Blade, w.Player.GetComponent<WeaponManager> ().SelectedWeapon.ItemName);
			Assert.Equal (str + 1, stats.Str);
			// Attack damage is the blade's 150 plus the player's level, and Str has risen by 1
			// from the blade.
			Assert.Equal (150f + stats.Level, stats.GetAttackDamage ());
		}
	}
}
