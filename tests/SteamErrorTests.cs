using UnityEngine;
using Xunit;

public class SteamErrorTests
{
	[Fact]
	public void AnInvalidVersionShowsTheWrappedMessageAndExitQuits ()
	{
		GameHost host = Play.Host ();
		host.Run ("wait 1", "invalidversion This version of the game is no longer valid", "wait 0.5");
		Assert.Equal ("SteamError", Application.loadedLevelName);
		Assert.Equal ("This version\\nof the game is\\nno longer valid", Play.Find ("SteamErrorMenu").GetComponent<TextMesh> ().text.Replace ("\n", "\\n"));
		host.Run ("click ExitButton");
		Assert.True (host.quit);
		Play.NoErrors ();
	}
}
