using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>
	/// Returns the first playing source on an object of exactly that name, or null. Sound prefabs
	/// are instantiated, so their names end in "(Clone)".
	/// </summary>
	static AudioSource Playing (string name)
	{
		return Object.FindObjectsOfType<AudioSource> ().FirstOrDefault (s => s.name == name && s.isPlaying);
	}

	static void Near (string name, Vector3 at)
	{
		// Of the clones of that prefab, takes the one nearest the world origin. First throws if
		// there is none.
		GameObject go = Object.FindObjectsOfType<Transform> ().Where (t => t.name == name + "(Clone)").OrderBy (t => t.position.magnitude).First ().gameObject;
		// Renamed so that "click name" finds this object.
		go.name = name;
		go.transform.position = at;
	}

	// The title's playlist goes on track after track; in a camp, the playing track ends, then after a gap
	// the camp's own list plays.
	[Fact]
	public void ThePlaylistOfTheScenePlaysTrackAfterTrack ()
	{
		GameHost host = Play.Host ();
		host.Run ("wait 1");
		AudioSource music = SoundController.instance.audioSource;
		Assert.Equal ("MainMenuSong2", music.clip.name);
		Assert.True (music.isPlaying);
		// Jumps to 0.1 s before the end so the track change happens within the next few frames.
		music.time = music.clip.length - 0.1f;
		host.Run ("frames 5");
		Assert.Equal ("MainMenuSong1", music.clip.name);
		Assert.True (music.isPlaying);
	}

	// Menu clicks, chopping and picking berries make their sounds, at the effects volume set in the menu;
	// the camp's music comes after the title's track and a gap.
	[Fact]
	public void ClickChopAndBerrySoundsPlayAtTheEffectsVolume ()
	{
		GameHost host = Camp.NewGame ();
		host.Run ("click MenuButton", "ui MenuItem5", "slider FXSlider 0.5");
		Assert.Equal (0.5f, Playing ("ClickSound(Clone)").volume);
		host.Run ("press Escape", "press Escape");

		Near ("TreeA", new Vector3 (2.5f, -1, 0));
		host.Run ("click TreeA");
		host.Until (() => Playing ("ChopSound(Clone)") != null, 5);
		host.Run ("frames 1");
		Assert.Equal (0.5f, Playing ("ChopSound(Clone)").volume);
		// The next click only counts once the chop has given control back.
		host.Until (() => HUDController.instance.playerController.canControl, 5);
		Near ("BerryBush", new Vector3 (-2.5f, -1, 0));
		host.Run ("click BerryBush");
		host.Until (() => Playing ("BerrySound(Clone)") != null, 5);

		AudioSource music = SoundController.instance.audioSource;
		Assert.StartsWith ("MainMenuSong", music.clip.name);
		music.time = music.clip.length - 0.1f;
		// the 20 s gap between tracks, passed quickly
		Time.timeScale = 10;
		// At a time scale of 10, 2.1 s is 21 game seconds, just past the 20 s gap.
		host.Run ("wait 2.1");
		// Restored so the rest of the test runs at normal speed.
		Time.timeScale = 1;
		Assert.StartsWith ("WoodlandSong", music.clip.name);
		Assert.True (music.isPlaying);
		Play.NoErrors ();
	}

	// "Main Menu" in the game restarts the playlist for the title: back in a camp, one playlist plays the track
	// after the gap to its end (a second one faded it out after 4 s for the next).
	[Fact]
	public void AfterMainMenuInTheGameOnePlaylistPlaysEachTrackToItsEnd ()
	{
		GameHost host = Camp.NewGame ();
		host.Run ("press Escape", "ui MenuItem3");
		SaveTests.ContinueSave (host, 0);
		host.Run ("ui ContinueButton");
		AudioSource music = SoundController.instance.audioSource;
		music.time = music.clip.length - 0.1f;
		Time.timeScale = 10;
		host.Run ("wait 2.1");
		Time.timeScale = 1;
		string track = music.clip.name;
		// A second playlist would have faded this track out after 4 s. So after 6 s the same clip
		// must still play, more than 5 s in.
		host.Run ("wait 6");
		Assert.Equal (track, music.clip.name);
		Assert.True (music.time > 5);
		Play.NoErrors ();
	}

	// A bear in range brings its music; its roar growls; when it leaves, the retreat music and the
	// camp's playlist again, the growls ended.
	[Fact]
	public void ABearBringsItsMusicAndGrowlsThenThePlaylistReturns ()
	{
		GameHost host = Camp.NewGame ();
		AudioSource music = SoundController.instance.audioSource;
		// (a bear comes by chance when the player enters a cell of the lake or alpine camps)
		Play.Find ("Player").GetComponent<BearSpawnerController> ().TryToSpawnBear ();
		host.Run ("wait 1.5");
		Assert.Equal ("BearIntro", music.clip.name);
		Assert.True (music.isPlaying);
		BearController bear = Object.FindObjectOfType<BearController> ();
		// With no chance of a mauling, walking away from the bear only makes it retreat.
		Kit.Set (bear, "playerWalkAwayChanceToGetMauled", 0f);

		Transform player = Play.Find ("Player").transform;
		// 5 units from the bear is close enough for the roar to start the growls.
		player.position = bear.transform.position + new Vector3 (5, 0, 0);
		host.Until (() => Playing ("GrowlSound(Clone)") != null, 3);
		Assert.True (SoundController.instance.getIsGrowlingSound ());
		host.Run ("wait 1.5");
		// At 9 units the bear gives up and retreats.
		player.position = bear.transform.position + new Vector3 (9, 0, 0);
		host.Until (() => music.clip.name == "BearRetreat", 3);
		host.Until (() => music.clip.name.StartsWith ("WoodlandSong") && music.isPlaying, 6);
		host.Until (() => !SoundController.instance.getIsGrowlingSound (), 5);
		// The growl must stay stopped, not start again on a later frame.
		host.Run ("wait 5");
		Assert.Null (Playing ("GrowlSound(Clone)"));
		Play.NoErrors ();
	}
}
