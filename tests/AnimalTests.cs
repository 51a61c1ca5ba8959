using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalTests
{
	/// <summary>
	/// Only tracks whose renderer is enabled and shows this sprite count, so hidden tracks waiting
	/// in the pool are left out.
	/// </summary>
	static TrackController[] Shown (string sprite)
	{
		return Object.FindObjectsOfType<TrackController> ().Where (t => t.renderer.enabled && t.renderer.sprite.name == sprite).ToArray ();
	}

	// A butterfly's wings point where it flies; one grown to twice the size casts a shadow of its own size
	[Fact]
	public void AButterflyHeadsWhereItFliesAndALargerOneCastsAShadowOfItsSize ()
	{
		GameHost host = Camp.NewGame ();
		Transform butterfly = Object.Instantiate (ObjectSpawner.instance.butterflyPrefab, new Vector3 (2, 1, 0), Quaternion.identity) as Transform;
		// The butterfly is doubled before any frame runs, so the shadow checked below must match
		// the size it has at that point.
		butterfly.localScale = new Vector3 (2, 2, 2);
		Transform wings = butterfly.GetComponent<ButterflyController> ().butterflyObject;
		Vector2 last = butterfly.position, lastStep = Vector2.zero;
		int headings = 0;
		for (int i = 0; i < 90; i++) {
			host.Frame ();
			// This is the butterfly's movement over the last frame.
			Vector2 step = (Vector2)butterfly.position - last;
			last = butterfly.position;
			// two like steps: within one flight, where the rotation was set
			if (step.sqrMagnitude > 0 && Vector2.Angle (step, lastStep) < 0.1f) {
				headings++;
				float z = wings.eulerAngles.z * Mathf.Deg2Rad; // the wings' top, turned by z
				// (-sin z, cos z) is the up direction turned by z. It must lie within 1 degree of
				// the step.
				Assert.InRange (Vector2.Angle (new Vector2 (-Mathf.Sin (z), Mathf.Cos (z)), step), 0, 1);
			}
			lastStep = step;
		}
		// More than 30 of the 90 frames must pass the check, so a flight that rarely takes like
		// steps cannot pass without the heading being tested.
		Assert.True (headings > 30);
		// The shadow's world scale must equal 2 to three decimal places.
		Assert.Equal (2, butterfly.GetComponent<ShadowCreator> ().getShadow ().lossyScale.x, 3);
		global::Play.NoErrors ();
	}

	[Fact]
	public void TracksInTheSnowFadeBackIntoThePoolAndStillShowAfterTheCampIsLoadedAgain ()
	{
		// The save is set in winter, so footprints are laid. The fox is placed at (14, 0).
		GameHost host = new CampSave ("Woodland", true).Put (SaveObject.Object.Fox, "", 14, 0).Play ();
		host.Until (() => Shown ("FoxTrack").Length > 0, 10);
		Assert.Empty (Shown ("PlayerTrack"));
		host.Run ("axis Horizontal 1", "wait 1", "axis Horizontal 0");
		TrackController[] steps = Shown ("PlayerTrack");
		// One second walking right from the origin lays 3 to 6 prints, all between x 0 and 2.1.
		Assert.InRange (steps.Length, 3, 6);
		Assert.All (steps, t => Assert.InRange (t.transform.position.x, 0, 2.1f));

		// they fade, then wait hidden to be laid again
		host.Run ("wait 10.5");
		Assert.Empty (Shown ("PlayerTrack"));
		// Faded prints are hidden and kept in the pool, so the pool holds at least as many as were
		// shown.
		Assert.True (CreateTrackController.unusedTracks.Count >= steps.Length);

		// back to the title and the camp again: the pool's tracks went with the old scene
		host.Run ("press Escape", "ui MenuItem3");
		host.Until (() => GameObject.Find ("ContinueButton") != null, 10);
		host.Run ("ui ContinueButton", "ui ContinueSlot0", "ui PlayButton");
		host.Until (Camp.ArrivalShown, 20);
		host.Run ("ui ContinueButton", "frames 2", "axis Horizontal 1", "wait 1", "axis Horizontal 0");
		// After the reload, new prints must still appear, even though the pool's old objects were
		// destroyed with the old scene.
		Assert.InRange (Shown ("PlayerTrack").Length, 3, 6);
		global::Play.NoErrors ();
	}
}
