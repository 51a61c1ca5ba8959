using UnityEngine;

public abstract class SeasonObject : MonoBehaviour {

	public abstract void setSeasonSprite (Season season);

	public enum Season {Summer,Winter};

	/// <summary>
	/// Sprites to effect, auto-filled up for any that are local.
	/// </summary>
	public SpriteRenderer[] affectedSprites;
}
