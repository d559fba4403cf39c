using UnityEngine;

/// <summary>
/// The game's scenes and prefabs, built in code with the object names, tags, children and fields
/// that the scripts look up. The host runs Awake after a builder returns, so fields are set after
/// AddComponent. Art is left out: models, sprites, fonts and textures are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>Every scene that Register adds, by name.</summary>
	public static readonly string[] Names = {
		"Splash", "MainMenu", "EnterName", "SelectSkin", "Connect", "AutoConnect", "Loading",
		NetworkManager.StartScene, "Tile Forest B4"
	};

	static bool registered;

	public static void Register ()
	{
		// Scenes and resources stay registered across Host.Reset, so once is enough.
		if (registered)
			return;
		registered = true;

		Host.AddScene("Splash", BuildSplash);
		Host.AddScene("MainMenu", BuildMainMenu);
		Host.AddScene("EnterName", BuildEnterName);
		Host.AddScene("SelectSkin", BuildSelectSkin);
		Host.AddScene("Connect", BuildConnect);
		Host.AddScene("AutoConnect", BuildAutoConnect);
		Host.AddScene("Loading", BuildLoading);
		Host.AddScene(NetworkManager.StartScene, BuildWorld);
		Host.AddScene("Tile Forest B4", BuildTileForestB4);

		Host.AddResource("Player", MakePlayer);
		Host.AddResource("HeartIndicator", MakeHeartIndicator);
		Host.AddResource("FloatingText", MakeFloatingText);
		Host.AddResource("Skins/Weapons/Weapons", MakeWeapons);
		Host.AddResource("Skins/Shields/Shields", MakeShields);
		Host.AddResource("Fonts/Commodore", () => new Font());
		Host.AddResource("UI/whitesquare", () => new Texture2D(1, 1));
	}

	#region Helpers
	static GameObject Make (string name, GameObject parent)
	{
		return Make(name, parent, 0, 0, 0);
	}

	static GameObject Make (string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static UILabel Label (string name, GameObject parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A button object with its caption in a child "Label".</summary>
	static GameObject Button (string name, GameObject parent, string caption)
	{
		GameObject button = Make(name, parent);
		Label("Label", button, caption);
		return button;
	}

	static GameObject SceneButton (string name, string caption, string scene, bool async)
	{
		GameObject button = Button(name, null, caption);
		GoToScene go = button.AddComponent<GoToScene>();
		go.Scene = scene;
		go.Async = async;
		return button;
	}

	static BoxCollider Box (GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static Animation Clips (GameObject go, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names)
			animation.AddClip(name, 0.75f);
		return animation;
	}
	#endregion

	#region Menus
	static void BuildSplash ()
	{
		GameObject splash = Make("Splash", null);
		splash.AddComponent<SplashScreen>();
		Label("Title", null, "Splash");
	}

	static void BuildMainMenu ()
	{
		Make("MainMenu", null).AddComponent<MainMenu>();
		Label("Title", null, "Main menu");
		SceneButton("Play Button", "Play", "Loading", false);
		SceneButton("Name Button", "Name", "EnterName", false);
		SceneButton("Skin Button", "Skin", "SelectSkin", false);
		SceneButton("Join Button", "Join", "Connect", false);
		SceneButton("Auto Button", "Auto", "AutoConnect", true);
		Make("Music", null).AddComponent<DontDestroy>();
	}

	static void BuildEnterName ()
	{
		Label("Title", null, "Enter your name");
		Make("Input", null).AddComponent<UIInput>();
		Button("OK", null, "OK").AddComponent<SetName>();
		Make("Enter Name", null).AddComponent<EnterNameGUI>();
	}

	static void BuildSelectSkin ()
	{
		Label("Title", null, "Choose a skin");
		foreach (Skin skin in System.Enum.GetValues(typeof(Skin))) {
			if (skin == Skin.Unset)
				continue;
			GameObject button = Button(skin.ToString(), null, skin.ToString());
			button.AddComponent<SelectSkin>().SkinToSelect = skin;
		}
	}

	static void BuildConnect ()
	{
		// ConnectButton reads the address from the ConnectGUI on Camera.main.
		GameObject camera = Make("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<ConnectGUI>();

		Button("Connect", null, "Connect").AddComponent<ConnectButton>().LevelName = NetworkManager.StartScene;

		// Shown by ConnectButton and Connector while dialling; the object stays active so Find sees it.
		UILabel connecting = Label("Connecting", null, "Connecting");
		connecting.enabled = false;

		Make("Connector", null).AddComponent<Connector>();

		ServerButton server = Button("Server Button", null, "127.0.0.1").AddComponent<ServerButton>();
		server.IP = "127.0.0.1";
		server.Port = 25000;
		server.UseNAT = false;

		SceneButton("Back", "Back", "MainMenu", false);
	}

	static void BuildAutoConnect ()
	{
		Label("Status Label", null, "Looking for worlds...");
		Make("AutoConnect", null).AddComponent<AutoConnect>();
	}

	static void BuildLoading ()
	{
		Label("Title", null, "Loading...");
		Make("Level Loader", null).AddComponent<LevelLoader>().LevelToLoad = NetworkManager.StartScene;
	}
	#endregion

	#region World
	static void BuildWorld ()
	{
		Make("ConnectionGUI", null).AddComponent<ConnectionGUI>();

		// The player spawns here, then moves to PlayerSpawn and a SpawnPoint at its Start.
		GameObject networkManager = Make("Network Manager", null, 0, 1, 0);
		networkManager.AddComponent<NetworkView>();
		networkManager.AddComponent<NetworkManager>().PlayerPrefab = (GameObject)Resources.Load("Player");

		Make("ItemManager", null).AddComponent<ItemManager>();

		GameObject inspectItem = BuildInspectItem();
		GameObject shop = BuildShop(inspectItem);
		BuildInventoryScreen(inspectItem);
		BuildStatsScreen();
		GameObject menu = Make("Menu", null);
		Button("Disconnect", menu, "Disconnect").AddComponent<Disconnect>();
		BuildHUD(shop, menu);

		BuildTimeOfDay();
		GameObject nightLight = Make("Night Light", null, 2, 3, 2);
		nightLight.AddComponent<Light>();
		nightLight.AddComponent<NightLight>();

		// The ground's top is at y = 0; a character's centre stands 1 above it.
		Box(Make("Ground", null, 0, -0.5f, 0), new Vector3(2000, 1, 2000), false);
		Make("PlayerSpawn", null, 0, 1, 0);
		Make("SpawnPoint", null, -0.5f, 1, 0).tag = "SpawnPoint";
		Make("SpawnPoint", null, 0.5f, 1, 0).tag = "SpawnPoint";

		// A drop 3 units ahead (+z) of the spawn.
		GameObject drop = Make("Apple Drop", null, 0, 1, 3);
		drop.AddComponent<NetworkView>();
		Box(drop, new Vector3(2, 2, 2), true);
		drop.AddComponent<Drop>().ItemName = ItemName.Apple;

		// Scene helpers.
		GameObject sparkle = Make("Sparkle", null, 3, 1, 3);
		sparkle.AddComponent<ParticleSystem>().duration = 1;
		sparkle.AddComponent<ParticleAutoDestruct>();
		Make("Timed", null, -3, 1, 3).AddComponent<DestroyAfterDuration>().Duration = 2000;
		Make("Spinner", null, 5, 1, 5).AddComponent<RotateContinuously>();
		Make("Rock", null, -5, 6, 8).AddComponent<KeepOnTopOfTerrain>();
		Make("Billboard", null, 5, 2, 8).AddComponent<BillboardSprite>().material = new Material();

		BuildTileForestB3();
	}

	static GameObject BuildInspectItem ()
	{
		// InspectItem looks up its children in Start and then hides itself.
		GameObject inspectItem = Make("Inspect Item", null);
		Make("ItemPortrait", inspectItem).AddComponent<UISprite>();
		Label("ItemName", inspectItem, string.Empty);
		Label("ItemDescription", inspectItem, string.Empty);
		GameObject use = Button("Use", inspectItem, "Use");
		use.AddComponent<UseItemButton>();
		GameObject buy = Button("Buy", inspectItem, "Buy");
		buy.AddComponent<InspectItemBuy>();
		Button("Drop", inspectItem, "Drop").AddComponent<DropItemButton>();
		InspectItem inspect = inspectItem.AddComponent<InspectItem>();
		inspect.UseButton = use;
		inspect.BuyButton = buy;
		return inspectItem;
	}

	static GameObject BuildShop (GameObject inspectItem)
	{
		GameObject shop = Make("Shop Buy Screen", null);
		Label("Gold", shop, string.Empty);
		UIImageButton[] slots = new UIImageButton[8];
		for (int i = 0; i < slots.Length; i++) {
			GameObject slot = Make("Shop Slot " + (i + 1), shop);
			slots[i] = slot.AddComponent<UIImageButton>();
			slots[i].normalSprite = "ButtonBase";
			slot.AddComponent<ShopBuyButton>().inspectItemScreen = inspectItem;
			Label("Item Name", slot, string.Empty);
			Label("Price", slot, string.Empty);
		}
		shop.AddComponent<ShopBuyScreen>().SlotButtons = slots;
		// CommonUI hides the shop at its Start anyway; built hidden, its Update (which needs the
		// local player) never runs before a caller opens it with SetUpShop.
		shop.SetActive(false);
		return shop;
	}

	static void BuildInventoryScreen (GameObject inspectItem)
	{
		// Active at first: each InventoryButton finds the screen in Awake, ToggleInventory hides it.
		GameObject screen = Make("Inventory Screen", null);
		UIImageButton[] slots = new UIImageButton[8];
		for (int i = 0; i < slots.Length; i++) {
			GameObject slot = Make("Slot " + (i + 1), screen);
			slots[i] = slot.AddComponent<UIImageButton>();
			slots[i].normalSprite = "ButtonBase";
			slot.AddComponent<InventoryButton>().inspectItemScreen = inspectItem;
		}
		screen.AddComponent<InventoryScreen>().SlotButtons = slots;
	}

	static void BuildStatsScreen ()
	{
		// Active at first: ToggleStats finds it in Start, then hides it.
		GameObject stats = Make("Stats Screen", null);
		Label("StatsLabel", stats, string.Empty);
		Button("Close", stats, "Close").AddComponent<ClosePanel>().PanelToClose = "Stats Screen";
		stats.AddComponent<StatsScreen>();
	}

	static void BuildHUD (GameObject shop, GameObject menu)
	{
		GameObject hud = Make("HUD", null);
		hud.AddComponent<ToggleHUD>();
		Make("Health Bar", hud).AddComponent<UISlider>().sliderValue = 1;
		Make("Exp Bar", hud).AddComponent<UISlider>().sliderValue = 0;
		Label("Level Label", hud, "1");
		Label("HUD Message", hud, string.Empty).gameObject.AddComponent<HUDMessage>();

		// PickUp hides the label at Start; a Drop shows it while the player stands in it.
		GameObject pickUp = Make("PickUpButton", hud);
		pickUp.AddComponent<UIImageButton>();
		pickUp.AddComponent<PickUp>();
		Label("Label", pickUp, string.Empty);
		Make("UnlockButton", hud);

		Make("CommonUI", hud).AddComponent<CommonUI>().ShopBuyScreen = shop;
		Button("Inventory Button", hud, "Inventory").AddComponent<ToggleInventory>();
		Button("Stats Button", hud, "Stats").AddComponent<ToggleStats>();
		Button("Menu Button", hud, "Menu").AddComponent<ToggleMenu>().MenuScreen = menu;
		Label("IP Label", hud, "IP:").gameObject.AddComponent<IPLabel>();
		Make("JoystickCircle", hud).AddComponent<JoystickCircleForWeb>();
	}

	static void BuildTimeOfDay ()
	{
		GameObject timeOfDay = Make("TimeOfDayPrefab", null);
		GameObject sun = Make("Sun", timeOfDay, 0, 50, 0);
		Light sunLight = sun.AddComponent<Light>();

		Material sky = new Material();
		RenderSettings.skybox = sky;

		DayNightCycle cycle = timeOfDay.AddComponent<DayNightCycle>();
		cycle.sun = sunLight;
		cycle.SkyBoxMaterial = sky;
		// One game hour per real minute; holding N makes it 100 times faster.
		cycle.Modifier = 1440;
		cycle.ResetTime = true;
		cycle.StartHour = 9;
		cycle.Sunbrightness = 0.5f;
		cycle.FogNight = new Color(0.05f, 0.05f, 0.15f);
		cycle.FogDay = new Color(0.7f, 0.75f, 0.8f);
		cycle.SunNight = new Color(0.25f, 0.25f, 0.45f);
		cycle.SunDay = new Color(1f, 0.95f, 0.85f);
		cycle.SunClouded = new Color(0.6f, 0.6f, 0.65f);
		cycle.NightTint = new Color(0.1f, 0.1f, 0.25f);
		cycle.EarlyMorningTint = new Color(0.8f, 0.5f, 0.4f);
		cycle.MorningTint = new Color(0.9f, 0.8f, 0.6f);
		cycle.MiddayTint = new Color(1f, 1f, 1f);
	}

	/// <summary>
	/// The starting tile. Its children start hidden: the player's first Respawn shows every
	/// SpawnTile's children, once the player (and its camera, which the name tag faces) exists.
	/// </summary>
	static void BuildTileForestB3 ()
	{
		GameObject tile = Make("Tile Forest B3", null);
		tile.tag = "SpawnTile";
		// The starting tile only hides when far away: it holds the triggers back to the others.
		tile.AddComponent<ProximityLoader>().DeleteOnUnload = false;

		// A mob 4 units behind (-z) the spawn.
		GameObject mob = Make("Mob", tile, 0, 0, -4);
		mob.tag = "Enemy";
		mob.AddComponent<NetworkView>();
		HealthController health = mob.AddComponent<HealthController>();
		health.MaxHealth = 30;
		health.HitAnimationName = "m_hit";
		health.DeathAnimationName = "m_die";
		mob.AddComponent<NetworkMob>().Level = 1;
		NetworkAnimations animations = mob.AddComponent<NetworkAnimations>();
		GameObject model = Make("Model", mob);
		Clips(model, "m_hit", "m_die", "m_attack");
		animations.Model = model;
		animations.AttackAnimationName = "m_attack";

		GameObject nameTag = Make("Name Tag", mob, 0, 2.5f, 0);
		nameTag.AddComponent<TextMesh>().text = "Mob";
		nameTag.AddComponent<Text3DToCamera>();
		GameObject outline = Make("Outline", nameTag);
		outline.AddComponent<TextMesh>();
		outline.AddComponent<CopyText>();

		// East edge: loads the scene "Tile Forest B4".
		GameObject sceneTrigger = Make("Scene Trigger", tile, 15, 1, 0);
		Box(sceneTrigger, new Vector3(2, 4, 30), true);
		sceneTrigger.AddComponent<MeshRenderer>();
		SceneTrigger next = sceneTrigger.AddComponent<SceneTrigger>();
		next.ZoneName = "Forest";
		next.CoordAlpha = "B";
		next.CoordNumeric = 3;
		next.Direction = CompassDirection.East;

		// West edge: shows the hidden tile B2, which stays in this scene.
		GameObject westTile = Make("Tile Forest B2", null, -30, 0, 0);
		westTile.tag = "SpawnTile";
		westTile.AddComponent<ProximityLoader>().DeleteOnUnload = false;
		Box(Make("Tile Ground", westTile, 0, -0.5f, 0), new Vector3(30, 1, 30), false);
		westTile.SetActive(false);

		GameObject tileTrigger = Make("Tile Trigger", tile, -15, 1, 0);
		Box(tileTrigger, new Vector3(2, 4, 30), true);
		tileTrigger.AddComponent<TileTrigger>().tileToLoad = westTile;

		for (int i = 0; i < tile.transform.childCount; i++)
			tile.transform.GetChild(i).gameObject.SetActive(false);
	}

	static void BuildTileForestB4 ()
	{
		GameObject tile = Make("Tile Forest B4", null, 30, 0, 0);
		tile.tag = "SpawnTile";
		tile.AddComponent<ProximityLoader>();
		Box(Make("Tile Ground", tile, 0, -0.5f, 0), new Vector3(30, 1, 30), false);
		Make("Spinner", tile, 0, 1, 5).AddComponent<RotateContinuously>();
	}
	#endregion

	#region Prefabs
	static Object MakePlayer ()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<NetworkView>();
		CharacterController character = player.AddComponent<CharacterController>();
		character.height = 2;
		character.radius = 0.5f;
		character.center = Vector3.zero;
		player.AddComponent<CameraRelativeControlExtForWeb>();
		AnimationControllerExt animationController = player.AddComponent<AnimationControllerExt>();
		// StatManager comes before HealthController and PlayerController: their Start reads the level.
		player.AddComponent<StatManager>();
		player.AddComponent<WeaponManager>();
		player.AddComponent<ArmourManager>();
		player.AddComponent<Inventory>();
		HealthController health = player.AddComponent<HealthController>();
		health.MaxHealth = 100;
		health.HitAnimationName = "p_hit";
		health.DeathAnimationName = "p_die";
		NetworkAnimations animations = player.AddComponent<NetworkAnimations>();
		player.AddComponent<PlayerController>();

		// The model: its clips, walk animation and weapon and shield mounts.
		GameObject model = Make("player", player, 0, -1, 0);
		Animation clips = Clips(model, "p_walk", "p_hit", "p_roll", "p_attack", "p_die");
		model.AddComponent<WalkAnim>().Parent = player;
		WeaponReferences mounts = model.AddComponent<WeaponReferences>();
		mounts.WeaponsObject = Make("Weapon Mount", model, 0.4f, 1, 0.2f);
		mounts.ShieldObject = Make("Shield Mount", model, -0.4f, 1, 0.2f);
		animationController.animationTarget = clips;
		animations.Model = model;

		// The camera rig follows the player; CameraRelativeControlExtForWeb finds "Pivot" and
		// "Main Camera" by name.
		GameObject rig = Make("Camera Rig", player);
		rig.AddComponent<FollowTransformPenelope>().targetTransform = player.transform;
		Make("Pivot", rig);
		GameObject camera = Make("Main Camera", rig);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return player;
	}

	static Object MakeHeartIndicator ()
	{
		GameObject heart = new GameObject("HeartIndicator");
		heart.tag = "HeartIndicator";
		return heart;
	}

	static Object MakeFloatingText ()
	{
		GameObject text = new GameObject("FloatingText");
		text.AddComponent<GUIText>().material = new Material();
		text.AddComponent<FloatingText>();
		return text;
	}

	/// <summary>Model sets: hidden children that WeaponManager shows one at a time.</summary>
	static GameObject ModelSet (string name, params string[] children)
	{
		GameObject set = new GameObject(name);
		foreach (string child in children)
			Make(child, set).SetActive(false);
		return set;
	}

	static Object MakeWeapons ()
	{
		return ModelSet("Weapons", "Sword", "Hammer", "Axe", "Mace", "Scimitar", "Thunderfury", "Obsidian Blade");
	}

	static Object MakeShields ()
	{
		return ModelSet("Shields", "Round Wooden", "Kite Wooden", "Tower Wooden");
	}
	#endregion
}
