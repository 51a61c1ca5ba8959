/*
 * Shows one sprite per season, indexing sprites by the season's numeric value.
 */
using UnityEngine;

public class BasicSeasonObject : SeasonObject {

	public Sprite[] sprites;

	public override void setSeasonSprite (Season season) {
		GetComponent<SpriteRenderer> ().sprite = sprites [(int)season];
	}
}
