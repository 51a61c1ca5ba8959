using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalTests
{
	static TrackController[] Shown (string sprite)
	{
		return Object.FindObjectsOfType<TrackController> ().Where (t => t.renderer.enabled && t.renderer.sprite.name == sprite).ToArray ();
	}

	[Fact]
	public void TracksInTheSnowFadeBackIntoThePoolAndStillShowAfterTheCampIsLoadedAgain ()
	{
		GameHost host = new CampSave ("Woodland", true).Put (SaveObject.Object.Fox, "", 14, 0).Play ();
		host.Until (() => Shown ("FoxTrack").Length > 0, 10);
		Assert.Empty (Shown ("PlayerTrack"));
		host.Run ("axis Horizontal 1", "wait 1", "axis Horizontal 0");
		TrackController[] steps = Shown ("PlayerTrack");
		Assert.InRange (steps.Length, 3, 6);
		Assert.All (steps, t => Assert.InRange (t.transform.position.x, 0, 2.1f));

		// they fade, then wait hidden to be laid again
		host.Run ("wait 10.5");
		Assert.Empty (Shown ("PlayerTrack"));
		Assert.True (CreateTrackController.unusedTracks.Count >= steps.Length);

		// back to the title and the camp again: the pool's tracks went with the old scene
		host.Run ("press Escape", "ui MenuItem3");
		host.Until (() => GameObject.Find ("ContinueButton") != null, 10);
		host.Run ("ui ContinueButton", "ui ContinueSlot0", "ui PlayButton");
		host.Until (Camp.ArrivalShown, 20);
		host.Run ("ui ContinueButton", "frames 2", "axis Horizontal 1", "wait 1", "axis Horizontal 0");
		Assert.InRange (Shown ("PlayerTrack").Length, 3, 6);
		global::Play.NoErrors ();
	}
}
