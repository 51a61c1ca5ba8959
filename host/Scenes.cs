// Builds the scene the scripts load by name (Application.LoadLevelAsync), as Unity loads a scene file.
using System;

public static class Scenes
{
	public static void Build (string name)
	{
		Kit.Begin ();
		switch (name) {
		case "MainMenu":
			TitleScene.Build ();
			break;
		case "SteamError":
			SteamErrorScene.Build ();
			break;
		case "Woodland":
		case "WoodlandLake":
		case "Alpine":
		case "Mountain":
			CampScene.Build (name);
			break;
		default:
			throw new ArgumentException ("no scene named " + name);
		}
	}
}
