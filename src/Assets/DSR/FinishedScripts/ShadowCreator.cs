/*
 * Gives an object a shadow sprite created by the sun controller and stores the shadow's sprite,
 * sorting order, rotation and active state in fields. Each setter writes its field and touches the
 * shadow only while one is attached. assignShadow replays the stored values onto a newly attached
 * shadow.
 */
using UnityEngine;

public class ShadowCreator : MonoBehaviour {
	
	private SunController sunController;
	public Transform shadow;
	//shadow information
	public Sprite sprite;
	public bool active = true;
	public int sortingOrder;
	public bool hasRotation;
	public Vector3 rotation;
	public Vector3 rotCommand = new Vector3(0,0,0);
	
	public Transform player;

	// Use this for initialization
	void Start () {
		// Relies on SunController having set its instance in Awake, which runs before Start.
		sunController = SunController.getInstance();
		player = sunController.player;
		shadow = sunController.addShadow (transform,this);
		shadow.transform.parent = transform;
		// A unit local scale makes the shadow take on the caster's scale through its parent.
		shadow.localScale = Vector3.one;
	}

	public Transform getShadow () {
		return shadow;
	}

	public void removeShadow () {
		shadow = null;
	}

	public void assignShadow (Transform newShadow) {
		this.shadow = newShadow;
		shadow.localScale = transform.localScale;
		shadow.parent = transform;
		setSortingOrder(sortingOrder);
		// Passing false leaves hasRotation unchanged. When it is set, the sun's static angles
		// replace the stored rotation, and rotCommand is still applied after them.
		setShadowRotation (hasRotation ? new Vector3 (SunController.xRotation, SunController.yRotation, 0.0f) : rotation, rotCommand,false);
		setShadowSprite (sprite);
		setShadowPosition(transform.position);
		setActive (active);
	}

	public void setShadowRotation (Vector3 rot, Vector3 rotCommand) {
		setShadowRotation (rot,rotCommand,true);
	}
	public void setShadowRotation (Vector3 rot, Vector3 rotCommand, bool command) {
		// The flag can only be switched on here. The two-argument overload sets it, and a call
		// passing false keeps its value.
		hasRotation = command || hasRotation;
		rotation = rot;
		this.rotCommand = rotCommand;
		if (shadow != null) {
			shadow.transform.eulerAngles = rotation;
			// Turns relative to the shadow's own axes after the absolute angles are set. For
			// example, (70,330,0) with rotCommand (0,0,10) adds 10 degrees about its local z axis.
			shadow.transform.Rotate (rotCommand);
		}
	}
	public void setShadowPosition (Vector3 position) {
		setShadowPosition (position,true);
	}
	/// <summary>
	/// Sets the shadow position.
	/// </summary>
	public void setShadowPosition (Vector3 position, bool command) {
		if (shadow != null) {
			shadow.transform.position = position;
		}
	}

	/// <summary>
	/// Sets the shadow sprite.
	/// </summary>
	/// <param name="newSprite">Sprite.</param>
	public void setShadowSprite (Sprite newSprite) {
		sprite = newSprite;
		if (shadow != null) {
			shadow.GetComponent<SpriteRenderer>().sprite = newSprite;
		}
	}

	/// <summary>
	/// How far along should this shadow be?
	/// </summary>
	/// <param name="order">Order.</param>
	public void setSortingOrder (int order) {
		sortingOrder = order;
		if (shadow != null) {
			shadow.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
		}
	}

	public void setActive (bool act) {
		active = act;
		if (shadow != null) {
			shadow.gameObject.SetActive(active);
		}
	}
}
