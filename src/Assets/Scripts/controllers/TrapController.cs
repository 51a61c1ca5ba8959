/*
 * Runs one placed trap through three states: unset, set with bait for a bunny or a fox, and
 * triggered. setTrap moves Unset to Set, triggerTrap moves Set to Triggered and rolls whether
 * anything was caught, and checkTrap returns a triggered trap to Unset, dropping its catch through
 * the HUD. Each of these three also swaps the sprite, shadow sprite and tag, and isSetFor reads
 * that tag. getState and setState turn the state into a code from 0 to 8 and back. A static list
 * holds every live trap, joined in Awake and left in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrapController : MonoBehaviour {

	public enum TrapState {Unset, Set, Triggered};
	public enum TrapSetFor {Bunny, Fox};
	public enum TrapContents {Bunny, Fox, Squirrel, Ptarmigan};

	public TrapState state;
	public TrapSetFor setFor;
	public TrapContents caught;

	public Sprite setMeatTrapSprite;
	public Sprite setBerryTrapSprite;
	public Sprite unsetTrapSprite;
	public Sprite triggedTrapSprite;
	public bool hasContents;
	public PlaceablePickup placeablePickup;
	/// <summary>
	/// Set true when checkTrap empties a trap that held a catch; this class only ever sets it to
	/// true.
	/// </summary>
	bool hadContents;

	/// <summary>
	/// Probability from 0 to 1 that a trigger holds a catch: with .5, a Random.value below .5
	/// catches.
	/// </summary>
	public float catchPercent = .5f;

	public static List<TrapController> traps = new List<TrapController>();
	// list maintanence
	void Awake () {
		if (!traps.Contains(this)) {
			traps.Add (this);
		}
	}
	void OnDestroy () {
		if (traps.Contains(this)) {
			traps.Remove (this);
		}
	}

	// sortingOrder
	public void Start () {
		GetComponent<Renderer> ().sortingLayerName = "GroundObjects";
		// Lower objects draw in front: y = 2.34 gives round(-23.4) = -23, and y = -1 gives 10.
		GetComponent<Renderer> ().sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
	}

	void Update () {
		// A triggered trap can't be picked up until checkTrap has emptied it.
		placeablePickup.canPickUp = state != TrapState.Triggered;
		// Holding a berry or raw rabbit near an unset trap requires a long press to pick it up.
		placeablePickup.mustBeLongPress = (state == TrapState.Unset && (HUDController.instance.getEquipedItem () == InventoryItem.Item.Berry || HUDController.instance.getEquipedItem () == InventoryItem.Item.RawRabbit));
	}

	public bool isSetFor (TrapSetFor animal) {
		// Both the tag and setFor must match, so a triggered or unset trap gives false even if
		// setFor matches.
		return (transform.tag.Equals ("SetTrap") || transform.tag.Equals ("SetTrapFox")) && setFor == animal;
	}
	public bool hasRabbit () {
		return caught == TrapContents.Bunny && hasContents;
	}
	public bool hadRabbit () {
		return caught == TrapContents.Bunny && hadContents;
	}

	public void setTrap (TrapSetFor setFor) {
		// Only an unset trap can be set, so a call on a set or triggered trap does nothing.
		if (state == TrapState.Unset) {
			state = TrapState.Set;
			this.setFor = setFor;
			switch (setFor) {
			case TrapSetFor.Bunny:
				transform.tag = "SetTrap";
				transform.GetComponent<SpriteRenderer> ().sprite = setBerryTrapSprite;
				transform.GetComponent<ShadowCreator> ().setShadowSprite (setBerryTrapSprite);
				break;
			case TrapSetFor.Fox:
				transform.tag = "SetTrapFox";
				transform.GetComponent<SpriteRenderer> ().sprite = setMeatTrapSprite;
				transform.GetComponent<ShadowCreator> ().setShadowSprite (setMeatTrapSprite);
				break;
			}
		}
	}
	public void checkTrap () {
		if (state == TrapState.Triggered) {
			state = TrapState.Unset;
			transform.GetComponent<SpriteRenderer> ().sprite = unsetTrapSprite;
			transform.GetComponent<ShadowCreator> ().setShadowSprite (unsetTrapSprite);
			transform.tag = "UnsetTrap";
			// Each catch drops at half a unit right of the trap: a squirrel gives only RawRabbit,
			// and a ptarmigan gives RawRabbit and Feather.
			if (hasContents) {
				switch (caught) {
				case TrapContents.Bunny:
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.Fur, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					break;
				case TrapContents.Ptarmigan:
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.Feather, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					break;
				case TrapContents.Fox:
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawFox, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.FoxPelt, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					break;
				case TrapContents.Squirrel:
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3 (.5f, 0, 0), true, true);
					break;
				}
				hadContents = true;
			}
			// Cleared even for an empty trap, so the next trigger starts without leftover
			// contents.
			hasContents = false;
		}
	}
	public bool triggerTrap (TrapContents type) {
		// Only a set trap triggers, and false is returned both for a trap that isn't set and for
		// an empty trigger.
		if (state == TrapState.Set) {
			state = TrapState.Triggered;
			caught = type;
			transform.GetComponent<SpriteRenderer> ().sprite = triggedTrapSprite;
			transform.GetComponent<ShadowCreator> ().setShadowSprite (triggedTrapSprite);
			transform.tag = "TriggeredTrap";

			hasContents = Random.value < catchPercent;

			return hasContents;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds a state from a getState code. Codes 3 to 8 go through setTrap and triggerTrap, then
	/// overwrite the random catch roll with a fixed hasContents. setTrap only acts on an unset
	/// trap.
	/// </summary>
	public void setState (int id) {
		if (id == 0) {
			state = TrapState.Unset;
		} else if (id == 1) {
			setTrap (TrapSetFor.Bunny);
		} else if (id == 2) {
			setTrap (TrapSetFor.Fox);
		}else if (id == 3) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Bunny);
			hasContents = false;
		}else if (id == 4) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Bunny);
			hasContents = true;
		}else if (id == 5) {
			setTrap (TrapSetFor.Fox);
			triggerTrap (TrapContents.Fox);
			hasContents = false;
		}else if (id == 6) {
			setTrap (TrapSetFor.Fox);
			triggerTrap (TrapContents.Fox);
			hasContents = true;
		}else if (id == 7) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Squirrel);
			hasContents = true;
		}else if (id == 8) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Ptarmigan);
			hasContents = true;
		}
	}

	/// <summary>
	/// Codes match setState. Empty triggered traps give 3 or 5 whatever they caught. Full ones must
	/// match setFor and caught: a bunny trap holding a squirrel gives 7, and combinations that
	/// aren't listed, such as a fox trap holding a bunny, fall back to 0.
	/// </summary>
	public int getState () {
		if (state == TrapState.Unset) {
			return 0;
		} else if (state == TrapState.Set && setFor == TrapSetFor.Bunny) {
			return 1;
		} else if (state == TrapState.Set && setFor == TrapSetFor.Fox) {
			return 2;
		} else if (state == TrapState.Triggered && setFor == TrapSetFor.Bunny && !hasContents) {
			return 3;
		} else if (state == TrapState.Triggered && setFor == TrapSetFor.Bunny && caught == TrapContents.Bunny && hasContents) {
			return 4;
		} else if (state == TrapState.Triggered && setFor == TrapSetFor.Fox && !hasContents) {
			return 5;
		} else if (state == TrapState.Triggered && setFor == TrapSetFor.Fox && caught == TrapContents.Fox && hasContents) {
			return 6;
		} else if (state == TrapState.Triggered && setFor == TrapSetFor.Bunny && caught == TrapContents.Squirrel && hasContents) {
			return 7;
		} else if (state == TrapState.Triggered && setFor == TrapSetFor.Bunny && caught == TrapContents.Ptarmigan && hasContents) {
			return 8;
		}else
			return 0;

	}
	
}
