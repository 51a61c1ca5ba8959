/*
 * Stores, for one animation type, a still sprite and a frame array for each of three facing
 * directions, in base, hat and jacket layers. Lookup methods map a direction to the matching
 * field. The base-sequence lookup also accepts the player's direction, folding Right and Left into
 * the sideways arrays. Hat and jacket lookups take a frame index and return null when that layer
 * has no frames.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity save these fields and show them in the inspector.
/// </summary>
[System.Serializable]
public class AnimationSequence {

	/// <summary>
	/// Sideways covers both left and right, as the PlayerController overload shows.
	/// </summary>
	public enum Direction {Forward, Sideways, Backwards};
	public enum AnimationType {Walk, Chop, PickBerries, SlingShot, Bow, Eat, CastRod, UseFireBow, IceChop, Inventory};

	public AnimationType animationType;
	public Sprite forwardStationary;
	public Sprite backwardStationary;
	public Sprite sidewardStationary;
	public Sprite[] forward;
	public Sprite[] backward;
	public Sprite[] sideways;
	public Sprite forwardHatStationary;
	public Sprite backwardHatStationary;
	public Sprite sidewardHatStationary;
	public Sprite[] forwardHat;
	public Sprite[] backwardHat;
	public Sprite[] sidewaysHat;
	public Sprite forwardJacketStationary;
	public Sprite backwardJacketStationary;
	public Sprite sidewardJacketStationary;
	public Sprite[] forwardJacket;
	public Sprite[] backwardJacket;
	public Sprite[] sidewaysJacket;

	public Sprite getSpriteStationary(Direction dir) {
		switch (dir) {
			case Direction.Backwards:
				return backwardStationary;
			case Direction.Forward:
				return forwardStationary;
			case Direction.Sideways:
				return sidewardStationary;
			default:
				return null;
		}
	}
	public Sprite getSpriteStationaryHat(Direction dir) {
		switch (dir) {
			case Direction.Backwards:
				return backwardHatStationary;
			case Direction.Forward:
				return forwardHatStationary;
			case Direction.Sideways:
				return sidewardHatStationary;
			default:
				return null;
		}
	}
	public Sprite getSpriteStationaryJacket (Direction dir) {
		switch (dir) {
			case Direction.Backwards:
				return backwardJacketStationary;
			case Direction.Forward:
				return forwardJacketStationary;
			case Direction.Sideways:
				return sidewardJacketStationary;
			default:
				return null;
			}
	}
	public Sprite[] getSpriteSequence(Direction dir) {
		switch (dir) {
			case Direction.Backwards:
				return backward;
			case Direction.Forward:
				return forward;
			case Direction.Sideways:
				return sideways;
			default:
				return null;
		}
	}
	/// <summary>
	/// Right and Left both get the same sideways array; Unity enums are ints, so an unnamed cast
	/// value reaches default and returns null.
	/// </summary>
	public Sprite[] getSpriteSequence (PlayerController.Direction dir) {
		switch (dir) {
		case PlayerController.Direction.Backwards:
			return backward;
		case PlayerController.Direction.Forward:
			return forward;
		case PlayerController.Direction.Right:
		case PlayerController.Direction.Left:
			return sideways;
		default:
			return null;
		}
	}
	/// <summary>
	/// An empty layer returns null for any index; otherwise index must be below that array's
	/// length, so with 4 hat frames index 4 throws IndexOutOfRangeException.
	/// </summary>
	public Sprite getSpriteSequenceHat(Direction dir, int index) {
		switch (dir) {
			case Direction.Backwards:
				return backwardHat.Length == 0 ? null : backwardHat[index];
			case Direction.Forward:
				return forwardHat.Length == 0 ? null : forwardHat[index];
			case Direction.Sideways:
				return sidewaysHat.Length == 0 ? null : sidewaysHat[index];
			default:
				return null;
			}
	}
	/// <summary>
	/// Same rule as the hat lookup: empty jacket arrays return null, and non-empty ones are indexed
	/// directly.
	/// </summary>
	public Sprite getSpriteSequenceJacket(Direction dir, int index) {
		switch (dir) {
			case Direction.Backwards:
				return backwardJacket.Length == 0 ? null : backwardJacket[index];
			case Direction.Forward:
				return forwardJacket.Length == 0 ? null : forwardJacket[index];
			case Direction.Sideways:
				return sidewaysJacket.Length == 0 ? null : sidewaysJacket[index];
			default:
				return null;
			}
	}
}
