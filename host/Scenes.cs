// The host's part of the project: the build settings (scene order, layers) and the scenes that
// the Unity editor would hold, built in code with every reference each script holds set. Art is a
// blank placeholder: clips and materials are only names.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the scenes in code and holds the tables Game uses to find widget wiring, touch pads and
/// the interface camera.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The UI root is scaled by 2 / UiHeight, and the interface camera's orthographic size 1 shows
	/// 2 world units top to bottom, so the view is 720 interface units high with 0 at its centre.
	/// </summary>
	public const int UiHeight = 720;
	/// <summary>
	/// Registered after Main, so scene index i + 1 is Levels[i]. LevelName maps the index back the
	/// same way.
	/// </summary>
	public static readonly string[] Levels = { "Level1", "Level5", "Level4" };
	// What a widget sends when used, as its NGUI wiring would: the receiver and the function.
	public static Dictionary<GameObject, KeyValuePair<GameObject, string>> wiring = new Dictionary<GameObject, KeyValuePair<GameObject, string>>();
	/// <summary>
	/// Maps the names Game's commands use to the pad objects: move, look, run and joystick.
	/// </summary>
	public static Dictionary<string, GameObject> pads = new Dictionary<string, GameObject>();
	/// <summary>
	/// Set by BuildMain. Game.Touch makes it the current UI camera before sending pad messages.
	/// </summary>
	public static Camera uiCamera;

	public static void Register()
	{
		// Both tables are cleared here because BuildMain adds to them rather than replacing them.
		wiring.Clear();
		pads.Clear();
		// These names go with the layers the tree and bush use at the end of BuildLevel.
		Engine.layers["Trees"] = 8;
		Engine.layers["DetailObjects"] = 9;
		Engine.AddScene("Main", BuildMain);
		for (int i = 0; i < Levels.Length; i++)
		{
			// A fresh copy for each lambda. Without it, every lambda would share i and build with
			// its final value, 3.
			int level = i;
			Engine.AddScene(Levels[i], () => BuildLevel(level));
		}
	}

	/// <summary>
	/// Index 0 is Main and index n is Levels[n - 1]. For example, loadedLevel 2 gives "Level5".
	/// </summary>
	public static string LevelName() { return Application.loadedLevel == 0 ? "Main" : Levels[Application.loadedLevel - 1]; }

	/// <summary>
	/// The position is set after parenting, so it is relative to the parent, or to the world when
	/// parent is null.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip(name); }

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// A solid box unless trigger is true. Page spawns and location triggers pass true.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Builds the player, its camera and effects, the interface, and GameManager, and sets every
	/// reference the scripts read. It then leaves only the Menu panel active.
	/// </summary>
	static void BuildMain()
	{
		GameObject player = Make("Player", null, new Vector3(0, 2, 0), "Player");
		Add<DontDestroyOnLoad>(player);
		Add<CharacterController>(player);
		Add<AudioSource>(player);
		FootstepController steps = Add<FootstepController>(player);
		steps.grassFootsteps = new[] { Clip("grass1"), Clip("grass2") };
		steps.hardFootsteps = new[] { Clip("hard1"), Clip("hard2") };
		// A chained assignment: both volumes become 0.5.
		steps.grassVolume = steps.hardVolume = 0.5f;
		// The camera sits under this mount 0.8 above the player's origin. The control script turns
		// the mount (its cameraMount), and Show reads the pitch from the mount's local angles.
		GameObject mount = Make("CameraMount", player.transform, new Vector3(0, 0.8f, 0));
		GameObject camObject = Make("Main Camera", mount.transform, Vector3.zero, "MainCamera");
		Add<Camera>(camObject);
		Add<AudioListener>(camObject);
		Add<AudioSource>(camObject);
		GLEffects effects = Add<GLEffects>(camObject);
		effects.staticMaterial = new Material("Static");
		effects.blinkMaterial = new Material("Blink");
		effects.staticSound = Clip("static");
		effects.staticColor = Color.white;
		GLScreenBorder border = Add<GLScreenBorder>(camObject);
		border.borderMaterial = new Material("Border");
		border.blinkMaterial = new Material("Blink");
		// A sibling of the mount at the same height, not its child. Its target is the camera
		// object.
		GameObject lightObject = Make("Flashlight", player.transform, new Vector3(0, 0.8f, 0));
		Light light = Add<Light>(lightObject);
		Flashlight flashlight = Add<Flashlight>(lightObject);
		flashlight.target = camObject;
		flashlight.characterController = player.GetComponent<CharacterController>();
		// A child of the player 10 units up, so the rain moves with the player.
		GameObject weather = Make("Rain", player.transform, new Vector3(0, 10, 0));
		Add<ParticleSystem>(weather);
		Add<AudioSource>(weather);
		WeatherGenerator rain = Add<WeatherGenerator>(weather);
		rain.rainAudioClips = new[] { Clip("rainLight"), Clip("rainMedium"), Clip("rainHeavy") };
		rain.maxEmissionRate = 1000;
		// gm.heart points at this object and Show reads its AudioSource, which gets no clip here.
		// The Heartbeat Generator below carries its own clip.
		GameObject heart = Make("Heart", player.transform, Vector3.zero);
		Add<AudioSource>(heart);
		GameObject heartbeat = Make("Heartbeat Generator", player.transform, Vector3.zero);
		Add<AudioSource>(heartbeat).clip = Clip("heartbeat");
		Add<HearbeatGenerator>(heartbeat);

		GameObject music = Make("Music", null, Vector3.zero);
		TALVOLIOMusic talvolioMusic = Add<TALVOLIOMusic>(music);
		talvolioMusic.menuMusic = Clip("menuMusic");
		// The same colour as the first entry of gm.dayCycleColors.
		Add<FogControl>(Make("Fog", null, Vector3.zero)).fogColor = new Color(0.02f, 0.02f, 0.05f);

		// The interface: a UIRoot scaled to UiHeight units, its orthographic camera, the panels.
		GameObject root = Make("UI Root", null, Vector3.zero);
		// One interface unit is 2 / 720 world units. A widget at local y 360 therefore lands at
		// world y 1, the top edge of the interface camera's view.
		root.transform.localScale = Vector3.one * (2f / UiHeight);
		UIRoot uiRoot = Add<UIRoot>(root);
		uiRoot.manualHeight = UiHeight;
		Add<Localization>(root);
		Add<DontDestroyOnLoad>(root);
		// 100 interface units behind the widgets, which all sit at local z 0.
		GameObject uiCamObject = Make("UI Camera", root.transform, new Vector3(0, 0, -100));
		uiCamera = Add<Camera>(uiCamObject);
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1;
		Add<UICamera>(uiCamObject);
		Add<AudioIgnorePause>(Add<AudioSource>(Make("UI Sound", root.transform, Vector3.zero)).gameObject);

		// Every wired widget sends its message to this object, and SendMessage reaches each of its
		// components that has the function.
		GameObject gmObject = Make("GameManager", null, Vector3.zero);
		Add<AudioSource>(gmObject);
		Add<TALVOLIOUtils>(gmObject);
		GameManager gm = Add<GameManager>(gmObject);
		Add<GameController>(gmObject);

		// Each panel is a child of the UI root and carries a UIPanel, which is what Show lists.
		Func<string, GameObject> panel = name => { GameObject p = Make(name, root.transform, Vector3.zero); Add<UIPanel>(p); return p; };
		// A widget under its panel, wired to send its message to GameManager.
		Func<GameObject, string, string, GameObject> widget = (p, name, message) =>
		{
			GameObject w = Make(name, p.transform, Vector3.zero);
			// A null message leaves the widget out of the wiring, so using it sends only OnClick.
			if (message != null) wiring[w] = new KeyValuePair<GameObject, string>(gmObject, message);
			return w;
		};
		Func<GameObject, string, string, UIButton> button = (p, name, message) => Add<UIButton>(widget(p, name, message));
		// Labels are never wired, and Game.Press does not find them because they have no UIButton.
		Func<GameObject, string, string, UILabel> label = (p, name, text) => { UILabel l = Add<UILabel>(Make(name, p.transform, Vector3.zero)); l.text = text; return l; };
		Func<GameObject, string, string, UISlider> slider = (p, name, message) => Add<UISlider>(widget(p, name, message));
		Func<GameObject, string, UISprite> sprite = (p, name) => Add<UISprite>(Make(name, p.transform, Vector3.zero));

		GameObject background = panel("Background");
		// A UITiledSprite, which Show's widget listing skips.
		Add<UITiledSprite>(Make("Backdrop", background.transform, Vector3.zero));
		// The Title button has no wiring. Pressing it sends only OnClick, which
		// MainTitlesController may receive.
		Add<MainTitlesController>(button(background, "Title", null).gameObject);
		label(background, "Title Label", "EIGHT PAGES");

		GameObject menu = panel("Menu");
		button(menu, "New Game", "OnNewGameButtonPressed");
		gm.continueButton = button(menu, "Continue", "OnContinueButtonPressed");
		// The label is a child of the button, so Show prints "[Continue]" and then "Continue".
		gm.continueLabel = label(gm.continueButton.gameObject, "Continue Label", "Continue");
		button(menu, "Options", "OnOptionsButtonPressed");
		button(menu, "Credits", "OnCreditsButtonPressed");
		button(menu, "How to play", "OnHowToPlayButtonPressed");
		gm.quitButton = button(menu, "Quit", "OnQuitButtonPressed");

		GameObject levels = panel("Level Select");
		button(levels, "Level 1", "OnLevel1SelectPressed");
		gm.level2LockSprite = sprite(button(levels, "Level 2", "OnLevel2SelectPressed").gameObject, "Level 2 Lock");
		gm.level3LockSprite = sprite(button(levels, "Level 3", "OnLevel3SelectPressed").gameObject, "Level 3 Lock");
		// Level Select and Conditions each have a "Back". Game.Visible finds the one whose panel
		// is active, or the first in object order if both are.
		button(levels, "Back", "OnLevelSelectBackButtonPressed");

		GameObject conditions = panel("Conditions");
		button(conditions, "Moon", "OnMoonButtonPressed");
		button(conditions, "Sun", "OnSunButtonPressed");
		button(conditions, "Sun and Moon", "OnSunMoonButtonPressed");
		button(conditions, "Back", "OnConditionsBackButtonPressed");

		GameObject options = panel("Options");
		gm.sensativitySlider = slider(options, "Sensitivity", "OnSensativitySliderChange");
		gm.lowResCheckbox = Add<UICheckbox>(widget(options, "Low Resolution", "OnLowResActivate"));
		gm.monochromeCheckbox = Add<UICheckbox>(widget(options, "Monochrome", "OnMonochromeActivate"));
		gm.languagePopupList = Add<UIPopupList>(widget(options, "Language", "OnLanguageSelectionChange"));
		// Made with no message, then wired by hand, so it ends up sending ToggleResolution to
		// GameManager like the other widgets.
		wiring[button(options, "Half Resolution", null).gameObject] = new KeyValuePair<GameObject, string>(gmObject, "ToggleResolution");
		button(options, "OK", "OnOptionsOKButtonPressed");

		GameObject credits = panel("Credits");
		label(credits, "Credits Text", "A game of eight pages in a dark wood.");
		button(credits, "OK", "OnCreditsOKButtonPressed");
		GameObject help = panel("Help");
		label(help, "Help Text", "Drag the left pad to walk, swipe the right to look, hold the top to run. Find the eight pages.");
		button(help, "OK", "OnHelpOKButtonPressed");
		GameObject quit = panel("Quit Confirm");
		label(quit, "Quit Text", "Quit the game?");
		button(quit, "Yes", "OnConfirmQuitButtonPressed");
		button(quit, "Cancel", "OnConfirmCancelButtonPressed");
		GameObject resume = panel("Resume");
		label(resume, "Resume Text", "Resume your last game?");
		button(resume, "Yes", "OnResumeYesPressed");
		button(resume, "No", "OnResumeNoPressed");
		GameObject loading = panel("Loading");
		label(loading, "Loading Text", "Loading...");

		GameObject hud = panel("HUD");
		// Starts at "0/8". Show reports the page count separately from gm.pageCount.
		gm.scoreLabel = label(hud, "Score", "0/8");
		gm.notificationLabel = label(hud, "Notification", "");
		button(hud, "Pause", "OnPauseButtonPressed");
		button(hud, "Flashlight", "OnFlashlightButtonPressed");
		button(hud, "Camera", "OnCameraButtonPressed");
		gm.interactButton = button(hud, "Interact", "OnInteractButtonPressed");
		gm.pickUpCursor = sprite(gm.interactButton.gameObject, "Pick Up Cursor");
		gm.useCursor = sprite(gm.interactButton.gameObject, "Use Cursor");
		gm.tapScreenButton = button(hud, "Tap Screen", "OnTapScreenButtonPressed");
		// Escape and Sprint have no wiring, so setting them through Game changes the value and
		// sends only OnClick.
		gm.escapeProgressBar = slider(hud, "Escape", null);
		gm.zoomSlider = slider(hud, "Zoom", "OnZoomSliderChange");
		gm.sprintProgressBar = slider(hud, "Sprint", null);

		// The touch pads: the left one moves, the right one looks, the top right one runs.
		GameObject move = Make("Move Pad", hud.transform, new Vector3(-320, -160, 0));
		// Sits at (-320, -160) interface units, left of and below the centre. Its background pad
		// and knob sprites are 200 and 60 units wide.
		FreePad freePad = Add<FreePad>(move);
		freePad.uiRoot = uiRoot;
		freePad.backgroundPad = sprite(move, "Pad");
		freePad.backgroundPad.transform.localScale = new Vector3(200, 200, 1);
		freePad.knob = sprite(move, "Knob");
		freePad.knob.transform.localScale = new Vector3(60, 60, 1);
		pads["move"] = move;
		// Both swipe areas are SwipeLook components under the HUD: look at bottom right, and run
		// at top right.
		Func<string, Vector3, SwipeLook> swipe = (name, at) =>
		{
			SwipeLook s = Add<SwipeLook>(Make(name, hud.transform, at));
			s.uiRoot = uiRoot;
			return s;
		};
		SwipeLook look = swipe("Look Pad", new Vector3(320, -160, 0));
		SwipeLook fire = swipe("Run Pad", new Vector3(320, 160, 0));
		pads["look"] = look.gameObject;
		pads["run"] = fire.gameObject;

		GameObject win = panel("Win");
		label(win, "Win Text", "You found all eight pages.");
		gm.unlockLabel = label(win, "Unlock", "Next level unlocked!");
		// Both game-over panels' Main Menu buttons send OnLoseMainMenuButtonPressed.
		gm.winMainMenuButton = button(win, "Main Menu", "OnLoseMainMenuButtonPressed");
		GameObject lose = panel("Lose");
		label(lose, "Lose Text", "It got you.");
		gm.loseMainMenuButton = button(lose, "Main Menu", "OnLoseMainMenuButtonPressed");
		gm.backgroundPanel = background.GetComponent<UIPanel>();
		gm.menuPanel = menu.GetComponent<UIPanel>();
		gm.levelSelectPanel = levels.GetComponent<UIPanel>();
		gm.conditionsPanel = conditions.GetComponent<UIPanel>();
		gm.optionsPanel = options.GetComponent<UIPanel>();
		gm.creditsPanel = credits.GetComponent<UIPanel>();
		gm.helpPanel = help.GetComponent<UIPanel>();
		gm.quitConfirmPanel = quit.GetComponent<UIPanel>();
		gm.resumePanel = resume.GetComponent<UIPanel>();
		gm.loadingPanel = loading.GetComponent<UIPanel>();
		gm.hudPanel = hud.GetComponent<UIPanel>();
		gm.gameOverWinPanel = win.GetComponent<UIPanel>();
		gm.gameOverLosePanel = lose.GetComponent<UIPanel>();
		// Menu is the only panel left out, so the game starts on it. The pads and joystick under
		// the HUD start hidden with it, so Touch and joy refuse them until the HUD shows.
		foreach (GameObject p in new[] { background, levels, conditions, options, credits, help, quit, resume, loading, hud, win, lose })
			NGUITools.SetActive(p, false);

		// A joystick on the HUD, and a corner view whose camera fits two corners of the interface.
		MoveJoystick joystick = Add<MoveJoystick>(Make("Joystick", hud.transform, new Vector3(-500, -250, 0)));
		joystick.uiRoot = uiRoot;
		joystick.controller = player.GetComponent<CharacterController>();
		joystick.speed = 0.1f;
		pads["joystick"] = joystick.gameObject;
		// The corner markers lie at (-640, 360) and (-320, 180), spanning 320 by 180 interface
		// units: a quarter of the 1280 by 720 screen's width and height from its top left.
		GameObject corner = Make("Map Camera", root.transform, Vector3.zero);
		Add<GLBlink>(corner).mat = new Material("Bars");
		UIViewport viewport = Add<UIViewport>(corner);
		viewport.sourceCamera = uiCamera;
		viewport.topLeft = Make("Map Top Left", root.transform, new Vector3(-640, 360, 0)).transform;
		viewport.bottomRight = Make("Map Bottom Right", root.transform, new Vector3(-320, 180, 0)).transform;

		// Added after all the objects it points to exist. It is on the player, so it moves with
		// the CharacterController there.
		TALVOLIOFirstPersonControl control = Add<TALVOLIOFirstPersonControl>(player);
		control.cameraMount = mount.transform;
		control.flashlightMount = lightObject.transform;
		control.swipeLook = look;
		control.fireSwipeLook = fire;
		control.freePad = freePad;
		// These values are read by TALVOLIOFirstPersonControl and not used anywhere else in this
		// file.
		control.sensativity = 0.8f;
		control.walkSpeed = 3;
		control.runSpeed = 6;
		control.sprintInc = 0.1f;
		control.sprintDec = -0.25f;
		control.soundDelay = 1;
		control.min = -30;
		control.max = 40;
		control.upDnLimit = 10;

		// GameManager's links to the player side of the scene. Show reads player,
		// firstPersonControl, flashlight, heart and talvolioMusic through these fields.
		gm.talvolioMusic = talvolioMusic;
		gm.firstPersonControl = control;
		gm.player = player;
		gm.flashlight = light;
		gm.heart = heart;
		gm.weatherGenerator = rain;
		gm.audioListener = camObject.GetComponent<AudioListener>();
		gm.dayCycleColors = new[] { new Color(0.02f, 0.02f, 0.05f), new Color(0.45f, 0.3f, 0.3f), new Color(0.7f, 0.75f, 0.8f), new Color(0.35f, 0.25f, 0.35f) };
		gm.timeTick = 10;
		gm.minSensativity = 0.2f;
		gm.notificationDelay = 3;
		gm.maxStaticIntensity = 0.8f;
		gm.exposureFactor = 2;
		gm.flashlightIntensity = 1;
		gm.flashlightIntensityMax = 1;
		gm.batteryLevel = 1;
		gm.batteryLevelDecay = 1;
		gm.maxSpawnDist = 40;
		gm.minSpawnDist = 10;
		gm.farClipPlane = 60;
		gm.minJumpScareDistance = 10;
		gm.jumpScareAudioClips = new[] { Clip("scare1"), Clip("scare2") };
		gm.struggleAudioClips = new[] { Clip("struggle1"), Clip("struggle2") };
		gm.heartBeat60 = Clip("heartBeat60");
		gm.heartBeat120 = Clip("heartBeat120");
		gm.heartBeat160 = Clip("heartBeat160");
		gm.deathAudioClip = Clip("death");
		gm.winAudioClip = Clip("win");
		gm.teleportSound = Clip("teleport");
		gm.foundPageSound = Clip("foundPage");
		gm.heldSound = Clip("held");
		// Built last, once GameManager exists to hold it.
		gm.pagePrefab = PagePrefab();
	}

	// The page prefab lies outside the scene; GameManager makes the pages from it.
	static GameObject PagePrefab()
	{
		// Tagged InteractiveObject, so once GameManager has made pages from it, Show's in-view
		// list names them.
		GameObject pagePrefab = new GameObject("Page") { tag = "InteractiveObject" };
		Add<Page>(pagePrefab).localizeTag = "Page";
		Box(pagePrefab, new Vector3(2, 2, 2));
		Engine.Unlist(pagePrefab);
		return pagePrefab;
	}

	// A level: 200 by 200 units of flat ground with its surface at y = 1; each level lays its
	// places out at another turn around the centre.
	static void BuildLevel(int level)
	{
		// Each level turns its places by 40 degrees more: level 0 by 0, level 1 by 40, and level 2
		// by 80.
		Quaternion turn = Quaternion.Euler(0, 40 * level, 0);
		// A 200-unit terrain placed at (-100, 0, -100) covers x and z from -100 to 100, centred on
		// the origin.
		GameObject terrain = Make("Terrain", null, new Vector3(-100, 0, -100), "Terrain");
		Add<Terrain>(terrain).size = new Vector3(200, 1, 200);
		Add<TerrainCollider>(terrain);
		Vector3[] respawns = { new Vector3(0, 1, 0), new Vector3(20, 1, -30), new Vector3(-25, 1, 15) };
		foreach (Vector3 p in respawns) Make("Respawn", null, turn * p, "Respawn");
		for (int i = 0; i < 8; i++)
		{
			// Page spawn i lies 15 + 8i units from the centre, turned by 45i degrees plus the
			// level's turn. For example, i = 2 in level 0 gives distance 31 at 90 degrees, which
			// is (31, 2, 0). The farthest, i = 7, is 71 units out, inside the 100-unit half width.
			GameObject spawn = Make("PageSpawn", null, Quaternion.Euler(0, 45 * i, 0) * turn * new Vector3(0, 2, 15 + 8 * i), "PageSpawn");
			// Layer 2 is Unity's built-in Ignore Raycast layer, the same one the cabin and tanks
			// triggers use.
			spawn.layer = 2;
			Box(spawn, new Vector3(4, 2, 4), true);
		}

		// Not turned, so it starts 60 units along +z in every level.
		GameObject slender = Make("Slenderman", null, new Vector3(0, 1, 60), "Slenderman");
		Add<NavMeshAgent>(slender).speed = 3;
		SlenderBasic creature = Add<SlenderBasic>(slender);
		creature.slendermanModel = Make("Slenderman Model", slender.transform, new Vector3(0, 1.5f, 0));
		creature.slendermanModel.transform.localScale = new Vector3(1, 3, 1);
		Add<Animation>(creature.slendermanModel);
		creature.slendermanRenderer = Add<Renderer>(creature.slendermanModel);
		creature.tenticlesModel = Make("Tentacles", slender.transform, new Vector3(0, 2, 0));
		// The tentacles start hidden.
		creature.tenticlesModel.SetActive(false);
		creature.idle = new AnimationClip("idle");
		creature.attack = new AnimationClip("attack");
		creature.walk = new AnimationClip("walk");

		GameObject timmy = Make("Timmy", null, turn * new Vector3(-12, 1, -12));
		Add<TimmyBasic>(timmy);
		NavMeshAgent timmyAgent = timmy.GetComponent<NavMeshAgent>();
		timmyAgent.speed = 4;
		timmyAgent.stoppingDistance = 3;
		Add<Animation>(Make("Timmy Model", timmy.transform, Vector3.zero));

		GameObject cabin = Make("Cabin Trigger", null, turn * new Vector3(30, 2, 30));
		cabin.layer = 2;
		Box(cabin, new Vector3(8, 4, 8), true);
		Add<LocationTrigger>(cabin).localizationTag = "Cabin";
		GameObject tanks = Make("Tanks Trigger", null, turn * new Vector3(-30, 2, -30));
		tanks.layer = 2;
		Box(tanks, new Vector3(8, 4, 8), true);
		Add<AudioSource>(tanks).clip = Clip("tanksHum");
		Add<AudioLocationTrigger>(tanks).localizationTag = "Tanks";
		GameObject wind = Make("Wind", null, Vector3.zero, "AmbientAudio");
		Add<AudioSource>(wind).clip = Clip("wind");
		Add<AmbientAudio>(wind);

		GameObject radio = Make("Radio", null, turn * new Vector3(6, 2, 0), "InteractiveObject");
		Box(radio, new Vector3(1, 2, 1));
		Add<AudioSource>(radio).clip = Clip("radio");
		Add<AudioPlayer>(radio).localizeTag = "Radio";
		GameObject sign = Make("Sign", null, turn * new Vector3(-6, 2, 0), "InteractiveObject");
		Box(sign, new Vector3(1, 2, 1));
		Add<InteractiveObject>(sign).localizeTag = "Sign";
		// A solid 10 by 1 by 10 box at y 0.6, so its top at 1.1 stands just above the ground
		// surface at y 1.
		GameObject rocks = Make("Rocks", null, turn * new Vector3(20, 0.6f, -30));
		Box(rocks, new Vector3(10, 1, 10));

		Add<SkyBox>(Make("SkyBox", null, Vector3.zero));
		// Not turned, so it is at the same place in every level.
		GameObject crow = Make("Crow", null, new Vector3(0, 10, -40));
		Add<Navigator>(crow);
		Add<SimpleFollow>(crow);
		Add<AddNavMeshAgent>(Make("Deer", null, turn * new Vector3(40, 1, 0)));
		RotateObject windmill = Add<RotateObject>(Make("Windmill", null, turn * new Vector3(-40, 6, 40)));
		// Turns about its local z axis at speed 30.
		windmill.direction = new Vector3(0, 0, 1);
		windmill.speed = 30;
		GameObject tree = Make("Tree", null, turn * new Vector3(10, 1, 10));
		// Layer 8 is the one Register names "Trees". The bush below goes on layer 9,
		// "DetailObjects".
		tree.layer = 8;
		T4MBillBObjSC billboard = Add<T4MBillBObjSC>(tree);
		// The billboard drives the renderer and transform of the tree's own object.
		billboard.Render = Add<Renderer>(tree);
		billboard.Transf = tree.transform;
		Add<Renderer>(Make("Bush", null, turn * new Vector3(12, 1, 8))).gameObject.layer = 9;
	}
}
