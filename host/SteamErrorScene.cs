// The scene "SteamError" (SteamDetails.setInvalidVersion loads it): the wrapped message and an "Exit" button.
using UnityEngine;

/// <summary>
/// The camera is tagged MainCamera so that Camera.main can return it.
/// </summary>
public static class SteamErrorScene
{
	public static void Build ()
	{
		Camera cam = Kit.Obj<Camera> ("Main Camera");
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.transform.position = new Vector3 (0, 0, -10);

		GameObject exit = Kit.Obj ("ExitButton", null, 0, -3);
		Kit.Renderer (exit, "ExitButton", "HUD");
		ColliderButton button = new ColliderButton ();
		button.buttonName = "Exit";
		// The button's hit area is a BoxCollider2D on the same object that carries the exit
		// graphic.
		button.collider = exit.AddComponent<BoxCollider2D> ();

		InputController input = Kit.Obj<InputController> ("InputController");
		input.displayInput = new DisplayInput (null, null);
		// The input controller is given the one Exit button.
		input.buttons = new ColliderButton[] { button };

		SteamErrorMenu menu = Kit.Obj<SteamErrorMenu> ("SteamErrorMenu", null, 0, 1);
		// The error text is drawn by a TextMesh added to the menu's own object.
		menu.tvErrorMessage = menu.gameObject.AddComponent<TextMesh> ();
		Kit.End ();
	}
}
