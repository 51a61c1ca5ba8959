using UnityEngine;

/// A set of fishing pole poses that applies to the given directions.
[System.Serializable]
public class CastGroup {
	/// The direction that this applies to
	public PlayerController.Direction[] directions;
	/// The poles for the given directions
	public CastInfo[] castInfos;

	/// returns true if direction is in the list.
	public bool isDirection (PlayerController.Direction dir) {
		for (int i=0; i<directions.Length; i++) {
			if (directions [i] == dir)
				return true;
		}
		return false;
	}

	/// Returns the sprite of the pole at Stress Value input
	/// Otherwise, it returns the base sprite
	public Sprite getSprite (float stressOnPole) {
		// castInfos must be ordered by ascending stressLevel. The first level above the stress
		// wins, so with levels 1, 2 and 3 a stress of 2.5 picks the third. Stress at or above
		// every level falls back to element 0. An empty array throws.
		for (int i=0; i<castInfos.Length; i++) {
			if (castInfos [i].stressLevel > stressOnPole) {
				return castInfos [i].sprite;
			}
		}
		return castInfos[0].sprite;
	}
	/// <summary>
	/// This uses the same selection rule as getSprite.
	/// </summary>
	public Sprite getSpriteHat (float stressOnPole) {
		for (int i=0; i<castInfos.Length; i++) {
			if (castInfos [i].stressLevel > stressOnPole) {
				return castInfos [i].spriteHat;
			}
		}
		return castInfos[0].spriteHat;
	}
	public Sprite getSpriteJacket (float stressOnPole) {
		for (int i=0; i<castInfos.Length; i++) {
			if (castInfos [i].stressLevel > stressOnPole) {
				return castInfos [i].spriteJacket;
			}
		}
		return castInfos[0].spriteJacket;
	}
	public Vector3 getCastPoint (float stressOnPole) {
		for (int i=0; i<castInfos.Length; i++) {
			if (castInfos [i].stressLevel > stressOnPole) {
				return castInfos [i].castPoint.position;
			}
		}
		return castInfos[0].castPoint.position;
	}
}
