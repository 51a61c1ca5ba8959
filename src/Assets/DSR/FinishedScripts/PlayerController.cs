/*
 * Drives the player avatar. Update reads input, sets the Rigidbody2D velocity, routes clicks and
 * key releases to the HUD, and charges fatigue for distance moved. The animationController
 * coroutine, started in Start, reads that velocity to choose walk, idle or inventory sprites and
 * to mirror the body when facing left. LateUpdate then sets draw order from y and shows hat and
 * jacket layers based on HUD items. Body, hat, jacket and shadow sprites are always swapped
 * together by the sprite setters and by getCastPoint, which also supplies the fishing-cast pose.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Also supplies inventory state: items at indices 9 and 10 decide whether the hat and jacket
	/// layers show.
	/// </summary>
	public HUDController hudController;
	public SpriteRenderer playerRenderer;
	public ShadowCreator shadowCreator;

	public SpriteRenderer playerHatRenderer;
	public SpriteRenderer playerJacketRenderer;

	/// <summary>
	/// Caps the velocity set by playerMovement and sets the scale for walk-animation speed.
	/// </summary>
	public float maxSpeed = 2;
	/// <summary>
	/// Seconds between animation-coroutine ticks, and the base interval between walk frames at full
	/// speed.
	/// </summary>
	public float frameRate = 0.1f;

	public bool canControl = true;
	public bool canAnimate = true;
	public bool canOverrideAction = true;

	/// <summary>
	/// A gender of 0 selects the male arrays; any other value selects the female arrays.
	/// </summary>
	[Serializable]
	public class AvatarAnimationSequences {
		public AnimationSequence[] male;
		public AnimationSequence[] female;
		public AnimationSequence[] getGenderSequences (int gender) {
			if (gender == 0)	return male;
			return female;
		}
	}
	public AvatarAnimationSequences avatarSequences;

	/// <summary>
	/// From getDirection, Forward means negative y and Backwards means positive y.
	/// </summary>
	public enum Direction {Forward=0,Right=1,Backwards=2,Left=3};

	private Vector3 lastPosition;
	public Direction lastDir;

	public int woodChipsIndex = 3;
	public float berryPickFrameRate = 0.3f;
	public int fireSlingShotAt = 2;

	/// <summary>
	/// Counted in feet and only increased, in Update, while it is not night.
	/// </summary>
	public float totalDailyDistance;
	/// <summary>
	/// Update multiplies this by units moved and HUD weight. For example, 2 units at weight 20
	/// passes -0.01*2*20 = -0.4 to modifyFatigue.
	/// </summary>
	public float energyPerUnitPerPound = -0.01f;
	/// <summary>
	/// For example, moving 0.4 units in a frame adds 0.4*5 = 2 feet.
	/// </summary>
	public float feetPerUnit = 5.0f;

	public Transform forwardShotPoint;
	public Transform backwardShotPoint;
	public Transform sideShotPoint;
	public LineRenderer fishingLineRenderer;

	[Serializable]
	public class AvatarCastGroup {
		public CastGroup[] male;
		public CastGroup[] female;
		public CastGroup[] getGenderGroup (int gender) {
			if (gender == 0) return male;
			return female;
		}
	}
	public AvatarCastGroup avatarCastGroups;
	/// <summary>
	/// Returned unchanged by getMaxStressLevel.
	/// </summary>
	public float maxStressOnPole;
	public int iceHoleIndex;

	public int gender;

	// Use this for initialization
	void Start () {
		hudController.closeInventory();
		// The coroutine runs for the life of the component and drives all walk, idle and inventory
		// sprites.
		StartCoroutine(animationController());
		lastPosition = transform.position;
	}

	void LateUpdate () {
		// Lower y gives a higher order, so sprites lower on screen draw in front. For example, y =
		// 1.24 gives round(-12.4) = -12. Body, hat, jacket and shadow share the value so they stay
		// layered together.
		playerRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
		playerHatRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
		playerJacketRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
		shadowCreator.setSortingOrder (Mathf.RoundToInt(transform.position.y * -10));
		playerHatRenderer.enabled = isWearingHat();
		playerJacketRenderer.enabled = isWearingJacket() ;
		playerHatRenderer.transform.position = new Vector3(playerHatRenderer.transform.position.x,playerHatRenderer.transform.position.y,-0.5f);
		playerJacketRenderer.transform.position = new Vector3(playerJacketRenderer.transform.position.x,playerJacketRenderer.transform.position.y,-0.5f);
		// The body takes its x and y from the hat renderer and sits at z -0.3, while hat and
		// jacket sit at z -0.5.
		playerRenderer.transform.position = new Vector3(playerHatRenderer.transform.position.x,playerHatRenderer.transform.position.y,-0.3f);
	}

	// Update is called once per frame
	void Update () {
		// Movement happens only while control is allowed and no night, menu or map is active. An
		// active cursor freezes the player instead of moving.
		if (canControl && !DayController.instance.night && !MainMenuController.instance.isMenuOpen() && !MapMapController.getOpen()) {
			if (InputController.instance.isCursorActive() == true) {
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			} else {
				playerMovement ();
			}
		} else {
			// When movement is blocked, any axis input or a controller B press cancels the current
			// HUD action, but only if canOverrideAction.
			if (((InputController.instance.vertical.value != 0.0f || InputController.instance.horizontal.value != 0.0f) ||
				(InputController.getInput() == InputController.InputType.Controller && GPInputController.getInstance().getSoloGamePad().getBButton().down))&& canOverrideAction) {
				hudController.stopPerformingAction ();
			}
		}
		// With the inventory open, dragging, night or menu, velocity is zeroed after
		// playerMovement, so the HUD state wins within the same frame.
		if (!(hudController.open || hudController.dragging || DayController.instance.night || MainMenuController.instance.isMenuOpen())) {
			// A pointer release that is not on the player acts on the selected object; otherwise
			// an enter release acts on whatever is around the player.
			if (InputController.instance.displayInput.main.onUp && !clickedPlayer() && canControl) {
				hudController.tryActionSelectedObject();
			} else if (InputController.instance.enter.onUp && canControl) {
				hudController.tryActionAroundYou();
			}
		} else {
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
		// The inventory toggles on its button or on a release over the player itself, but not at
		// night, in a menu or when overriding is off.
		if (InputController.instance.inventory.onUp ||clickedPlayer()) {
			if (!DayController.instance.night && !MainMenuController.instance.isMenuOpen() && canOverrideAction) {
				hudController.toggleInventory();
			}
		}
		// Distance and fatigue use the position change since the last charged frame, so movement
		// by any cause counts, not just input.
		if (lastPosition != transform.position && !DayController.instance.night) {
			float unitsMovedThisFrame = Vector3.Distance(transform.position,lastPosition);
			totalDailyDistance += unitsMovedThisFrame*feetPerUnit;
			DayController.instance.modifyFatigue(unitsMovedThisFrame*energyPerUnitPerPound*hudController.getWeight());
			lastPosition = transform.position;
		}
	}

	private void playerMovement () {
		// Axes are scaled by maxSpeed and then clamped. For example, inputs (1,1) with maxSpeed 2
		// give (2,2), magnitude 2.83, which is normalised to about (1.41,1.41).
		Vector2 destVel = new Vector2 (InputController.instance.horizontal.value,InputController.instance.vertical.value)*maxSpeed;
		if (destVel.magnitude > maxSpeed) {
			destVel = destVel.normalized*maxSpeed;
		}
		GetComponent<Rigidbody2D>().velocity = destVel;
		// Starting to move closes an open inventory, unless an item is being dragged.
		if (InputController.instance.horizontal.held || InputController.instance.vertical.held) {
			if (hudController.open && !hudController.dragging) {
				hudController.closeInventory();
			}
		}
	}

	private bool clickedPlayer () {
		// Always false for controller input; a click needs an active pointer.
		if (InputController.getInput () == InputController.InputType.Controller) {
			return false;
		}
		if (!InputController.instance.displayInput.main.active) {
			return false;
		}
		// A zero-direction ray returns every collider under the pointer's world point. The result
		// is true only on a release over this object's own collider while not dragging.
		RaycastHit2D[] hits = Physics2D.RaycastAll (cam.ScreenToWorldPoint (InputController.instance.displayInput.point), Vector2.zero);
		foreach (RaycastHit2D hit in hits) {
			if (hit.collider == GetComponent<Collider2D>() && InputController.instance.displayInput.main.onUp && !hudController.dragging) {
				return true;
			}
		}
		return false;
	}

	private IEnumerator animationController () {
		// set is the current walk frame index; lastSetChange is the time it last advanced.
		int set = 0;
		float lastSetChange = 0;
		while (true) {
			while (!canAnimate) {
				yield return null;
			}
			// While the inventory is open, the forward inventory pose is held and refreshed every
			// frame.
			while (hudController.open) {
				setPlayerSpriteStationary(AnimationSequence.AnimationType.Inventory, AnimationSequence.Direction.Forward);
				yield return null;
			}
			if (GetComponent<Rigidbody2D>().velocity.magnitude > 0) {
				lastDir = getDirection(GetComponent<Rigidbody2D>().velocity);
				if (lastDir == Direction.Forward) {
					setPlayerSpriteSequence(AnimationSequence.AnimationType.Walk, AnimationSequence.Direction.Forward, set);
				} else if (lastDir == Direction.Right || lastDir == Direction.Left) {
					setPlayerSpriteSequence(AnimationSequence.AnimationType.Walk, AnimationSequence.Direction.Sideways, set);
				} else if (lastDir == Direction.Backwards) {
					setPlayerSpriteSequence(AnimationSequence.AnimationType.Walk, AnimationSequence.Direction.Backwards, set);
				}
				// The frame interval grows as speed drops. For example, frameRate 0.1 at speed 1
				// of maxSpeed 2 gives 0.1/0.5 = 0.2 s. Because the loop waits frameRate per pass,
				// the frame advances at most once per pass.
				float frameRateModified = frameRate / (GetComponent<Rigidbody2D>().velocity.magnitude / maxSpeed);
				if (Time.time - lastSetChange > frameRateModified) {
					set++;
					lastSetChange = Time.time;
				}
				// The wrap point is the Forward walk length for every direction.
				if (set == getSequence(AnimationSequence.AnimationType.Walk).getSpriteSequence(AnimationSequence.Direction.Forward).Length) {
					set = 0;
				}
			} else {
				// When still, the frame resets to 0 and the idle sprite faces lastDir.
				set = 0;
				if (lastDir == Direction.Forward) {
					setPlayerSpriteStationary(AnimationSequence.AnimationType.Walk, AnimationSequence.Direction.Forward);
				} else if (lastDir == Direction.Right || lastDir == Direction.Left) {
					setPlayerSpriteStationary(AnimationSequence.AnimationType.Walk, AnimationSequence.Direction.Sideways);
				} else if (lastDir == Direction.Backwards) {
					setPlayerSpriteStationary(AnimationSequence.AnimationType.Walk, AnimationSequence.Direction.Backwards);
				}
			}
			// Left reuses the sideways sprites, mirrored by a 180° turn about y, and the shadow
			// gets a matching extra rotation.
			if (lastDir == Direction.Left) {
				playerRenderer.transform.eulerAngles = new Vector3(0f,180f,0f);
				shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0.0f),new Vector3(180,0,180));
			} else if (lastDir == Direction.Forward || lastDir == Direction.Backwards || lastDir == Direction.Right) {
				playerRenderer.transform.eulerAngles = new Vector3(0f,0f,0f);
				shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0.0f),new Vector3(0,0,0));
			}
			yield return new WaitForSeconds(frameRate);
		}
	}

	/// <summary>
	/// The larger axis decides the direction, and a tie goes to the horizontal branch. For example,
	/// (0.5,-1) gives Forward, (1,1) gives Right and the zero vector gives Forward.
	/// </summary>
	public static Direction getDirection (Vector2 vec) {
		Direction dir = Direction.Forward;
		if (Mathf.Abs(vec.y) > Mathf.Abs(vec.x)) {
			if (vec.y > 0) {
				dir = Direction.Backwards;
			} else if (vec.y < 0) {
				dir = Direction.Forward;
			}
		} else {
			if (vec.x > 0) {
				dir = Direction.Right;
			} else if (vec.x < 0) {
				dir = Direction.Left;
			}
		}
		return dir;
	}

	public void setPlayerSpriteStationary (AnimationSequence.AnimationType animationType, AnimationSequence.Direction direction) {
		AnimationSequence thisSequence = getSequence(animationType);
		Sprite sprite = thisSequence.getSpriteStationary(direction);
		// A missing stationary sprite leaves every renderer unchanged. Hat and jacket keep their
		// previous sprite when not worn or when no matching sprite exists.
		if (sprite != null) {
			playerRenderer.sprite = sprite;
			if (isWearingHat() && thisSequence.getSpriteStationaryHat(direction) != null) {
				playerHatRenderer.sprite = thisSequence.getSpriteStationaryHat(direction);
			}
			if (isWearingJacket() && thisSequence.getSpriteStationaryJacket(direction) != null) {
				playerJacketRenderer.sprite = thisSequence.getSpriteStationaryJacket(direction);
			}
			if (shadowCreator != null) {
				shadowCreator.setShadowSprite (sprite);
			}
		}
	}

	public void setPlayerSpriteSequence (AnimationSequence.AnimationType animationType, Direction dir, int index) {
		// Maps the four-way direction onto the three sprite directions, with Left and Right both
		// mapping to Sideways.
		AnimationSequence.Direction direction = AnimationSequence.Direction.Forward;
		if (dir == Direction.Backwards) {
			direction = AnimationSequence.Direction.Backwards;
		}
		if (dir == Direction.Left || dir == Direction.Right) {
			direction = AnimationSequence.Direction.Sideways;
		}
		setPlayerSpriteSequence (animationType, direction, index);
	}
	public void setPlayerSpriteSequence (AnimationSequence.AnimationType animationType, AnimationSequence.Direction direction, int index) {
		AnimationSequence thisSequence = getSequence(animationType);
		Sprite[] sprite = thisSequence.getSpriteSequence(direction);
		if (sprite != null) {
			// An index past the sequence length changes nothing.
			if (sprite.Length > index) {
				playerRenderer.sprite = sprite[index];
				if (isWearingHat() && thisSequence.getSpriteSequenceHat (direction,index) != null) {
					playerHatRenderer.sprite = thisSequence.getSpriteSequenceHat (direction,index);
				}
				if (isWearingJacket() && thisSequence.getSpriteSequenceJacket (direction,index) != null) {
					playerJacketRenderer.sprite = thisSequence.getSpriteSequenceJacket (direction,index);
				}
				if (shadowCreator != null) {
					shadowCreator.setShadowSprite (sprite[index]);
				}
			}
		}
	}
	/// <summary>
	/// Sets the base sprite.
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	public void setBaseSprite (Sprite sprite) {
		// Clearing hat and jacket leaves only the given body sprite and its shadow visible.
		playerRenderer.sprite = sprite;
		playerHatRenderer.sprite = null;
		playerJacketRenderer.sprite = null;
		if (shadowCreator != null) {
			shadowCreator.setShadowSprite (sprite);
		}
	}

	public AnimationSequence getSequence (AnimationSequence.AnimationType animationType) {
		// Returns the first sequence of the requested type for the current gender, or null if none
		// matches.
		for (int i = 0; i < avatarSequences.getGenderSequences(gender).Length; i++) {
			if (avatarSequences.getGenderSequences(gender)[i].animationType == animationType) {
				return avatarSequences.getGenderSequences(gender)[i];
			}
		}
		return null;
	}

	public bool isWearingHat () {
		// True if either item slot 9 or slot 10 holds the fox hat.
		return (hudController.items[9].item == InventoryItem.Item.FoxHat || 
		        hudController.items[10].item == InventoryItem.Item.FoxHat);
	}
	public bool isWearingJacket () {
		return (hudController.items[9].item == InventoryItem.Item.DeerJacket || 
			hudController.items[10].item == InventoryItem.Item.DeerJacket);
	}

	public Vector3 getCastPoint (float stressOnPole) {
		// The first cast group matching lastDir sets body, hat, jacket and shadow sprites for the
		// given stress, then returns that group's cast point. If no group matches, nothing changes
		// and Vector3.zero is returned.
		int length = avatarCastGroups.getGenderGroup(gender).Length;
		for (int i = 0; i < length; i++) {
			if (avatarCastGroups.getGenderGroup(gender)[i].isDirection (lastDir)) {
				playerRenderer.sprite = avatarCastGroups.getGenderGroup(gender)[i].getSprite(stressOnPole);
				if (isWearingHat() && avatarCastGroups.getGenderGroup(gender)[i].getSpriteHat(stressOnPole) != null) {
					playerHatRenderer.sprite = avatarCastGroups.getGenderGroup(gender)[i].getSpriteHat(stressOnPole);
				}
				if (isWearingJacket() && avatarCastGroups.getGenderGroup(gender)[i].getSpriteJacket(stressOnPole) != null) {
					playerJacketRenderer.sprite = avatarCastGroups.getGenderGroup(gender)[i].getSpriteJacket(stressOnPole);
				}
				if (shadowCreator != null) {
					shadowCreator.setShadowSprite (avatarCastGroups.getGenderGroup(gender)[i].getSprite(stressOnPole));
				}
				return avatarCastGroups.getGenderGroup(gender)[i].getCastPoint(stressOnPole);
			}
		}
		return Vector3.zero;
	}

	public float getMaxStressLevel () {
		return maxStressOnPole;
	}

	/// <summary>
	/// Converts the pointer's screen position to a world point in clickedPlayer.
	/// </summary>
	public Camera cam;
}
