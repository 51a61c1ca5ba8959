/*
 * A cattail that picks a random variant and shows that variant's sprite for each season. When a
 * fish touches it in summer, it spawns a ripple and tilts briefly away.
 */
using UnityEngine;
using System.Collections;

public class CattailController : SeasonObject {

    public Sprite[] sprites;
    private int type;
    public Transform ripplePrefab;
	public float moveTime = 0.5f;
	public float twitchAmount = 10;

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.transform.tag == "Fish" && DayController.instance.season == Season.Summer) {
			StartCoroutine(createRipple(coll.transform));
		}
	}
    void Start(){
        // sprites.Length / 2 is already integer division, so 6 sprites give variants 0 to 2.
        type = Random.Range(0, Mathf.RoundToInt(sprites.Length / 2));
    }

    public override void setSeasonSprite(Season season){
        // sprites holds consecutive pairs per variant, indexed by the season's enum value. Type 2
        // with season value 1 reads index 5. A null sprite turns off colliders and is passed on to
        // the shadow.
        Sprite sprite = sprites[(int)season + type * 2];
        for (int i = 0; i < affectedSprites.Length; i++) {
            affectedSprites[i].sprite = sprite;
            if(affectedSprites[i].GetComponent<Collider2D>() != null)
                affectedSprites[i].GetComponent<Collider2D>().enabled = (sprite != null);
            if (affectedSprites[i].GetComponent<ShadowCreator>() != null)
                affectedSprites[i].GetComponent<ShadowCreator>().setShadowSprite(sprite);
        }

    }

	private IEnumerator createRipple(Transform fish){
        Instantiate(ripplePrefab, transform.position, Quaternion.identity);

		Vector2 fishDirection = (v3To2 (fish.transform.position) - v3To2 (transform.position)).normalized;
		
		// The x offset toward the fish tilts about z and the y offset tilts about x, scaled to
		// twitchAmount degrees. Slerp returns the tilt to zero over moveTime.
		Vector3 newRotation = new Vector3 (fishDirection.y, 0, fishDirection.x) * twitchAmount;
		
		float startTime = Time.time;
		while (Time.time < startTime + moveTime) {
			float t = (Time.time - startTime) / (moveTime);
			transform.localEulerAngles = Vector3.Slerp(newRotation, Vector3.zero, t);
			
			yield return null;
		}
		transform.localEulerAngles = Vector3.zero;
	}

    public static Vector2 v3To2(Vector3 v3) {
        return new Vector2(v3.x, v3.y);
    }

}
