/*
 * Decides which scene object, if any, a player action applies to right now, returning its
 * Transform or null when the action can't be done. The one-argument overload raycasts at the
 * pointer to collect the transforms under it and passes them to the main overload. The main
 * overload first cancels on UI or cabin-door hits, then switches on the action and checks the
 * equipped item at HUDController.equipedIndex, object tags, season and input mode. Some actions
 * pick a target from the collected objects, while others ask HUDController.instance for an aim
 * target or a new ice hole. Global state comes from the InputController, HUDController,
 * DayController and LakeController singletons.
 */
using UnityEngine;

[System.Serializable]
public class ActionItem {

	public ActionItem(Action action)
	{
		this.action = action;
	}
	public Action action;
	/// <summary>
	/// Members take implicit numbers from 0 in declaration order, so Nothing is 0 and ChopDownTree
	/// is 1. Unity serializes enum fields by number, so inserting or reordering members changes
	/// what stored values mean.
	/// </summary>
	public enum Action
	{
		Nothing = 0,  //Nothing at all;
		ChopDownTree,
		PickBerries,
		PickUpItem,
		SetTrap,
		CheckTrap,
		CookRabbit,
		PlaceLog,
		PlaceStick,
		LightFire,
		EatRabbit,
		EatBerry,
		SetTrapFox,
		CookFox,
		EatFox,
		EatEnergyBar,
		FireSlingshot,
		FireArrow,
		OpenCabin,
		PickFireWeed,
		EatFireWeed,
		CastFishingRod,
		CookRawfish,
		EatFish,
		CookRawDeerMeat,
		EatDeerMeat,
		/// <summary>
		/// No case in the switch handles this value, so it reaches the final return null.
		/// </summary>
		EMPTY1,
		UseFireBow,
		ChopHoleInIce,
		IceFish,
		WalkAndPlaceDeadfall,
		WalkAndPlaceSnare,
		SetTrapBanes,
		EatBanesBerry
	}

	public Transform getObjectToPerform(InventoryItem[] items)
	{
		// The array stays empty when the main pointer is inactive. Cases that only scan the
		// collected objects then return null, but cases that aim through HUDController can still
		// return a target.
		RaycastHit2D[] hitOjbects = new RaycastHit2D[0];
		if (InputController.instance.displayInput.main.active) {		
			// A ray with a zero direction hits only the colliders that overlap the pointer's world
			// point, so this collects what lies directly under the cursor.
			hitOjbects = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
		}
		// The result keeps the order RaycastAll returns, and that order decides which match wins
		// in cases that return the first matching tag.
		Transform[] allObjects = new Transform[hitOjbects.Length];
		for (int i = 0; i < hitOjbects.Length; i++) {
			allObjects [i] = hitOjbects [i].collider.transform;
		}
		return getObjectToPerform (items, allObjects);
	}

	public float fatigue;
	//its the backpack, equipedItem is the index of the item from the backpack at the moment

	public Transform getObjectToPerform(InventoryItem[] items, Transform[] objsAround, bool isGamepad = false)
	{
	
		// This guard runs before the switch. Any MenuButton hit cancels every action, and a
		// CabinDoor hit cancels everything except OpenCabin, so a UI click never also triggers a
		// world action. The isGamepad flag only matters in OpenCabin, which it blocks, and in the
		// Eat cases, which it enables.
		for (int i=0;i<objsAround.Length;i++) {
			if (objsAround [i].transform.tag.Equals ("MenuButton") || ((action!=Action.OpenCabin)  && objsAround [i].tag.Equals ("CabinDoor"))) {
				return null;
			}
		}

		// Most cases return the first object in objsAround with the wanted tag, so with two trees
		// under the pointer the earlier raycast hit is chopped.
		switch (action)
		{
		case Action.Nothing:
			return null;
		case Action.ChopDownTree:
			bool isDoing = false;
			// Items must contain the index HUDController.equipedIndex, or this lookup throws;
			// every item-checking case below relies on the same index.
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.Axe) {
				isDoing = true;
			}
			if (isDoing)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "Tree")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.PickBerries:
			for (int i = 0; i < objsAround.Length; i++)
			{
				if (objsAround [i].transform.tag == "BerryBush")
				{
					return objsAround [i].transform;
				}
			}
			return null;
		case Action.PickUpItem:
			foreach (Transform obj in objsAround)
			{
				if (obj.transform.tag == "DroppedItem")
				{
					return obj.transform;
				}
			}
			return null;
		// SetTrap, SetTrapBanes and SetTrapFox all target the same UnsetTrap tag. Which one
		// applies depends only on the equipped item: Berry, BanesBerry, or RawRabbit or RawFish.
		case Action.SetTrap:
			bool isDoingSetTrap = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.Berry) {
				isDoingSetTrap = true;
			}
			if (isDoingSetTrap)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "UnsetTrap")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.SetTrapBanes:
			bool isDoingSetTrapBanes = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.BanesBerry) {
				isDoingSetTrapBanes = true;
			}
			if (isDoingSetTrapBanes)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "UnsetTrap")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.SetTrapFox:
			bool isDoingSetTrapFox = false;
			// RawFish also passes CookRawfish when a lit fire is hit, so the same equipped fish
			// can yield a target for either action depending on what lies under the pointer.
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawRabbit || items [HUDController.equipedIndex].item == InventoryItem.Item.RawFish) {
				isDoingSetTrapFox = true;
			}
			if (isDoingSetTrapFox)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "UnsetTrap")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.CheckTrap:
			for (int i = 0; i < objsAround.Length; i++)
			{
				if (objsAround [i].transform.tag == "TriggeredTrap")
				{
					return objsAround [i].transform;
				}
			}
			return null;
		case Action.CookRabbit:
			bool isCookingrabbit = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawRabbit) {
				isCookingrabbit = true;
			}
			if (isCookingrabbit)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					// The cooking cases need both the Fire tag and a FireController reporting
					// onFire. Every Fire-tagged object therefore needs a FireController, or
					// GetComponent returns null and the onFire read throws.
					if (objsAround [i].transform.tag == "Fire" && objsAround [i].transform.GetComponent<FireController> ().onFire)
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.CookRawDeerMeat:
			bool isCookingrawdeer = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawDeerMeet) {
				isCookingrawdeer = true;
			}
			if (isCookingrawdeer)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "Fire" && objsAround [i].transform.GetComponent<FireController> ().onFire)
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.CookFox:
			bool isCookingrawfox = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawFox) {
				isCookingrawfox = true;
			}
			if (isCookingrawfox)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "Fire" && objsAround [i].transform.GetComponent<FireController> ().onFire)
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.CookRawfish:
			bool isCookingrawfish = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawFish) {
				isCookingrawfish = true;
			}
			if (isCookingrawfish)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "Fire" && objsAround [i].transform.GetComponent<FireController> ().onFire)
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.PlaceLog:
			bool isPlacingLog = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.Log) {
				isPlacingLog = true;
			}
			if (isPlacingLog)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{

					// PlaceLog, PlaceStick and LightFire accept any Fire-tagged object whether lit
					// or not, unlike the cooking cases.
					if (objsAround [i].transform.tag == "Fire")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.PlaceStick:
			bool isPlacingStick = false;
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.Stick) {
				isPlacingStick = true;
			}
			if (isPlacingStick)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "Fire")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.LightFire:
			bool isLightingFire = false;
			if (items[HUDController.equipedIndex].item == InventoryItem.Item.Match)
			{     //which is index HUDController.equipedIndex
				isLightingFire = true;
			}

			if (isLightingFire)
			{
				for (int i = 0; i < objsAround.Length; i++)
				{
					if (objsAround [i].transform.tag == "Fire")
					{
						return objsAround [i].transform;
					}
				}
			}
			return null;
		case Action.FireSlingshot:
			bool isShooting = false;
			if (items[HUDController.equipedIndex].item == InventoryItem.Item.SlingShot)
			{     //which is index HUDController.equipedIndex
				isShooting = true;
			}

			// The scan covers slots 0 to 10, so items needs at least 11 entries. A Pebble in any
			// of those slots counts, not only the equipped one.
			bool hasPebbles = false;
			for (int i = 0; i < 11; i++) {
				if (items [i].item == InventoryItem.Item.Pebble) {
					hasPebbles = true;
				}
			}

			Transform theObjectAimedAt = null;
			if (hasPebbles && isShooting) {
				// The target comes from HUDController's aim, not from objsAround, so this case
				// ignores what the raycast found beyond the top guard.
				theObjectAimedAt = HUDController.instance.getAimAt (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), false);
			}
			return theObjectAimedAt;
		case Action.FireArrow:
			bool isShootingarrow = false;
			if (items[HUDController.equipedIndex].item == InventoryItem.Item.Bow)
			{     //which is index HUDController.equipedIndex
				isShootingarrow = true;
			}

			bool hasarrows = false;
			for (int i = 0; i < 11; i++) {
				if (items [i].item == InventoryItem.Item.Arrow) {
					hasarrows = true;
				}
			}

			// Any MenuButton or CabinDoor hit was already sent back as null by the top guard, so
			// this flag cannot change the result.
			bool isClickingMenu = false;
			if (action==Action.FireArrow) {			
				for (int i=0;i<objsAround.Length;i++) {
					if (objsAround [i].transform.tag.Equals ("MenuButton") || objsAround [i].transform.tag.Equals ("CabinDoor")) {
						isClickingMenu = true;						
				}
			}
			}

			Transform theObjectAimedAtarrow = null;
			if (isShootingarrow && hasarrows && !isClickingMenu) {
				// With a controller and no active cursor the pointer position has no meaning, so
				// no arrow target is produced.
				if (InputController.getInput () != InputController.InputType.Controller || InputController.instance.isCursorActive()) {
				theObjectAimedAtarrow = HUDController.instance.getAimAt (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), true);
				}
			}
			return theObjectAimedAtarrow;
		case Action.OpenCabin:		
			if (isGamepad) {
				return null;
			}
				for (int i=0;i<objsAround.Length;i++) {
					if (objsAround [i].transform.tag == "CabinDoor") {
						return objsAround [i].transform;				
				}
			}
			return null;
		case Action.PickFireWeed:
			
			for (int i = 0; i < objsAround.Length; i++)
			{
				if (objsAround [i].transform.tag == "Fireweed" && objsAround [i].transform.GetComponent<FireweedController> () != null &&
				    !objsAround [i].transform.GetComponent<FireweedController> ().picked)
				{
					return objsAround [i].transform;
				}
			}
			return null;
		case Action.CastFishingRod:
			// In Winter open water fishing is blocked, and fishing goes through ChopHoleInIce and
			// IceFish instead.
			if (DayController.instance.season == SeasonObject.Season.Winter) {
				return null;
			}
			bool isShootingwater = false;
			if (items[HUDController.equipedIndex].item == InventoryItem.Item.FishingPole)
			{     //which is index HUDController.equipedIndex
				isShootingwater = true;
			}

			bool hasEarthworms = false;
			for (int i = 0; i < 11; i++) {
				if (items [i].item == InventoryItem.Item.EarthWorm) {
					hasEarthworms = true;
				}
			}
			// The water flag starts from a Lake-tagged hit. It is then cleared in controller mode
			// without a cursor, when an existing LakeController's collider does not contain the
			// pointer point, or when a menu or door was hit.
			bool isTouchingwater = false;
			for (int i=0;i<objsAround.Length;i++) {
				if (objsAround [i].transform.tag.Equals ("Lake")) {
					isTouchingwater = true;
					
				}
			}
			if (InputController.getInput () == InputController.InputType.Controller && !InputController.instance.isCursorActive()) {
				isTouchingwater = false;
			}
			if (LakeController.instance != null  && !LakeController.instance.coll.OverlapPoint (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point))) {
				isTouchingwater = false;
			}
			for (int i=0;i<objsAround.Length;i++) {
				if (objsAround [i].transform.tag.Equals ("MenuButton") || objsAround [i].transform.tag.Equals ("CabinDoor")) {
					isTouchingwater = false;

				}
			}
			// The message is a side effect of a query. It is shown when a rod is equipped over
			// valid water but no EarthWorm sits in slots 0 to 10, and the method still returns
			// null.
			if (isShootingwater && !hasEarthworms && isTouchingwater) {
				ThoughtController.instance.showMessage ("You Need Earth Worms");
			}
			Transform theObjectAimedAtwater = null;
			if (isShootingwater && hasEarthworms && isTouchingwater) {
				theObjectAimedAtwater= HUDController.instance.getAimAt (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), true);
			}
			return theObjectAimedAtwater;

		// The Eat cases give a target only for gamepad calls. They return the Player transform
		// when it is among objsAround and DayController.canEat accepts that food's hunger value
		// from HUDController.
		case Action.EatBerry:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Berry) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.berryHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;
		case Action.EatBanesBerry:
			if (isGamepad) {
				if (items[HUDController.equipedIndex].item == InventoryItem.Item.BanesBerry) {
					for (int i = 0; i < objsAround.Length; i++) {
						// Unlike the other Eat cases, this one does not consult canEat, so a Banes
						// berry is offered whatever the hunger state.
						if (objsAround [i].transform.tag == "Player") {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;
		case Action.EatDeerMeat:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.CookedDeerMeet) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.deerHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;
		case Action.EatEnergyBar:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.EnergyBar) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.energyHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;

		case Action.EatFireWeed:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Fireweed) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.fireWeedHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;

		case Action.EatFish:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.CookedFish) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.fishHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;

		case Action.EatFox:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.CookedFox) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.foxHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;
		case Action.EatRabbit:
			if (isGamepad) {
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.CookedRabbit) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "Player" && DayController.instance.canEat (HUDController.instance.rabbitHunger)) {
							return objsAround [i].transform;
						}
					}
				}
			}
			return null;
		case Action.UseFireBow:
			if (items [HUDController.equipedIndex].item == InventoryItem.Item.FireBow) {
				for (int i = 0; i < objsAround.Length; i++) { 
					// The fire bow needs a fire that is neither burning nor on embers and for
					// which hasWood() is true. This is the reverse of the cooking cases, which
					// need onFire.
					if (objsAround [i].transform.tag == "Fire" && !objsAround [i].transform.GetComponent<FireController> ().onFire && !objsAround [i].transform.GetComponent<FireController> ().onEmbers && objsAround [i].transform.GetComponent<FireController> ().hasWood ()) {
						return objsAround [i].transform;
					}
				}
			}
			return null;



			case Action.ChopHoleInIce:
				// With an axe equipped, this case returns an existing closed IceHole first. If
				// there is none, it asks HUDController to create a new hole at the pointer, but
				// only when a Lake is hit in Winter and no menu or door was hit.
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Axe) {
					for (int i = 0; i < objsAround.Length; i++) { 
						if (objsAround [i].transform.tag == "IceHole" && !objsAround [i].transform.GetComponent<IceHoleController> ().isOpen()) {
							return objsAround [i].transform;
						}
					}
					bool isTouchingIce = false;
					for (int i=0;i<objsAround.Length;i++) {
						if (objsAround [i].transform.tag.Equals ("Lake")) {
							isTouchingIce = true;

						}
					}
					for (int i=0;i<objsAround.Length;i++) {
						if (objsAround [i].transform.tag.Equals ("MenuButton") || objsAround [i].transform.tag.Equals ("CabinDoor")) {
							isTouchingIce = false;

						}
					}
					Transform hole = null;
					if (isTouchingIce && DayController.instance.season == SeasonObject.Season.Winter) {
					 hole =	HUDController.instance.getNewIceHole (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point));
				}
				// This return sits inside the Axe branch, so the result may be null here without
				// reaching the outer return.
				return hole;
			}
				return null;
			case Action.IceFish:
				// Only Summer blocks ice fishing, so any other season allows it when an open
				// IceHole is under the pointer with a fishing pole equipped.
				if (DayController.instance.season == SeasonObject.Season.Summer) {
					return null;
				}
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.FishingPole) {
					for (int i = 0; i < objsAround.Length; i++) {
						if (objsAround [i].transform.tag == "IceHole" && objsAround [i].transform.GetComponent<IceHoleController> ().isOpen()) {
							return objsAround [i].transform;
						}
					}
				}
				return null;
			case Action.WalkAndPlaceDeadfall:
				bool isDoingSetTrapDead = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Trap) {
					isDoingSetTrapDead = true;
				}
				// The placement point is the pointer's world position. In controller mode without
				// an active cursor, the HUD's own position is used instead so placement still
				// works.
				Vector3 worldPosition = Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point);
				if (InputController.getInput () == InputController.InputType.Controller && !InputController.instance.isCursorActive()) {
					worldPosition = HUDController.instance.transform.position;
				}
				bool canDoIt = true;
				// The near-lake check runs only when a LakeController exists and it is Summer;
				// then a point inside lakeNearColl blocks placement. In any other season a trap
				// can be placed near or on the lake.
				if (LakeController.instance != null) {
					if (DayController.instance.season == SeasonObject.Season.Summer) {
						if (LakeController.instance.lakeNearColl.OverlapPoint (worldPosition)) {
							canDoIt = false;
						}
					}
				}
				Transform willPlace = null;
				if (isDoingSetTrapDead && canDoIt) {
					willPlace= HUDController.instance.getAimAt (worldPosition, true);
				}
				return willPlace;
			case Action.WalkAndPlaceSnare:
				bool isDoingSetTrapSnare = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Snare) {
					isDoingSetTrapSnare = true;
				}
				// Same rules as the deadfall case, with Snare as the required equipped item.
				Vector3 worldPosition2 = Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point);
				if (InputController.getInput () == InputController.InputType.Controller && !InputController.instance.isCursorActive()) {
					worldPosition2 = HUDController.instance.transform.position;
				}
				bool canDoIt2 = true;
				if (LakeController.instance != null) {
					if (DayController.instance.season == SeasonObject.Season.Summer) {
						if (LakeController.instance.lakeNearColl.OverlapPoint (worldPosition2)) {
							canDoIt2 = false;
						}
					}
				}
				Transform willPlace2 = null;
				if (isDoingSetTrapSnare && canDoIt2) {
					willPlace2= HUDController.instance.getAimAt (worldPosition2, true);
				}
				return willPlace2;
		}

		// This line is reached only when the action value has no case, such as EMPTY1 or an
		// integer cast outside the enum.
		return null;
	
	}




}
