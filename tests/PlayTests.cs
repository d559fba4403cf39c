/*
 * Plays in the start scene through World: each test reaches the local player through w.Player and
 * its components. It drives the player with key presses, mouse holds, clicks on screen objects,
 * direct moves of its transform and RPCs on its network view. Time passes only through Host.Frame
 * and Host.Run, so distances, health and day-cycle values are checked against known elapsed
 * seconds. OpenSlot is shared by the inventory tests: it opens the inventory if needed and clicks
 * a slot, which replaces that screen with the inspect screen. Removal is checked by w.Find
 * returning null, and GameObject.Find also skips inactive objects.
 */
using System;
using UnityEngine;
using Xunit;

// Playing in the world, through the world scene and its player.
public class PlayTests
{
	/// <summary>
	/// Drops the height and normalises, so facing is compared on the ground plane; a straight-up
	/// vector gives the zero vector.
	/// </summary>
	static Vector3 Flat (Vector3 v) { return new Vector3 (v.x, 0, v.z).normalized; }

	/// <summary>
	/// Slot n shows bag item n−1: slot 1 is the starting sword, and added items follow in the order
	/// they were added.
	/// </summary>
	static void OpenSlot (World w, int slot)
	{
		// A screen shown again finds the player in its first frame and fills in the next.
		if (w.Find ("Inventory Screen") == null) w.Press (KeyCode.I);
		Host.Frame ();
		w.Click ("Inventory Screen/Slot " + slot);
		Host.Frame ();
		Host.Frame ();
	}

	[Fact]
	public void JoystickMovesThePlayerCameraRelativeWithGravityAndRolls ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Transform player = w.Player.transform;
			// The player starts within 0.6 of PlayerSpawn; the mob is destroyed so it plays no
			// part in the movement checks.
			Assert.True (Vector3.Distance (player.position, w.Find ("PlayerSpawn").transform.position) < 0.6f);
			UnityEngine.Object.Destroy (w.Find ("Mob"));
			Host.Frame ();

			// Left alone, the joystick neither moves the player nor turns the camera.
			Transform pivot = w.Find ("Pivot").transform;
			Quaternion still = pivot.rotation;
			Vector3 start = player.position;
			Host.Run (0.2f);
			Assert.Equal (still, pivot.rotation);
			Assert.Equal (start, player.position);

			// Straight up from the joystick's centre is the camera's forward, at full force.
			Host.Mouse (100, 180, true);
			Host.Run (0.5f);
			Vector3 moved = player.position - start;
			// At speed 5, which the boost check below returns to, 0.5 s gives 2.5 along z, the
			// camera's forward here, inside 2.2 to 2.6. X barely changes and the height stays at
			// 1.
			Assert.InRange (moved.z, 2.2f, 2.6f);
			Assert.InRange (moved.x, -0.05f, 0.05f);
			Assert.Equal (1f, player.position.y, 2);
			Assert.True (Vector3.Dot (player.forward, Vector3.forward) > 0.99f);
			Transform rig = w.Find ("Camera Rig").transform;
			// The camera rig follows at 1.79 above and 1.16 behind the player, within 0.01.
			Assert.True (Vector3.Distance (rig.position, player.position + new Vector3 (0, 1.79f, -1.16f)) < 0.01f);

			// To the right at half force.
			Host.Mouse (140, 100, true);
			Host.Run (0.2f);
			Assert.True (Vector3.Dot (player.forward, Vector3.right) > 0.99f);

			// In the air, gravity pulls it down and the joystick steers a quarter as much.
			Host.Mouse (100, 180, true);
			// The move to (0, 30, 0) resets z to 0. A quarter of speed 5 for 0.5 s is 0.625,
			// inside 0.5 to 0.7, and within 3 more seconds the player lands back at height 1.
			player.position = new Vector3 (0, 30, 0);
			Host.Run (0.5f);
			Assert.InRange (player.position.z, 0.5f, 0.7f);
			Assert.True (player.position.y < 29);
			Host.Run (3);
			Assert.Equal (1f, player.position.y, 2);

			CameraRelativeControlExtForWeb control = w.Player.GetComponent<CameraRelativeControlExtForWeb> ();
			// X raises speed from 5 to 20 for under 0.9 s; the mouse is released afterwards.
			w.Press (KeyCode.X);
			Assert.Equal (20f, control.speed);
			Host.Run (0.9f);
			Assert.Equal (5f, control.speed);
			Host.Mouse (100, 100, false);

			// Z turns the camera rig to look the way the player faces.
			w.Press (KeyCode.Z);
			Assert.True (Vector3.Dot (w.Find ("Camera Rig").transform.forward, player.forward) > 0.99f);
			w.NoErrors ();
		}
	}

	[Fact]
	public void HoursRunWithSunSkyAndNightLight ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			DayNightCycle cycle = w.Get<DayNightCycle> ("TimeOfDayPrefab");
			// The cycle starts at hour 9. After SetHour(16.9) the hour reads 16 and the night
			// light is off. The sun's x angle is slider × 360 − 90 and the skybox blend is 1 −
			// (slider − 0.5) × 2; for example, slider 0.75 gives 180 degrees and blend 0.5.
			Assert.Equal (9, cycle.Hour);
			cycle.SetHour (16.9f);
			Host.Run (0.1f);
			Assert.Equal (16, cycle.Hour);
			Assert.False (w.Get<Light> ("Night Light").enabled);
			Assert.Equal (cycle.slider * 360 - 90, cycle.sun.transform.localEulerAngles.x, 0);
			Assert.True (Vector3.Dot (cycle.sun.transform.forward, Quaternion.Euler (cycle.slider * 360 - 90, 0, 0) * Vector3.forward) > 0.999f);
			Assert.Equal (1 - (cycle.slider - 0.5f) * 2, RenderSettings.skybox.GetFloat ("_Blend"), 2);

			float before = cycle.slider;
			Host.Run (0.2f);
			// normal is the slider's gain over 0.2 s at normal speed; it is the base for the N-key
			// ratio below.
			float normal = cycle.slider - before;
			// One step a frame, not one for each GUI event: 0.2 s of a 1440 s day.
			Assert.InRange (normal * 1440, 0.18f, 0.22f);
			// The frame after pressing N lets the hold take effect before measuring. About 100
			// times normal speed over 0.2 s is about 20 game minutes, because 1440 s make 24
			// hours. That carries 16.9 past 17 and turns the night light on.
			Host.Hold (KeyCode.N, true);
			Host.Frame ();
			before = cycle.slider;
			Host.Run (0.2f);
			Host.Hold (KeyCode.N, false);
			Assert.InRange ((cycle.slider - before) / normal, 90f, 110f);
			Host.Frame ();
			Assert.Equal (17, cycle.Hour);
			Assert.True (w.Get<Light> ("Night Light").enabled);
		}
	}

	[Fact]
	public void WalkingOntoADropOffersItsItemUnlessTheBagIsFull ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Inventory bag = w.Player.GetComponent<Inventory> ();
			UILabel label = w.Find ("PickUpButton/Label").GetComponent<UILabel> ();
			Assert.False (label.enabled);
			Vector3 drop = w.Find ("Apple Drop").transform.position;

			// Standing on the drop shows the label with the item name; 5 away, PickUpButton is no
			// longer found.
			w.Player.transform.position = drop;
			Host.Frame ();
			Assert.True (label.enabled);
			Assert.Equal ("Tap to pick up\nApple", label.text);
			w.Player.transform.position = drop + new Vector3 (5, 0, 0);
			Host.Frame ();
			Assert.Null (w.Find ("PickUpButton"));
			// A drop that appears while the button is hidden offers its item too.
			GameObject other = (GameObject)UnityEngine.Object.Instantiate (w.Find ("Apple Drop"), drop + new Vector3 (0, 0, 6), Quaternion.identity);
			Host.Frame ();
			w.Player.transform.position = other.transform.position;
			Host.Frame ();
			Assert.NotNull (w.Find ("PickUpButton"));
			UnityEngine.Object.Destroy (other);
			w.Player.transform.position = drop + new Vector3 (5, 0, 0);
			Host.Frame ();

			while (bag.HasRoom) bag.AddToBag (Item.GetItem (ItemName.Egg));
			w.Player.transform.position = drop;
			Host.Frame ();
			w.Press (KeyCode.F);
			Assert.Equal ("Inventory full", w.Text ("HUD Message"));
			Assert.NotNull (w.Find ("Apple Drop"));
			Assert.NotNull (w.Find ("PickUpButton"));

			// After one egg is removed, the player steps away and back so the drop is offered
			// again. The click then puts the apple last in the bag and removes the drop.
			bag.RemoveFromBag (Item.GetItem (ItemName.Egg));
			w.Player.transform.position = drop + new Vector3 (5, 0, 0);
			Host.Frame ();
			w.Player.transform.position = drop;
			Host.Frame ();
			w.Click ("PickUpButton");
			Assert.Equal (ItemName.Apple, bag.Bag[bag.Bag.Count - 1].ItemName);
			Assert.Null (w.Find ("Apple Drop"));
			w.NoErrors ();
		}
	}

	[Fact]
	public void InventoryShowsTheBagAndInspectsAnItem ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Inventory bag = w.Player.GetComponent<Inventory> ();
			bag.AddToBag (Item.GetItem (ItemName.Round_Wooden));
			bag.AddToBag (Item.GetItem (ItemName.Apple));
			bag.AddToBag (Item.GetItem (ItemName.Azure_Blade));
			w.Press (KeyCode.I);
			Host.Frame ();
			Host.Frame ();
			Assert.Equal ("Sword", w.Get<UIImageButton> ("Slot 1").normalSprite);
			Assert.Equal ("ButtonBase", w.Get<UIImageButton> ("Slot 5").normalSprite);
			w.Click ("Inventory Button");
			Assert.Null (w.Find ("Inventory Screen"));

			OpenSlot (w, 1);
			// Inspecting replaces the inventory screen, and a bag item offers Use but not Buy.
			Assert.Null (w.Find ("Inventory Screen"));
			Assert.Equal ("Sword", w.Get<UISprite> ("ItemPortrait").spriteName);
			Assert.Equal ("Rusty Short Sword", w.Text ("Inspect Item/ItemName"));
			// Weapon text is type, then damage, each line ending in a newline; a shield shows its
			// AC and food a line of text. The blade adds a stat line, and its name takes the
			// colour Item.GetColor gives.
			Assert.Equal ("Sword\n3 Damage\n", w.Text ("ItemDescription"));
			Assert.NotNull (w.Find ("Inspect Item/Use"));
			Assert.Null (w.Find ("Inspect Item/Buy"));

			OpenSlot (w, 2);
			Assert.Equal ("AC: 4", w.Text ("ItemDescription"));
			OpenSlot (w, 3);
			Assert.Equal ("This looks edible.", w.Text ("ItemDescription"));
			OpenSlot (w, 4);
			Assert.Equal ("Magic\n150 Damage\n+1 Str", w.Text ("ItemDescription"));
			Assert.Equal (Item.GetColor (Item.GetItem (ItemName.Azure_Blade)), w.Get<UILabel> ("Inspect Item/ItemName").color);
			w.NoErrors ();
		}
	}

	[Fact]
	public void UsingEquipsWeaponsAndShieldsAndEatsFood ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Inventory bag = w.Player.GetComponent<Inventory> ();
			bag.AddToBag (Item.GetItem (ItemName.Azure_Blade));
			bag.AddToBag (Item.GetItem (ItemName.Kite_Wooden));
			bag.AddToBag (Item.GetItem (ItemName.Apple));
			int str = w.Player.GetComponent<StatManager> ().Str;

			// Slot 2 is the blade, since the starting sword holds slot 1.
			OpenSlot (w, 2);
			w.Click ("Inspect Item/Use");
			Assert.Equal ("Equipped Azure Blade", w.Text ("HUD Message"));
			Assert.Null (w.Find ("Inspect Item"));
			// The shown model is looked up under the mount by its own name, which differs from the
			// item's name, and the starting Sword model is hidden.
			Transform weapons = w.Player.transform.FindChild ("player/Weapon Mount/Weapons(Clone)");
			Assert.True (weapons.FindChild ("Thunderfury").gameObject.activeSelf);
			Assert.False (weapons.FindChild ("Sword").gameObject.activeSelf);
			Assert.Equal (str + 1, w.Player.GetComponent<StatManager> ().Str);

			OpenSlot (w, 3);
			w.Click ("Inspect Item/Use");
			Transform shields = w.Player.transform.FindChild ("player/Shield Mount/Shields(Clone)");
			Assert.True (shields.FindChild ("Kite Wooden").gameObject.activeSelf);
			Assert.False (shields.FindChild ("Round Wooden").gameObject.activeSelf);

			HealthController health = w.Player.GetComponent<HealthController> ();
			// Eating at 40 health gives 65, so the apple restores 25. The bag had 4 items and
			// keeps 3, so the apple is used up.
			health.Health = 40;
			OpenSlot (w, 4);
			w.Click ("Inspect Item/Use");
			Assert.Equal (65f, health.Health);
			Assert.Equal (3, bag.Bag.Count);
			Assert.Equal ("You eat Apple\nIt recovers some health", w.Text ("HUD Message"));
			w.NoErrors ();
		}
	}

	[Fact]
	public void DroppingTakesTheItemOutOfTheBag ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			// The starting sword is the only item, so dropping it empties the bag and logs its
			// full name.
			OpenSlot (w, 1);
			w.Click ("Inspect Item/Drop");
			Assert.Empty (w.Player.GetComponent<Inventory> ().Bag);
			Assert.Null (w.Find ("Inspect Item"));
			Assert.Contains ("Dropped Rusty Short Sword", w.Log);
		}
	}

	[Fact]
	public void ShopSellsForGold ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			StatManager stats = w.Player.GetComponent<StatManager> ();
			GameObject shop = w.Get<CommonUI> ("CommonUI").ShopBuyScreen;
			// The shop is opened by activating it and giving it a list; slot 3 has no item, so its
			// name is empty. The prices read are 10 for the apple and 100 for the shield.
			shop.SetActive (true);
			shop.GetComponent<ShopBuyScreen> ().SetUpShop (new[] { ItemName.Apple, ItemName.Round_Wooden });
			Host.Frame ();
			Assert.Equal ("Apple", w.Get<UIImageButton> ("Shop Slot 1").normalSprite);
			Assert.Equal ("Apple", w.Text ("Shop Slot 1/Item Name"));
			Assert.Equal ("10 Gold", w.Text ("Shop Slot 1/Price"));
			Assert.Equal (string.Empty, w.Text ("Shop Slot 3/Item Name"));
			Assert.Equal ("0 Gold", w.Text ("Shop Buy Screen/Gold"));

			// Clicking a shop slot closes the shop and inspects the item with its price, offering
			// Buy instead of Use.
			w.Click ("Shop Slot 2");
			Host.Frame ();
			Assert.Null (w.Find ("Shop Buy Screen"));
			Assert.Equal ("AC: 4\n100 Gold", w.Text ("ItemDescription"));
			Assert.Null (w.Find ("Inspect Item/Use"));
			w.Click ("Inspect Item/Buy");
			Assert.Equal ("You cannot afford that item", w.Text ("HUD Message"));

			// With 150 gold, the 100-gold shield leaves 50 and goes to bag index 1, right after
			// the starting sword.
			stats.Gold = 150;
			shop.SetActive (true);
			w.Click ("Shop Slot 2");
			Host.Frame ();
			w.Click ("Inspect Item/Buy");
			Assert.Equal ("Bought Wooden Round Shield", w.Text ("HUD Message"));
			Assert.Equal (50, stats.Gold);
			Assert.Equal (ItemName.Round_Wooden, w.Player.GetComponent<Inventory> ().Bag[1].ItemName);
			// Activating the shop again and running a frame refreshes its gold label.
			shop.SetActive (true);
			Host.Frame ();
			Assert.Equal ("50 Gold", w.Text ("Shop Buy Screen/Gold"));
			w.NoErrors ();
		}
	}

	[Fact]
	public void KillsLevelThePlayerAndTheStatsScreenShowsIt ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			StatManager stats = w.Player.GetComponent<StatManager> ();
			NetworkView view = w.Player.networkView;
			w.Press (KeyCode.C);
			Host.Frame ();
			Assert.Equal ("STR: 1\nCON: 1\nINT: 1\n\nGold: 0\n", w.Text ("StatsLabel"));

			// A level-3 kill gives 55, as CalculateExpForMob(3, 1) does. Seven level-1 kills add 7
			// × 50 = 350, which makes 405 and passes the 400 needed for level 2.
			view.RPC ("GiveKill", RPCMode.All, view.viewID, 3);
			Assert.Equal (55, stats.Exp);
			for (int i = 0; i < 7; i++) view.RPC ("GiveKill", RPCMode.All, view.viewID, 1);
			Assert.Equal (2, stats.Level);
			Assert.Equal ("DING! Reached level 2", w.Text ("HUD Message"));
			Host.Frame ();
			Assert.Equal ("2", w.Text ("Level Label"));
			// The bar shows progress from 400 to 880: (405 − 400) / 480 ≈ 0.0104.
			Assert.Equal ((405f - 400f) / (880f - 400f), w.Get<UISlider> ("Exp Bar").sliderValue, 3);
			Assert.Contains ("level:2", System.IO.File.ReadAllLines (System.IO.Path.Combine (w.DataDir, "stats.txt")));
			// Pressing C again closes the stats screen, so the key toggles it.
			w.Press (KeyCode.C);
			Assert.Null (w.Find ("Stats Screen"));
		}
	}

	[Fact]
	public void FightingTheMobUntilItDiesThenDyingAndRespawning ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Transform player = w.Player.transform;
			HealthController me = w.Player.GetComponent<HealthController> ();
			HealthController mob = w.Get<HealthController> ("Mob");
			// The player spawns facing the mob on the ground plane.
			Assert.True (Vector3.Dot (player.forward, Flat (mob.transform.position - player.position)) > 0.99f);

			// Attacks come at most every 750 ms, counted from the spawn too.
			w.Press (KeyCode.Space);
			Host.Run (0.2f);
			// The mob is still at 30 after the first press. The second press, 0.8 s later and past
			// the 750 ms gap, takes 1 to 4 off.
			Assert.Equal (30f, mob.Health);
			Host.Run (0.6f);
			w.Press (KeyCode.Space);
			Host.Run (0.2f);
			Assert.InRange (mob.Health, 26f, 29f);
			Assert.NotEmpty (UnityEngine.Object.FindObjectsOfType (typeof (FloatingText)));
			// The mob strikes back within 4 s. The health bar then shows health over 100, and one
			// heart indicator appears.
			w.Until (() => me.Health < 100, 4);
			Assert.Equal (me.Health / 100f, w.Get<UISlider> ("Health Bar").sliderValue, 3);
			Assert.Single (GameObject.FindGameObjectsWithTag ("HeartIndicator"));

			// Each hit takes 1 to 151 with this blade.
			w.Player.GetComponent<Inventory> ().Equip (Item.GetItem (ItemName.Azure_Blade));
			// Each round waits 0.8 s before pressing, so the gap has passed; ten rounds bound the
			// loop.
			for (int i = 0; i < 10 && !mob.Dead; i++) {
				Host.Run (0.8f);
				w.Press (KeyCode.Space);
				Host.Run (0.2f);
			}
			Assert.True (mob.Dead);
			// The 50 exp matches CalculateExpForMob(1, 1) for the kill.
			Assert.Equal (50, w.Player.GetComponent<StatManager> ().Exp);

			// A shield takes 1 to its AC off a hit.
			w.Player.GetComponent<Inventory> ().Equip (Item.GetItem (ItemName.Tower_Wooden));
			me.Health = 50;
			// 10 damage less the shield's cut, taken from 50, must leave 41 to 49.
			w.Player.networkView.RPC ("TakeDamage", RPCMode.All, w.Player.networkView.viewID, 10f, w.Player.networkView.viewID);
			Assert.InRange (me.Health, 41f, 49f);
			me.Health = 50;
			// 5% comes back every 10 s; the dead mob is removed some seconds after its death.
			w.Until (() => me.Health > 50, 11);
			Assert.Equal (55f, me.Health);
			w.Until (() => w.Find ("Mob") == null, 6);

			// 1000 damage kills the player, turns off its CharacterController and empties the
			// health bar. After 4.5 s the player is still dead, and it respawns at full health
			// within one more second, 0.4 to 0.6 from the origin in x.
			w.Player.networkView.RPC ("TakeDamage", RPCMode.All, w.Player.networkView.viewID, 1000f, w.Player.networkView.viewID);
			Assert.True (me.Dead);
			Assert.False (w.Player.GetComponent<CharacterController> ().enabled);
			Host.Frame ();
			Assert.Equal (0f, w.Get<UISlider> ("Health Bar").sliderValue);
			Host.Run (4.5f);
			Assert.True (me.Dead);
			w.Until (() => !me.Dead, 1);
			Assert.Equal (me.TotalHealth, me.Health);
			Assert.True (w.Player.GetComponent<CharacterController> ().enabled);
			Assert.InRange (Math.Abs (player.position.x), 0.4f, 0.6f);
			w.NoErrors ();
		}
	}

	[Fact]
	public void TriggersLoadAndShowTilesAndFarTilesHide ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			Transform player = w.Player.transform;
			player.position = w.Find ("Scene Trigger").transform.position;
			// On the Scene Trigger, the HUD shows Loading for a frame and B4 is present the next.
			// Stepping off and back on does not load it again, since w.Levels lists it once.
			Host.Frame ();
			Assert.Equal ("Loading", w.Text ("HUD Message"));
			Host.Frame ();
			Assert.NotNull (w.Find ("Tile Forest B4"));
			player.position = Vector3.zero;
			Host.Frame ();
			player.position = w.Find ("Scene Trigger").transform.position;
			Host.Run (0.1f);
			Assert.Single (w.Levels.FindAll (l => l == "Tile Forest B4"));

			player.position = w.Find ("Tile Trigger").transform.position;
			Host.Frame ();
			GameObject west = w.Find ("Tile Forest B2");
			Assert.NotNull (west);

			// Far away: B4 goes, B2 hides; back near, B2 comes back.
			player.position = new Vector3 (1000, 1, 0);
			Host.Run (10.2f);
			Assert.Null (w.Find ("Tile Forest B4"));
			// B2 stays in the scene while far away: only its first child is switched off, so the
			// reference stays usable when it comes back.
			Assert.False (west.transform.GetChild (0).gameObject.activeSelf);
			player.position = new Vector3 (0, 1, 0);
			Host.Run (5);
			Assert.True (west.transform.GetChild (0).gameObject.activeSelf);

			// Respawn brings a tile hidden by SetTileActive(false) back at once, without waiting
			// for the player to come near.
			west.GetComponent<ProximityLoader> ().SetTileActive (false);
			w.Player.GetComponent<HealthController> ().Respawn ();
			Assert.True (west.transform.GetChild (0).gameObject.activeSelf);
			w.NoErrors ();
		}
	}
}
