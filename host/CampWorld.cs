// The world of a camp scene ("Woodland", "WoodlandLake", "Alpine", "Mountain"), built in code as the scene file
// would hold it: the "ObjectSpawner" with its per-scene densities and every prefab it spawns (trees, bushes, animals,
// rocks, flowers, traps…), the no-spawn zones around the cabin, in the lake camp the lake with its fish and cattails,
// and in Woodland the food cache. Prefab names are those DayController.getSaveContainer reads back (name minus "(Clone)").
// No game logic here: objects, components and inspector values only.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the world of a camp scene: a registry of prefab templates and the ObjectSpawner that uses
/// them. Build empties the static name-to-template registry and creates a new holder. Prefabs then
/// registers every template through AddPrefab. The spawner is created and given templates looked up
/// by name, and Densities sets its per-scene amounts. Build marks the cabin's no-spawn area, then
/// adds the lake in WoodlandLake or a stocked food cache in Woodland. Prefab is the same lookup
/// CampScene uses after Build, and it throws for any name Prefabs did not register.
/// </summary>
public static class CampWorld
{
	/// <summary>
	/// Templates are keyed by object name. Registering the same name again replaces the earlier
	/// entry, and the static registry and holder persist until the next Build.
	/// </summary>
	static readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform> ();
	static Transform holder;

	// Where the lake of "WoodlandLake" lies, in the cabin's grid cell (cell corner (-20,-20)).
	static readonly Vector2 lakeAt = new Vector2 (12, -10);
	/// <summary>
	/// The lake's solid circle has radius 5, and its trigger shore has radius 6.5, a ring 1.5 wide
	/// around the water.
	/// </summary>
	const float lakeRadius = 5, shoreRadius = 6.5f;

	/// <summary>
	/// An unknown name throws an ArgumentException that carries the name, instead of returning
	/// null.
	/// </summary>
	public static Transform Prefab (string name)
	{
		Transform t;
		if (!prefabs.TryGetValue (name, out t)) {
			throw new ArgumentException ("no world prefab named " + name);
		}
		return t;
	}

	public static ObjectSpawner Build (string scene, Transform player, HUDController hud, DayController day)
	{
		// Clearing first keeps templates from an earlier Build out of the registry. Prefabs must
		// run before any Prefab lookup below.
		prefabs.Clear ();
		holder = Kit.Holder ("WorldPrefabs");
		Prefabs ();

		ObjectSpawner s = Kit.Obj<ObjectSpawner> ("ObjectSpawner");
		s.player = player;
		s.hudController = hud;
		s.dayController = day;
		s.treePrefab = new Transform[] { Prefab ("TreeA"), Prefab ("TreeB"), Prefab ("TreeC"), Prefab ("TreeD") };
		s.berryBushPrefab = Prefab ("BerryBush");
		s.bunnyHolePrefab = Prefab ("BunnyHole");
		s.grassClumpPrefab = Prefab ("GrassClump");
		s.fallenTreePrefab = Prefab ("FallenTree");
		s.butterflyPrefab = Prefab ("Butterfly");
		s.bigRockPrefab = Prefab ("BigRock");
		// Range numbers from 1: this gives Flower1 to Flower6 and Rock1 to Rock3, matching the
		// names Prefabs registers.
		s.flowers = Range ("Flower", 6);
		s.rocks = Range ("Rock", 3);
		s.foxPrefab = Prefab ("Fox");
		s.trapPrefab = Prefab ("Trap");
		s.squirrelPrefab = Prefab ("Squirrel");
		s.fireWeedPrefab = Prefab ("Fireweed");
		s.snarePrefab = Prefab ("Snare");
		s.flintRockPrefab = Prefab ("FlintRock");
		s.deerPrefab = Prefab ("Deer");
		s.rockGrassClumpPrefab = new Transform[] { Prefab ("RockGrassClumpA"), Prefab ("RockGrassClumpB"), Prefab ("RockGrassClumpC") };
		s.extraInventoryPrefab = Prefab ("ExtraInventory");
		s.foodCachePrefab = Prefab ("FoodCache");
		s.dallSheepPrefab = Prefab ("DallSheep");
		s.alpineFlowerGroupPrefab = Prefab ("AlpineFlowerGroup");
		s.lindgonBushPrefab = Prefab ("LingonBerryBush");
		s.lemmingHolePrefab = Prefab ("LemmingHole");
		s.iceHolePrefab = Prefab ("IceHole");
		s.ptarmiganPrefab = Prefab ("Ptarmigan");
		s.banesberryPrefab = Prefab ("BanesBerryBush");
		// Two colours, with summer first and winter second, in the same order as the Seasons
		// sprite pairs.
		s.seasonColors = new Color[] { new Color (0.45f, 0.6f, 0.3f, 1), new Color (0.9f, 0.93f, 0.96f, 1) };
		// The default is an empty list. Woodland replaces it below, and CampScene later appends
		// the cabin storage.
		s.destoryIfALoad = new GameObject[0];
		Densities (s, scene);

		// nothing spawns on the cabin's clearing (the cabin, its door and the fire pit around (0,0))
		s.noSpawnGrids = new Vector2[] { new Vector2 (-s.width / 2, -s.height / 2) };
		NoSpawnController cabin = Kit.Obj<NoSpawnController> ("CabinNoSpawn");
		// The cabin's no-spawn rectangle runs from x -7 to 7 and from y -6 to 7. It covers the
		// cabin walls (up to y 5.2), the door and the fire pit at y -2.5.
		cabin.leftTop = new Vector2 (-7, 7);
		cabin.rightBottom = new Vector2 (7, -6);

		if (scene == "WoodlandLake") {
			Lake ();
		}
		// the Woodland camp's food cache, beside the cabin, holds the parts nothing yields; a loaded camp brings its own back
		if (scene == "Woodland") {
			// The cache is a copy of the registered template, placed at (-3.5, 0) and parented
			// under the spawner.
			Transform cache = UnityEngine.Object.Instantiate (Prefab ("FoodCache"), new Vector3 (-3.5f, 0, 0), Quaternion.identity);
			cache.parent = s.transform;
			// Of the twelve empty slots, the first three are filled: thread ×3, arrowheads ×3 and
			// fishing lures ×2.
			InventoryItem[] parts = Empty (12);
			parts [0] = new InventoryItem (InventoryItem.Item.Thread, 3);
			parts [1] = new InventoryItem (InventoryItem.Item.ArrowHead, 3);
			parts [2] = new InventoryItem (InventoryItem.Item.FishingLure, 2);
			cache.GetComponent<ExtraInventoryController> ().items = parts;
			// In Woodland this replaces the empty list rather than adding to it.
			s.destoryIfALoad = new GameObject[] { cache.gameObject };
		}
		return s;
	}

	// Per-cell amounts (a 40×40 cell): a few dozen trees, some bushes, a few animals. Fractions are chances.
	static void Densities (ObjectSpawner s, string scene)
	{
		// Shared values are set first, and the switch then overrides or adds to them. In Alpine
		// and Mountain the grass clumps drop from 12 to 8.
		s.totalPatchs = 8;
		s.patchSize = 1;
		s.patchFlowerRange = new Vector2 (3, 6);
		s.patchRockRange = new Vector2 (1, 3);
		s.amountOfFlintRock = 0.15f;
		s.amountOfGrassClump = 12;
		s.amountOfRock = 1.5f; // big rocks
		switch (scene) {
		case "Alpine":
		case "Mountain":
			// above the tree line: lingonberry, Dall sheep, lemmings, ptarmigan, alpine flowers, rocky grass
			s.hasTreeLine = true;
			s.treeLine = scene == "Alpine" ? 0 : -40; // Alpine: tundra from the cell north of camp; Mountain: camp above it
			// amountOfTrees has four entries, as many as treePrefab has templates.
			s.amountOfTrees = new float[] { 5, 5, 4, 4 };
			s.amountOfBerryBush = 1;
			s.amountOfLindgonBush = 4;
			s.amountOfFallenTree = 1;
			s.amountOfButterfly = 2;
			s.amountOfSquirrel = 0.5f;
			s.amountOfFox = 0.3f;
			s.amountOfDeer = 0.3f;
			s.amountOfDallSheep = 0.5f;
			s.amountOfBunnyHole = 0.5f;
			s.amountOfLemmingHole = 1;
			s.amountOfFireWeed = 2;
			s.amountOfRockGrassClumps = 6;
			s.amountAlpineFlowerGroup = 4;
			s.amountOfBanesBerry = 0.5f;
			s.amountOfPtarmigan = 0.6f;
			s.amountOfGrassClump = 8;
			break;
		// The woodland scenes leave the tree-line, lingonberry, Dall sheep, lemming, ptarmigan,
		// rocky-grass and alpine-flower amounts at the spawner's own values.
		default: // Woodland, WoodlandLake
			s.amountOfTrees = new float[] { 6, 6, 5, 5 };
			s.amountOfBerryBush = 2;
			s.amountOfFallenTree = 1.5f;
			s.amountOfButterfly = 2;
			s.amountOfSquirrel = 1;
			s.amountOfFox = 0.3f;
			s.amountOfDeer = 0.3f;
			s.amountOfBunnyHole = 1;
			// WoodlandLake doubles the fireweed (4 instead of 2) and the baneberry (1 instead of
			// 0.5).
			s.amountOfFireWeed = scene == "WoodlandLake" ? 4 : 2;
			s.amountOfBanesBerry = scene == "WoodlandLake" ? 1 : 0.5f;
			break;
		}
	}

	// ---- the lake of "WoodlandLake": frozen and walkable in winter, fish under water in summer ----

	static void Lake ()
	{
		GameObject lake = Kit.Obj ("Lake", null, lakeAt.x, lakeAt.y);
		lake.tag = "Lake";
		// All lake layers share the "Shadow" sorting layer and are ordered by number. The lake is
		// at -1000, under the fish sprite (-950) and ripples (-900), which are themselves under
		// animal tracks (-500).
		SpriteRenderer sr = Kit.Renderer (lake, "Lake_Summer", "Shadow");
		sr.sortingOrder = -1000;
		// The water collider is solid, not a trigger. The shore child shares the lake's centre and
		// has a trigger circle.
		CircleCollider2D water = lake.AddComponent<CircleCollider2D> ();
		water.radius = lakeRadius;
		GameObject shore = Kit.Obj ("LakeShore", lake.transform);
		CircleCollider2D near = shore.AddComponent<CircleCollider2D> ();
		near.radius = shoreRadius;
		near.isTrigger = true;

		LakeController lc = lake.AddComponent<LakeController> ();
		lc.totalFish = 8;
		lc.fishPrefab = Prefab ("Fish");
		lc.coll = water;
		lc.lakeNearColl = near;
		lc.ripplePrefab = Prefab ("Ripple");
		lc.rippleDirectionPrefab = Prefab ("DirectionRipple");
		lc.summerLakeSprite = Kit.Sprite ("Lake_Summer");
		lc.winterLakeSprite = Kit.Sprite ("Lake_Winter");
		lc.affectedSprites = new SpriteRenderer[] { sr };

		// nothing spawns in the lake or on its shore
		NoSpawnController ns = lake.AddComponent<NoSpawnController> ();
		// The no-spawn zone is the whole 6.5-radius shore circle, so spawning also avoids the ring
		// around the water.
		ns.noZone = near;

		// Three cattail groups sit 4.5 from the centre, at 20°, 140° and 250°. The first is at
		// (cos 20°·4.5, sin 20°·4.5) ≈ (4.23, 1.54), and each trigger of radius 1 straddles the
		// water's edge.
		float[] angles = { 20, 140, 250 };
		for (int i = 0; i < angles.Length; i++) {
			float a = angles [i] * Mathf.Deg2Rad;
			GameObject g = Kit.Obj ("CattailGroup" + i, lake.transform, Mathf.Cos (a) * (lakeRadius - 0.5f), Mathf.Sin (a) * (lakeRadius - 0.5f));
			CircleCollider2D gc = g.AddComponent<CircleCollider2D> ();
			gc.radius = 1;
			gc.isTrigger = true;
			CattailGroupController cg = g.AddComponent<CattailGroupController> ();
			cg.totalCattails = 5;
			cg.cattailPrefab = Prefab ("Cattail");
			cg.coll = gc;
			See (g, JournalItem.CanSeeObject.Cattail);
		}
	}

	// ---- prefabs ----

	static void Prefabs ()
	{
		// The track template is registered first because every walking animal receives it.
		Transform track = Track ();

		foreach (string n in new[] { "TreeA", "TreeB", "TreeC", "TreeD" }) {
			// Each tree has a solid trunk circle of radius 0.5, raised 0.5. Both sprite fields get
			// their own summer and winter pair, along with stump, log and stick sprites.
			GameObject t = AddPrefab (n, n + "_Summer", "Objects", "Tree");
			Circle (t, 0.5f, false, 0.5f); // the trunk
			TreeController tc = t.AddComponent<TreeController> ();
			tc.sprites = Seasons (n);
			tc.treeSprite = Seasons (n);
			tc.stumpSprite = Kit.Sprite (n + "_Stump");
			tc.logSprite = Kit.Sprite ("Log");
			tc.stickSprite = Kit.Sprite ("Stick");
			Shadow (t);
		}

		// name, dropped berry, journal entry
		Bush ("BerryBush", InventoryItem.Item.Berry, null);
		// Only the lingonberry bush is given a journal sight entry.
		Bush ("LingonBerryBush", InventoryItem.Item.Berry, JournalItem.CanSeeObject.LindgonBerry);
		Bush ("BanesBerryBush", InventoryItem.Item.BanesBerry, null);

		// plain season objects: name, sorting layer, collider box (0 = none), blocks
		Plain ("GrassClump", "GroundObjects", 0, 0, false, null);
		Plain ("RockGrassClumpA", "Objects", 0, 0, false, null);
		Plain ("RockGrassClumpB", "Objects", 0, 0, false, null);
		Plain ("RockGrassClumpC", "Objects", 0, 0, false, null);
		Shadow (Plain ("FallenTree", "Objects", 2, 0.5f, true, null));
		for (int i = 1; i <= 6; i++) {
			Plain ("Flower" + i, "Objects", 0.5f, 0.5f, false, "Flower");
		}
		// The single alpine flower is registered as a template in its own right and also serves as
		// the flower the group spawns. The group template itself has no sprite.
		GameObject alpineFlower = Plain ("AlpineFlower", "Objects", 0.3f, 0.3f, false, "Flower");
		GameObject afg = AddPrefab ("AlpineFlowerGroup", null);
		AlpineFlowerGroup group = afg.AddComponent<AlpineFlowerGroup> ();
		group.flowerGroupA = Kit.Sprites ("AlpineFlowerA", 3);
		group.flowerGroupB = Kit.Sprites ("AlpineFlowerB", 3);
		group.flowerPrefab = alpineFlower.transform;
		group.amount = 5;
		group.width = 0.3f;

		// pick-ups: the earthworm under rocks, rocks (pebbles), flint, the big rock
		Transform worm = Pickup ("EarthWorm", InventoryItem.Item.EarthWorm, 0.2f, false).transform;
		for (int i = 1; i <= 3; i++) {
			Pickup ("Rock" + i, InventoryItem.Item.Pebble, 0.25f, true).GetComponent<RockPlaceablePickup> ().worm = worm;
		}
		Pickup ("FlintRock", InventoryItem.Item.FlintRock, 0.25f, false);
		GameObject bigRock = Pickup ("BigRock", InventoryItem.Item.BigRock, 0.5f, true);
		bigRock.GetComponent<RockPlaceablePickup> ().worm = worm;
		// Pickup places the big rock on "GroundObjects", and this moves it to "Objects".
		bigRock.GetComponent<SpriteRenderer> ().sortingLayerName = "Objects";

		Trap ();
		Snare ();
		IceHole ();
		Storage ("ExtraInventory", false);
		Storage ("FoodCache", true);
		Butterfly ();

		GameObject weed = AddPrefab ("Fireweed", "Fireweed0", "Objects", "Fireweed");
		// The fireweed has a trigger circle of radius 0.35, raised 0.4. The shadow created for it
		// is kept as the controller's shadow.
		Circle (weed, 0.35f, true, 0.4f);
		FireweedController fw = weed.AddComponent<FireweedController> ();
		fw.fireweedSprites = Kit.Sprites ("Fireweed", 3);
		fw.pickedSprite = Kit.Sprite ("FireweedPicked");
		fw.renderer = weed.GetComponent<SpriteRenderer> ();
		fw.shadow = Shadow (weed);

		// animals: name, radius, health, damage needed, loot, tracks (walkers only: squirrels and ptarmigan sit still), journal entry
		GameObject bunny = Animal ("Bunny", 0.3f, 0.5f, 0, Loot (InventoryItem.Item.RawRabbit, InventoryItem.Item.Fur), track, null);
		bunny.AddComponent<BunnyController> ();
		GameObject lemming = Animal ("Lemming", 0.2f, 0.5f, 0, Loot (InventoryItem.Item.RawRabbit), track, JournalItem.CanSeeObject.Lemming);
		lemming.AddComponent<BunnyController> ().bunnyRange = 4;
		Hole ("BunnyHole", bunny.transform, null);
		Hole ("LemmingHole", lemming.transform, JournalItem.CanSeeObject.LemmingHole);

		GameObject fox = Animal ("Fox", 0.4f, 1, 0, Loot (InventoryItem.Item.RawFox, InventoryItem.Item.FoxPelt), track, JournalItem.CanSeeObject.Fox);
		fox.AddComponent<FoxController> ();
		// Deer and Dall sheep share DeerController and differ only in belowTreeLine. The deer's
		// two RawDeerMeet drops become two separate one-count loot entries.
		GameObject deer = Animal ("Deer", 0.5f, 1, 1, Loot (InventoryItem.Item.RawDeerMeet, InventoryItem.Item.RawDeerMeet, InventoryItem.Item.DeerHide), track, JournalItem.CanSeeObject.WhiteTailDeer);
		deer.AddComponent<DeerController> ().belowTreeLine = true;
		GameObject sheep = Animal ("DallSheep", 0.5f, 1, 1, Loot (InventoryItem.Item.RawDeerMeet, InventoryItem.Item.SheepSkin), track, JournalItem.CanSeeObject.DallSheep);
		sheep.AddComponent<DeerController> ().belowTreeLine = false;
		Animal ("Squirrel", 0.25f, 0.5f, 0, Loot (InventoryItem.Item.RawRabbit), null, null).AddComponent<SquirrelController> ();
		Animal ("Ptarmigan", 0.3f, 0.5f, 0, Loot (InventoryItem.Item.RawRabbit, InventoryItem.Item.Feather), null, JournalItem.CanSeeObject.Ptarmigan).AddComponent<PtarmiganController> ();

		// Lake templates are registered in every scene, not only in WoodlandLake.
		LakePrefabs ();
	}

	/// <summary>
	/// A null sprite leaves the object without a renderer, and a null tag leaves its tag unchanged.
	/// Registration uses the indexer, so a repeated name overwrites.
	/// </summary>
	static GameObject AddPrefab (string name, string sprite, string layer = "Objects", string tag = null)
	{
		GameObject go = Kit.Prefab (name, holder);
		if (sprite != null) {
			Kit.Renderer (go, sprite, layer);
		}
		if (tag != null) {
			go.tag = tag;
		}
		prefabs [name] = go.transform;
		return go;
	}

	/// <summary>
	/// The names are built as name+1 … name+count. Any missing number throws through Prefab.
	/// </summary>
	static Transform[] Range (string name, int count)
	{
		Transform[] t = new Transform[count];
		for (int i = 0; i < count; i++) {
			t [i] = Prefab (name + (i + 1));
		}
		return t;
	}

	static Sprite[] Seasons (string name)
	{
		// Index 0 is summer and index 1 is winter.
		return new Sprite[] { Kit.Sprite (name + "_Summer"), Kit.Sprite (name + "_Winter") };
	}

	/// <summary>
	/// The offset only moves the box straight up by the given amount. Circle below does the same.
	/// </summary>
	static BoxCollider2D Box (GameObject go, float w, float h, bool trigger, float up = 0)
	{
		BoxCollider2D b = go.AddComponent<BoxCollider2D> ();
		b.size = new Vector2 (w, h);
		b.offset = new Vector2 (0, up);
		b.isTrigger = trigger;
		return b;
	}

	static CircleCollider2D Circle (GameObject go, float r, bool trigger, float up = 0)
	{
		CircleCollider2D c = go.AddComponent<CircleCollider2D> ();
		c.radius = r;
		c.offset = new Vector2 (0, up);
		c.isTrigger = trigger;
		return c;
	}

	static ShadowCreator Shadow (GameObject go)
	{
		ShadowCreator sc = go.AddComponent<ShadowCreator> ();
		SpriteRenderer sr = go.GetComponent<SpriteRenderer> ();
		// The sprite is read once, at call time. Shadow must therefore follow the renderer setup,
		// and an object without a renderer gets a null sprite.
		sc.sprite = sr != null ? sr.sprite : null;
		return sc;
	}

	static void See (GameObject go, JournalItem.CanSeeObject? what)
	{
		// A null entry adds nothing. Otherwise the object is registered for the journal at a sight
		// distance of 5.
		if (what != null) {
			JournalPlayerCanSee see = go.AddComponent<JournalPlayerCanSee> ();
			see.seeObject = what.Value;
			see.minDistance = 5;
		}
	}

	static InventoryItem[] Loot (params InventoryItem.Item[] items)
	{
		InventoryItem[] loot = new InventoryItem[items.Length];
		for (int i = 0; i < items.Length; i++) {
			// Each item becomes its own one-count entry, so repeated items stay separate.
			loot [i] = new InventoryItem (items [i], 1);
		}
		return loot;
	}

	static InventoryItem[] Empty (int slots)
	{
		InventoryItem[] items = new InventoryItem[slots];
		for (int i = 0; i < slots; i++) {
			// Each slot gets its own new empty item, so slots never share an instance.
			items [i] = new InventoryItem ();
		}
		return items;
	}

	// A decoration with a summer and a winter sprite.
	static GameObject Plain (string name, string layer, float w, float h, bool blocks, string tag)
	{
		GameObject go = AddPrefab (name, name + "_Summer", layer, tag);
		go.AddComponent<BasicSeasonObject> ().sprites = Seasons (name);
		// A width of 0 means no collider. A blocking object gets a solid w × h box. Any other
		// object gets a trigger circle of diameter w, raised h/2: Flower1 has radius 0.25, raised
		// 0.25.
		if (w > 0) {
			if (blocks) {
				Box (go, w, h, false);
			} else {
				Circle (go, w / 2, true, h / 2);
			}
		}
		return go;
	}

	static void Bush (string name, InventoryItem.Item berry, JournalItem.CanSeeObject? see)
	{
		// Each bush is tagged "BerryBush" and starts on its berries sprite. The controller swaps
		// between the picked, berries and winter sprites.
		GameObject go = AddPrefab (name, name + "_Berries", "Objects", "BerryBush");
		Circle (go, 0.5f, true, 0.4f);
		BerryController bc = go.AddComponent<BerryController> ();
		bc.bush = Kit.Sprite (name + "_Picked");
		bc.berryBush = Kit.Sprite (name + "_Berries");
		bc.snowBush = Kit.Sprite (name + "_Winter");
		bc.droppedBerry = berry;
		Shadow (go);
		See (go, see);
	}

	// Something the player taps to carry it into the bag (PlaceablePickup).
	static GameObject Pickup (string name, InventoryItem.Item item, float radius, bool rock)
	{
		// The sprite has the same name as the object and sits on "GroundObjects". The trigger
		// circle is centred. Rocks get RockPlaceablePickup, which is stored in a PlaceablePickup
		// variable, and either kind carries one of its item.
		GameObject go = AddPrefab (name, name, "GroundObjects");
		Circle (go, radius, true);
		PlaceablePickup pp = rock ? go.AddComponent<RockPlaceablePickup> () : go.AddComponent<PlaceablePickup> ();
		pp.item = new InventoryItem (item, 1);
		Shadow (go);
		return go;
	}

	static void Trap ()
	{
		// A trap is tagged "UnsetTrap" and is also a one-count pick-up. Its controller uses four
		// sprites: unset, berry-baited, meat-baited and triggered. catchPercent is 0.5.
		GameObject go = AddPrefab ("Trap", "TrapUnset", "GroundObjects", "UnsetTrap");
		Box (go, 0.8f, 0.6f, true);
		PlaceablePickup pp = go.AddComponent<PlaceablePickup> ();
		pp.item = new InventoryItem (InventoryItem.Item.Trap, 1);
		TrapController tc = go.AddComponent<TrapController> ();
		tc.unsetTrapSprite = Kit.Sprite ("TrapUnset");
		tc.setBerryTrapSprite = Kit.Sprite ("TrapSetBerry");
		tc.setMeatTrapSprite = Kit.Sprite ("TrapSetMeat");
		tc.triggedTrapSprite = Kit.Sprite ("TrapTriggered");
		tc.placeablePickup = pp;
		tc.catchPercent = 0.5f;
		Shadow (go);
	}

	static void Snare ()
	{
		// a snare is set down set (nothing in the code sets one; a sprung one stays unset until picked up)
		GameObject go = AddPrefab ("Snare", "SnareSet", "GroundObjects");
		Circle (go, 0.4f, true);
		PlaceablePickup pp = go.AddComponent<PlaceablePickup> ();
		pp.item = new InventoryItem (InventoryItem.Item.Snare, 1);
		SnareController sc = go.AddComponent<SnareController> ();
		// Index 0 is the unset sprite and index 1 the set one, and the renderer starts on
		// "SnareSet".
		sc.sprites = new Sprite[] { Kit.Sprite ("SnareUnset"), Kit.Sprite ("SnareSet") };
		sc.state = SnareController.SnareState.Set;
		Shadow (go);
	}

	static void IceHole ()
	{
		// The ice-chips effect has no sprite, and its DestoryInTime lifetime is 1. It is
		// registered before the ice hole that references it.
		GameObject chips = AddPrefab ("IceChips", null);
		chips.AddComponent<ParticleSystem> ();
		chips.AddComponent<DestoryInTime> ().lifetime = 1;

		GameObject go = AddPrefab ("IceHole", "IceHole0", "GroundObjects", "IceHole");
		Circle (go, 0.5f, true);
		// The flopping fish is a child renderer 0.3 above the hole and starts disabled. It plays
		// two flop frames at 0.1 for a length of 2.
		SpriteRenderer fish = Kit.Renderer (Kit.Obj ("FloppingFish", go.transform, 0, 0.3f), "FlopFish0");
		fish.enabled = false;
		IceHoleController ih = go.AddComponent<IceHoleController> ();
		ih.spriteStates = Kit.Sprites ("IceHole", 3);
		ih.sR = go.GetComponent<SpriteRenderer> ();
		ih.iceChipsPrefab = chips.transform;
		ih.floppingFish = fish;
		ih.flopSprites = Kit.Sprites ("FlopFish", 2);
		ih.floppingFishLength = 2;
		ih.flopFrameRate = 0.1f;
		ih.chipAmount = 0.25f;
		See (go, JournalItem.CanSeeObject.IceHole);
	}

	// Cabin storage (no sprite: saved as id 21) and the food cache (id 22): slots 14–25 of the bag.
	static void Storage (string name, bool shows)
	{
		// Cabin storage gets no renderer, collider, shadow or journal entry. The food cache gets a
		// solid 1.5 × 1 box, raised 0.5, a shadow and a sight entry. Both hold twelve empty slots.
		GameObject go = AddPrefab (name, shows ? name : null);
		go.AddComponent<ExtraInventoryController> ().items = Empty (12);
		if (shows) {
			Box (go, 1.5f, 1, false, 0.5f);
			Shadow (go);
			See (go, JournalItem.CanSeeObject.FoodCache);
		}
	}

	static void Butterfly ()
	{
		GameObject go = AddPrefab ("Butterfly", null);
		// child 0 carries the sprite (SunController gives the shadow the first child's sprite)
		GameObject wings = Kit.Obj ("ButterflyObject", go.transform, 0, 1);
		Kit.Renderer (wings, "ButterflyOpen0");
		GameObject test = Kit.Obj ("TestHeight", go.transform, 0, 1);
		ButterflyController bc = go.AddComponent<ButterflyController> ();
		bc.butterflyObject = wings.transform;
		bc.testHeight = test.transform;
		bc.openSprite = Kit.Sprites ("ButterflyOpen", 3);
		bc.closeSprite = Kit.Sprites ("ButterflyClose", 3);
		// Because the root has no renderer, Shadow leaves this ShadowCreator's sprite null.
		bc.shadowCreator = Shadow (go);
	}

	static Transform Track ()
	{
		GameObject go = AddPrefab ("Track", "Track", "Shadow");
		// A track draws on "Shadow" at order -500, above the lake layers, and fades over 10.
		go.GetComponent<SpriteRenderer> ().sortingOrder = -500;
		TrackController tc = go.AddComponent<TrackController> ();
		tc.renderer = go.GetComponent<SpriteRenderer> ();
		tc.fadeTime = 10;
		return go.transform;
	}

	// An animal: sprite, trigger collider, loot on death, shadow. One that walks (it leaves tracks) also gets a body
	// moved by velocity, the walk animation and footprints in the snow. Its controller is added by the caller.
	static GameObject Animal (string name, float radius, float health, float minHurt, InventoryItem[] loot, Transform track, JournalItem.CanSeeObject? see)
	{
		// The animal starts on its "Forward" sprite and has a trigger circle. Its HealthController
		// holds the health, the minimum hurt and the loot. The shadow is created before the
		// animation so the animation controller can be given it.
		GameObject go = AddPrefab (name, name + "Forward");
		Circle (go, radius, true);
		HealthController hc = go.AddComponent<HealthController> ();
		hc.health = health;
		hc.minHealthHurt = minHurt;
		hc.items = loot;
		ShadowCreator shadow = Shadow (go);
		if (track != null) {
			// Gravity is off, so the body moves only by velocity. Only animals given a track get
			// the body, the walk sequences of four frames each and the track creator.
			go.AddComponent<Rigidbody2D> ().gravityScale = 0;
			AnimationController anim = go.AddComponent<AnimationController> ();
			anim.objectRenderer = go.GetComponent<SpriteRenderer> ();
			anim.shadowCreator = shadow;
			anim.walkForwardSequence = Kit.Sprites (name + "WalkForward", 4);
			anim.walkBackwardSequence = Kit.Sprites (name + "WalkBackward", 4);
			anim.walkSidewaysSequence = Kit.Sprites (name + "WalkSideways", 4);
			anim.forwardSprite = Kit.Sprite (name + "Forward");
			anim.backwardSprite = Kit.Sprite (name + "Backward");
			anim.sidewaysSprite = Kit.Sprite (name + "Sideways");
			anim.frameRate = 0.1f;
			CreateTrackController ct = go.AddComponent<CreateTrackController> ();
			ct.trackSprite = Kit.Sprite (name + "Track");
			ct.trackPrefab = track;
			ct.trackPlacement = go.transform;
		}
		See (go, see);
		return go;
	}

	static void Hole (string name, Transform animal, JournalItem.CanSeeObject? see)
	{
		// no shadow: the save counts the hole's children as animals in it
		GameObject go = AddPrefab (name, name + "Used_Summer", "GroundObjects");
		Circle (go, 0.4f, true);
		BunnyHoleController bh = go.AddComponent<BunnyHoleController> ();
		bh.bunnyPrefab = animal;
		bh.maxBunnies = 3;
		bh.usedSprite = new Sprite[] { Kit.Sprite (name + "Used_Summer"), Kit.Sprite (name + "Used_Winter") };
		bh.unusedSprite = new Sprite[] { Kit.Sprite (name + "Unused_Summer"), Kit.Sprite (name + "Unused_Winter") };
		See (go, see);
	}

	static void LakePrefabs ()
	{
		foreach (string n in new[] { "Ripple", "DirectionRipple" }) {
			// Both ripple kinds sit on "Shadow" at -900 and last 1.5.
			GameObject r = AddPrefab (n, n, "Shadow");
			r.GetComponent<SpriteRenderer> ().sortingOrder = -900;
			RippleController rc = r.AddComponent<RippleController> ();
			rc.renderer = r.GetComponent<SpriteRenderer> ();
			rc.rippleTime = 1.5f;
		}

		// The fish root has no sprite. A half-transparent child draws it under water at -950, and
		// the mouth marker sits 0.3 ahead along x.
		GameObject fish = AddPrefab ("Fish", null, "Objects", "Fish");
		Circle (fish, 0.2f, true);
		fish.AddComponent<Rigidbody2D> ().gravityScale = 0;
		SpriteRenderer body = Kit.Renderer (Kit.Obj ("FishSprite", fish.transform), "FishUnderWater", "Shadow");
		body.sortingOrder = -950;
		body.color = new Color (1, 1, 1, 0.5f);
		GameObject mouth = Kit.Obj ("Mouth", fish.transform, 0.3f, 0);
		FishController fc = fish.AddComponent<FishController> ();
		fc.mouth = mouth.transform;
		// Fish weigh between 2 and 8, with an average of 5.
		fc.fishWeightBetween = new Vector2 (2, 8);
		fc.averageFishWeight = 5;
		// a dart at the hook (and away after a loss) stops within 0.05 of its point: a frame's step (1/30 s) must fit
		// in that reach, or the fish overshoots it back and forth for ever
		fc.fishAttackSpeed = 2.9f;
		fc.aboveWaterFishSprite = Kit.Sprites ("FishAboveWater", 2);
		fc.underWaterFishSprite = Kit.Sprite ("FishUnderWater");
		fc.affectedSprites = new SpriteRenderer[] { body };
		See (fish, JournalItem.CanSeeObject.Fish);

		GameObject cattail = AddPrefab ("Cattail", "CattailA_Summer");
		// Each cattail has a 0.8-tall trigger box raised 0.4. Its four sprites are ordered A
		// summer, A winter, B summer, B winter.
		Box (cattail, 0.3f, 0.8f, true, 0.4f);
		CattailController cc = cattail.AddComponent<CattailController> ();
		cc.sprites = new Sprite[] { Kit.Sprite ("CattailA_Summer"), Kit.Sprite ("CattailA_Winter"), Kit.Sprite ("CattailB_Summer"), Kit.Sprite ("CattailB_Winter") };
		cc.ripplePrefab = Prefab ("Ripple");
		cc.affectedSprites = new SpriteRenderer[] { cattail.GetComponent<SpriteRenderer> () };
		Shadow (cattail);
	}
}
