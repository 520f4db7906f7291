/*
 * Assembles the scene graph in code before it is woken. Build opens an engine load and Create
 * makes the player with its camera, strips and particles, then the tunnel generator's collider
 * prefabs and the managers. CreateGUI then fills every public GUIManager field by reflection.
 * Controls made through Control are kept by name, so Parent can hang each one under the panel
 * whose name is its longest prefix, or under the panel a table names instead. Panels must exist
 * before any other control asks for its parent, which is why CreateGUI walks the fields twice.
 * Every button is bound through Bind, which records it in the list the host searches.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the engine's scene file would: the camera, the player, the
/// tunnel generator with its prefabs, the managers, and every GUI control that GUIManager names,
/// each label under its screen and each button bound to the GUIManager method it calls.
/// </summary>
public class GameScene
{
	public Camera camera;
	public Player player;
	public OctagonGenerator generator;
	public OctagonManager manager;
	public GUIManager gui;
	public AudioManager audio;
	public GyroController gyro;
	public StripsManager strips;
	public dfGUIManager uiRoot;
	/// <summary>
	/// One TextMesh per score glyph, named scoreText1 to scoreText8 so CreateGUI can find the
	/// GUIManager field of the same name; slots 1 and 4 hold the separators.
	/// </summary>
	public TextMesh[] scoreTexts = new TextMesh[8];

	/// <summary>The buttons and the GUIManager method each is bound to.</summary>
	public List<KeyValuePair<string, dfButton>> buttons = new List<KeyValuePair<string, dfButton>>();

	// the side panels' buttons, by the GUIManager array that holds them
	private static readonly Dictionary<string, string[]> sidePanels = new Dictionary<string, string[]>
	{
		{ "mainMenuScreenSidePanelButtons", new[] { "ShowCredits", "ShowGeneralShare", "AskToQuitApplication" } },
		{ "startGameScreenClassicSidePanelButtons", new[] { "ShowMainMenu", "ShowSelectLevel", "ShowFinishedLevelShare" } },
		{ "startGameScreenEndlessSidePanelButtons", new[] { "ShowMainMenu", "ShowEndlessLevelTimeShare" } },
		{ "gameOverScreenSidePanelButtons", new[] { "ShowStartGame", "RestartLevel", "ShowGeneralShare" } },
		{ "finishScreenSidePanelButtons", new[] { "ShowStartGame", "PlayNextLevel", "ShowFinishedLevelShare" } },
		{ "creditsScreenSidePanelButtons", new[] { "ShowMainMenu", "AskToReset", "AskForReview", "OpenReviewPageInStore", "AskForFeedback" } },
	};

	// the single buttons GUIManager names, and the buttons that no field names, by their parent
	private static readonly Dictionary<string, string> boundButtons = new Dictionary<string, string>
	{
		{ "gameOverScreenEveryplayButtom", "ShowEveryplay" },
		{ "finishScreenEveryplayButtom", "ShowEveryplay" },
		{ "startGameScreenClassicEveryplayButtom", "ShowEveryplay" },
		{ "startGameScreenEndlessEveryplayButtom", "ShowEveryplay" },
		{ "mainMenuScreenEveryplayButtom", "ShowEveryplay" },
		{ "gameOverScreenRegenerateButton", "RegenerateAndRestartLevelFromSidebar" },
		{ "mainMenuScreenSoundButton", "ToggleSound" },
		{ "creditsScreenSwipeControlsButtom", "SetTapControl" },
		{ "creditsScreenTapControlsButtom", "SetSwipeControl" },
		{ "alertViewLeftButton", "AlertViewLeftButtonPressed" },
		{ "alertViewRightButton", "AlertViewRightButtonPressed" },
	};

	/// <summary>
	/// Keys name panels that must already be in controls when CreateGUI reaches them, because that
	/// loop reads controls with the indexer, which throws for an absent key.
	/// </summary>
	private static readonly Dictionary<string, string[]> unnamedButtons = new Dictionary<string, string[]>
	{
		{ "premiumCorner", new[] { "ShowPremium" } },
		{ "premiumScreen", new[] { "PurchasePremium", "RestorePurchase", "HidePremium", "ShowPlayStorePageFullGame" } },
		{ "creditsScreen", new[] { "ShowFlowWebPage", "ShowObdetixWebPage", "ShowDalvelioWebPage", "ShowPriridorWebPage", "ShowAppstorePage" } },
		{ "gameScreen", new[] { "ShowPauseGame" } },
		{ "pauseScreen", new[] { "ResumeGame", "QuitGame" } },
		{ "selectLevelScreen", new[] { "StartSelectedLevel", "ShowStartGame" } },
		{ "tapControlsScreen", new[] { "HideControlsHelpAndResumeGame" } },
		{ "swipeControlsScreen", new[] { "HideControlsHelpAndResumeGame" } },
		{ "standaloneControlsScreen", new[] { "HideControlsHelpAndResumeGame" } },
	};

	// labels and panels whose screen is not the longest screen name they start with
	private static readonly Dictionary<string, string> parents = new Dictionary<string, string>
	{
		{ "versionLabel", "mainMenuScreen" },
		{ "mainMenuScreenWarningTimeLabel", "mainMenuScreenWarningPanel" },
		{ "alertViewTitleLabel", "alertViewScreen" },
		{ "alertViewMessageLabel", "alertViewScreen" },
		{ "alertViewLeftButton", "alertViewScreen" },
		{ "alertViewRightButton", "alertViewScreen" },
		{ "startGameScreenClassicSidePanelButtons", "startGameScreenClassicSidePanel" },
		{ "startGameScreenEndlessSidePanelButtons", "startGameScreenEndlessSidePanel" },
	};

	/// <summary>
	/// Every control made by Control, keyed by object name; a later control of the same name
	/// replaces the entry. It holds panels, labels and TV panels, but not buttons made by Button,
	/// so a button never serves as a parent.
	/// </summary>
	private Dictionary<string, dfControl> controls = new Dictionary<string, dfControl>();

	/// <summary>Builds the scene and wakes it, as the engine loads a scene.</summary>
	public static GameScene Build(bool androidTV)
	{
		// StripsManager.Awake reads the strips array that Create assigns only after AddComponent
		// returns, so the scene must be woken after Create has run, not while it runs.
		Engine.BeginLoad();
		GameScene scene = new GameScene();
		scene.Create(androidTV);
		Engine.EndLoad();
		return scene;
	}

	/// <summary>
	/// Creates a named GameObject under parent, or at the root when parent is null, and adds one
	/// component of type T.
	/// </summary>
	private static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		return go.AddComponent<T>();
	}

	private static Material NewMaterial(string name)
	{
		Material material = new Material();
		material.name = name;
		return material;
	}

	private void Create(bool androidTV)
	{
		// The generator and the manager receive these same two instances, so a change made to one
		// material through either of them is seen by both.
		Material octagonMaterial = NewMaterial("octagon");
		Material obstacleMaterial = NewMaterial("obstacle");

		// the player, with the camera behind it
		player = Add<Player>("Player", null);
		GameObject playerObject = player.gameObject;
		strips = playerObject.AddComponent<StripsManager>();
		LensManager lens = playerObject.AddComponent<LensManager>();
		// The camera is a child of the player and follows it; GyroController later turns it by
		// local rotation against this parent.
		camera = Add<Camera>("Main Camera", playerObject.transform);
		player.mainCamera = camera;
		player.playerBody = new GameObject("Body");
		player.playerBody.transform.parent = playerObject.transform;
		player.playerBodyHull = new GameObject("Hull");
		player.playerBodyHull.transform.parent = player.playerBody.transform;
		MeshRenderer shadow = Add<MeshRenderer>("Shadow", playerObject.transform);
		shadow.material = NewMaterial("shadow");
		player.playerShadow = shadow.gameObject;
		player.fountainLensParticleSystem = Add<ParticleSystem>("Fountain", playerObject.transform);
		player.fountainLensParticleSystem.gameObject.AddComponent<ParticleSystemRenderer>();
		lens.backgroundLensParticleSystem = Add<ParticleSystem>("Background Lens", camera.transform);
		lens.backgroundLensParticleSystem.gameObject.AddComponent<ParticleSystemRenderer>();
		player.playerBodySize = 2f;
		// Four strips, each turned a further 90 degrees about z: i = 0, 1, 2, 3 gives 0, 90, 180
		// and 270 degrees. StripsManager.Awake keeps these as the start rotations it restores.
		strips.strips = new Renderer[4];
		for (int i = 0; i < strips.strips.Length; i++)
		{
			strips.strips[i] = Add<MeshRenderer>("Strip " + i, playerObject.transform);
			strips.strips[i].material = NewMaterial("strip");
			strips.strips[i].transform.localEulerAngles = new Vector3(0f, 0f, 90f * i);
		}

		// the tunnel generator and its prefabs
		generator = Add<OctagonGenerator>("OctagonGenerator", null);
		generator.player = player;
		generator.octagonMaterial = octagonMaterial;
		generator.obstacleMaterial = obstacleMaterial;
		// The colliders below take the generator's radius and part height as they stand now, so
		// changing those fields later does not resize the prefabs.
		float r = generator.octagonRadius;
		float h = generator.octagonPartHeight;
		// Each octagon side spans 45 degrees, so its half-width at distance d is tan(22.5 degrees)
		// * d; n1 is that at r and n2 at r + h. With r = 10 and h = 1, n1 is about 4.14 and n2
		// about 4.56, and the slab width n1 + n2 of about 8.70 is the mean of the inner and outer
		// side lengths.
		float n1 = Mathf.Tan(22.5f * Mathf.Deg2Rad) * r;
		float n2 = Mathf.Tan(22.5f * Mathf.Deg2Rad) * (r + h);
		// the wall slab lies from -r - h to -r under its pivot, the obstacle box from -r to -r + h
		generator.octagonPartPrefab = PartPrefab("OctagonPart", 8, new Vector3(0f, -r - h / 2f, 0.5f), new Vector3(n1 + n2, h, 1f), octagonMaterial);
		// All four obstacle variants share one box, the full inner side 2 * n1 wide, on layer 9
		// where wall parts use layer 8; only the prefab name tells them apart here.
		generator.obstaclePrefab = PartPrefab("Obstacle", 9, new Vector3(0f, -r + h / 2f, 0.5f), new Vector3(2f * n1, h, 1f), obstacleMaterial);
		generator.obstacleLeftPrefab = PartPrefab("ObstacleLeft", 9, new Vector3(0f, -r + h / 2f, 0.5f), new Vector3(2f * n1, h, 1f), obstacleMaterial);
		generator.obstacleRightPrefab = PartPrefab("ObstacleRight", 9, new Vector3(0f, -r + h / 2f, 0.5f), new Vector3(2f * n1, h, 1f), obstacleMaterial);
		generator.obstacleLeftRightPrefab = PartPrefab("ObstacleLeftRight", 9, new Vector3(0f, -r + h / 2f, 0.5f), new Vector3(2f * n1, h, 1f), obstacleMaterial);

		manager = Add<OctagonManager>("OctagonManager", null);
		manager._AndroidTV = androidTV;
		manager.octagonGenerator = generator;
		manager.octagonMaterial = octagonMaterial;
		manager.obstacleMaterial = obstacleMaterial;
		manager.finishPrefab = Engine.Prefab("Finish");
		manager.finishPrefab.AddComponent<MeshRenderer>();
		player.octagonGenerator = generator;
		player.octagonManager = manager;

		audio = Add<AudioManager>("AudioManager", null);
		audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
		audio.effectsSource = audio.gameObject.AddComponent<AudioSource>();
		// Gives each public AudioClip field of AudioManager an empty clip named after the field,
		// so every music or effect call has a clip to pass and its name shows which sound was
		// asked for.
		foreach (FieldInfo field in typeof(AudioManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				AudioClip clip = new AudioClip();
				clip.name = field.Name;
				field.SetValue(audio, clip);
			}
		}

		gyro = Add<GyroController>("GyroController", null);
		gyro.cameraTransform = camera.transform;

		// Runs last because GUIManager is wired to the camera, manager, player and gyro made
		// above.
		CreateGUI(androidTV);
	}

	private static GameObject PartPrefab(string name, int layer, Vector3 center, Vector3 size, Material material)
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.layer = layer;
		prefab.AddComponent<OctagonPart>();
		BoxCollider box = prefab.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		prefab.AddComponent<MeshFilter>();
		prefab.AddComponent<MeshRenderer>().material = material;
		return prefab;
	}

	private void CreateGUI(bool androidTV)
	{
		uiRoot = Add<dfGUIManager>("UI Root", null);
		gui = Add<GUIManager>("GUIManager", null);
		player.guiManager = gui;
		gui.mainCamera = camera;
		gui.octagonManager = manager;
		gui.player = player;
		gui.dfUIRootManager = uiRoot;
		gui.gyroController = gyro;
		gui.hiddenControlsOnDesktop = new dfControl[0];
		gui.hiddenControlsOnMobile = new dfControl[0];

		gui.radialOctagonPrefab = Engine.Prefab("RadialOctagon");
		gui.radialOctagonPrefab.AddComponent<MeshFilter>();
		gui.radialOctagonPrefab.AddComponent<MeshRenderer>();
		gui.radialOctagonPrefab.AddComponent<RadialSprite>();

		gui.gameScore = new GameObject("gameScore");
		gui.gameScore.transform.parent = camera.transform;
		// Each name is looked up as a public GUIManager field; GetField returns null for a name
		// with no such field, and SetValue on that null then throws.
		for (int i = 0; i < scoreTexts.Length; i++)
		{
			scoreTexts[i] = Add<TextMesh>("scoreText" + (i + 1), gui.gameScore.transform);
			scoreTexts[i].gameObject.AddComponent<MeshRenderer>();
			typeof(GUIManager).GetField(scoreTexts[i].name).SetValue(gui, scoreTexts[i]);
		}
		// the separators between minutes and seconds, and before the fraction
		scoreTexts[1].text = ":";
		scoreTexts[4].text = ".";
		gui.startGameScreenMiniOctagons = new GameObject("startGameScreenMiniOctagons");
		gui.creditsScreenMiniOctagons = new GameObject("creditsScreenMiniOctagons");
		gui.androidTVMiniOctagons = new GameObject("androidTVMiniOctagons");
		gui.androidTVControls = new GameObject("androidTVControls");

		// panels first, so that every label and button finds its screen
		FieldInfo[] fields = typeof(GUIManager).GetFields();
		foreach (FieldInfo field in fields)
		{
			if (field.FieldType == typeof(dfPanel))
			{
				field.SetValue(gui, Control(field.FieldType, field.Name));
			}
		}
		// Second pass: panels are only reparented; other dfControl fields are created, parented
		// and bound when boundButtons lists them; and a field named in sidePanels, whatever its
		// type, gets one button per method under the panel Parent finds for the field name.
		foreach (FieldInfo field in fields)
		{
			if (field.FieldType == typeof(dfPanel))
			{
				controls[field.Name].transform.parent = Parent(field.Name);
			}
			else if (field.FieldType.IsSubclassOf(typeof(dfControl)))
			{
				dfControl control = Control(field.FieldType, field.Name);
				control.transform.parent = Parent(field.Name);
				field.SetValue(gui, control);
				string method;
				// The cast assumes that every field named in boundButtons is a dfButton.
				if (boundButtons.TryGetValue(field.Name, out method))
				{
					Bind((dfButton)control, method);
				}
			}
			else if (sidePanels.ContainsKey(field.Name))
			{
				List<dfButton> side = new List<dfButton>();
				foreach (string method in sidePanels[field.Name])
				{
					side.Add(Button(method, Parent(field.Name)));
				}
				field.SetValue(gui, side.ToArray());
			}
		}
		// Buttons with no GUIManager field are made after both passes, once every panel they hang
		// under is in controls; each is named after and bound to its method.
		foreach (KeyValuePair<string, string[]> pair in unnamedButtons)
		{
			foreach (string method in pair.Value)
			{
				Button(method, controls[pair.Key].transform);
			}
		}

		// the TV screens, each on its panel
		gui.tvMainMenuScreen = TVScreen<TVMainMenuScreen>("tvMainMenuScreen");
		gui.tvSettingsScreen = TVScreen<TVSettingsScreen>("tvSettingsScreen");
		gui.tvControlsScreen = TVScreen<TVControlsScreen>("tvControlsScreen");
		gui.tvPauseScreen = TVScreen<TVPauseScreen>("tvPauseScreen");
		gui.tvGameOverScreen = TVScreen<TVGameOverScreen>("tvGameOverScreen");
		gui.tvFinishScreen = TVScreen<TVFinishScreen>("tvFinishScreen");
	}

	private dfControl Control(Type type, string name)
	{
		GameObject go = new GameObject(name);
		// AddComponent is generic, so the field's runtime type is supplied through
		// MakeGenericMethod; GetMethod by name alone requires GameObject to have exactly one
		// public method of that name.
		dfControl control = (dfControl)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		controls[name] = control;
		return control;
	}

	/// <summary>The screen a control stands under: named in the table, or the longest panel name it starts with.</summary>
	private Transform Parent(string name)
	{
		// The table wins over the search. Otherwise, for mainMenuScreenSidePanelButtons with
		// panels mainMenuScreen (14 characters) and mainMenuScreenSidePanel (23), both are
		// prefixes and the longer one becomes the parent.
		string parent;
		if (parents.TryGetValue(name, out parent))
		{
			return controls[parent].transform;
		}
		// With no panel prefix the control goes straight under the UI root.
		Transform best = uiRoot.transform;
		string bestName = string.Empty;
		foreach (KeyValuePair<string, dfControl> pair in controls)
		{
			// Only panels count, a control never parents itself, and the comparison is ordinal, so
			// case must match exactly.
			if (pair.Value is dfPanel && name != pair.Key && name.StartsWith(pair.Key, StringComparison.Ordinal) && pair.Key.Length > bestName.Length)
			{
				best = pair.Value.transform;
				bestName = pair.Key;
			}
		}
		return best;
	}

	private dfButton Button(string method, Transform parent)
	{
		dfButton button = Add<dfButton>(method, parent);
		Bind(button, method);
		return button;
	}

	private void Bind(dfButton button, string method)
	{
		// Finds a public method with no parameters, so a misspelt name fails while the scene is
		// built rather than on click.
		MethodInfo info = typeof(GUIManager).GetMethod(method, Type.EmptyTypes);
		if (info == null)
		{
			throw new MissingMethodException("GUIManager", method);
		}
		// DescribeControls compares this text with the method name to tell relabelled buttons from
		// plain ones.
		button.Text = method;
		button.Click += () => info.Invoke(gui, null);
		// Entries keep creation order and may repeat a method across screens, as ShowMainMenu
		// does; Host.Button picks the first visible one.
		buttons.Add(new KeyValuePair<string, dfButton>(method, button));
	}

	private T TVScreen<T>(string name) where T : TVScreen, new()
	{
		// Each TV panel is registered in controls and hung directly on the UI root, without the
		// prefix search.
		dfPanel panel = (dfPanel)Control(typeof(dfPanel), name);
		panel.transform.parent = uiRoot.transform;
		T screen = panel.gameObject.AddComponent<T>();
		screen._Panel = panel;
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.FieldType.IsSubclassOf(typeof(dfControl)) && field.Name != "_Panel")
			{
				dfControl control = Control(field.FieldType, name + field.Name);
				control.transform.parent = panel.transform;
				// Button text is the field name without its leading underscore and the word
				// Button, upper-cased: _NextButton becomes NEXT and _RegenerateButton becomes
				// REGENERATE.
				if (control is dfButton)
				{
					((dfButton)control).Text = field.Name.Substring(1).Replace("Button", string.Empty).ToUpperInvariant();
				}
				field.SetValue(screen, control);
			}
		}
		return screen;
	}
}
