/*
 * Loads the title again from the game's menu and checks that only one SteamDetails exists
 * afterwards. It then sends an invalid-version message and expects the SteamError scene to show it
 * on three lines, with Exit ending the run.
 */
using UnityEngine;
using Xunit;

public class SteamErrorTests
{
	[Fact]
	public void AnInvalidVersionShowsTheWrappedMessageAndExitQuits ()
	{
		// the title is loaded again from the game's menu: one SteamDetails stays
		GameHost host = Camp.NewGame ();
		host.Run ("press Escape", "ui MenuItem3", "wait 1");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Single (Object.FindObjectsOfType<SteamDetails> ());
		host.Run ("invalidversion This version of the game is no longer valid", "wait 0.5");
		Assert.Equal ("SteamError", Application.loadedLevelName);
		Assert.Equal ("This version\\nof the game is\\nno longer valid", Play.Find ("SteamErrorMenu").GetComponent<TextMesh> ().text.Replace ("\n", "\\n"));
		host.Run ("click ExitButton");
		Assert.True (host.quit);
		Play.NoErrors ();
	}
}
