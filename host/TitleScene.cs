// The scene "MainMenu", built in code as the scene file would hold it: the splash and title menu, the
// character select and intro cut-scene, and the objects kept across scenes. No game logic here.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TitleScene
{
	/// <summary>
	/// The scene is built in this order: the kept objects, then the camera and input, the fade, the
	/// menu and character select, and last the title sequence and its press-enter prompt. Kit.End
	/// closes what Scenes.Build opened with Kit.Begin.
	/// </summary>
	public static void Build ()
	{
		Persistent ();

		Camera cam = Kit.Obj<Camera> ("Main Camera", null, 0, 0);
		// Tagged MainCamera, so a lookup by that tag, such as GameObject.FindGameObjectWithTag,
		// finds this camera.
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.transform.position = new Vector3 (0, 0, -10);

		EventSystem es = Kit.Obj<EventSystem> ("EventSystem");
		es.gameObject.AddComponent<StandaloneInputModule> ();
		Kit.Set (es.gameObject.AddComponent<XboxInputModule> (), "es", es);

		InputController input = Kit.Obj<InputController> ("InputController");
		input.displayInput = new DisplayInput (null, null);
		// The title scene has no collider buttons, so this is an empty array rather than null.
		input.buttons = new ColliderButton[0];

		Canvas canvas = Kit.Canvas ("TitleCanvas");
		Transform c = canvas.transform;

		// on a canvas of its own: the title canvas is hidden when the cut-scene starts, and the fade goes on
		TitleScreenBlackScreenFade fade = Kit.Obj<TitleScreenBlackScreenFade> ("BlackScreenFade", Kit.Canvas ("FadeCanvas").transform);
		fade.ivFade = Kit.Image ("FadeImage", fade.transform, 640, 360, "Black");
		// Half a second each way, half as long as the one-second fades the title controller gets
		// below.
		fade.baseInTime = 0.5f;
		fade.baseOutTime = 0.5f;

		TitleScreenMainmenu menu = Kit.Obj<TitleScreenMainmenu> ("TitleScreenMainmenu", c);
		Menu (menu, c);

		// Parented under the character-select object, so the selector and both gender buttons show
		// and hide with that submenu.
		CharacterSelectorController selector = Kit.Obj<CharacterSelectorController> ("CharacterSelector", menu.characterSelect.transform);
		selector.players = new PlayerMenuAnimator[2];
		selector.images = new Image[2];
		string[] gender = { "Male", "Female" };
		for (int i = 0; i < gender.Length; i++) {
			// Each pass makes its own copy. A lambda that captured i itself would see its final
			// value 2, an index past the end of the two-element arrays.
			int id = i;
			// Male sits at x 440 and Female at x 840 (440 + 400 × 1), both at height 360.
			Button b = Kit.Button (gender [i] + "Button", menu.characterSelect.transform, 440 + 400 * i, 360, () => selector.onPlayerSelected (id));
			// The button's own Image is both the portrait the selector holds and the image the
			// walk animator draws into, so index i in images and in players names the same button.
			selector.images [i] = b.GetComponent<Image> ();
			PlayerMenuAnimator anim = b.gameObject.AddComponent<PlayerMenuAnimator> ();
			anim.ivPlayer = selector.images [i];
			anim.sprites = Kit.Sprites (gender [i] + "Walk", 4);
			selector.players [i] = anim;
		}
		// Opaque white and white at 0.4 alpha are the two tints the selector has to choose
		// between.
		selector.solidColor = new Color (1, 1, 1, 1);
		selector.fadedColor = new Color (1, 1, 1, 0.4f);
		selector.mainCamera = cam.transform;
		selector.titleMenuCanvas = canvas.gameObject;
		// CutScene builds its spawner with no parent, so the cut-scene objects stay outside the
		// title canvas that this selector is given.
		selector.cutScene = CutScene ();

		TitleScreenController title = Kit.Obj<TitleScreenController> ("TitleScreenController", c);
		title.titleScreenMainMenu = menu;
		// All six images share the centre 640, 360 under the title controller. Only the OMO logo
		// sits higher, at 460.
		title.ivBackDrop = Kit.Image ("BackDrop", title.transform, 640, 360, "BackDrop");
		title.ivBeachBackground = Kit.Image ("BeachBackground", title.transform, 640, 360, "BeachBackground");
		title.ivBeachLogo = Kit.Image ("BeachLogo", title.transform, 640, 360, "BeachLogo");
		title.ivIxriNiaBackground = Kit.Image ("IxriNiaBackground", title.transform, 640, 360, "IxriNiaBackground");
		title.ivIxriNiaLogo = Kit.Image ("IxriNiaLogo", title.transform, 640, 360, "IxriNiaLogo");
		title.ivOMOTitleBackground = Kit.Image ("OMOTitleBackground", title.transform, 640, 360, "OMOTitleBackground");
		title.ivOMOTitleLogo = Kit.Image ("OMOTitleLogo", title.transform, 640, 460, "OMOTitleLogo");
		// Times are in seconds: one-second fades, each logo held for 1.5, and half-second waits
		// named for the OMO title and for Enter.
		title.fadeInTime = 1;
		title.fadeOutTime = 1;
		title.showLogoForSeconds = 1.5f;
		title.waitForOMOTile = 0.5f;
		title.waitForEnter = 0.5f;

		// The prompt is under the title controller, so it hides with it. The controller also holds
		// the prompt object as pressEnterObject.
		EnteranceWordingController wording = Kit.Obj<EnteranceWordingController> ("PressEnter", title.transform, 640, 200);
		title.pressEnterObject = wording.gameObject;
		// a click on it goes on to the menu with the input type already stored (the code's public CloseAndContinue)
		wording.gameObject.AddComponent<Button> ().onClick.AddListener (() => title.CloseAndContinue (true));
		wording.heading = Kit.Text ("Heading", wording.transform, 0, 0, "Press Enter");
		// The heading is centred. The Enter icon, the word "or", the controller icon and its label
		// form one row 40 units lower, running from x -100 to 160.
		wording.ivEnter = Kit.Image ("EnterIcon", wording.transform, -100, -40, "EnterKey");
		wording.tvOr = Kit.Text ("Or", wording.transform, 0, -40, "or");
		wording.ivController = Kit.Image ("ControllerIcon", wording.transform, 100, -40, "ControllerA");
		wording.tvController = Kit.Text ("ControllerText", wording.transform, 160, -40, "Press A");

		Kit.End ();
	}

	/// <summary>
	/// Builds five submenus under the TitleScreenMainmenu object (title buttons, character select,
	/// continue slots, settings, how-to-play) plus a hidden controller back button. Each piece the
	/// menu's handlers need is stored in a field on the menu.
	/// </summary>
	static void Menu (TitleScreenMainmenu menu, Transform c)
	{
		Transform m = menu.transform;
		GameObject titleMenu = Kit.Obj ("TitleMenu", m);
		menu.titleMenu = titleMenu;
		Transform t = titleMenu.transform;
		// New Game is the firstSelect. The seven title buttons step down by 60 units, from y 440
		// to y 80.
		menu.firstSelect = Kit.Button ("NewGameButton", t, 640, 440, menu.onNewGameSelected).gameObject;
		Kit.Button ("ContinueButton", t, 640, 380, () => menu.onContinueGameClicked ());
		Kit.Button ("SettingsButton", t, 640, 320, menu.onSettingsButton);
		Kit.Button ("HowToPlayButton", t, 640, 260, menu.onHowToPlay);
		menu.buyGameObject = Kit.Button ("BuyButton", t, 640, 200, menu.onPurchaseGame).gameObject;
		menu.restorePurchaseGameObject = Kit.Button ("RestoreButton", t, 640, 140, menu.onRestorePurchase).gameObject;
		menu.exitGameObject = Kit.Button ("ExitButton", t, 640, 80, menu.onExitGame).gameObject;

		menu.characterSelect = Kit.Obj ("CharacterSelect", m);
		menu.characterGameBackButton = Kit.Button ("CharacterBackButton", menu.characterSelect.transform, 100, 650, menu.onGlobalBackPressed).gameObject;

		menu.continueGameMenu = Kit.Obj ("ContinueGameMenu", m);
		Transform cg = menu.continueGameMenu.transform;
		// Four save slots sit at x 250, 510, 770 and 1030 (250 + 260 × i). Each click passes its
		// slot index, copied into id for the same closure reason as the gender buttons.
		menu.continueGameButtons = new ContinueGameFile[4];
		for (int i = 0; i < menu.continueGameButtons.Length; i++) {
			int id = i;
			Button b = Kit.Button ("ContinueSlot" + i, cg, 250 + 260 * i, 420, () => menu.onContinueGameSelected (id));
			ContinueGameFile file = b.gameObject.AddComponent<ContinueGameFile> ();
			// The slot's screenshot, play-time text and biome icon are children placed relative to
			// the button centre.
			file.ivImage = Kit.Image ("ScreenShot", b.transform, 0, 20);
			file.tvPlayTime = Kit.Text ("PlayTime", b.transform, 0, -60);
			file.ivBiome = Kit.Image ("Biome", b.transform, 80, -60);
			// One icon per camp, in the same order as the camp scene names that Scenes.Build
			// accepts. Every slot gets its own array.
			file.campSprites = new Sprite[] {
				Kit.Sprite ("WoodlandIcon"),
				Kit.Sprite ("WoodlandLakeIcon"),
				Kit.Sprite ("AlpineIcon"),
				Kit.Sprite ("MountainIcon")
			};
			menu.continueGameButtons [i] = file;
		}
		// The play-or-delete prompt and the delete confirmation share the position 640, 200, so
		// they overlap inside the continue menu.
		menu.playDeletePrompt = Kit.Obj ("PlayDeletePrompt", cg, 640, 200);
		menu.playContinueGameButton = Kit.Button ("PlayButton", menu.playDeletePrompt.transform, -100, 0, menu.loadSelected).gameObject;
		Kit.Button ("DeleteButton", menu.playDeletePrompt.transform, 100, 0, menu.onDeleteSelected);
		menu.deleteConfirmPrompt = Kit.Obj ("DeleteConfirmPrompt", cg, 640, 200);
		Kit.Text ("DeleteQuestion", menu.deleteConfirmPrompt.transform, 0, 50, "Delete This Save?");
		menu.yesDeleteContinueGameButton = Kit.Button ("YesDeleteButton", menu.deleteConfirmPrompt.transform, -100, 0, menu.onDeleteConfirm).gameObject;
		// Declining the delete uses the same handler as the back buttons.
		Kit.Button ("NoDeleteButton", menu.deleteConfirmPrompt.transform, 100, 0, menu.onGlobalBackPressed);
		menu.continueGameBackButton = Kit.Button ("ContinueBackButton", cg, 100, 650, menu.onGlobalBackPressed).gameObject;

		menu.settingsMenu = Kit.Obj ("SettingsMenu", m);
		Transform s = menu.settingsMenu.transform;
		// The slider value v is dropped because the two handlers take no argument.
		menu.fxVolume = Kit.Slider ("FXSlider", s, 640, 420, v => menu.onFxSliderChanged ());
		menu.musicVolume = Kit.Slider ("MusicSlider", s, 640, 320, v => menu.onMusicSliderChanged ());
		menu.settingsBackButton = Kit.Button ("SettingsBackButton", s, 100, 650, menu.onGlobalBackPressed).gameObject;
		SliderSetUpController sliders = Kit.Obj<SliderSetUpController> ("SliderSetUp", s);
		sliders.sliders = new Slider[] { menu.fxVolume, menu.musicVolume };
		// SliderSetUpController gets two browns and the same two sliders the menu keeps.
		sliders.lightBrownColor = new Color (0.8f, 0.65f, 0.45f, 1);
		sliders.brownColor = new Color (0.45f, 0.3f, 0.15f, 1);

		menu.controlsMenuObject = Kit.Obj ("HowToPlayMenu", m);
		// The how-to page is one large button: a click calls onProgressHowTo, and its Image
		// becomes the menu's ivControl. The PC and mobile tutorial sprites are each requested with
		// a count of three.
		Button page = Kit.Button ("HowToPage", menu.controlsMenuObject.transform, 640, 360, menu.onProgressHowTo);
		menu.ivControl = page.GetComponent<Image> ();
		menu.pcTutorial = Kit.Sprites ("HowToPC", 3);
		menu.mobileTutorial = Kit.Sprites ("HowToMobile", 3);

		// This button is made directly under the menu object rather than inside a submenu, and it
		// passes through Kit.Hidden before it is stored.
		menu.controllerBackButton = Kit.Hidden (Kit.Button ("ControllerBackButton", m, 100, 600, menu.onGlobalBackPressed).gameObject);
	}

	// The intro: scenery drifting toward the camera, clouds and mountains, the cabin, the walking survivor.
	static CutSceneSpawner CutScene ()
	{
		// The spawner is a root object at x -50. The cloud, the mountain and the hero are its
		// children.
		CutSceneSpawner spawner = Kit.Obj<CutSceneSpawner> ("CutSceneSpawner", null, -50, 0);
		spawner.spawnRate = 0.5f;
		spawner.sprites = Kit.Sprites ("CutSceneTree", 3);
		spawner.scaleCurve = Kit.Curve (0, 0.3f, 10, 1.5f);
		spawner.ySpeedCurve = Kit.Curve (0, 0, 10, 12);
		spawner.xRate = 0.4f;
		spawner.cabinSprite = Kit.Sprite ("Cabin");
		spawner.spawnCabinAtTime = 6;
		// The cloud crosses from x -6 to x 6 at height 3, while the mountain only rises from y 1
		// to y 2.
		spawner.cutSceneCloud = Drifting ("CutSceneCloud", spawner.transform, new Vector3 (-6, 3, 0), new Vector3 (6, 3, 0));
		spawner.cutSceneMountain = Drifting ("CutSceneMountain", spawner.transform, new Vector3 (0, 1, 0), new Vector3 (0, 2, 0));
		CutSceneAnimator hero = Kit.Obj<CutSceneAnimator> ("CutSceneHero", spawner.transform, 0, -3);
		// One renderer, starting on the first male walk frame. The male and female walk sets are
		// both requested with four frames.
		hero.srs = new SpriteRenderer[] { Kit.Renderer (hero.gameObject, "HeroWalk0") };
		hero.sprites = Kit.Sprites ("HeroWalk", 4);
		hero.femaleSprites = Kit.Sprites ("HeroineWalk", 4);
		return spawner;
	}

	/// <summary>
	/// Places the animator under parent at the start point's x and y, gives it a renderer named
	/// like the object, and records both end points. The z values are stored but play no part in
	/// the placement.
	/// </summary>
	static CutSceneStraightAnimator Drifting (string name, Transform parent, Vector3 start, Vector3 end)
	{
		CutSceneStraightAnimator a = Kit.Obj<CutSceneStraightAnimator> (name, parent, start.x, start.y);
		Kit.Renderer (a.gameObject, name, "Shadow");
		a.start = start;
		a.end = end;
		return a;
	}

	// The objects the title scene makes that are kept across scenes; each destroys itself when one is kept already.
	static void Persistent ()
	{
		// This is the music source. Its AudioController is typed Music, while every effect prefab
		// below is typed FX.
		SoundController sound = Kit.Obj<SoundController> ("SoundController");
		sound.audioSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.audioController = sound.gameObject.AddComponent<AudioController> ();
		sound.audioController.type = AudioController.SoundType.Music;
		// One clip group per scene that plays music, in this order. Each group holds the scene
		// name plus Song1 at 90 seconds and Song2 at 120.
		string[] maps = { "MainMenu", "Woodland", "WoodlandLake", "Alpine", "Mountain" };
		sound.clipGroups = new SoundClipGroup[maps.Length];
		for (int i = 0; i < maps.Length; i++) {
			sound.clipGroups [i] = new SoundClipGroup ();
			sound.clipGroups [i].clips = new SoundClip[] { Song (maps [i] + "Song1", 90), Song (maps [i] + "Song2", 120) };
		}
		// The effect prefabs are kept under a holder inside the sound object.
		Transform prefabs = Kit.Holder ("SoundPrefabs", sound.transform);
		sound.chopSoundPrefab = Effect ("ChopSound", prefabs, 0.6f);
		sound.berrySoundPrefab = Effect ("BerrySound", prefabs, 0.5f);
		sound.clickSoundPrefab = Effect ("ClickSound", prefabs, 0.2f);
		// A length of 0 gives the growl prefab no clip of its own. Its GrowlSound gets two growl
		// clips instead, 2 and 2.5 seconds long.
		sound.growlSoundPrefab = Effect ("GrowlSound", prefabs, 0);
		GrowlSound growl = sound.growlSoundPrefab.gameObject.AddComponent<GrowlSound> ();
		growl.growlsClips = new AudioClip[] { Kit.Clip ("Growl1", 2), Kit.Clip ("Growl2", 2.5f) };
		sound.growlTimeInverval = new Vector2 (2, 4);
		// The bear sequence uses five separate clips: intro, loop, end, attack and retreat.
		sound.bearIntroClip = Song ("BearIntro", 6);
		sound.bearMiddleClip = Song ("BearLoop", 8);
		sound.bearEndClip = Song ("BearEnd", 4);
		sound.bearAttackClip = Song ("BearAttack", 3);
		sound.bearRetreatClip = Song ("BearRetreat", 4);

		IAPController iap = Kit.Obj<IAPController> ("IAPController");
		// Both platforms use the same product id.
		iap.iOSMapPackProductId = "com.onmyown.mappack";
		iap.androidMapPackProductId = "com.onmyown.mappack";
		iap.overrideHasMapPack = false;
		// The purchase prompt has its own canvas under the IAP object, and its yes and no buttons
		// call the controller.
		Canvas iapCanvas = Kit.Canvas ("IAPCanvas", iap.transform);
		iap.iapCanvas = iapCanvas.gameObject;
		Kit.Text ("IAPPrompt", iapCanvas.transform, 640, 420, "Unlock the Map Pack: three more camps and their recipes?");
		Kit.Button ("YesPurchaseButton", iapCanvas.transform, 540, 300, iap.yesPurchase);
		Kit.Button ("NoThanksButton", iapCanvas.transform, 740, 300, iap.noThanks);

		Kit.Obj<OMOStorageManager> ("OMOStorageManager");

		SteamDetails steam = Kit.Obj<SteamDetails> ("SteamDetails");
		steam.canvas = Kit.Canvas ("SteamCanvas", steam.transform).gameObject;
		// The label takes versionName as the scene is built. A later change to versionName does
		// not reach the label unless the text is set again.
		steam.tvVersion = Kit.Text ("Version", steam.canvas.transform, 80, 20, steam.versionName);
		steam.tvSteamUser = Kit.Text ("SteamUser", steam.canvas.transform, 200, 20);
	}

	static SoundClip Song (string name, float length)
	{
		// Wraps one clip of the given length, in seconds, in a SoundClip.
		SoundClip s = new SoundClip ();
		s.clip = Kit.Clip (name, length);
		return s;
	}

	/// <summary>
	/// Builds a sound prefab whose AudioSource plays on awake and which carries DestoryAfterSound.
	/// A length above zero gives it a clip of that length; otherwise the clip is null.
	/// </summary>
	static Transform Effect (string name, Transform holder, float length)
	{
		GameObject go = Kit.Prefab (name, holder);
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = length > 0 ? Kit.Clip (name, length) : null;
		source.playOnAwake = true;
		go.AddComponent<AudioController> ().type = AudioController.SoundType.FX;
		go.AddComponent<DestoryAfterSound> ();
		return go.transform;
	}
}
