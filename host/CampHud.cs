// The camp scenes' player: "Player" (PlayerController, CreateTrackController, BearSpawnerController, shadow,
// feet, camera) and its child "HUD" (HUDController: inventory slots, bag/crafting/camp backgrounds, satchel,
// bars, equip icon, on-screen collider buttons, d-pad) with the prefabs the HUD instantiates. Built in code as
// the scene file would hold it; the values are the scripts' own defaults or what the scripts imply.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the camp player's object tree in code. Build creates the objects, adds their components,
/// wires each component to the others and returns the links in a Parts. The private helpers below
/// make the sprites, slots, colliders, data tables and prefabs that Build assigns.
/// </summary>
public static class CampHud
{
	// Layers as the scripts' physics masks read them: 256 = inventory item sprites, 1024 = HUD backpack.
	public const int ItemLayer = 8;
	public const int BagLayer = 10;

	// What the rest of the scene links to.
	public class Parts
	{
		public Transform player;
		public PlayerController playerController;
		public HUDController hud;
		public Camera camera;
		public Camera screenShotCamera;
		public BarController hunger;
		public BarController fatigue;
		public DpadController dpad;
		public ColliderButton[] buttons;
		public ButtonHeldSprite menuButtonHeld;
		public Transform feet;
		public Transform prefabs;
	}

	/// <summary>
	/// hudCanvas is read only to parent the ice fishing display. Everything else goes under the new
	/// Player object or the CampPrefabs holder. Each component is added before another component's
	/// field points at it, and the prefab fields are set once the holder exists.
	/// </summary>
	public static Parts Build (Canvas hudCanvas)
	{
		Parts p = new Parts ();

		// ---- the player ----
		GameObject player = Kit.Obj ("Player", null, 0, 0);
		player.tag = "Player";
		p.player = player.transform;
		Rigidbody2D body = player.AddComponent<Rigidbody2D> ();
		// A gravity scale of zero keeps the body from falling in 2D physics, so it moves only
		// where it is driven.
		body.gravityScale = 0;
		BoxCollider2D bodyCollider = player.AddComponent<BoxCollider2D> ();
		bodyCollider.size = new Vector2 (0.6f, 1.1f);
		// The box is centred 0.35 above the pivot with half-height 0.55, so it spans y -0.2 to 0.9
		// in local space.
		bodyCollider.offset = new Vector2 (0, 0.35f);

		// child 0: the body sprite (ShadowCreator copies the first child's sprite when its object has none)
		SpriteRenderer bodySprite = Kit.Renderer (Kit.Obj ("PlayerSprite", player.transform, 0, 0), "MaleWalkForward", "Objects");
		SpriteRenderer hat = Kit.Renderer (Kit.Obj ("PlayerHat", player.transform, 0, 0), null, "Objects");
		// The hat and jacket layers start with no sprite and are hidden.
		hat.enabled = false;
		SpriteRenderer jacket = Kit.Renderer (Kit.Obj ("PlayerJacket", player.transform, 0, 0), null, "Objects");
		jacket.enabled = false;

		GameObject feet = Kit.Obj ("PlayerFeet", player.transform, 0, -0.1f);
		feet.tag = "PlayerFeet";
		// The trigger sits at local y -0.1 with half-height 0.1, so it covers -0.2 to 0.0. Its
		// lower edge meets the bottom of the body box.
		BoxCollider2D feetCollider = feet.AddComponent<BoxCollider2D> ();
		feetCollider.size = new Vector2 (0.4f, 0.2f);
		feetCollider.isTrigger = true;
		p.feet = feet.transform;

		// the main camera follows the player as its child (BearSpawnerController pans it and puts it back at local (0, 0.5))
		Camera cam = Kit.Obj<Camera> ("Main Camera", player.transform, 0, 0.5f);
		cam.tag = "MainCamera";
		cam.orthographic = true;
		// An orthographic size of 5 shows 10 world units from the bottom of the view to the top.
		// The HUD's y positions below stay inside that range.
		cam.orthographicSize = 5;
		cam.backgroundColor = new Color (0.42f, 0.55f, 0.25f, 1);
		// Kit.Obj placed the camera at (0, 0.5). The z of -10 puts it in front of the sprites at z
		// 0, so they fall inside its view.
		cam.transform.localPosition = new Vector3 (0, 0.5f, -10);
		p.camera = cam;

		// the save thumbnail camera: copies the main camera's view, enabled only while it renders
		Camera shotCam = Kit.Obj<Camera> ("ScreenShotCamera", cam.transform, 0, 0);
		shotCam.enabled = false;
		ScreenShotController shot = shotCam.gameObject.AddComponent<ScreenShotController> ();
		shot.width = 320;
		// 320 by 180 keeps a 16:9 shape for the thumbnail.
		shot.height = 180;
		shot.copyCam = cam;
		p.screenShotCamera = shotCam;

		PlayerController pc = player.AddComponent<PlayerController> ();
		p.playerController = pc;
		pc.playerRenderer = bodySprite;
		pc.playerHatRenderer = hat;
		pc.playerJacketRenderer = jacket;
		pc.cam = cam;
		pc.maxSpeed = 2;
		pc.frameRate = 0.1f;
		pc.woodChipsIndex = 3;
		pc.berryPickFrameRate = 0.3f;
		pc.fireSlingShotAt = 2;
		// This value is negative, like the other energy costs in this file that go to fatigue.
		pc.energyPerUnitPerPound = -0.01f;
		pc.feetPerUnit = 5;
		// The last cast pose's stress level in CastGroups is 1001, one more than this maximum.
		pc.maxStressOnPole = 1000;
		pc.iceHoleIndex = 2;
		pc.gender = 0;
		pc.forwardShotPoint = Kit.Obj ("ForwardShotPoint", player.transform, 0, 0.2f).transform;
		pc.backwardShotPoint = Kit.Obj ("BackwardShotPoint", player.transform, 0, 0.7f).transform;
		// Facing the camera shoots from low on the body (0.2), facing away from higher up (0.7),
		// and facing aside from 0.45 across and 0.45 up.
		pc.sideShotPoint = Kit.Obj ("SideShotPoint", player.transform, 0.45f, 0.45f).transform;
		LineRenderer line = Kit.Obj<LineRenderer> ("FishingLine", player.transform, 0, 0);
		line.enabled = false;
		// The line starts hidden and draws on the same sorting layer as the player's sprites.
		line.sortingLayerName = "Objects";
		pc.fishingLineRenderer = line;
		pc.avatarSequences = new PlayerController.AvatarAnimationSequences ();
		// Both sets come from one naming scheme and differ only in the name prefix.
		pc.avatarSequences.male = Sequences ("Male");
		pc.avatarSequences.female = Sequences ("Female");
		pc.avatarCastGroups = new PlayerController.AvatarCastGroup ();
		pc.avatarCastGroups.male = CastGroups ("Male", player.transform);
		// The second call finds, through player.Find, the CastPoint objects the first call made.
		// Both genders therefore share one set of cast point transforms.
		pc.avatarCastGroups.female = CastGroups ("Female", player.transform);

		ShadowCreator shadow = player.AddComponent<ShadowCreator> ();
		// The ShadowCreator is added only after the child sprites exist.
		shadow.hasRotation = true;
		pc.shadowCreator = shadow;

		CreateTrackController tracks = player.AddComponent<CreateTrackController> ();
		tracks.trackSprite = Kit.Sprite ("PlayerTrack");
		// Tracks are placed from the feet object, not from the player's pivot.
		tracks.trackPlacement = feet.transform;
		tracks.trackDistance = 0.4f;
		tracks.trackHeight = 0.05f;

		BearSpawnerController bears = player.AddComponent<BearSpawnerController> ();
		// These fields are set by name through Kit.Set. A renamed field is therefore not caught at
		// compile time. surviveWinterDays gets an int literal and the other numbers are floats.
		Kit.Set (bears, "surviveWinterDays", 8);
		Kit.Set (bears, "width", 40f);
		Kit.Set (bears, "chanceToSpawnInLake", 0.05f);
		Kit.Set (bears, "chanceToSpawnInAlpine", 0.1f);
		Kit.Set (bears, "spawnBearDistance", 25f);
		// The minimum spawn distance of 15 stays below the spawn distance of 25.
		Kit.Set (bears, "spawnMinBearDistance", 15f);
		Kit.Set (bears, "nearCabin", 20f);
		Kit.Set (bears, "incrementsBuffer", 10f);
		Kit.Set (bears, "cameraTransform", cam.transform);
		Kit.Set (bears, "camSmoothTime", 0.5f);
		Kit.Set (bears, "bearWaitTime", 2f);

		// eating: the food shown at the mouth with its crumbs (hidden; HUDController.isEating() reads whether it is active)
		GameObject eat = Kit.Obj ("EatObject", player.transform, 0.15f, 0.45f);
		// Sorting order 5 draws the food above the body sprite, which keeps the default order 0.
		Kit.Renderer (eat, null, "Objects").sortingOrder = 5;
		Particles ("EatCrumbs", eat.transform, 0, 0);
		// The food is hidden only after its crumbs are attached, so they are hidden with it.
		Kit.Hidden (eat);

		// the fire bow drill's smoke (HUDController.Start hides it)
		ParticleSystem smoke = Particles ("FireBowSmoke", player.transform, 0.5f, -0.2f);

		// ---- prefabs ----
		Transform prefabs = Kit.Holder ("CampPrefabs");
		p.prefabs = prefabs;
		// The track prefab is assigned here and not with the other track values, because it needs
		// the prefabs holder.
		tracks.trackPrefab = Track (prefabs);
		Kit.Set (bears, "bearPrefab", Bear (prefabs));

		// ---- the HUD ----
		HUDController hud = Kit.Obj<HUDController> ("HUD", player.transform, 0, 0);
		p.hud = hud;
		// The player controller and the HUD each hold a reference to the other.
		pc.hudController = hud;
		Transform h = hud.transform;
		hud.playerController = pc;
		hud.player = player.transform;
		hud.eatObjectTransform = eat.transform;
		hud.smoke = smoke;

		// Fourteen entries match slots 0 to 13: 9 bag slots, 2 shelves and 3 satchel slots. Each
		// entry is first filled with an empty item so that none stays null, and entries 0 to 2 are
		// then replaced.
		hud.items = new InventoryItem[14];
		for (int i = 0; i < hud.items.Length; i++) {
			hud.items [i] = new InventoryItem ();
		}
		// what the survivor carries on arrival
		hud.items [0] = new InventoryItem (InventoryItem.Item.Axe, 1);
		hud.items [1] = new InventoryItem (InventoryItem.Item.Match, 2);
		hud.items [2] = new InventoryItem (InventoryItem.Item.EnergyBar, 1);
		// Three crafting entries, matching slots 26 to 28.
		hud.craftingSlots = new InventoryItem[] { new InventoryItem (), new InventoryItem (), new InventoryItem () };
		hud.inventorySprites = ItemSprites ();
		hud.itemWeight = ItemWeights ();
		hud.ALL_ACTIONS = Actions ();

		// slots 0-8 bag (equip keys 1-9), 9-10 wearable shelves, 11-13 satchel, 14-25 nearest storage, 26-28 crafting
		hud.inventorySlots = new Transform[29];
		// The bag background is 2.8 wide and 3.9 tall around (2.2, 0.85), covering x 0.8 to 3.6
		// and y -1.1 to 2.8. That area holds the 3x3 grid and the two shelves.
		GameObject bag = Background ("BagBackground", h, 2.2f, 0.85f, 2.8f, 3.9f);
		for (int i = 0; i < 9; i++) {
			// Column i % 3 and row i / 3 on a 0.8 pitch: i = 5 gives column 2 and row 1, so x =
			// 3.0 and y = 0.9.
			hud.inventorySlots [i] = Slot ("InventorySlot" + i, h, 1.4f + 0.8f * (i % 3), 1.7f - 0.8f * (i / 3));
		}
		// The shelves sit one 0.8 step below the grid's last row (0.1 - 0.8 = -0.7). The left and
		// right equip-invalid renderers share these positions.
		hud.inventorySlots [9] = Slot ("InventorySlot9", h, 1.4f, -0.7f);
		hud.inventorySlots [10] = Slot ("InventorySlot10", h, 2.2f, -0.7f);

		GameObject satchel = Kit.Obj ("Satchel", h, 4.0f, 0.5f);
		// The satchel takes the same tag and layer as the backgrounds, so it counts as bag area
		// once its collider is on.
		satchel.tag = "BagBackground";
		satchel.layer = BagLayer;
		BagExtensionAnimation addOn = satchel.AddComponent<BagExtensionAnimation> ();
		addOn.sp = Kit.Renderer (satchel, "Satchel", "HUD");
		// The satchel sprite and collider start off, in line with hasBackPackAddOn being false at
		// the end of Build.
		addOn.sp.enabled = false;
		BoxCollider2D satchelCollider = satchel.AddComponent<BoxCollider2D> ();
		satchelCollider.size = new Vector2 (1, 2.6f);
		satchelCollider.isTrigger = true;
		satchelCollider.enabled = false;
		addOn.c2d = satchelCollider;
		addOn.startX = 3.0f;
		// The satchel is built at endX (4.0). BagExtensionAnimation moves it between startX 3.0
		// and endX 4.0.
		addOn.endX = 4.0f;
		addOn.animateTime = 0.3f;
		hud.backpackAddOn = addOn;
		for (int i = 11; i < 14; i++) {
			// These slots are children of the satchel, so they slide with it. Their local y of
			// 1.2, 0.4 and -0.4 plus the satchel's 0.5 lines them up with the bag rows at 1.7, 0.9
			// and 0.1.
			hud.inventorySlots [i] = Slot ("InventorySlot" + i, satchel.transform, 0, 1.2f - 0.8f * (i - 11));
		}

		GameObject camp = Background ("CampBackground", h, -3.0f, 0.9f, 3.4f, 2.6f);
		for (int i = 14; i < 26; i++) {
			int k = i - 14;
			// Four columns: k = 7 gives column 3 and row 1, so x = -1.8 and y = 0.9. Twelve slots
			// fill three rows, inside the camp background's x -4.7 to -1.3.
			hud.inventorySlots [i] = Slot ("InventorySlot" + i, h, -4.2f + 0.8f * (k % 4), 1.7f - 0.8f * (k / 4));
		}

		GameObject craft = Background ("CraftBackground", h, 2.6f, 3.25f, 3.6f, 0.9f);
		for (int i = 26; i < 29; i++) {
			// One row at y 3.25, at x 1.4, 2.2 and 3.0. The craft background spans x 0.8 to 4.4,
			// which also takes in the output at 4.0.
			hud.inventorySlots [i] = Slot ("InventorySlot" + i, h, 1.4f + 0.8f * (i - 26), 3.25f);
		}
		hud.bagBackgrounds = new Transform[] { bag.transform };
		hud.campBackgrounds = new Transform[] { camp.transform };
		hud.craftBackgrounds = new Transform[] { craft.transform };

		// the crafting output: clicked through the item mask (layer 8) by its tag
		GameObject output = Kit.Obj ("CraftingOutput", h, 4.0f, 3.25f);
		output.tag = "CraftingItem";
		output.layer = ItemLayer;
		// Sorting order 3 is the same as the item prefab's sprite.
		Kit.Renderer (output, null, "HUD").sortingOrder = 3;
		// A 0.6 square is just smaller than an inventory slot's 0.7.
		Trigger (output, 0.6f, 0.6f);
		CraftingOutputController crafting = output.AddComponent<CraftingOutputController> ();
		crafting.hudController = hud;
		crafting.amountTransform = Amount ("CraftingAmount", output.transform);
		crafting.recipes = Recipes ();
		hud.craftingController = crafting;

		// the button that opens the crafting row (also the "CraftingMenu" collider button), on the bag's top edge:
		// an item carried over it is still over the bag (HUDController.startDrag closes the bag off it)
		GameObject craftButton = Kit.Obj ("CraftingButton", h, 2.2f, 2.5f);
		craftButton.tag = "CraftingButton";
		Kit.Renderer (craftButton, "CraftingButton", "HUD").enabled = false;
		// The button spans y 2.25 to 2.75, below the bag's top edge at 0.85 + 1.95 = 2.8. Its
		// sprite and collider both start off.
		Trigger (craftButton, 1.2f, 0.5f).enabled = false;
		hud.openCraftingMenuButton = craftButton.transform;

		// The highlight starts over slot 0 at (1.4, 1.7).
		GameObject highlight = Kit.Obj ("SlotHighlight", h, 1.4f, 1.7f);
		Kit.Renderer (highlight, "SlotHighlight", "HUD").sortingOrder = 1;
		hud.highlightObject = highlight.transform;
		hud.leftEquipInvalidRenderer = Kit.Renderer (Kit.Obj ("LeftEquipInvalid", h, 1.4f, -0.7f), "WearableEquip", "HUD");
		// Order 4 draws the invalid-equip marks above the item sprites at order 3.
		hud.leftEquipInvalidRenderer.sortingOrder = 4;
		hud.leftEquipInvalidRenderer.enabled = false;
		hud.rightEquipInvalidRenderer = Kit.Renderer (Kit.Obj ("RightEquipInvalid", h, 2.2f, -0.7f), "WearableEquip", "HUD");
		hud.rightEquipInvalidRenderer.sortingOrder = 4;
		hud.rightEquipInvalidRenderer.enabled = false;
		hud.wearableEquipSprite = Kit.Sprite ("WearableEquip");
		hud.invalidEquipSprite = Kit.Sprite ("InvalidEquip");

		// the equipped item (bottom right; its frame is the "EquipButton" collider button)
		GameObject equipFrame = Kit.Obj ("EquipButton", h, 7.6f, -3.6f);
		equipFrame.tag = "MenuButton";
		Kit.Renderer (equipFrame, "EquipFrame", "HUD");
		Collider2D equipCollider = Trigger (equipFrame, 1.2f, 1.2f);
		GameObject equiped = Kit.Obj ("EquipedIcon", equipFrame.transform, 0, 0);
		Kit.Renderer (equiped, null, "HUD").sortingOrder = 2;
		hud.equipedIcon = equiped.transform;
		hud.amountEquipedTransform = Amount ("EquipedAmount", equipFrame.transform);
		// This moves the count from Amount's default of (0.25, -0.25) further into the frame's
		// corner.
		hud.amountEquipedTransform.localPosition = new Vector3 (0.35f, -0.35f, 0);

		// the pause menu button (top right; the "MainMenu" collider button) with its pressed sprite
		GameObject menuButton = Kit.Obj ("MenuButton", h, 8.1f, 4.9f);
		menuButton.tag = "MenuButton";
		Kit.Renderer (menuButton, "MenuButtonClosed", "HUD");
		Collider2D menuCollider = Trigger (menuButton, 0.8f, 0.8f);
		ButtonHeldSprite held = menuButton.AddComponent<ButtonHeldSprite> ();
		// This name is the same as the first ColliderButton's name below.
		held.buttonName = "MainMenu";
		held.unHeldSprite = Kit.Sprite ("MenuButtonClosed");
		held.heldSprite = Kit.Sprite ("MenuButtonClosedHeld");
		p.menuButtonHeld = held;

		// "Exit" is read only by the Steam error screen; the camp keeps its collider in the corner
		GameObject exit = Kit.Obj ("ExitButton", h, -8.6f, 5.3f);
		exit.tag = "MenuButton";
		Collider2D exitCollider = Trigger (exit, 0.3f, 0.3f);

		p.buttons = new ColliderButton[] {
			Button ("MainMenu", menuCollider),
			Button ("CraftingMenu", craftButton.GetComponent<Collider2D> ()),
			Button ("EquipButton", equipCollider),
			Button ("Exit", exitCollider)
		};

		// the energy (fatigue) and hunger bars, top left: six segments each
		p.hunger = Bar ("HungerBar", h, -8.3f, 5.0f);
		// The fatigue bar sits 0.5 below the hunger bar. Each bar extends right from x -8.3.
		p.fatigue = Bar ("FatigueBar", h, -8.3f, 4.5f);

		// the touch stick (bottom left)
		DpadController dpad = Kit.Obj<DpadController> ("Dpad", h, -7.0f, -3.0f);
		SpriteRenderer dpadBase = Kit.Renderer (dpad.gameObject, "DpadBase", "HUD");
		GameObject stick = Kit.Obj ("DpadStick", dpad.transform, 0, 0);
		stick.tag = "MenuButton";
		SpriteRenderer stickSprite = Kit.Renderer (stick, "DpadStick", "HUD");
		// Order 1 draws the stick above its base.
		stickSprite.sortingOrder = 1;
		CircleCollider2D stickCollider = stick.AddComponent<CircleCollider2D> ();
		stickCollider.radius = 0.6f;
		stickCollider.isTrigger = true;
		dpad.spriteRenderers = new SpriteRenderer[] { dpadBase, stickSprite };
		dpad.stick = stick.transform;
		dpad.hudController = hud;
		p.dpad = dpad;

		// ice fishing line distance (on the HUD canvas)
		GameObject iceDisplay = Kit.Obj ("IceFishingDisplay", hudCanvas.transform, 640, 520);
		Kit.Image ("IceFishingBackground", iceDisplay.transform, 0, 0, "IceFishingBackground");
		hud.tvIceFishingDistance = Kit.Text ("IceFishingDistance", iceDisplay.transform, 0, 0, "0M");
		Kit.Hidden (iceDisplay);
		hud.iceFishingDisplay = iceDisplay;

		// The couch sprites are ordered male, then female.
		hud.couchSprite = new Sprite[] { Kit.Sprite ("MaleCouch"), Kit.Sprite ("FemaleCouch") };

		// prefabs the HUD instantiates
		hud.itemPrefab = Item ("Item", prefabs, InventoryItem.Item.Nothing, 0);
		// Dropped items and bag items are instantiated from the same prefab transform.
		hud.droppedPrefab = hud.itemPrefab;
		hud.wormPrefab = Item ("EarthWorm", prefabs, InventoryItem.Item.EarthWorm, 1);
		hud.woodChopPrefab = WoodChips (prefabs);
		hud.pebblePrefab = Projectile ("Pebble", prefabs, InventoryItem.Item.Pebble, 8, 0.08f);
		// A speed of 10 makes an arrow faster than a pebble (8), and its collider radius is 0.1
		// against 0.08.
		hud.arrowPrefab = Projectile ("Arrow", prefabs, InventoryItem.Item.Arrow, 10, 0.1f);
		hud.bobberPrefab = Bobber (prefabs);
		hud.aimAt = AimMarker (prefabs);
		// trapPrefab, snarePrefab, bigRockPrefab and iceHolePrefab are the world's (CampScene sets them)

		// values: the code's defaults, and what it implies
		hud.proximityActionRange = 2;
		hud.snapRadius = 0.3f;
		hud.grabDroppedItemDistance = 4;
		hud.buffer = 0.05f;
		hud.CABIN_MENU_DISTANCE = 2;
		hud.itemSortingLayer = 3;
		hud.logFireAmount = 1;
		hud.stickFireAmount = 0.2f;
		hud.rabbitHunger = 15;
		hud.berryHunger = 3;
		hud.foxHunger = 30;
		hud.fishHunger = 20;
		hud.energyHunger = 10;
		hud.energyFatigue = 10;
		hud.deerHunger = 40;
		hud.fireWeedHunger = 5;
		hud.eatTimeLength = 3;
		hud.eatBerryColor = new Color (0.75f, 0.1f, 0.25f, 1);
		hud.eatMeatColor = new Color (0.55f, 0.35f, 0.2f, 1);
		hud.fireWeedColor = new Color (0.9f, 0.3f, 0.7f, 1);
		hud.randomAccruacySlingshot = 0.5f;
		hud.actionRadius = 1.5f;
		hud.playerHeightOffset = 0.3f;
		hud.fireBowHeatIncrease = 0.15f;
		hud.fireBowHeatDecrease = 0.3f;
		hud.smokeEmissionRateMax = 30;
		// energy per chop at the ice and per fire bow stroke (passed straight to DayController.modifyFatigue: negative)
		hud.chopHoleFatigue = -0.5f;
		hud.fireBowFatigue = -0.2f;
		hud.waitForBite = new Vector2 (3, 8);
		hud.biteTimeLength = new Vector2 (0.8f, 1.5f);
		hud.iceFishWeight = new Vector2 (50, 150);
		hud.iceFishDistanceStart = new Vector2 (8, 15);
		hud.iceFishSlack = 1;
		hud.iceFishReelIn = 2;
		hud.iceFishDistanceIn = 3;
		hud.iceFishDistanceOut = 1;
		hud.maxTimeFishOnLine = 5;
		// This matches the satchel's disabled sprite and collider.
		hud.hasBackPackAddOn = false;
		return p;
	}

	// ---- the player's animations: one sequence per AnimationType, for each gender ----
	static AnimationSequence[] Sequences (string who)
	{
		return new AnimationSequence[] {
			Sequence (who, AnimationSequence.AnimationType.Walk, 4),
			Sequence (who, AnimationSequence.AnimationType.Chop, 6),
			Sequence (who, AnimationSequence.AnimationType.PickBerries, 4),
			Sequence (who, AnimationSequence.AnimationType.SlingShot, 4),
			Sequence (who, AnimationSequence.AnimationType.Bow, 4),
			Sequence (who, AnimationSequence.AnimationType.Eat, 1),
			Sequence (who, AnimationSequence.AnimationType.CastRod, 4),
			Sequence (who, AnimationSequence.AnimationType.UseFireBow, 2),
			Sequence (who, AnimationSequence.AnimationType.IceChop, 4),
			Sequence (who, AnimationSequence.AnimationType.Inventory, 1)
		};
	}

	static AnimationSequence Sequence (string who, AnimationSequence.AnimationType type, int frames)
	{
		// The enum name is appended to the prefix: "Male" with Chop gives "MaleChop". That leads
		// to names such as "MaleChopForward" and "MaleChopHatSide" for the body, hat and jacket
		// layers.
		string n = who + type;
		AnimationSequence s = new AnimationSequence ();
		s.animationType = type;
		s.forwardStationary = Kit.Sprite (n + "Forward");
		s.backwardStationary = Kit.Sprite (n + "Backward");
		s.sidewardStationary = Kit.Sprite (n + "Side");
		s.forward = Kit.Sprites (n + "Forward", frames);
		s.backward = Kit.Sprites (n + "Backward", frames);
		s.sideways = Kit.Sprites (n + "Side", frames);
		s.forwardHatStationary = Kit.Sprite (n + "HatForward");
		s.backwardHatStationary = Kit.Sprite (n + "HatBackward");
		s.sidewardHatStationary = Kit.Sprite (n + "HatSide");
		s.forwardHat = Kit.Sprites (n + "HatForward", frames);
		s.backwardHat = Kit.Sprites (n + "HatBackward", frames);
		s.sidewaysHat = Kit.Sprites (n + "HatSide", frames);
		s.forwardJacketStationary = Kit.Sprite (n + "JacketForward");
		s.backwardJacketStationary = Kit.Sprite (n + "JacketBackward");
		s.sidewardJacketStationary = Kit.Sprite (n + "JacketSide");
		s.forwardJacket = Kit.Sprites (n + "JacketForward", frames);
		s.backwardJacket = Kit.Sprites (n + "JacketBackward", frames);
		s.sidewaysJacket = Kit.Sprites (n + "JacketSide", frames);
		return s;
	}

	// The fishing pole poses per facing: rest, light, strong and breaking tension (stress below 100/300/600/1001).
	// The rod's tip is held out before the survivor: below when facing the camera, above when facing away or aside.
	static CastGroup[] CastGroups (string who, Transform player)
	{
		PlayerController.Direction[] dirs = {
			PlayerController.Direction.Forward, PlayerController.Direction.Right,
			PlayerController.Direction.Backwards, PlayerController.Direction.Left
		};
		float[] stress = { 100, 300, 600, 1001 };
		CastGroup[] groups = new CastGroup[dirs.Length];
		for (int d = 0; d < dirs.Length; d++) {
			CastGroup g = new CastGroup ();
			g.directions = new PlayerController.Direction[] { dirs [d] };
			g.castInfos = new CastInfo[stress.Length];
			// Only Left and Right get a full sideways offset; Forward and Backwards use 0.3.
			float side = dirs [d] == PlayerController.Direction.Left ? -1 : dirs [d] == PlayerController.Direction.Right ? 1 : 0.3f;
			float up = dirs [d] == PlayerController.Direction.Forward ? -1 : 1;
			for (int i = 0; i < stress.Length; i++) {
				CastInfo c = new CastInfo ();
				c.stressLevel = stress [i];
				c.sprite = Kit.Sprite (who + "Cast" + dirs [d] + i);
				c.spriteHat = Kit.Sprite (who + "CastHat" + dirs [d] + i);
				c.spriteJacket = Kit.Sprite (who + "CastJacket" + dirs [d] + i);
				string point = "CastPoint" + dirs [d] + i;
				Transform t = player.Find (point);
				if (t == null) {
					// Each tension step pulls the tip 0.1 inward and 0.15 lower. Right at i = 0
					// gives (0.9, 1.2). Forward at i = 3 gives (0.3 × 0.6, -0.75) = (0.18, -0.75).
					t = Kit.Obj (point, player, side * (0.9f - 0.1f * i), up * (1.2f - 0.15f * i)).transform;
				}
				c.castPoint = t;
				g.castInfos [i] = c;
			}
			groups [d] = g;
		}
		return groups;
	}

	// ---- inventory data: one sprite and one weight per InventoryItem.Item, indexed by (int)item ----
	static Sprite[] ItemSprites ()
	{
		Array all = Enum.GetValues (typeof(InventoryItem.Item));
		Sprite[] sprites = new Sprite[all.Length];
		foreach (InventoryItem.Item item in all) {
			sprites [(int)item] = item == InventoryItem.Item.Nothing ? null : Kit.Sprite ("Item" + item);
		}
		return sprites;
	}

	/// <summary>
	/// Uses the same indexing as ItemSprites. An item that gets no SetWeight call keeps the array
	/// default of 0.
	/// </summary>
	static float[] ItemWeights ()
	{
		float[] w = new float[Enum.GetValues (typeof(InventoryItem.Item)).Length];
		SetWeight (w, InventoryItem.Item.Nothing, 0);
		SetWeight (w, InventoryItem.Item.Axe, 2);
		SetWeight (w, InventoryItem.Item.Log, 1);
		SetWeight (w, InventoryItem.Item.Berry, 0.05f);
		SetWeight (w, InventoryItem.Item.Stick, 0.2f);
		SetWeight (w, InventoryItem.Item.Trap, 1.6f);
		SetWeight (w, InventoryItem.Item.RawRabbit, 0.5f);
		SetWeight (w, InventoryItem.Item.CookedRabbit, 0.4f);
		SetWeight (w, InventoryItem.Item.BigRock, 1);
		SetWeight (w, InventoryItem.Item.Match, 0.01f);
		SetWeight (w, InventoryItem.Item.RawFox, 0.8f);
		SetWeight (w, InventoryItem.Item.CookedFox, 0.6f);
		SetWeight (w, InventoryItem.Item.Fur, 0.2f);
		SetWeight (w, InventoryItem.Item.Thread, 0.05f);
		SetWeight (w, InventoryItem.Item.Blanket, 1);
		SetWeight (w, InventoryItem.Item.EnergyBar, 0.1f);
		SetWeight (w, InventoryItem.Item.SlingShot, 0.3f);
		SetWeight (w, InventoryItem.Item.Pebble, 0.1f);
		SetWeight (w, InventoryItem.Item.Bow, 0.5f);
		SetWeight (w, InventoryItem.Item.Arrow, 0.1f);
		SetWeight (w, InventoryItem.Item.FoxPelt, 0.4f);
		SetWeight (w, InventoryItem.Item.FoxHat, 0.3f);
		SetWeight (w, InventoryItem.Item.Snare, 0.3f);
		SetWeight (w, InventoryItem.Item.Fireweed, 0.1f);
		SetWeight (w, InventoryItem.Item.Rope, 0.2f);
		SetWeight (w, InventoryItem.Item.Feather, 0.01f);
		SetWeight (w, InventoryItem.Item.ArrowHead, 0.05f);
		SetWeight (w, InventoryItem.Item.FlintRock, 0.3f);
		SetWeight (w, InventoryItem.Item.FishingLure, 0.05f);
		SetWeight (w, InventoryItem.Item.EarthWorm, 0.01f);
		SetWeight (w, InventoryItem.Item.FishingPole, 0.5f);
		SetWeight (w, InventoryItem.Item.RawFish, 0.5f);
		SetWeight (w, InventoryItem.Item.CookedFish, 0.4f);
		SetWeight (w, InventoryItem.Item.RawDeerMeet, 1.5f);
		SetWeight (w, InventoryItem.Item.CookedDeerMeet, 1.2f);
		SetWeight (w, InventoryItem.Item.DeerHide, 1);
		SetWeight (w, InventoryItem.Item.DeerJacket, 1);
		SetWeight (w, InventoryItem.Item.FireBow, 0.6f);
		SetWeight (w, InventoryItem.Item.SheepSkin, 1);
		SetWeight (w, InventoryItem.Item.BackpackAddOn, 0.5f);
		SetWeight (w, InventoryItem.Item.BanesBerry, 0.05f);
		SetWeight (w, InventoryItem.Item.DamagedJacket, 1);
		SetWeight (w, InventoryItem.Item.DamagedHat, 0.3f);
		return w;
	}

	static void SetWeight (float[] w, InventoryItem.Item item, float weight)
	{
		w [(int)item] = weight;
	}

	// ALL_ACTIONS: one per ActionItem.Action, in the enum's order (the first that finds a target wins).
	// fatigue is the energy an action costs (DayController.canDo checks it, endPerformAction takes it off the
	// energy bar); chopping a tree costs its TreeController.fatigue instead.
	static ActionItem[] Actions ()
	{
		// The actions are stored in enum order. An action missing from ActionFatigue's switch
		// costs 0.
		Array all = Enum.GetValues (typeof(ActionItem.Action));
		ActionItem[] actions = new ActionItem[all.Length];
		int i = 0;
		foreach (ActionItem.Action a in all) {
			ActionItem item = new ActionItem (a);
			item.fatigue = ActionFatigue (a);
			actions [i++] = item;
		}
		return actions;
	}

	static float ActionFatigue (ActionItem.Action a)
	{
		// For example, PlaceStick costs 0.1, and SetTrap costs 0.5.
		switch (a) {
		case ActionItem.Action.ChopDownTree:
			return 4;
		case ActionItem.Action.PickBerries:
		case ActionItem.Action.CastFishingRod:
		case ActionItem.Action.UseFireBow:
		case ActionItem.Action.ChopHoleInIce:
		case ActionItem.Action.IceFish:
			return 1;
		case ActionItem.Action.SetTrap:
		case ActionItem.Action.SetTrapFox:
		case ActionItem.Action.SetTrapBanes:
		case ActionItem.Action.CheckTrap:
		case ActionItem.Action.CookRabbit:
		case ActionItem.Action.CookFox:
		case ActionItem.Action.CookRawfish:
		case ActionItem.Action.CookRawDeerMeat:
		case ActionItem.Action.FireSlingshot:
		case ActionItem.Action.FireArrow:
		case ActionItem.Action.PickFireWeed:
		case ActionItem.Action.WalkAndPlaceDeadfall:
		case ActionItem.Action.WalkAndPlaceSnare:
			return 0.5f;
		case ActionItem.Action.PlaceLog:
		case ActionItem.Action.LightFire:
			return 0.2f;
		case ActionItem.Action.PlaceStick:
			return 0.1f;
		default:
			return 0;
		}
	}

	// ---- crafting recipes (Recipe has no parameterless constructor; Unity's serializer makes it without one) ----
	static Recipe[] Recipes ()
	{
		// Each call takes the output, its count, the map-pack flag, and then pairs of an
		// ingredient and its count. For example, Rope is made from 3 Fireweed.
		return new Recipe[] {
			// the parts BearController.processAttackItem breaks each tool back into
			Recipe (InventoryItem.Item.Trap, 1, false, InventoryItem.Item.BigRock, 1, InventoryItem.Item.Stick, 3),
			Recipe (InventoryItem.Item.Snare, 1, false, InventoryItem.Item.Rope, 1, InventoryItem.Item.Stick, 2),
			Recipe (InventoryItem.Item.Arrow, 1, false, InventoryItem.Item.Stick, 1, InventoryItem.Item.Feather, 1, InventoryItem.Item.ArrowHead, 1),
			Recipe (InventoryItem.Item.FishingPole, 1, true, InventoryItem.Item.Stick, 1, InventoryItem.Item.Rope, 1, InventoryItem.Item.FishingLure, 1),
			Recipe (InventoryItem.Item.FireBow, 1, false, InventoryItem.Item.Rope, 1, InventoryItem.Item.Stick, 2, InventoryItem.Item.FlintRock, 1),
			// tools the bear leaves whole: plain parts
			Recipe (InventoryItem.Item.Bow, 1, false, InventoryItem.Item.Log, 1, InventoryItem.Item.Rope, 1),
			Recipe (InventoryItem.Item.SlingShot, 1, false, InventoryItem.Item.Stick, 1, InventoryItem.Item.Fur, 1),
			Recipe (InventoryItem.Item.Rope, 1, false, InventoryItem.Item.Fireweed, 3),
			// wearables and camp goods
			Recipe (InventoryItem.Item.FoxHat, 1, false, InventoryItem.Item.FoxPelt, 1, InventoryItem.Item.Thread, 1),
			Recipe (InventoryItem.Item.DeerJacket, 1, true, InventoryItem.Item.DeerHide, 2, InventoryItem.Item.Thread, 1),
			Recipe (InventoryItem.Item.Blanket, 1, false, InventoryItem.Item.Fur, 3, InventoryItem.Item.Thread, 1),
			Recipe (InventoryItem.Item.BackpackAddOn, 1, true, InventoryItem.Item.SheepSkin, 2, InventoryItem.Item.Rope, 1)
		};
	}

	static Recipe Recipe (InventoryItem.Item output, int total, bool mapPack, params object[] parts)
	{
		// GetUninitializedObject runs no constructor and no field initializer. Every field not
		// assigned below therefore keeps its default value.
		Recipe r = (Recipe)RuntimeHelpers.GetUninitializedObject (typeof(Recipe));
		// Each pair is an Item followed by an int. The Trap recipe's four parts give two
		// ingredients: 1 BigRock and 3 Stick. With an odd count, integer division drops the last
		// element.
		r.items = new InventoryItem[parts.Length / 2];
		r.takeItem = new bool[parts.Length / 2];
		for (int i = 0; i < r.items.Length; i++) {
			// Each count must be passed as an int; any other boxed type makes this cast throw
			// InvalidCastException.
			r.items [i] = new InventoryItem ((InventoryItem.Item)parts [i * 2], (int)parts [i * 2 + 1]);
			// Every ingredient is given takeItem true.
			r.takeItem [i] = true;
		}
		r.output = new InventoryItem (output, total);
		r.mustHaveMapPack = mapPack;
		return r;
	}

	// ---- HUD pieces ----
	static Transform Slot (string name, Transform parent, float x, float y)
	{
		GameObject go = Kit.Obj (name, parent, x, y);
		go.tag = "InventorySlot";
		Trigger (go, 0.7f, 0.7f).enabled = false;
		return go.transform;
	}

	/// <summary>
	/// The background's sprite shares its object's name. The renderer and collider both start off.
	/// </summary>
	static GameObject Background (string name, Transform parent, float x, float y, float w, float hgt)
	{
		GameObject go = Kit.Obj (name, parent, x, y);
		go.tag = "BagBackground";
		go.layer = BagLayer;
		Kit.Renderer (go, name, "HUD").enabled = false;
		Trigger (go, w, hgt).enabled = false;
		return go;
	}

	/// <summary>
	/// Returns the collider so that callers can disable it or keep it for a ColliderButton.
	/// </summary>
	static Collider2D Trigger (GameObject go, float w, float hgt)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D> ();
		c.size = new Vector2 (w, hgt);
		c.isTrigger = true;
		return c;
	}

	/// <summary>
	/// A plain object that pairs a name with a collider; it is not a component.
	/// </summary>
	static ColliderButton Button (string name, Collider2D collider)
	{
		ColliderButton b = new ColliderButton ();
		b.buttonName = name;
		b.collider = collider;
		return b;
	}

	// A TextMesh count drawn on the HUD.
	static Transform Amount (string name, Transform parent)
	{
		GameObject go = Kit.Obj (name, parent, 0.25f, -0.25f);
		// the TextMesh's mesh renderer (a plain Renderer in the stand-in)
		Renderer r = go.AddComponent<Renderer> ();
		r.sortingLayerName = "HUD";
		r.enabled = false;
		go.AddComponent<TextMesh> ();
		return go.transform;
	}

	/// <summary>
	/// Six segments sit 0.45 apart, so the last is at x 2.25 from the bar's origin. With barValue
	/// 10 and maxValue 60, 60 / 10 = 6 gives one segment per 10. The bar starts full at 60.
	/// </summary>
	static BarController Bar (string name, Transform parent, float x, float y)
	{
		BarController bar = Kit.Obj<BarController> (name, parent, x, y);
		bar.items = new Transform[6];
		for (int i = 0; i < bar.items.Length; i++) {
			bar.items [i] = Kit.Renderer (Kit.Obj (name + "Segment" + i, bar.transform, 0.45f * i, 0), name + "Full", "HUD").transform;
		}
		bar.bars = new Sprite[] { Kit.Sprite (name + "End"), Kit.Sprite (name + "Full") };
		bar.damagedBarSprites = Kit.Sprites (name + "Damaged", 6);
		bar.barValue = 10;
		Kit.Set (bar, "maxValue", 60f);
		Kit.Set (bar, "value", 60f);
		bar.damagedBars = 0;
		return bar;
	}

	// A particle system with its renderer (a plain Renderer in the stand-in, as Unity's ParticleSystemRenderer).
	public static ParticleSystem Particles (string name, Transform parent, float x, float y)
	{
		ParticleSystem ps = Kit.Obj<ParticleSystem> (name, parent, x, y);
		ps.gameObject.AddComponent<Renderer> ().sortingLayerName = "Objects";
		return ps;
	}

	// ---- prefabs ----
	// An inventory item: in the bag (parented to its slot) or dropped on the ground (tag DroppedItem).
	public static Transform Item (string name, Transform holder, InventoryItem.Item item, int total)
	{
		GameObject go = Kit.Prefab (name, holder);
		go.tag = "DroppedItem";
		go.layer = ItemLayer;
		go.AddComponent<SpriteRenderer> ().sortingLayerName = "GroundObjects";
		Trigger (go, 0.5f, 0.5f);
		InventoryItemIndex index = go.AddComponent<InventoryItemIndex> ();
		// An empty array, not null.
		index.affectedSprites = new SpriteRenderer[0];
		index.item = new InventoryItem (item, total);
		index.startIndex = -1;
		GameObject sprite = Kit.Obj ("ItemSprite", go.transform, 0, 0);
		Kit.Renderer (sprite, null, "HUD").sortingOrder = 3;
		index.spriteTransform = sprite.transform;
		index.amountTransform = Amount ("ItemAmount", go.transform);
		GameObject shadow = Kit.Obj ("ItemShadow", go.transform, 0.05f, -0.05f);
		shadow.tag = "Shadow";
		Kit.Renderer (shadow, "ItemShadow", "Shadow");
		shadow.SetActive (false);
		index.shadow = shadow.transform;
		return go.transform;
	}

	static Transform WoodChips (Transform holder)
	{
		GameObject go = Kit.Prefab ("WoodChips", holder);
		Kit.Renderer (go, "WoodChips", "Objects").sortingOrder = 10;
		// The chips draw at order 10, above the player's sprites, and are removed after 0.5.
		go.AddComponent<DestoryInTime> ().lifetime = 0.5f;
		return go.transform;
	}

	/// <summary>
	/// The object is named item + "Projectile", for example "PebbleProjectile". It reuses the
	/// inventory sprite name "Item" + item and holds one of that item as droppedItem.
	/// </summary>
	static Transform Projectile (string name, Transform holder, InventoryItem.Item item, float speed, float radius)
	{
		GameObject go = Kit.Prefab (name + "Projectile", holder);
		go.AddComponent<Rigidbody2D> ().gravityScale = 0;
		CircleCollider2D c = go.AddComponent<CircleCollider2D> ();
		c.radius = radius;
		c.isTrigger = true;
		ProjectileController p = go.AddComponent<ProjectileController> ();
		p.objectRenderer = Kit.Renderer (go, "Item" + item, "Objects");
		p.speed = speed;
		p.buffer = 0.05f;
		p.damage = 1;
		p.destoryOnHit = false;
		p.droppedItem = new InventoryItem (item, 1);
		return go.transform;
	}

	/// <summary>
	/// The hook hangs 0.4 below the bobber. Its order 19 draws it just under the bobber sprite at
	/// 20. Both line materials are copies of the hook's LineRenderer material, renamed.
	/// </summary>
	static Transform Bobber (Transform holder)
	{
		GameObject go = Kit.Prefab ("Bobber", holder);
		BobberController b = go.AddComponent<BobberController> ();
		b.aboveWater = Kit.Sprite ("BobberAboveWater");
		b.underWater = Kit.Sprite ("BobberUnderWater");
		b.lineConnectPoint = Kit.Obj ("LineConnectPoint", go.transform, 0, 0.1f).transform;
		GameObject sprite = Kit.Obj ("BobberSprite", go.transform, 0, 0);
		Kit.Renderer (sprite, "BobberAboveWater", "Objects").sortingOrder = 20;
		b.bobberSprite = sprite.transform;
		GameObject hook = Kit.Obj ("Hook", go.transform, 0, -0.4f);
		hook.tag = "Hook"; // the fish find it by its tag (FishController.getBobberNear)
		CircleCollider2D hookCollider = hook.AddComponent<CircleCollider2D> ();
		hookCollider.radius = 0.1f;
		hookCollider.isTrigger = true;
		Kit.Renderer (hook, "HookAboveWater", "Objects").sortingOrder = 19;
		LineRenderer hookLine = hook.AddComponent<LineRenderer> ();
		hookLine.sortingLayerName = "Objects";
		b.hook = hook.transform;
		b.hookAboveWater = Kit.Sprite ("HookAboveWater");
		b.underwaterHook = Kit.Sprite ("HookUnderWater");
		b.aboveWaterLineMaterial = new Material (hookLine.material) { name = "FishingLineAboveWater" };
		b.underWaterLineMaterial = new Material (hookLine.material) { name = "FishingLineUnderWater" };
		// a fish's pull on the pole's scale (PlayerController.maxStressOnPole; ice fishing starts at 250): reeling in an
		// average fish (weight 5) without letting go breaks the line after about 5 units
		b.weightToTension = 60;
		return go.transform;
	}

	// Where a shot, a cast or a placed trap aims: a marker on the ground.
	static Transform AimMarker (Transform holder)
	{
		GameObject go = Kit.Prefab ("AimAt", holder);
		Kit.Renderer (go, "AimMarker", "GroundObjects");
		return go.transform;
	}

	// The bear BearSpawnerController brings in (WoodlandLake after the first winter, Alpine): it wanders,
	// stands up and roars when the player comes near, then leaves or charges.
	static Transform Bear (Transform holder)
	{
		GameObject go = Kit.Prefab ("Bear", holder);
		go.AddComponent<Rigidbody2D> ().gravityScale = 0;
		BoxCollider2D c = go.AddComponent<BoxCollider2D> ();
		// The trigger is centred 0.5 above the pivot, so it spans y 0 to 1.0 and is 1.6 wide.
		c.size = new Vector2 (1.6f, 1.0f);
		c.offset = new Vector2 (0, 0.5f);
		c.isTrigger = true;
		// child 0: the sprite (ShadowCreator copies it)
		SpriteRenderer sprite = Kit.Renderer (Kit.Obj ("BearSprite", go.transform, 0, 0), "BearForward", "Objects");
		ShadowCreator shadow = go.AddComponent<ShadowCreator> ();
		shadow.hasRotation = true;

		AnimationController anim = go.AddComponent<AnimationController> ();
		anim.objectRenderer = sprite;
		anim.shadowCreator = shadow;
		anim.walkForwardSequence = Kit.Sprites ("BearWalkForward", 4);
		anim.walkBackwardSequence = Kit.Sprites ("BearWalkBackward", 4);
		anim.walkSidewaysSequence = Kit.Sprites ("BearWalkSide", 4);
		anim.forwardSprite = Kit.Sprite ("BearForward");
		anim.backwardSprite = Kit.Sprite ("BearBackward");
		anim.sidewaysSprite = Kit.Sprite ("BearSide");
		anim.frameRate = 0.15f;

		// indexed by PlayerController.Direction: Forward, Right, Backwards, Left
		RoarController roar = go.AddComponent<RoarController> ();
		roar.animController = anim;
		// The sprite names are spelled here and not taken from the enum, so index 2 loads
		// "BearStandingUpBackward". Each direction gets three growl frames.
		string[] dirs = { "Forward", "Right", "Backward", "Left" };
		roar.standingUpFrames = new Sprite[dirs.Length];
		roar.standUpFrames = new Sprite[dirs.Length];
		roar.growlFrames = new RoarController.SpriteGroup[dirs.Length];
		for (int i = 0; i < dirs.Length; i++) {
			roar.standingUpFrames [i] = Kit.Sprite ("BearStandingUp" + dirs [i]);
			roar.standUpFrames [i] = Kit.Sprite ("BearStandUp" + dirs [i]);
			roar.growlFrames [i] = new RoarController.SpriteGroup ();
			roar.growlFrames [i].sprites = Kit.Sprites ("BearGrowl" + dirs [i], 3);
		}
		roar.roarFrameRate = 0.15f;

		BearController bear = go.AddComponent<BearController> ();
		bear.bearAnimation = roar;
		bear.homePoint = Vector3.zero;
		bear.idleSpeed = 1.5f;
		bear.runSpeed = 3.5f;
		bear.wonderFromHomeRange = 60;
		bear.bearWalkRange = 10;
		bear.bearWaitTime = 5;
		bear.playerStopRoarDistance = 8;
		bear.buffer = 0.05f;
		bear.bearLifeTime = 60;
		// These fields are set by name, like the spawner's fields.
		Kit.Set (bear, "playerWalkAwayDistance", 3f);
		Kit.Set (bear, "playerWalkAwayChanceToGetMauled", 0.3f);
		Kit.Set (bear, "playerWalkTowardsDistance", 1.5f);
		Kit.Set (bear, "playerMaxStandStill", 6f);
		Kit.Set (bear, "playerStandStillChanceToGetMauled", 0.2f);
		Kit.Set (bear, "waitToEatFood", 0.5f);

		JournalPlayerCanSee seen = go.AddComponent<JournalPlayerCanSee> ();
		seen.seeObject = JournalItem.CanSeeObject.Bear;
		// This distance of 5 is shorter than playerStopRoarDistance (8).
		seen.minDistance = 5;
		return go.transform;
	}

	static Transform Track (Transform holder)
	{
		GameObject go = Kit.Prefab ("Track", holder);
		TrackController t = go.AddComponent<TrackController> ();
		// The track draws on the Shadow layer, and its fadeTime is 10.
		t.renderer = Kit.Renderer (go, "PlayerTrack", "Shadow");
		t.fadeTime = 10;
		return go.transform;
	}
}
