/*
 * Fades a track sprite from full to zero alpha over fadeTime seconds after startTrack, then passes
 * it to createTrack.recycleTrack; for example, 4 of 10 seconds gives alpha 0.6.
 */
using UnityEngine;

public class TrackController : MonoBehaviour {
	public CreateTrackController createTrack;
	public new SpriteRenderer renderer;
	public float fadeTime = 10;

	float timeLeft;
	bool fading;

	public void startTrack() {
		timeLeft = fadeTime;
		fading = true;
		setAlpha(1);
	}

	void Update () {
		if(!fading) {
			return;
		}

		timeLeft -= Time.deltaTime;
		setAlpha(timeLeft > 0 ? timeLeft / fadeTime : 0);

		if(timeLeft <= 0) {
			fading = false;
			createTrack.recycleTrack(this);
		}
	}

	void setAlpha(float alpha) {
		Color color = renderer.color;
		color.a = alpha;
		renderer.color = color;
	}
}
