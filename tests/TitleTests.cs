/*
 * Drives the title scene through a GameHost. The splash logos fade in turn, then a tap brings up
 * the title menu, and from there the settings, how-to-play and exit buttons are checked.
 * AtTitleMenu gives the later tests a host that is already past the splash.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	// the splash: Beach, IxriNia and the title, then "Tap To Start"
	static GameHost AtTitleMenu ()
	{
		GameHost host = Play.Host ();
		// The 14 s wait matches the 1.5 + 5 + 7.5 s the first test spends on the splashes, before
		// the tap at 640 360 opens the menu.
		host.Run ("wait 14", "tap 640 360", "wait 1.5");
		return host;
	}

	[Fact]
	public void SplashesFadeThenATapShowsTheTitleMenuWithTouchInput ()
	{
		GameHost host = Play.Host ();
		host.Run ("wait 1.5");
		Assert.True (Play.Find ("BeachLogo").GetComponent<Image> ().enabled);
		host.Run ("wait 5");
		Assert.True (Play.Find ("IxriNiaLogo").GetComponent<Image> ().enabled);
		Assert.False (Play.Find ("BeachLogo").GetComponent<Image> ().enabled);
		host.Run ("wait 7.5");
		Assert.Equal ("Tap To Start", Play.Find ("Heading").GetComponent<Text> ().text);
		Assert.Null (GameObject.Find ("TitleMenu"));
		host.Run ("tap 640 360", "wait 1.5");
		Assert.True (Play.Find ("TitleMenu").activeInHierarchy);
		Assert.Equal (InputController.InputType.Touch, InputController.getInput ());
	}

	[Fact]
	public void VolumeSlidersStartFullOnANewInstallAndSetTheMusicVolume ()
	{
		GameHost host = AtTitleMenu ();
		host.Run ("ui SettingsButton");
		Assert.Equal (1f, Play.Find ("MusicSlider").GetComponent<Slider> ().value);
		host.Run ("slider MusicSlider 0.25", "slider FXSlider 0.5");
		Assert.Equal (0.25f, OMOPlayerPrefs.GetFloat ("MusicVolume", 1));
		Assert.Equal (0.5f, OMOPlayerPrefs.GetFloat ("FXVolume", 1));
		AudioSource music = SoundController.instance.audioSource;
		// Music volume is the slider value times the audio controller's volumeMixer, compared to
		// three decimal places.
		Assert.Equal (0.25f * SoundController.instance.audioController.volumeMixer, music.volume, 3);
	}

	[Fact]
	public void HowToPlayPagesAdvanceThenReturnToTheMenu ()
	{
		GameHost host = AtTitleMenu ();
		host.Run ("ui HowToPlayButton");
		Image page = Play.Find ("HowToPage").GetComponent<Image> ();
		Assert.Equal ("HowToMobile0", page.sprite.name);
		host.Run ("ui HowToPage");
		Assert.Equal ("HowToMobile1", page.sprite.name);
		// Two more taps after the second page leave the how-to pages and bring the title menu
		// back.
		host.Run ("ui HowToPage", "ui HowToPage");
		Assert.False (page.gameObject.activeInHierarchy);
		Assert.True (Play.Find ("TitleMenu").activeInHierarchy);
	}

	[Fact]
	public void ExitEndsTheRun ()
	{
		GameHost host = AtTitleMenu ();
		host.Run ("ui ExitButton");
		Assert.True (host.quit);
	}
}
