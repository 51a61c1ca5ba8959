// The camp scenes "Woodland", "WoodlandLake", "Alpine" and "Mountain", built in code as the scene files would
// hold them: one setup for the four (the scripts choose camp behaviour by Application.loadedLevelName; the
// world itself comes from CampWorld). Blank placeholder sprites; inspector values from the scripts' own
// defaults and from what the scripts imply. No game logic here.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds one camp scene entirely in code, the same way for all four camps. Build creates the
/// shared objects in a deliberate order. The order runs from the EventSystem, sun and day
/// controller, through the HUD from CampHud and the input, to the fire pit, sleep screen, HUD
/// widgets, menus, map, nudger, cabin and camp pointer. It then wires the returned controllers into
/// the DayController. The scene name is used only to let CampWorld build the world and spawner. The
/// private helpers each build one group of objects and return whatever Build must cross-link. The
/// work ends with Kit.End once every object and reference is in place.
/// </summary>
public static class CampScene
{
	/// <summary>
	/// The scene name reaches only CampWorld.Build further down, so everything else created here is
	/// identical in the four camps.
	/// </summary>
	public static void Build (string name)
	{
		// Awake order: objects looked up by others' Awake come first (InputController finds the EventSystem).
		EventSystem es = Kit.Obj<EventSystem> ("EventSystem");
		// Both the standalone module and the Xbox module sit on the one EventSystem object, and
		// the Xbox module is handed that EventSystem through Kit.Set.
		es.gameObject.AddComponent<StandaloneInputModule> ();
		Kit.Set (es.gameObject.AddComponent<XboxInputModule> (), "es", es);

		// The sun exists before the HUD parts do, so its shadow template, distance and player are
		// filled in later, once CampHud.Build has returned them.
		SunController sun = Kit.Obj<SunController> ("Sun");
		// Start order: DayController.Start sets DayController.instance, which FireController.Start reads.
		DayController day = Kit.Obj<DayController> ("DayController");

		Canvas hudCanvas = Kit.Canvas ("HUDCanvas");
		// CampHud.Parts carries what the rest of Build wires together: the player and its
		// controller, the HUDController, the prefab holder, the buttons and d-pad, the hunger and
		// fatigue values, the camera, the screenshot camera and the held menu button.
		CampHud.Parts p = CampHud.Build (hudCanvas);
		HUDController hud = p.hud;

		// The shadow template lives under the HUD's prefab holder. It has a renderer with no
		// sprite on sorting layer "Shadow", tinted black at 40 % opacity, and it becomes
		// SunController's baseShadowPrefab.
		GameObject shadow = Kit.Prefab ("Shadow", p.prefabs);
		shadow.tag = "Shadow";
		Kit.Renderer (shadow, null, "Shadow").color = new Color (0, 0, 0, 0.4f);
		sun.baseShadowPrefab = shadow.transform;
		sun.shadowDistance = 20;
		sun.player = p.player;

		InputController input = Kit.Obj<InputController> ("InputController");
		input.displayInput = new DisplayInput (null, null);
		input.buttons = p.buttons;
		input.dpad = p.dpad;
		input.doubleTapTime = 0.2f;
		input.doubleTapDistance = 30;
		// The gamepad cursor is a plain object on the "Menu" layer whose renderer starts disabled.
		GameObject cursor = Kit.Obj ("GamepadCursor", null, 0, 0);
		input.cursor = Kit.Renderer (cursor, "GamepadCursor", "Menu");
		input.cursor.enabled = false;
		input.cursorSensitivity = 8;

		// The fire controller is needed twice: DayController.fire, and the camp pointer, which
		// tracks the fire pit's transform.
		FireController fire = FirePit ();
		SleepContentController sleep = SleepContent ();
		// The thought bubble, tutorial banner and status icons share the HUD canvas. The journal
		// bubble and item overlay below each make a canvas of their own.
		ThoughtController (hudCanvas.transform);
		Tutorials (hudCanvas.transform);
		StatusIcons (hudCanvas.transform);
		JournalDiscover ();
		ItemOverlay ();

		// The menu and HUD reference each other: Menus receives the HUDController, and the menu it
		// returns is stored back in hud.mainMainController and later in day.mainMenuController.
		MainMenuController menu = Menus (hud, p);
		hud.mainMainController = menu;
		MapMap ();

		PlayerNudger nudger = Kit.Obj<PlayerNudger> ("PlayerNudger");
		nudger.playerController = p.playerController;

		// The cabin's door watches the player's distance. The cabin's storage comes back so it can
		// be added to the spawner's destroy-on-load list at the end.
		ExtraInventoryController storage = Cabin (p.player);
		CampPointer (fire.transform);

		// The DayController gets every system it drives in one place, after all of them exist and
		// before the world is built.
		day.playerController = p.playerController;
		day.hudController = hud;
		day.player = p.player;
		day.hunger = p.hunger;
		day.fatigue = p.fatigue;
		day.sleepContent = sleep;
		day.fire = fire;
		day.mainMenuController = menu;
		day.screenShotCamera = p.screenShotCamera.GetComponent<ScreenShotController> ();
		day.startGameText1 = "Day 1";
		day.startGameText2 = "Survive";
		// quote and quoteAuthor are parallel arrays: entry i of one belongs to entry i of the
		// other, so both must keep the same length (four) and order.
		day.quote = new string[] {
			"In the woods, we return to reason and faith.",
			"Not all those who wander are lost.",
			"The clearest way into the Universe is through a forest wilderness.",
			"Adopt the pace of nature: her secret is patience."
		};
		day.quoteAuthor = new string[] {
			"Ralph Waldo Emerson",
			"J. R. R. Tolkien",
			"John Muir",
			"Ralph Waldo Emerson"
		};
		day.iOSGameId = "";
		day.androidGameId = "";
		day.testMode = false;
		day.showAdvertisments = false;
		// A new game starts in summer with dayNumber 0.
		day.season = SeasonObject.Season.Summer;
		day.dayNumber = 0;

		// the world: trees, animals, rocks, the lake camps' lake, and the spawner that streams them
		ObjectSpawner spawner = CampWorld.Build (name, p.player, hud, day);
		// The spawner is created inside CampWorld.Build, so the day controller's reference to it
		// can only be set after that call.
		day.objectSpawner = spawner.transform;
		// These placeable prefabs come from CampWorld's registry, which CampWorld.Build has just
		// refilled. Asking for them before that call would throw an ArgumentException.
		hud.trapPrefab = CampWorld.Prefab ("Trap");
		hud.snarePrefab = CampWorld.Prefab ("Snare");
		hud.bigRockPrefab = CampWorld.Prefab ("BigRock");
		hud.iceHolePrefab = CampWorld.Prefab ("IceHole");
		// a loaded camp brings its own storage back (save id 21): the scene's one goes
		GameObject[] destroy = spawner.destoryIfALoad ?? new GameObject[0];
		// The list grows by one slot, with the storage always last. In Woodland the spawner
		// already holds the food cache, so this gives {cache, storage}. In the other camps it
		// starts empty and becomes {storage}. The ?? turns a null list into the empty case.
		GameObject[] withStorage = new GameObject[destroy.Length + 1];
		destroy.CopyTo (withStorage, 0);
		withStorage [destroy.Length] = storage.gameObject;
		spawner.destoryIfALoad = withStorage;

		// Kit.End is called only after every object is created and linked.
		Kit.End ();
	}

	// "FirePit": the camp fire (tag Fire), its logs and crackle.
	static FireController FirePit ()
	{
		// The fire pit sits at (0, -2.5), below the cabin at y 3.6, on the "GroundObjects" layer.
		GameObject go = Kit.Obj ("FirePit", null, 0, -2.5f);
		go.tag = "Fire";
		Kit.Renderer (go, "FirePit", "GroundObjects");
		// A trigger circle of radius 0.5, so the player can walk over the pit and still be
		// detected.
		CircleCollider2D c = go.AddComponent<CircleCollider2D> ();
		c.radius = 0.5f;
		c.isTrigger = true;
		AudioSource crackle = go.AddComponent<AudioSource> ();
		crackle.clip = Kit.Clip ("FireCrackle", 4);
		crackle.playOnAwake = true;
		crackle.loop = true;
		// The crackle is a looping source that starts on awake, marked as an FX sound through
		// AudioController.
		go.AddComponent<AudioController> ().type = AudioController.SoundType.FX;
		FireController fire = go.AddComponent<FireController> ();
		fire.logs = new SpriteRenderer[3];
		// Three log renderers, FireLog0 to FireLog2, are children of the pit at x -0.2, 0 and 0.2,
		// just above its centre (y 0.05). Their count matches maxLogs below.
		for (int i = 0; i < fire.logs.Length; i++) {
			fire.logs [i] = Kit.Renderer (Kit.Obj ("FireLog" + i, go.transform, -0.2f + 0.2f * i, 0.05f), "FireLog" + i, "GroundObjects");
		}
		ParticleSystem flames = CampHud.Particles ("FireFlames", go.transform, 0, 0.2f);
		fire.emitters = new ParticleSystem[] { flames };
		// The pit switches between these two sprites. "FirePit" is also the renderer's starting
		// sprite.
		fire.noEmbersSprite = Kit.Sprite ("FirePit");
		fire.embersSprite = Kit.Sprite ("FirePitEmbers");
		fire.maxLogs = 3;
		// The fire starts cold: no logs, not burning, not on embers.
		fire.totalLogs = 0;
		fire.logsPerDay = 3;
		fire.emberValue = -2;
		fire.onFire = false;
		fire.onEmbers = false;
		return fire;
	}

	// The cabin above the camp: the door (tag CabinDoor) opens the cabin menu when the feet run into it,
	// and the storage inside (an ExtraInventoryController without a SpriteRenderer).
	static ExtraInventoryController Cabin (Transform player)
	{
		// Cabin geometry: the wall box is 4 × 2.4 with its centre raised 0.4, so it covers x -2..2
		// and y 2.8..5.2 in the world. The door child at local y -1.3 sits at world y 2.3, and its
		// 0.8 × 0.4 trigger (y 2.1..2.5) lies just below the wall, where the walking player can
		// reach it.
		GameObject cabin = Kit.Obj ("Cabin", null, 0, 3.6f);
		Kit.Renderer (cabin, "Cabin", "Objects");
		BoxCollider2D walls = cabin.AddComponent<BoxCollider2D> ();
		walls.size = new Vector2 (4, 2.4f);
		walls.offset = new Vector2 (0, 0.4f);

		GameObject door = Kit.Obj ("CabinDoor", cabin.transform, 0, -1.3f);
		door.tag = "CabinDoor";
		DoorOpen open = door.AddComponent<DoorOpen> ();
		open.renderer = Kit.Renderer (door, "CabinDoor0", "Objects");
		// The door shares the cabin's "Objects" layer and gets sorting order 1 so that it draws
		// over the cabin sprite.
		open.renderer.sortingOrder = 1;
		// The door animates through four "CabinDoor" frames; its renderer starts on "CabinDoor0".
		// It works within a proximity of 3 to the player at 0.1 per frame.
		open.doors = Kit.Sprites ("CabinDoor", 4);
		open.player = player;
		open.proximity = 3;
		open.frameRate = 0.1f;
		BoxCollider2D trigger = door.AddComponent<BoxCollider2D> ();
		trigger.size = new Vector2 (0.8f, 0.4f);
		trigger.isTrigger = true;
		door.AddComponent<OnRunIntoDoorConroller> ();

		// The storage is unparented at (0, 1.6) and has no renderer. Each of its 12 slots holds
		// its own new empty InventoryItem, so no slot is null.
		ExtraInventoryController storage = Kit.Obj<ExtraInventoryController> ("CabinStorage", null, 0, 1.6f);
		storage.items = new InventoryItem[12];
		for (int i = 0; i < storage.items.Length; i++) {
			storage.items [i] = new InventoryItem ();
		}
		return storage;
	}

	// The edge arrow pointing back to camp.
	static void CampPointer (Transform camp)
	{
		// The pointer's icon and its child arrow are both on the "HUD" layer. The controller is
		// given the arrow as the part to turn and the camp transform as the target to follow.
		GameObject go = Kit.Obj ("CampPointer", null, 0, 0);
		Kit.Renderer (go, "CampPointerIcon", "HUD");
		HUDPointerController pointer = go.AddComponent<HUDPointerController> ();
		GameObject arrow = Kit.Obj ("CampPointerArrow", go.transform, 0, 0);
		pointer.pointerRenderer = Kit.Renderer (arrow, "CampPointerArrow", "HUD");
		pointer.pointer = arrow.transform;
		pointer.tracker = camp;
	}

	// The black arrival / night / death screen with its quote and the continue button.
	static SleepContentController SleepContent ()
	{
		// The sleep screen has a canvas of its own. Its elements use the same layout as the other
		// panels, with (640, 360) as the centre.
		Canvas canvas = Kit.Canvas ("SleepContent");
		Transform c = canvas.transform;
		SleepContentController sleep = canvas.gameObject.AddComponent<SleepContentController> ();
		// A fully opaque black backdrop behind the quote and the two lines.
		sleep.background = Kit.Image ("SleepBackground", c, 640, 360, "Black");
		sleep.background.color = new Color (0, 0, 0, 1);
		sleep.quoteText = Kit.Text ("Quote", c, 640, 470);
		sleep.quoteAuthorText = Kit.Text ("QuoteAuthor", c, 640, 420);
		sleep.line1Text = Kit.Text ("Line1", c, 640, 300);
		sleep.line2Text = Kit.Text ("Line2", c, 640, 250);
		sleep.fadeInTime = 1;

		// The loading indicator sits low on the screen at y 140. It shows one Image whose sprite
		// is swapped between loading, saving, "tap to continue" and "you are dead".
		LoadingAnimation loading = Kit.Obj<LoadingAnimation> ("Loading", c, 640, 140);
		loading.ivImage = loading.gameObject.AddComponent<Image> ();
		loading.ivImage.sprite = Kit.Sprite ("Loading");
		loading.dots = new Image[3];
		// Three dots sit to the right of the indicator's centre, at x 90, 110 and 130.
		for (int i = 0; i < loading.dots.Length; i++) {
			loading.dots [i] = Kit.Image ("LoadingDot" + i, loading.transform, 90 + 20 * i, 0, "LoadingDot");
		}
		loading.dotRate = 3;
		loading.sleepContent = sleep;
		loading.loadingColor = new Color (1, 1, 1, 0.6f);
		loading.startGameColor = new Color (1, 1, 1, 1);
		loading.loadingSprite = Kit.Sprite ("Loading");
		loading.savingSprite = Kit.Sprite ("Saving");
		loading.startGameSprite = Kit.Sprite ("TapToContinue");
		loading.yourDeadSprite = Kit.Sprite ("YouAreDead");
		sleep.loadingAnimation = loading;

		// The continue button covers the screen centre and calls the loading animation's onClick,
		// not the sleep controller. The loading animation must therefore exist before this line.
		sleep.continueObject = Kit.Button ("ContinueButton", c, 640, 360, loading.onClick).gameObject;
		return sleep;
	}

	static void ThoughtController (Transform canvas)
	{
		// The thought bubble sits near the top of the HUD (y 640): a backdrop and text centred on
		// it, with the icon 260 to the left.
		ThoughtController thought = Kit.Obj<ThoughtController> ("Thought", canvas, 640, 640);
		thought.ivBackdrop = Kit.Image ("ThoughtBackdrop", thought.transform, 0, 0, "ThoughtBackdrop");
		thought.tvText = Kit.Text ("ThoughtText", thought.transform, 0, 0);
		thought.ivIcon = Kit.Image ("ThoughtIcon", thought.transform, -260, 0);
		thought.timeLengths = new float[] { 2, 4 };
		thought.fadeTime = 0.3f;
	}

	// The tutorial banner: make a fire; then trap small game.
	static void Tutorials (Transform canvas)
	{
		// The banner sits at the bottom of the HUD (y 60). On its background, the left icon and
		// text (x -280, -150) and the right icon and text (x 60, 190) form two slots.
		TutorialController tutorial = Kit.Obj<TutorialController> ("Tutorial", canvas, 640, 60);
		Image background = Kit.Image ("TutorialBackground", tutorial.transform, 0, 0, "TutorialBackground");
		tutorial.backgroundObject = background;
		tutorial.iconLeft = Kit.Image ("TutorialIconLeft", background.transform, -280, 0);
		tutorial.textLeft = Kit.Text ("TutorialTextLeft", background.transform, -150, 0);
		tutorial.iconRight = Kit.Image ("TutorialIconRight", background.transform, 60, 0);
		tutorial.textRight = Kit.Text ("TutorialTextRight", background.transform, 190, 0);
		tutorial.completedIcon = Kit.Sprite ("TutorialCompleted");
		tutorial.fadeTime = 0.3f;
		tutorial.showCompletedFor = 2;
		// There are two tutorials: the fire tutorial with three steps and the trap tutorial with
		// eight. Each step's icon name is derived from its step type in Step below.
		tutorial.tutorials = new Tutorial[] {
			Tutorial ("TutorialFire", "Make A Fire", "TutorialFireIcon",
				Step (TutorialStep.StepType.FindWood, "Find Wood"),
				Step (TutorialStep.StepType.PlaceWood, "Place Wood In The Fire Pit"),
				Step (TutorialStep.StepType.StartFire, "Start The Fire")),
			Tutorial ("TutorialTrap", "Trap Small Game", "TutorialTrapIcon",
				Step (TutorialStep.StepType.FindStick, "Find Three Sticks"),
				Step (TutorialStep.StepType.FindBigRock, "Find A Big Rock"),
				Step (TutorialStep.StepType.CraftTrap, "Craft A Deadfall Trap"),
				Step (TutorialStep.StepType.CollectBerry, "Collect Berries"),
				Step (TutorialStep.StepType.PlaceTrap, "Place The Trap"),
				Step (TutorialStep.StepType.BaitTrap, "Bait The Trap With Berries"),
				Step (TutorialStep.StepType.CatchRabbit, "Wait For A Catch"),
				Step (TutorialStep.StepType.CheckTrap, "Check The Trap"))
		};
	}

	/// <summary>
	/// The params steps array is stored as passed, in the order the steps are listed.
	/// </summary>
	static Tutorial Tutorial (string key, string text, string icon, params TutorialStep[] steps)
	{
		Tutorial t = new Tutorial ();
		t.key = key;
		t.mainText = text;
		t.mainIcon = Kit.Sprite (icon);
		t.steps = steps;
		return t;
	}

	static TutorialStep Step (TutorialStep.StepType type, string text)
	{
		TutorialStep s = new TutorialStep ();
		s.stepType = type;
		s.mainText = text;
		// The icon name is "TutorialStep" followed by the enum name. For example,
		// StepType.FindWood loads "TutorialStepFindWood".
		s.mainIcon = Kit.Sprite ("TutorialStep" + type);
		return s;
	}

	// One status icon per buff type, in a row under the bars.
	static void StatusIcons (Transform canvas)
	{
		// The row starts at (60, 620) on the HUD canvas, and every icon object and sprite is named
		// "Status" plus the buff name.
		GameObject row = Kit.Obj ("StatusIcons", canvas, 60, 620);
		StatusProviderController.BuffType[] buffs = {
			StatusProviderController.BuffType.Eating, StatusProviderController.BuffType.Weight,
			StatusProviderController.BuffType.Cold, StatusProviderController.BuffType.WalkBack,
			StatusProviderController.BuffType.Sleep, StatusProviderController.BuffType.FireSleep,
			StatusProviderController.BuffType.BlanketSleep, StatusProviderController.BuffType.BearHunger,
			StatusProviderController.BuffType.BearFatigue, StatusProviderController.BuffType.Posion
		};
		// The ten icons are spaced 40 apart, so they sit at x 0, 40, … 360 within the row.
		for (int i = 0; i < buffs.Length; i++) {
			Image icon = Kit.Image ("Status" + buffs [i], row.transform, 40 * i, 0, "Status" + buffs [i]);
			StatusProviderController status = icon.gameObject.AddComponent<StatusProviderController> ();
			status.buff = buffs [i];
			status.icon = icon;
			status.lE = icon.gameObject.AddComponent<LayoutElement> ();
			// the weight icon shows once the load passes 15 and blinks faster up to 30
			status.showWeightBuff = buffs [i] == StatusProviderController.BuffType.Weight ? Kit.Curve (0, 0, 15, 0, 30, 1) : Kit.Curve (0, 0, 1, 0);
			status.scaleSpeed = 8;
			status.opacMin = 0.4f;
			status.scaleAmount = 0.1f;
		}
	}

	// The "added to your journal" bubble next to what was seen (a world-space canvas).
	static void JournalDiscover ()
	{
		Canvas canvas = Kit.Canvas ("JournalDiscoverCanvas");
		GameObject go = Kit.Obj ("JournalDiscover", canvas.transform, 0, 0);
		// The bubble's RectTransform is 3 × 0.6 in size. The background and text sit at its
		// centre, and there is a buffer of 0.5.
		go.AddComponent<RectTransform> ().sizeDelta = new Vector2 (3, 0.6f);
		JournalDiscoverController discover = go.AddComponent<JournalDiscoverController> ();
		discover.background = Kit.Image ("JournalDiscoverBackground", go.transform, 0, 0, "JournalDiscoverBackground");
		discover.tv = Kit.Text ("JournalDiscoverText", go.transform, 0, 0);
		discover.buffer = 0.5f;
	}

	// The item name shown over a hovered item (a world-space canvas).
	static void ItemOverlay ()
	{
		Canvas canvas = Kit.Canvas ("ItemOverlayCanvas");
		ItemOverlayController overlay = canvas.gameObject.AddComponent<ItemOverlayController> ();
		GameObject panel = Kit.Obj ("ItemOverlay", canvas.transform, 0, 0);
		overlay.overlay = panel.transform;
		overlay.backGround = Kit.Image ("ItemOverlayBackground", panel.transform, 0, 0, "ItemOverlayBackground");
		overlay.itemName = Kit.Text ("ItemOverlayName", panel.transform, 0, 0);
		// The name floats 0.6 above the hovered item. It starts to show after 0.5 and fades over
		// 0.5.
		overlay.offset = new Vector3 (0, 0.6f, 0);
		overlay.startShowTime = 0.5f;
		overlay.fadeTime = 0.5f;
	}

	// The pause menu, the cabin menu, settings, how-to screens and the journal.
	static MainMenuController Menus (HUDController hud, CampHud.Parts p)
	{
		Canvas canvas = Kit.Canvas ("MenuCanvas");
		Transform c = canvas.transform;
		MainMenuController menu = canvas.gameObject.AddComponent<MainMenuController> ();
		menu.hudController = hud;
		// Unselected menu entries are white and the selected one is a warm yellow, with a tick
		// speed of 0.4.
		menu.unselectedColor = new Color (1, 1, 1, 1);
		menu.selectedColor = new Color (0.95f, 0.8f, 0.4f, 1);
		menu.tickSpeed = 0.4f;
		menu.menuButtonHeld = p.menuButtonHeld;
		// Four sprites in the order closed, closed held, open, open held.
		menu.menuButtonSprites = new Sprite[] {
			Kit.Sprite ("MenuButtonClosed"), Kit.Sprite ("MenuButtonClosedHeld"),
			Kit.Sprite ("MenuButtonOpen"), Kit.Sprite ("MenuButtonOpenHeld")
		};

		// 0 save, 1 journal, 2 map, 3 title, 4 how to play, 5 settings, 6 save & quit
		GameObject main = Kit.Obj ("MainMenuPanel", c, 640, 360);
		menu.mainMenuCanvas = main;
		Kit.Image ("MainMenuBackground", main.transform, 0, 0, "MenuBackground");
		string[] items = { "Save", "Journal", "Map", "Main Menu", "How To Play", "Settings", "Save & Quit" };
		// ItemButtons places the seven entries from y 180 downward, 60 apart, ending at -180. Each
		// passes its index to selectedMenuItem, so the label order must match the indices listed
		// above. Entry 1, "Journal", is the one kept as journalButtonObject.
		GameObject[] menuButtons = ItemButtons ("MenuItem", main.transform, 180, items, menu.selectedMenuItem);
		menu.journalButtonObject = menuButtons [1];
		// Each panel's back button sits at the top left (-540, 290). Here it closes all menus.
		menu.mainMenuBackButton = Kit.Button ("MainMenuBackButton", main.transform, -540, 290, menu.closeAllMenu).gameObject;

		// 0 close, 1 sleep early, 2 save & map, 3 save
		GameObject cabin = Kit.Obj ("CabinMenuPanel", c, 640, 360);
		menu.cabinMenuCanvas = cabin;
		Kit.Image ("CabinMenuBackground", cabin.transform, 0, 0, "MenuBackground");
		string[] cabinItems = { "Close", "Sleep", "Map", "Save" };
		// The four cabin entries run from y 90 down to -90. "Sleep" (index 1) is both the entry
		// selected first and the sleep-early entry.
		GameObject[] cabinButtons = ItemButtons ("CabinItem", cabin.transform, 90, cabinItems, menu.selectedCabinItem);
		menu.cabinFirstSelect = cabinButtons [1];
		menu.cabinSleepEarly = cabinButtons [1];
		// The cabin's back button does the same as the "Close" entry, index 0.
		menu.cabinBackButton = Kit.Button ("CabinBackButton", cabin.transform, -540, 290, () => menu.selectedCabinItem (0)).gameObject;

		GameObject settings = Kit.Obj ("SettingsPanel", c, 640, 360);
		menu.settingCanvasObject = settings;
		Kit.Image ("SettingsBackground", settings.transform, 0, 0, "MenuBackground");
		// The slider lambdas drop the new value and only call the menu's handlers, which take no
		// arguments.
		menu.fxVolume = Kit.Slider ("FXSlider", settings.transform, 0, 60, v => menu.onFxSliderChanged ());
		menu.musicVolume = Kit.Slider ("MusicSlider", settings.transform, 0, -40, v => menu.onMusicSliderChanged ());
		// Back from settings calls closeAllMenu and then openMenu, the same pair the journal's
		// back button uses.
		menu.settingsBackButton = Kit.Button ("SettingsBackButton", settings.transform, -540, 290, () => {
			menu.closeAllMenu ();
			menu.openMenu ();
		}).gameObject;

		// the how-to screens: a sprite in front of the camera, advanced by a click
		GameObject controls = Kit.Obj ("ControlsScreen", p.camera.transform, 0, 0);
		controls.transform.localPosition = new Vector3 (0, 0, 10);
		menu.controlsObject = controls.transform;
		menu.controlRenderer = Kit.Renderer (controls, "HowToTouch0", "Menu");
		menu.controlRenderer.sortingOrder = 10;
		// Touch and mouse each have their own three screens, and the renderer starts on
		// "HowToTouch0".
		menu.controlScreensTouch = Kit.Sprites ("HowToTouch", 3);
		menu.controlScreensMouse = Kit.Sprites ("HowToMouse", 3);

		Journal (menu, c);
		return menu;
	}

	static void Journal (MainMenuController menu, Transform c)
	{
		// The journal panel holds three sub-panels on one centre: the category buttons, the
		// scrolling grid and the detail view.
		GameObject journal = Kit.Obj ("JournalPanel", c, 640, 360);
		menu.journalMenuObject = journal.transform;
		Kit.Image ("JournalBackground", journal.transform, 0, 0, "JournalBackground");
		menu.journalBackButton = Kit.Button ("JournalBackButton", journal.transform, -540, 290, () => {
			menu.closeAllMenu ();
			menu.openMenu ();
		}).gameObject;

		GameObject main = Kit.Obj ("JournalMain", journal.transform, 0, 0);
		menu.journalMainMenuObject = main.transform;
		// Six category buttons form a 3 × 2 grid (x -300, 0, 300; y 100 and -100). Only the
		// Woodland button is kept in a field, as woodlandButtonObject.
		menu.woodlandButtonObject = Kit.Button ("JournalWoodland", main.transform, -300, 100, menu.onWoodlandClicked).gameObject;
		Kit.Button ("JournalWoodlandLake", main.transform, 0, 100, menu.onWoodlandLakeClicked);
		Kit.Button ("JournalItems", main.transform, 300, 100, menu.onItemsClicked);
		Kit.Button ("JournalAlpine", main.transform, -300, -100, menu.onAlpineClicked);
		Kit.Button ("JournalMountain", main.transform, 0, -100, menu.onMountainClicked);
		Kit.Button ("JournalAll", main.transform, 300, -100, menu.onAllClicked);

		// the grid of entries: rows of five icons made from a row prefab
		GameObject list = Kit.Obj ("JournalList", journal.transform, 0, 0);
		menu.journalItemsMenuObject = list.transform;
		// The scroll view is 900 × 500. Its content object starts 200 up, and list rows are
		// created under that content from the row prefab.
		ScrollRect scroll = Kit.Obj<ScrollRect> ("JournalScroll", list.transform, 0, 0);
		scroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (900, 500);
		GameObject content = Kit.Obj ("JournalContent", scroll.transform, 0, 200);
		MenuItemListController listController = list.AddComponent<MenuItemListController> ();
		listController.contentList = content.transform;
		// The row template is built under its own holder inside the list, and JournalRow returns
		// its transform as the prefab.
		Transform rows = Kit.Holder ("JournalRowPrefab", list.transform);
		listController.rowPrefab = JournalRow (rows);
		menu.menuJournalItem = listController;
		AutoScrollOnHighlighted autoScroll = list.AddComponent<AutoScrollOnHighlighted> ();
		autoScroll.scroll = scroll;
		autoScroll.ivMask = Kit.Image ("JournalMask", scroll.transform, 0, 0, "JournalMask");
		autoScroll.scrollOffset = 0;
		// Auto-scroll moves in steps of 0.05 with no offset, and uses the mask image laid over the
		// scroll view.
		autoScroll.scrollStep = 0.05f;
		menu.journalAutoScrollOn = autoScroll;

		GameObject detail = Kit.Obj ("JournalDetail", journal.transform, 0, 0);
		menu.journalDetailObject = detail.transform;
		menu.tvJournalTitle = Kit.Text ("JournalTitle", detail.transform, 150, 220);
		menu.tvJournalLatin = Kit.Text ("JournalLatin", detail.transform, 150, 180);
		menu.tvJournalDescription = Kit.Text ("JournalDescription", detail.transform, 150, 0);
		menu.ivJournalImage = Kit.Image ("JournalImage", detail.transform, -250, 40);
		GameObject biomes = Kit.Obj ("JournalBiomes", detail.transform, -250, -200);
		menu.journalBiomesPanel = biomes.transform;
		// Four biome slots sit in a row at x -90, -30, 30 and 90 under the large image.
		menu.biomeImages = new Image[4];
		for (int i = 0; i < menu.biomeImages.Length; i++) {
			menu.biomeImages [i] = Kit.Image ("JournalBiome" + i, biomes.transform, -90 + 60 * i, 0);
		}
		// indexed by JournalItem.Catergories
		menu.biomeSprites = new Sprite[] {
			Kit.Sprite ("BiomeWoodland"), Kit.Sprite ("BiomeWoodlandLake"), Kit.Sprite ("BiomeItem"),
			Kit.Sprite ("BiomeAlpineTundra"), Kit.Sprite ("BiomeMountain"), Kit.Sprite ("BiomeAll")
		};
		// The previous and next arrows sit at the far left and right of the detail view (x ±500).
		menu.btPreviousJournal = Kit.Button ("JournalPrevious", detail.transform, -500, 0, menu.onJournalLeft).gameObject;
		menu.btNextJournal = Kit.Button ("JournalNext", detail.transform, 500, 0, menu.onJournalRight).gameObject;
		menu.journalPlusSprite = Kit.Sprite ("JournalPlus");
		menu.journalEqualSprite = Kit.Sprite ("JournalEqual");

		menu.journalItems = JournalEntries ();
	}

	// A column of labelled buttons NAME0, NAME1… from the top down; each passes its index to the menu's handler.
	static GameObject[] ItemButtons (string name, Transform panel, float top, string[] labels, System.Action<int> selected)
	{
		// Buttons are placed from top downward, 60 apart. Entry i is at y top - 60·i, so with top
		// 180 entry 3 sits at 0.
		GameObject[] buttons = new GameObject[labels.Length];
		for (int i = 0; i < labels.Length; i++) {
			// Each button needs its own copy of the index. A C# for loop shares one variable i, so
			// without the copy every button would pass the final value, labels.Length.
			int id = i;
			Button b = Kit.Button (name + i, panel, 0, top - 60 * i, () => selected (id));
			// The label is a child text of its button, named after it with "Label" added.
			Kit.Text (name + i + "Label", b.transform, 0, 0, labels [i]);
			buttons [i] = b.gameObject;
		}
		return buttons;
	}

	static Transform JournalRow (Transform holder)
	{
		// One row holds five cells at x -320, -160, 0, 160 and 320. Each cell has a background
		// image, an icon child and its own JournalItemController.
		GameObject row = Kit.Prefab ("JournalRow", holder);
		MenuItemRowController rowController = row.AddComponent<MenuItemRowController> ();
		rowController.items = new JournalItemController[5];
		for (int i = 0; i < rowController.items.Length; i++) {
			GameObject cell = Kit.Obj ("JournalCell" + i, row.transform, -320 + 160 * i, 0);
			JournalItemController item = cell.AddComponent<JournalItemController> ();
			item.ivBackground = cell.AddComponent<Image> ();
			item.ivBackground.sprite = Kit.Sprite ("JournalCell");
			item.ivIcon = Kit.Image ("JournalCellIcon", cell.transform, 0, 0);
			// Found entries show their cell in white and unfound ones in black.
			item.foundColor = new Color (1, 1, 1, 1);
			item.notFoundColor = new Color (0, 0, 0, 1);
			// set in the row prefab: Instantiate points the copy's click at the copy's controller
			UnityEditor.Events.UnityEventTools.AddPersistentListener (cell.AddComponent<Button> ().onClick, item.onClick);
			rowController.items [i] = item;
		}
		return row.transform;
	}

	// A few entries naming the items and animals: items are found by picking them up, animals by seeing them.
	static JournalItem[] JournalEntries ()
	{
		// Single-letter aliases keep each entry's category list short. The letters stand for
		// Woodland, WoodlandLake, Item, AlpineTundra and Mountain.
		JournalItem.Catergories W = JournalItem.Catergories.Woodland, L = JournalItem.Catergories.WoodlandLake;
		JournalItem.Catergories I = JournalItem.Catergories.Item, A = JournalItem.Catergories.AlpineTundra;
		JournalItem.Catergories M = JournalItem.Catergories.Mountain;
		// There are eighteen entries: ten found by pick-up, then eight found by sight. The
		// categories after each description decide which journal filters list the entry.
		return new JournalItem[] {
			PickUp ("Axe", "", "A trusty axe for felling trees and chopping through ice.", InventoryItem.Item.Axe, I),
			PickUp ("Log", "", "Split wood that keeps a fire burning through the night.", InventoryItem.Item.Log, I, W),
			PickUp ("Stick", "", "Kindling, and the frame of many a trap.", InventoryItem.Item.Stick, I, W),
			PickUp ("Big Rock", "", "Heavy enough to drop on small game.", InventoryItem.Item.BigRock, I, W),
			PickUp ("Raspberry", "Rubus idaeus", "Sweet red berries; good bait, and a little food.", InventoryItem.Item.Berry, W, L),
			PickUp ("Fireweed", "Chamerion angustifolium", "Tall pink flowers with edible young shoots.", InventoryItem.Item.Fireweed, W, L, A),
			PickUp ("Red Baneberry", "Actaea rubra", "Glossy red berries. Poisonous.", InventoryItem.Item.BanesBerry, W, L),
			PickUp ("Flint Stone", "", "Strikes a spark for a fire bow drill.", InventoryItem.Item.FlintRock, I, M),
			PickUp ("Earth Worm", "Lumbricus terrestris", "Found under rocks in summer; trout love them.", InventoryItem.Item.EarthWorm, L),
			PickUp ("Feather", "", "Fletching for arrows.", InventoryItem.Item.Feather, I, A),
			See ("Red Fox", "Vulpes vulpes", "A clever hunter of small game.", JournalItem.CanSeeObject.Fox, W, L),
			See ("White-Tailed Deer", "Odocoileus virginianus", "Shy big game of the woods.", JournalItem.CanSeeObject.WhiteTailDeer, W, L),
			See ("Rainbow Trout", "Oncorhynchus mykiss", "Lives in the lake; bite on a worm.", JournalItem.CanSeeObject.Fish, L),
			See ("Cattail", "Typha latifolia", "Grows along the lake shore.", JournalItem.CanSeeObject.Cattail, L),
			See ("Dall Sheep", "Ovis dalli", "White wild sheep of the high slopes.", JournalItem.CanSeeObject.DallSheep, A, M),
			See ("Lemming", "Lemmus trimucronatus", "Small tundra rodent living in burrows.", JournalItem.CanSeeObject.Lemming, A),
			See ("Willow Ptarmigan", "Lagopus lagopus", "A grouse that turns white in winter.", JournalItem.CanSeeObject.Ptarmigan, A, M),
			See ("Grizzly Bear", "Ursus arctos horribilis", "Keep your distance. Never run toward one.", JournalItem.CanSeeObject.Bear, L, A)
		};
	}

	/// <summary>
	/// A pick-up entry stores the same item in both pickUpItem and item.
	/// </summary>
	static JournalItem PickUp (string name, string latin, string description, InventoryItem.Item item, params JournalItem.Catergories[] cats)
	{
		JournalItem j = Entry (name, latin, description, cats);
		j.foundMethod = JournalItem.FoundMethod.PickUp;
		j.pickUpItem = item;
		j.item = item;
		return j;
	}

	/// <summary>
	/// A sight entry sets only seeObject and leaves the item fields unset.
	/// </summary>
	static JournalItem See (string name, string latin, string description, JournalItem.CanSeeObject what, params JournalItem.Catergories[] cats)
	{
		JournalItem j = Entry (name, latin, description, cats);
		j.foundMethod = JournalItem.FoundMethod.See;
		j.seeObject = what;
		return j;
	}

	static JournalItem Entry (string name, string latin, string description, JournalItem.Catergories[] cats)
	{
		JournalItem j = new JournalItem ();
		// Only spaces are removed to form the sprite key. "Red Baneberry" loads
		// "JournalIconRedBaneberry" and "JournalImageRedBaneberry", while "White-Tailed Deer"
		// keeps its hyphen as "White-TailedDeer".
		string key = name.Replace (" ", "");
		j.name = name;
		j.latinName = latin;
		j.description = description;
		j.menuIcon = Kit.Sprite ("JournalIcon" + key);
		j.largeImage = Kit.Sprite ("JournalImage" + key);
		j.cats = cats;
		// Every entry starts as not found automatically.
		j.autoFound = false;
		return j;
	}

	// The world map: camp dots, each camp's panel and "go" button, the trek warning and the dotted trails.
	static void MapMap ()
	{
		MapMapController map = Kit.Obj<MapMapController> ("MapMap");
		// The map's canvas is a child of the MapMap object and is stored as map.canvas. The map
		// image starts on the summer sprite.
		Canvas canvas = Kit.Canvas ("MapCanvas", map.transform);
		map.canvas = canvas.gameObject;
		Transform c = canvas.transform;
		map.mapImage = Kit.Image ("MapImage", c, 640, 360, "MapSummer");
		map.summerImage = Kit.Sprite ("MapSummer");
		map.winterImage = Kit.Sprite ("MapWinter");
		map.dotSprite = Kit.Sprite ("MapDot");
		map.compassSprite = Kit.Sprite ("MapCompass");

		GameObject menus = Kit.Obj ("MapMenus", c, 0, 0);
		map.menus = menus.transform;
		// The camps appear in the same order as the scene names, and a camp's index here is what
		// onOpenCamp and tryToGoToCamp receive. The dots climb diagonally from (300, 200) to (980,
		// 560).
		string[] camps = { "Woodland", "WoodlandLake", "Alpine", "Mountain" };
		float[] x = { 300, 520, 760, 980 };
		float[] y = { 200, 330, 450, 560 };
		map.campDots = new Image[camps.Length];
		map.options = new Transform[camps.Length];
		map.goToCamp = new Transform[camps.Length];
		for (int i = 0; i < camps.Length; i++) {
			// The index is copied per iteration for the same reason as in ItemButtons.
			int id = i;
			map.campDots [i] = Kit.Button ("MapCamp" + camps [i], menus.transform, x [i], y [i], () => map.onOpenCamp (id)).GetComponent<Image> ();
			// Each camp's option panel sits 80 below its dot, with its "go" button 130 below the
			// dot.
			GameObject option = Kit.Obj ("MapOption" + camps [i], menus.transform, x [i], y [i] - 80);
			Kit.Image ("MapOptionBackground" + i, option.transform, 0, 0, "MapOptionBackground");
			Kit.Text ("MapOptionName" + i, option.transform, 0, 0, camps [i]);
			map.options [i] = option.transform;
			map.goToCamp [i] = Kit.Button ("MapGoTo" + camps [i], menus.transform, x [i], y [i] - 130, () => map.tryToGoToCamp (id)).transform;
		}

		GameObject warning = Kit.Obj ("TrekWarning", c, 640, 360);
		Kit.Image ("TrekWarningBackground", warning.transform, 0, 0, "TrekWarningBackground");
		Kit.Text ("TrekWarningText", warning.transform, 0, 40, "The trek will take food from your pack. Go?");
		// Yes and No call confirmTravel with true and false. Only the Yes button is kept, as
		// yesDialogButton.
		map.yesDialogButton = Kit.Button ("TrekYes", warning.transform, -100, -60, () => map.confirmTravel (true)).gameObject;
		Kit.Button ("TrekNo", warning.transform, 100, -60, () => map.confirmTravel (false));
		map.warningDialog = warning.transform;

		// the trails between neighbouring camps, in map (world) units around the map's centre
		map.dottedLines = new CreateDottedLine[3];
		for (int i = 0; i < map.dottedLines.Length; i++) {
			CreateDottedLine trail = Kit.Obj<CreateDottedLine> ("MapTrail" + i, c, 0, 0);
			trail.lineRenderer = trail.gameObject.AddComponent<LineRenderer> ();
			trail.lineRenderer.useWorldSpace = false;
			// The endpoints step by (3.3, 1.8) from (-4.5, -2.2). The four camp points are
			// (-4.5,-2.2), (-1.2,-0.4), (2.1,1.4) and (5.4,3.2), and trail i joins point i to
			// point i+1, all at z -1.
			Vector3 from = new Vector3 (-4.5f + 3.3f * i, -2.2f + 1.8f * i, -1);
			Vector3 to = new Vector3 (-4.5f + 3.3f * (i + 1), -2.2f + 1.8f * (i + 1), -1);
			// The middle point is raised 0.4 above the straight midpoint, which bows each trail
			// upward. It is smoothed with 20 and drawn as dots.
			trail.positions = new Vector3[] { from, (from + to) / 2 + new Vector3 (0, 0.4f, 0), to };
			trail.sortingOrder = 5;
			trail.smooth = 20;
			trail.dotAmount = 3;
			trail.perIncrement = 0.05f;
			map.dottedLines [i] = trail;
		}
		// food (hunger + energy points) each trek takes: Woodland-WoodlandLake, WoodlandLake-Alpine, Alpine-Mountain
		map.trekTake = new float[] { 30, 45, 60 };
	}
}
