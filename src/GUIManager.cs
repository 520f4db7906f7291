using UnityEngine;
using System;
using System.Collections.Generic;

using Prime31;
using Billing;

public class GUIManager : MonoBehaviour {

	private string bundleVersion = "1.2.3";

	private string premiumProductId = "premium";

	/// <summary>
	/// The radial octagon prefab.
	/// </summary>
	public GameObject radialOctagonPrefab;
	
	/// <summary>
	/// The main camera.
	/// </summary>
	public Camera mainCamera;
	
	/// <summary>
	/// The game score.
	/// </summary>
	public GameObject gameScore;

	/// <summary>
	/// The score text1.
	/// </summary>
	public TextMesh scoreText1;
	
	/// <summary>
	/// The score text2.
	/// </summary>
	public TextMesh scoreText2;
	
	/// <summary>
	/// The score text3.
	/// </summary>
	public TextMesh scoreText3;
	
	/// <summary>
	/// The score text4.
	/// </summary>
	public TextMesh scoreText4;
	
	/// <summary>
	/// The score text5.
	/// </summary>
	public TextMesh scoreText5;

	/// <summary>
	/// The score text6.
	/// </summary>
	public TextMesh scoreText6;
	
	/// <summary>
	/// The score text7.
	/// </summary>
	public TextMesh scoreText7;
	
	/// <summary>
	/// The score text8.
	/// </summary>
	public TextMesh scoreText8;

	/// <summary>
	/// The octagon manager.
	/// </summary>
	public OctagonManager octagonManager;
	
	/// <summary>
	/// The player.
	/// </summary>
	public Player player;
	
	public dfGUIManager dfUIRootManager;

	public GyroController gyroController;

	public dfPanel premiumCorner;

	public dfPanel pauseScreen;

	public dfRichTextLabel pauseScreenHeaderLabel;

	public dfPanel gameScreen;
	
	public dfPanel gameOverScreen;
	
	public dfRichTextLabel gameOverScreenHeaderLabel;
	
	public dfRichTextLabel gameOverScreenFooterLabel;
	
	public dfRichTextLabel gameOverScreenResultsBestLabel;

	public dfRichTextLabel gameOverScreenResultsLastLabel;

	public dfRichTextLabel gameOverScreenResultsNewBestLabel;

	public dfButton gameOverScreenEveryplayButtom;

	public dfButton gameOverScreenRegenerateButton;
	public dfPanel gameOverScreenRegenerateButtonHelp;

	public dfButton[] gameOverScreenSidePanelButtons;

	public dfPanel finishScreen;

	public dfRichTextLabel finishScreenHeaderLabel;
	
	public dfRichTextLabel finishScreenFooterLabel;

	public dfRichTextLabel finishScreenCongratzLabel;

	public dfRichTextLabel finishScreenTopPlayerLabel;

	public dfRichTextLabel finishScreenWarningLabel;

	public dfButton finishScreenEveryplayButtom;

	public dfButton[] finishScreenSidePanelButtons;

	public dfPanel startGameScreen;
	
	public dfRichTextLabel startGameScreenHeaderLabel;

	public dfRichTextLabel startGameScreenHeaderPracticeLabel;

	public dfPanel startGameScreenClassicSidePanel;

	public dfPanel startGameScreenEndlessSidePanel;

	public dfButton startGameScreenClassicEveryplayButtom;

	public dfButton startGameScreenEndlessEveryplayButtom;

	public dfButton[] startGameScreenClassicSidePanelButtons;

	public dfButton[] startGameScreenEndlessSidePanelButtons;

	public GameObject startGameScreenMiniOctagons;

	public TVMainMenuScreen tvMainMenuScreen;
	public TVSettingsScreen tvSettingsScreen;
	public TVControlsScreen tvControlsScreen;
	public TVPauseScreen tvPauseScreen;
	public TVGameOverScreen tvGameOverScreen;
	public TVFinishScreen tvFinishScreen;
	public GameObject androidTVMiniOctagons;
	public GameObject androidTVControls;

	public dfPanel mainMenuScreen;

	public dfPanel mainMenuScreenEndlessPanel;

	public dfPanel mainMenuScreenClassicPanel;

	public dfPanel mainMenuScreenWarningPanel;

	public dfRichTextLabel mainMenuScreenWarningTimeLabel;

	public dfButton mainMenuScreenEveryplayButtom;

	public dfButton mainMenuScreenSoundButton;

	public dfButton[] mainMenuScreenSidePanelButtons;

	public dfPanel creditsScreen;

	public dfButton creditsScreenSwipeControlsButtom;

	public dfButton creditsScreenTapControlsButtom;

	public dfRichTextLabel versionLabel;

	public GameObject creditsScreenMiniOctagons;

	public dfButton[] creditsScreenSidePanelButtons;
	
	public dfPanel selectLevelScreen;
	
	public dfRichTextLabel selectLevelScreenHeaderLabel;
	
	public dfLabel selectLevelScreenLevelLabel;

	public dfPanel premiumScreen;

	public dfRichTextLabel premiumScreenBuyLabel;

	public dfPanel modalScreen;
	
	public dfPanel alertViewScreen;

	public dfButton alertViewLeftButton;

	public dfButton alertViewRightButton;

	public dfRichTextLabel alertViewTitleLabel;
	
	public dfRichTextLabel alertViewMessageLabel;

	public dfPanel octagonLogo;

	public dfPanel tapControlsScreen;
	public dfPanel swipeControlsScreen;
	public dfPanel standaloneControlsScreen;

	public dfControl[] hiddenControlsOnDesktop;
	public dfControl[] hiddenControlsOnMobile;
	
	/// <summary>
	/// The current screen.
	/// </summary>
	private dfPanel currentScreen;

	private dfPanel prePremiumScreen;

	private dfPanel mouseDownScreen;

	/// <summary>
	/// The lens manager.
	/// </summary>
	private LensManager lensManager;
	
	/// <summary>
	/// The strips manager.
	/// </summary>
	private StripsManager stripsManager;

	private float octagonSpinVelocity;

	private float octagonAngle;

	private Vector3 mouseStartPos;
	
	private Vector3 mouseLastPos;
	
	private Vector3 mouseDeltaPos;

	private Vector2 touchStartPos;

	private Vector2 touchDeltaPos;

	private int selectedLevelIndex;

	private float lastElapsedTime;

	private bool everyplayReadForRecording = false;

	private int controlsChangedAlertViewShowCount;

	private bool loggingInToGameServices = true;

	private bool inAppBillingSupported = false;

	private bool buyingProductInProgress = false;

	private bool queryingProductsInProgress = false;

	private bool restoringPurchaseInProgress = false;

	private int failedLevelCounterToShowChartboost = 0;
	
	private int askForReviewShowCount = 0;

	private int askForReviewRequiredFinishedLevelCount = 1;

	private GameObject octagonHolder;

	private RadialSprite blackOctagon;
	private RadialSprite blackGhostOctagon1;
	private RadialSprite blackGhostOctagon2;
	private RadialSprite blueOctagon;
	private RadialSprite redOctagon;

	private AlertViewType alertViewType;

	private DateTime referenceDateTime;
	private float timeSinceLastLevelCut;
	private float lastLevelFinishWarningRefreshTimer;

	private string playStorePageURL;
	
	private static GUIManager instance = null;
	
	public static GUIManager Instance
	{ 
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;

		referenceDateTime = new DateTime(2014, 1, 1);
		lastLevelFinishWarningRefreshTimer = 0.0f;

		float currentDateAsSecs = (float)(DateTime.Now.Subtract(referenceDateTime).TotalSeconds);

		timeSinceLastLevelCut = 0.0f;
		if (PlayerPrefs.HasKey("lastLevelCutTime"))
		{
			timeSinceLastLevelCut = currentDateAsSecs - PlayerPrefs.GetFloat("lastLevelCutTime");

			// if something goes wrong..
			if (timeSinceLastLevelCut < 0.0f) { timeSinceLastLevelCut = 0.0f; }
		}
		else
		{
			PlayerPrefs.SetFloat("lastLevelCutTime", currentDateAsSecs);
		}

		askForReviewShowCount = 0;
		if (PlayerPrefs.HasKey("askForReviewShowCount"))
		{
			askForReviewShowCount = PlayerPrefs.GetInt("askForReviewShowCount");
		}
		// something is wrong..
		if (askForReviewShowCount < 0) { askForReviewShowCount = 0; }
	
		askForReviewRequiredFinishedLevelCount = 1;
		
		failedLevelCounterToShowChartboost = 0;

		everyplayReadForRecording = false;
	}

	// Use this for initialization
	void Start()
	{
		playStorePageURL = octagonManager.IsPremium() ? "https://play.google.com/store/apps/details?id=com.example.octagonfull" : "https://play.google.com/store/apps/details?id=com.example.octagon";

		if(!octagonManager.IsPremium() ){
			if (UnityEngine.Advertisements.Advertisement.isSupported)
			{
				UnityEngine.Advertisements.Advertisement.allowPrecache = true;
				UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
				Debug.Log("Unity Ads: Platform supported");
			}
			else
			{
				Debug.Log("Unity Ads: Platform not supported");
			}
		}

		#if UNITY_EDITOR
		#else
		Input.simulateMouseWithTouches = true;
		#endif
		
		loggingInToGameServices = true;
		
		inAppBillingSupported = BillingService.IsSupported();
		buyingProductInProgress = false;
		queryingProductsInProgress = false;
		restoringPurchaseInProgress = false;
	
		lensManager = player.GetComponent<LensManager>();
		stripsManager = player.GetComponent<StripsManager>();
		
		currentScreen = mainMenuScreen;
		mouseDownScreen = mainMenuScreen;
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.EnterMainMenu();
		
		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);
		
		gyroController.EnableRotation = true;
		
		gameOverScreenEveryplayButtom.Show();
		finishScreenEveryplayButtom.Show();
		startGameScreenClassicEveryplayButtom.Show();
		startGameScreenEndlessEveryplayButtom.Show();
		mainMenuScreenEveryplayButtom.Show();

		gameOverScreenEveryplayButtom.Hide();
		finishScreenEveryplayButtom.Hide();
		startGameScreenClassicEveryplayButtom.Hide();
		startGameScreenEndlessEveryplayButtom.Hide();
		mainMenuScreenEveryplayButtom.Hide();

		foreach(dfControl dfControl in hiddenControlsOnMobile){
			dfControl.Hide();
		}

		gameOverScreenFooterLabel.Text = "TAP TO RETRY";
		List<dfButton> visibleButtons = new List<dfButton>();
		foreach(dfButton sidePanelButton in mainMenuScreenSidePanelButtons){
			if(sidePanelButton.IsVisible){
				visibleButtons.Add(sidePanelButton);
			}
		}
		UpdatePositionForSidePanelButtons(visibleButtons);

		if(AudioManager.Instance.IsSoundEnabled()){
			mainMenuScreenSoundButton.BackgroundSprite = "wSBSpeakerOn_r";
		}else{
			mainMenuScreenSoundButton.BackgroundSprite = "wSBSpeakerOff_r";
		}

		premiumCorner.IsVisible = !octagonManager.IsPremium();

		versionLabel.Text = bundleVersion;

		controlsChangedAlertViewShowCount = 0;
		if (PlayerPrefs.HasKey("controlsChangedAlertViewShowCount"))
		{
			controlsChangedAlertViewShowCount = PlayerPrefs.GetInt("controlsChangedAlertViewShowCount");
		}

		if (!PlayerPrefs.HasKey("firstTimeLaunched"))
		{
			PlayerPrefs.SetInt("firstTimeLaunched", 1);
			ShowFirstTimeHelpForControls();
		}

		finishScreenTopPlayerLabel.Text = string.Empty;

		mainMenuScreenWarningPanel.IsVisible = !octagonManager.IsPremium();
		UpdateLastFinishLevelWarningLabel();

		pauseScreen.gameObject.SetActive(false);
		gameScreen.gameObject.SetActive(false);
		gameOverScreen.gameObject.SetActive(false);
		finishScreen.gameObject.SetActive(false);
		creditsScreen.gameObject.SetActive(false);
		startGameScreen.gameObject.SetActive(false);
		premiumScreen.gameObject.SetActive(false);
		selectLevelScreen.gameObject.SetActive(false);
		modalScreen.gameObject.SetActive(false);
		tapControlsScreen.gameObject.SetActive(false);
		swipeControlsScreen.gameObject.SetActive(false);
		standaloneControlsScreen.gameObject.SetActive(false);
		alertViewScreen.gameObject.SetActive(false);

		this.ShowGameScore(false);
		gameScore.transform.position = guiScreenPosToCameraPos(new Vector3(45, 45, 10f));

		startGameScreenMiniOctagons.transform.position = guiScreenPosToCameraPos(new Vector3((float)Screen.width / Screen.height * 320f - 245, 504, 10f));
		creditsScreenMiniOctagons.transform.position = guiScreenPosToCameraPos(new Vector3(81, 76, 10f));
		octagonLogo.IsVisible = false;

		startGameScreenMiniOctagons.SetActive(false);
		creditsScreenMiniOctagons.SetActive(false);

		octagonHolder = new GameObject("octagon holder");
		octagonHolder.transform.parent = mainCamera.transform;
		octagonHolder.transform.localPosition = new Vector3(0, 0, 2);

		blackOctagon = ((GameObject)Instantiate(radialOctagonPrefab)).GetComponent<RadialSprite>();
		blackOctagon.RadialSpriteColor = new Color32(0, 0, 0, 255);
		blackOctagon.transform.parent = octagonHolder.transform;
		blackOctagon.transform.localPosition = new Vector3(0, 0, 0);
		blackOctagon.renderer.sortingLayerName = "GUI";
		blackOctagon.renderer.sortingOrder = 2;

		blackGhostOctagon1 = ((GameObject)Instantiate(radialOctagonPrefab)).GetComponent<RadialSprite>();
		blackGhostOctagon1.RadialSpriteColor = new Color32(123, 123, 123, 255);
		blackGhostOctagon1.transform.parent = octagonHolder.transform;
		blackGhostOctagon1.transform.localPosition = new Vector3(0, 0, 0);
		blackGhostOctagon1.renderer.sortingLayerName = "GUI";
		blackGhostOctagon1.renderer.sortingOrder = 1;
		blackGhostOctagon1.renderer.enabled = false;

		blackGhostOctagon2 = ((GameObject)Instantiate(radialOctagonPrefab)).GetComponent<RadialSprite>();
		blackGhostOctagon2.RadialSpriteColor = new Color32(176, 176, 176, 255);
		blackGhostOctagon2.transform.parent = octagonHolder.transform;
		blackGhostOctagon2.transform.localPosition = new Vector3(0, 0, 0);
		blackGhostOctagon2.renderer.sortingLayerName = "GUI";
		blackGhostOctagon2.renderer.sortingOrder = 0;
		blackGhostOctagon2.renderer.enabled = false;

		blueOctagon = ((GameObject)Instantiate(radialOctagonPrefab)).GetComponent<RadialSprite>();
		blueOctagon.RadialSpriteColor = new Color32(19, 156, 207, 255);
		blueOctagon.transform.parent = octagonHolder.transform;
		blueOctagon.transform.localPosition = new Vector3(0, 0, 0);
		blueOctagon.renderer.sortingLayerName = "GUI";
		blueOctagon.renderer.sortingOrder = 3;
		blueOctagon.renderer.enabled = false;

		redOctagon = ((GameObject)Instantiate(radialOctagonPrefab)).GetComponent<RadialSprite>();
		redOctagon.RadialSpriteColor = new Color32(251, 0, 37, 255);
		redOctagon.transform.parent = octagonHolder.transform;
		redOctagon.transform.localPosition = new Vector3(0, 0, 0);
		redOctagon.renderer.sortingLayerName = "GUI";
		redOctagon.renderer.sortingOrder = 4;
		redOctagon.renderer.enabled = false;

		octagonHolder.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		tvSettingsScreen.gameObject.SetActive(false);
		tvControlsScreen.gameObject.SetActive(false);
		tvPauseScreen.gameObject.SetActive(false);
		tvGameOverScreen.gameObject.SetActive(false);
		tvFinishScreen.gameObject.SetActive(false);

		androidTVMiniOctagons.SetActive(false);

		if(octagonManager._AndroidTV){
			tvMainMenuScreen.Init();
			tvSettingsScreen.Init();
			tvPauseScreen.Init();
			tvGameOverScreen.Init();
			tvFinishScreen.Init();
		
			mainMenuScreen.gameObject.SetActive(false);
			ShowTVMainMenu();
		}else{
			tvMainMenuScreen.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		timeSinceLastLevelCut += Time.deltaTime * 1000f / 1000f;

		if (timeSinceLastLevelCut > 24f * 3600f)
		{
			if(currentScreen != gameScreen && currentScreen != pauseScreen){
			
				int daysPassed = (int)(timeSinceLastLevelCut / (24f * 3600f));

				timeSinceLastLevelCut -= daysPassed * 3600 * 24;

				float currentDateAsSecs = (float)(DateTime.Now.Subtract(referenceDateTime).TotalSeconds);

				PlayerPrefs.SetFloat("lastLevelCutTime", currentDateAsSecs - timeSinceLastLevelCut);

				if (!octagonManager.IsPremium())
				{
					octagonManager.CutLevelProgress(daysPassed);
					this.UpdateLastFinishLevelWarningLabel();
				}

			}
		}

		lastLevelFinishWarningRefreshTimer += Time.deltaTime;

		if (lastLevelFinishWarningRefreshTimer > 1.0f)
		{
			lastLevelFinishWarningRefreshTimer -= 1.0f;

			if (currentScreen == mainMenuScreen)
			{
				UpdateLastFinishLevelWarningLabel();
			}
		}

		#region handle keyboard

		if (Input.GetButtonDown("Fire3") && !modalScreen.IsVisible)
		{
			if (currentScreen == gameScreen)
			{
				if(tapControlsScreen.IsVisible || swipeControlsScreen.IsVisible || standaloneControlsScreen.IsVisible){
					HideControlsHelpAndResumeGame();
				}else if(octagonManager._AndroidTV){

				}else{
					ShowPauseGame();
				}
			}
			else if (currentScreen == pauseScreen)
			{
				ResumeGame();
			}
		}
		else if (Input.GetButtonDown("Fire1") && !modalScreen.IsVisible)
		{
			if(alertViewScreen.IsVisible){
				AlertViewRightButtonPressed();
			}else if (currentScreen == gameScreen)
			{
				if(tapControlsScreen.IsVisible || swipeControlsScreen.IsVisible || standaloneControlsScreen.IsVisible){
					HideControlsHelpAndResumeGame();
				}
			}
			else if (currentScreen == pauseScreen)
			{
				ShowStartGame();
			}
			else if (currentScreen == gameOverScreen)
			{
				RestartLevel();
			}
			else if (currentScreen == finishScreen)
			{
				PlayNextLevel();
			}
			else if (currentScreen == startGameScreen)
			{
				PlayNextLevel();
			}
			else if (currentScreen == selectLevelScreen)
			{
				StartSelectedLevel();
			}else if (currentScreen == mainMenuScreen)
			{
				ShowStartGame();
			}
		}
		else if (Input.GetButtonDown("Fire2") && !modalScreen.IsVisible)
		{
			if(alertViewScreen.IsVisible){
				AlertViewLeftButtonPressed();
			}else if (currentScreen == gameScreen)
			{
				if(tapControlsScreen.IsVisible || swipeControlsScreen.IsVisible || standaloneControlsScreen.IsVisible){
					HideControlsHelpAndResumeGame();
				}else if(octagonManager._AndroidTV){
					AudioManager.Instance.Click();
					ShowTVPause();
				}else{
					ShowPauseGame();
				}
			}
			else if (currentScreen == pauseScreen)
			{
				if(octagonManager._AndroidTV){
					ShowTVMainMenu();
				}else{
					ShowStartGame();
				}
			}
			else if (currentScreen == gameOverScreen)
			{
				ShowStartGame();
			}
			else if (currentScreen == finishScreen)
			{
				ShowStartGame();
			}
			else if (currentScreen == startGameScreen)
			{
				ShowMainMenu();
			}
			else if (currentScreen == selectLevelScreen)
			{
				ShowStartGame();
			}
			else if (currentScreen == creditsScreen)
			{
				ShowMainMenu();
			}
			else if (currentScreen == premiumScreen)
			{
				ShowMainMenu();
			}else if(currentScreen == tvFinishScreen._Panel){
				ShowTVMainMenu();
			}
			else if (currentScreen == mainMenuScreen)
			{
				Application.Quit();
			}
			else if (currentScreen == tvMainMenuScreen._Panel)
			{
				Application.Quit();
			}
			else if (currentScreen == tvSettingsScreen._Panel)
			{
				AudioManager.Instance.Click();
				ShowTVMainMenu();
			}
			else if (currentScreen == tvPauseScreen._Panel)
			{
				AudioManager.Instance.Click();
				ShowTVMainMenu();
			}
			else if (currentScreen == tvGameOverScreen._Panel)
			{
				AudioManager.Instance.Click();
				ShowTVMainMenu();
			}
			else if (currentScreen == tvFinishScreen._Panel)
			{
				AudioManager.Instance.Click();
				ShowTVMainMenu();
			}
		}

		#endregion

		if (currentScreen == gameScreen)
		{
		}else{

		if (Input.GetMouseButtonDown(0))
		{
			mouseStartPos = Input.mousePosition;
			mouseLastPos = Input.mousePosition;
			
			octagonSpinVelocity = 0.0f;
			mouseDeltaPos = new Vector3(0.0f, 0.0f, 0.0f);
			
			mouseDownScreen = currentScreen;
		}
		if (Input.GetMouseButtonUp(0))
		{
			if ((Input.mousePosition - mouseStartPos).magnitude * 640f / Screen.height < 10.0f && currentScreen == mouseDownScreen
			    && (Screen.width - Input.mousePosition.x) * 640f / Screen.height > 100f)
			{
				if (currentScreen == selectLevelScreen)
				{
					StartSelectedLevel();
				}else if (currentScreen == mainMenuScreen)
				{
					ShowStartGame();
				}
			}
			else
			{
				octagonSpinVelocity = mouseDeltaPos.y * 0.5f * 640f / Screen.height;
				if (octagonSpinVelocity > 180)
				{
					octagonSpinVelocity = 180;
				}else if (octagonSpinVelocity < -180)
				{
					octagonSpinVelocity = -180;
				}
			}
		}
				
		if (Input.GetMouseButton(0))
		{
			Vector3 delta = Input.mousePosition - mouseLastPos;
			if (delta.y < 0.01f && delta.y > -0.01f)
			{//not moving, freeze the delta based on last movement
				
			}
			else
			{
				mouseDeltaPos = delta;
			}
			
			octagonAngle += (Input.mousePosition - mouseLastPos).y * 0.5f * 640f / Screen.height;
		}
		
		mouseLastPos = Input.mousePosition;

		}

		if(currentScreen == startGameScreen || currentScreen == finishScreen || currentScreen == tvFinishScreen._Panel || 
		   currentScreen == gameOverScreen || currentScreen == tvGameOverScreen._Panel || 
		   currentScreen == pauseScreen || currentScreen == tvPauseScreen._Panel){
			float percentage = Time.timeSinceLevelLoad*0.76f;
			percentage = (1f-(percentage-(Mathf.Floor(percentage))))*360f;
			Vector3 rotation = new Vector3(percentage, 0f, 0f);
			blackOctagon.transform.localEulerAngles = rotation;
			blueOctagon.transform.localEulerAngles = rotation;
			redOctagon.transform.localEulerAngles = rotation;

			rotation.x += 8.5f;
			blackGhostOctagon1.transform.localEulerAngles = rotation;
			rotation.x += 8.5f;
			blackGhostOctagon2.transform.localEulerAngles = rotation;
			
			Vector3 cameraPos = gyroController.cameraForwardDir;
			cameraPos.x *= -1f;
			cameraPos.y *= -1f;
			Quaternion newRotation = Quaternion.LookRotation(cameraPos, new Vector3(0.0f, 1.0f, 0.0f));
			octagonHolder.transform.localRotation = newRotation;

			float zOffset = 2.0f + gyroController.tiltFactor * 0.7f;
			octagonHolder.transform.localPosition = new Vector3(0, 0, zOffset);
		}
	}
	
	void FixedUpdate()
	{
		if (currentScreen == selectLevelScreen)
		{
			octagonAngle += octagonSpinVelocity;
			if (octagonAngle > (octagonManager.GetHighestFinishedLevelIndex() + 1) * 180 + 90)
			{
				octagonAngle -= 180;
			}
			else if(octagonAngle < -90)
			{
				octagonAngle += 180;
			}
			
			Vector3 rotation = new Vector3(octagonAngle, 0f, 0f);
			blackOctagon.transform.localEulerAngles = rotation;
		
			int index = (int)Mathf.Floor(rotation.x / 180f + 0.5f);
			if (index < 0)
			{
				index = 0;
			}
			else if (index > octagonManager.GetHighestFinishedLevelIndex() + 1)
			{
				index = octagonManager.GetHighestFinishedLevelIndex() + 1;
			}

			selectedLevelIndex = index;

			selectLevelScreenLevelLabel.Text = (octagonManager.GetHighestFinishedLevelIndex() + 1 == index) ? "NEW" : (index + 1).ToString();

			octagonSpinVelocity *= 0.99f;
			if (Mathf.Abs(octagonSpinVelocity) < 0.001f)
			{
				octagonSpinVelocity = 0;
			}
		}
		else if (currentScreen == mainMenuScreen)
		{
			octagonAngle += octagonSpinVelocity;
			if (octagonAngle > 270)
			{
				octagonAngle -= 180;
			}
			else if(octagonAngle < -90)
			{
				octagonAngle += 180;
			}
			
			Vector3 rotation = new Vector3(octagonAngle, 0f, 0f);
			blackOctagon.transform.localEulerAngles = rotation;
		
			int index = (int)Mathf.Floor(rotation.x / 180f + 0.5f);

			if (index <= 0)
			{
				mainMenuScreenClassicPanel.Show();
				mainMenuScreenEndlessPanel.Hide();
				octagonManager.SetEndlessMode(false);
			}
			else
			{
				mainMenuScreenClassicPanel.Hide();
				mainMenuScreenEndlessPanel.Show();
				octagonManager.SetEndlessMode(true);
			}

			octagonSpinVelocity *= 0.99f;
			if (Mathf.Abs(octagonSpinVelocity) < 0.001f)
			{
				octagonSpinVelocity = 0;
			}
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	private Vector3 guiScreenPosToCameraPos(Vector3 guiPos)
	{
        return mainCamera.ScreenToWorldPoint(new Vector3(Screen.height / 640f * guiPos.x, Screen.height - Screen.height / 640f * guiPos.y, guiPos.z));
	}

	private void ShowGameScore(bool show)
	{
		gameScore.SetActive(show);
	}
	
	private void SetAndShowCurrentScreen(dfPanel screen)
	{
		currentScreen.Hide();
		currentScreen.gameObject.SetActive(false);

		currentScreen = screen;
		currentScreen.gameObject.SetActive(true);
		currentScreen.Show();

		ShowGameScore(currentScreen == gameScreen);
		
		blackOctagon.renderer.enabled = false;
		blackGhostOctagon1.renderer.enabled = false;
		blackGhostOctagon2.renderer.enabled = false;
		blueOctagon.renderer.enabled = false;
		redOctagon.renderer.enabled = false;

		if (currentScreen == startGameScreen || currentScreen == finishScreen || 
		    currentScreen == tvFinishScreen._Panel ||
		    currentScreen == pauseScreen || currentScreen == tvPauseScreen._Panel)
		{
			blackOctagon.renderer.enabled = true;
			blackGhostOctagon1.renderer.enabled = true;
			blackGhostOctagon2.renderer.enabled = true;
		}
		if (currentScreen == gameOverScreen || currentScreen == tvGameOverScreen._Panel)
		{
			blackOctagon.renderer.enabled = true;
			blueOctagon.renderer.enabled = true;
			redOctagon.renderer.enabled = true;
		}
		if (currentScreen == mainMenuScreen || currentScreen == selectLevelScreen)
		{
			blackOctagon.renderer.enabled = true;
		}

		androidTVMiniOctagons.SetActive(currentScreen == tvMainMenuScreen._Panel || currentScreen == tvSettingsScreen._Panel);

		octagonLogo.IsVisible = currentScreen == startGameScreen;
		startGameScreenMiniOctagons.SetActive(currentScreen == startGameScreen);
		creditsScreenMiniOctagons.SetActive(currentScreen == creditsScreen);

		premiumCorner.IsVisible = !octagonManager.IsPremium() && (currentScreen == mainMenuScreen || currentScreen == startGameScreen || currentScreen == finishScreen || currentScreen == gameOverScreen);
	}
	
	private void UpdatePositionForSidePanelButtons(List<dfButton> sidePanelButtons)
	{
		int y = - (dfUIRootManager.FixedHeight - sidePanelButtons.Count*64 - (sidePanelButtons.Count-1)*38)/2;
		foreach(dfButton sidePanelButton in sidePanelButtons){
			Vector3 pos = sidePanelButton.Position;
			pos.y = y;
			sidePanelButton.Position = pos;
			y -= 64 + 38;
		}
	}
	
	private string FormatScoreDistanceToText(float distance)
	{
		return Mathf.Min(100, distance / octagonManager.GetLevelLength() * 100).ToString("0.00") + "%";
	}

	private string FormatScoreTimeToText(float time)
	{
		int minutes = (int) (time / 60);
		float seconds = time - minutes * 60;
		if (minutes > 0)
		{
			return minutes + " min " + seconds.ToString("00.00") + " sec";
		}
		return seconds.ToString("0.00") + " sec";
	}
	
	private void ShowControlsHelpIfNeeded()
	{
		if (!octagonManager._AndroidTV && octagonManager.IsControlsChanged())
		{
			octagonManager.SetControlsAsUnchanged();
			
			if (octagonManager.IsSwipeControls())
			{
				swipeControlsScreen.gameObject.SetActive(true);
				swipeControlsScreen.Show();
			}
			else
			{
				tapControlsScreen.gameObject.SetActive(true);
				tapControlsScreen.Show();
			}
			player.enabled = false;

			this.ShowGameScore(false);
			gameScreen.Hide();
		}else{
			AudioManager.Instance.StartLevel();
		}
	}
	
	string CurrentLeaderboardID()
	{
		return octagonManager.IsEndlessMode() ? "YOUR_ENDLESS_LEADERBOARD_ID" : "YOUR_CLASSIC_LEADERBOARD_ID";
	}
	
	bool IsEndlessLeaderboardID(string leaderboardID)
	{
		return leaderboardID.Equals("YOUR_ENDLESS_LEADERBOARD_ID", StringComparison.Ordinal);
	}
	
	public void PlayGameServicesAuthenticationSucceeded(string param)
	{
		loggingInToGameServices = false;
		Debug.Log("PlayGameServicesAuthenticationSucceeded");
	}
	
	public void PlayGameServicesAuthenticationFailed(string param)
	{
		loggingInToGameServices = false;
		Debug.Log("PlayGameServicesAuthenticationFailed");
	}
	
	public void PlayGameServicesLoadScoresFailed(string leaderboardID, string error)
	{
		Debug.Log("PlayGameServicesLoadScoresFailed");
	}

	public void OnEveryplayWasClosed() {
		AudioManager.Instance.ResumeMusic();
	}

	public void OnEveryplayReadyForRecording(bool enabled) {
		Debug.Log("Everyplay enabled = " + enabled);
	}

	public void UpdateLastFinishLevelWarningLabel()
	{
		float secsLeft = 24.0f * 3600.0f - timeSinceLastLevelCut;
		if (secsLeft < 0.0f) { secsLeft = 0.0f; }

		int hours = (int)(secsLeft / 3600f);
		secsLeft -= hours * 3600;

		int mins = (int)(secsLeft / 60f);
		secsLeft -= mins * 60;

		mainMenuScreenWarningTimeLabel.Text = string.Empty + hours.ToString("00") + ":" + mins.ToString("00");

		mainMenuScreenWarningPanel.IsVisible = octagonManager.GetHighestFinishedLevelIndex() > -1 && !octagonManager.IsPremium();
	}

	public void UpdateScoreLabel(float elapsedTime, float distanceTraveled)
	{
		lastElapsedTime = elapsedTime;

		if (octagonManager.IsEndlessMode()){
			int pureMinutes = (int)(elapsedTime / 60);

			float pureSeconds = elapsedTime - pureMinutes * 60;

			int secs = Mathf.FloorToInt(pureSeconds);

			int cents = Mathf.FloorToInt((pureSeconds - secs) * 100f);

			this.scoreText1.text = pureMinutes.ToString();
			this.scoreText3.text = (secs < 10) ? (pureMinutes == 0 ? string.Empty : "0") : (secs/10).ToString();
			this.scoreText4.text = (secs%10).ToString();
			this.scoreText6.text = (cents/10).ToString();
			this.scoreText7.text = (cents%10).ToString();
			this.scoreText8.text = "s";

			float x = this.scoreText3.text == string.Empty ? -0.97f : 0.0f;
			
			if(pureMinutes == 0){
				this.scoreText1.renderer.enabled = false;
				this.scoreText2.renderer.enabled = false;
				this.scoreText3.renderer.enabled = true;
				this.scoreText4.renderer.enabled = true;
				this.scoreText5.renderer.enabled = true;
				this.scoreText6.renderer.enabled = true;
				this.scoreText7.renderer.enabled = true;
				this.scoreText8.renderer.enabled = true;
				
				this.scoreText3.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				this.scoreText4.transform.localPosition = new Vector3(0.97f + x, 0.0f, 0.0f);
				this.scoreText5.transform.localPosition = new Vector3(1.82f + x, 0.0f, 0.0f);
				this.scoreText6.transform.localPosition = new Vector3(2.67f + x, 0.0f, 0.0f);
				this.scoreText7.transform.localPosition = new Vector3(3.64f + x, 0.0f, 0.0f);
				this.scoreText8.transform.localPosition = new Vector3(4.61f + x, 0.0f, 0.0f);
			}else{
				this.scoreText1.renderer.enabled = true;
				this.scoreText2.renderer.enabled = true;
				this.scoreText3.renderer.enabled = true;
				this.scoreText4.renderer.enabled = true;
				this.scoreText5.renderer.enabled = true;
				this.scoreText6.renderer.enabled = true;
				this.scoreText7.renderer.enabled = true;
				this.scoreText8.renderer.enabled = true;
				
				this.scoreText1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				this.scoreText2.transform.localPosition = new Vector3(1.30f, 0.0f, 0.0f);
				this.scoreText3.transform.localPosition = new Vector3(3.30f, 0.0f, 0.0f);
				this.scoreText4.transform.localPosition = new Vector3(4.27f, 0.0f, 0.0f);
				this.scoreText5.transform.localPosition = new Vector3(5.12f, 0.0f, 0.0f);
				this.scoreText6.transform.localPosition = new Vector3(5.97f, 0.0f, 0.0f);
				this.scoreText7.transform.localPosition = new Vector3(6.94f, 0.0f, 0.0f);
				this.scoreText8.transform.localPosition = new Vector3(7.91f, 0.0f, 0.0f);
			}
		}else{
			float percent = Mathf.Min(100f, distanceTraveled / octagonManager.GetLevelLength() * 100f);
			
			int integer = Mathf.FloorToInt(percent);
			
			int fraction = Mathf.FloorToInt((percent - integer) * 100f);
		
			this.scoreText3.text = (integer < 10) ? string.Empty : (integer/10).ToString();
			this.scoreText4.text = (integer%10).ToString();
			this.scoreText6.text = (fraction/10).ToString();
			this.scoreText7.text = (fraction%10).ToString();
			this.scoreText8.text = "%";
			
			if(percent >= 100){
				this.scoreText1.renderer.enabled = false;
				this.scoreText2.renderer.enabled = false;
				this.scoreText3.renderer.enabled = false;
				this.scoreText4.renderer.enabled = false;
				this.scoreText5.renderer.enabled = false;
				this.scoreText6.renderer.enabled = false;
				this.scoreText7.renderer.enabled = false;
				this.scoreText8.renderer.enabled = false;
			}else{
				this.scoreText1.renderer.enabled = false;
				this.scoreText2.renderer.enabled = false;
				this.scoreText3.renderer.enabled = true;
				this.scoreText4.renderer.enabled = true;
				this.scoreText5.renderer.enabled = true;
				this.scoreText6.renderer.enabled = true;
				this.scoreText7.renderer.enabled = true;
				this.scoreText8.renderer.enabled = true;
			}

			float x = this.scoreText3.text == string.Empty ? -0.97f : 0.0f;

			this.scoreText3.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			this.scoreText4.transform.localPosition = new Vector3(0.97f + x, 0.0f, 0.0f);
			this.scoreText5.transform.localPosition = new Vector3(1.82f + x, 0.0f, 0.0f);
			this.scoreText6.transform.localPosition = new Vector3(2.67f + x, 0.0f, 0.0f);
			this.scoreText7.transform.localPosition = new Vector3(3.64f + x, 0.0f, 0.0f);
			this.scoreText8.transform.localPosition = new Vector3(4.77f + x, 0.0f, 0.0f);
		}
	}
	
	public void ShowPauseGame(){

		SetAndShowCurrentScreen (pauseScreen);
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.PauseGame();

		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);
		
		gyroController.EnableRotation = true;

		if(octagonManager.IsEndlessMode()){
			pauseScreenHeaderLabel.Text = "TIME <b>" + FormatScoreTimeToText(lastElapsedTime) + "</b>";
		}else{
			pauseScreenHeaderLabel.Text = ((octagonManager.GetCurrentLevelIndex() <= octagonManager.GetHighestFinishedLevelIndex()) ? "PRACTICE " : string.Empty) + "LEVEL <b>" + (octagonManager.GetCurrentLevelIndex() + 1) + "</b>";
		}
	}
	
	public void ResumeGame(){
		
		SetAndShowCurrentScreen (gameScreen);
		player.enabled = true;
		player.ShowGameplayObjects();
		octagonManager.ShowOctagon();
		AudioManager.Instance.ResumeGame();

		lensManager.backgroundLensParticleSystem.renderer.enabled = true;
		stripsManager.EnableMenuStyle(false);

		gyroController.EnableRotation = false;
	}
	
	public void QuitGame()
	{
		player.HideFountainLensParticleSystem();
		AudioManager.Instance.EnterMainMenu();
		ShowStartGame();
		if(!octagonManager.IsPremium() && UnityEngine.Advertisements.Advertisement.isReady()){
			UnityEngine.Advertisements.ShowOptions showOptions = new UnityEngine.Advertisements.ShowOptions();
			showOptions.pause = true;
			showOptions.resultCallback = (res) =>
			{
				Debug.Log(res.ToString());
			};
			UnityEngine.Advertisements.Advertisement.Show(null, showOptions);
		}
	}

	public void AskToQuitApplication()
	{
		alertViewType = AlertViewType.QuitApplication;
		
		alertViewTitleLabel.Text = "QUIT GAME";
		alertViewMessageLabel.Text = "Do you really want to quit a game?";
		
		alertViewLeftButton.Text = "no";
		alertViewRightButton.Text = "quit";

		alertViewScreen.gameObject.SetActive(true);
		alertViewScreen.Show();
	}
	
	public void ShowEveryplay(){
		
	}

	public void ShowEveryplaySharing(){

	}
	
	public void ShowChartboost(){
		
	}
	
	public void ShowGameCenter(){
		
	}

	public void ShowTwitter()
	{
	}
	
	public void ShowGeneralShare()
	{
		ShareMessage("You will both love&hate this game! Octagon - A Minimal Arcade Game with Maximum Challenge - " + playStorePageURL + " #octagongame");
	}

	public void ShowFinishedLevelShare()
	{
	    ShareMessage("I reached level " + octagonManager.GetCurrentLevelIndex() + " in Octagon! Dare to beat me? " + playStorePageURL + " #octagongame");
	}

	public void ShowEndlessLevelTimeShare()
	{
		ShareMessage("I last " + FormatScoreTimeToText(octagonManager.GetLastLevelTime()) + " in Octagon! Dare to beat me? " + playStorePageURL + " #octagongame");
	}
	
	public void ToggleSound()
	{
		if(AudioManager.Instance.IsSoundEnabled()){
			mainMenuScreenSoundButton.BackgroundSprite = "wSBSpeakerOff_r";
			AudioManager.Instance.SetSoundEnabled(false);
		}else{
			mainMenuScreenSoundButton.BackgroundSprite = "wSBSpeakerOn_r";
			AudioManager.Instance.SetSoundEnabled(true);
		}
	}
	
	public void RestartLevel()
	{
		SetAndShowCurrentScreen(gameScreen);
		octagonManager.CheckCurrentLevelIndex();
		player.enabled = true;
		player.ShowGameplayObjects();
		player.ResetPlayer();
		if(octagonManager.IsEndlessMode()){
			octagonManager.RegenerateLevel();
		}
		octagonManager.ShowOctagon();

		lensManager.backgroundLensParticleSystem.renderer.enabled = true;
		stripsManager.EnableMenuStyle(false);

		gyroController.EnableRotation = false;

		ShowControlsHelpIfNeeded();
	}

	public void RegenerateAndRestartLevelFromSidebar()
	{
		PlayerPrefs.SetInt("regenerateLevelHelpShown", 1);
		gameOverScreenRegenerateButtonHelp.Hide();

		RegenerateAndRestartLevel();
	}

	public void RegenerateAndRestartLevel()
	{
		SetAndShowCurrentScreen(gameScreen);
		octagonManager.CheckCurrentLevelIndex();
		player.enabled = true;
		player.ShowGameplayObjects();
		player.ResetPlayer();
		octagonManager.RegenerateLevel();
		octagonManager.ShowOctagon();

		lensManager.backgroundLensParticleSystem.renderer.enabled = true;
		stripsManager.EnableMenuStyle(false);

		gyroController.EnableRotation = false;

		ShowControlsHelpIfNeeded();
	}
	
	public void PlayNextLevel()
	{
		SetAndShowCurrentScreen(gameScreen);
		octagonManager.CheckCurrentLevelIndex();
		player.enabled = true;
		player.ShowGameplayObjects();
		player.ResetPlayer();
		octagonManager.RegenerateLevel();
		octagonManager.ShowOctagon();
		
		lensManager.backgroundLensParticleSystem.renderer.enabled = true;
		stripsManager.EnableMenuStyle(false);
		
		gyroController.EnableRotation = false;
		
		ShowControlsHelpIfNeeded();
	}

	public void ShowGameOver(float elapsedTime, float distanceTraveled)
	{
		SetAndShowCurrentScreen(gameOverScreen);
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.GameOver();

		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);

		gyroController.EnableRotation = true;

		gameOverScreenRegenerateButtonHelp.IsVisible = !PlayerPrefs.HasKey("regenerateLevelHelpShown") && !octagonManager.IsEndlessMode();

		if (octagonManager.IsEndlessMode())
		{
			gameOverScreenRegenerateButton.Hide();
			gameOverScreenHeaderLabel.Hide();

			this.blackOctagon.renderer.enabled = false;

			blueOctagon.RadialSpriteProgress = 1.0f;
			redOctagon.RadialSpriteProgress = elapsedTime / octagonManager.GetLongestTime();
			
			string format = string.Empty;
			if (elapsedTime < octagonManager.GetLongestTime())
			{
				format = "<span style=\"color: #686D7F\">BEST </span><b><span style=\"color: #139CCF; character-spacing:3\">" + FormatScoreTimeToText(octagonManager.GetLongestTime()) + "</span></b>";
				
				gameOverScreenResultsBestLabel.Text = format;
				gameOverScreenResultsBestLabel.Show();
				gameOverScreenResultsNewBestLabel.Hide();
			}
			else
			{
				format = "<span style=\"color: #FB0025\">NEW BEST</span>";
				
				gameOverScreenResultsNewBestLabel.Text = format;
				gameOverScreenResultsNewBestLabel.Show();
				gameOverScreenResultsBestLabel.Hide();
			}
			format = "<span style=\"color: #686D7F\">LAST </span><b><span style=\"color: #FB0025; character-spacing:3\">" + FormatScoreTimeToText(elapsedTime) + "</span></b>";
			gameOverScreenResultsLastLabel.Text = format;
		}
		else
		{
			gameOverScreenRegenerateButton.Show();
			gameOverScreenHeaderLabel.Show();

			gameOverScreenHeaderLabel.Text = ((octagonManager.GetCurrentLevelIndex() <= octagonManager.GetHighestFinishedLevelIndex()) ? "PRACTICE " : string.Empty) + "LEVEL <b>" + (octagonManager.GetCurrentLevelIndex() + 1) + "</b>";

			blueOctagon.RadialSpriteProgress = octagonManager.GetLongestDistance() / octagonManager.GetLevelLength();
			redOctagon.RadialSpriteProgress = distanceTraveled / octagonManager.GetLevelLength();

			string format = string.Empty;
			if (distanceTraveled < octagonManager.GetLongestDistance())
			{
				format = "<span style=\"color: #686D7F\">BEST </span><b><span style=\"color: #139CCF; character-spacing:3\">" + FormatScoreDistanceToText(octagonManager.GetLongestDistance()) + "</span></b>";

				gameOverScreenResultsBestLabel.Text = format;
				gameOverScreenResultsBestLabel.Show();
				gameOverScreenResultsNewBestLabel.Hide();
			}
			else
			{
				format = "<span style=\"color: #FB0025\">NEW BEST</span>";

				gameOverScreenResultsNewBestLabel.Text = format;
				gameOverScreenResultsNewBestLabel.Show();
				gameOverScreenResultsBestLabel.Hide();
			}
			format = "<span style=\"color: #686D7F\">LAST </span><b><span style=\"color: #FB0025; character-spacing:3\">" + FormatScoreDistanceToText(distanceTraveled) + "</span></b>";
			gameOverScreenResultsLastLabel.Text = format;
		}
		
		List<dfButton> visibleButtons = new List<dfButton>();
		foreach(dfButton sidePanelButton in gameOverScreenSidePanelButtons){
			if(sidePanelButton.IsVisible){
				visibleButtons.Add(sidePanelButton);
			}
		}
		UpdatePositionForSidePanelButtons(visibleButtons);

		failedLevelCounterToShowChartboost++;
		if (!octagonManager.IsPremium() && failedLevelCounterToShowChartboost >= 5)
		{
			ShowChartboost();
		}
	}
	
	public void ShowFinish()
	{
		timeSinceLastLevelCut = 0.0f;

		float currentDateAsSecs = (float)(DateTime.Now.Subtract(referenceDateTime).TotalSeconds);

		PlayerPrefs.SetFloat("lastLevelCutTime", currentDateAsSecs - timeSinceLastLevelCut);

		SetAndShowCurrentScreen(finishScreen);
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.Finish();

		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);

		gyroController.EnableRotation = true;

		bool nextLevel = (octagonManager.GetCurrentLevelIndex() != octagonManager.GetLastPlayedLevelIndex());

		finishScreenHeaderLabel.Text = (nextLevel ? string.Empty : "PRACTICE ") + "LEVEL <b><span style=\"color: #FB0025\">" + (octagonManager.GetLastPlayedLevelIndex() + 1) + "</span></b>";

		String[] congratz = new String[]{"CRITICAL HIT!", "EPIC!", "AMAZEBALLS!", "WHAT A BELTER!", "BRILLIANT!", "PERFECTION!", "CHECK YOU OUT!", "THAT'S HOW IT'S DONE!"};
		finishScreenCongratzLabel.Text =  congratz[(int)(UnityEngine.Random.value*(congratz.Length-1)+0.5)];

		finishScreenFooterLabel.Text = nextLevel ? "TAP TO PLAY NEXT" : "TAP TO PRACTICE NEXT";
		
		List<dfButton> visibleButtons = new List<dfButton>();
		foreach(dfButton sidePanelButton in finishScreenSidePanelButtons){
			if(sidePanelButton.IsVisible){
				visibleButtons.Add(sidePanelButton);
			}
		}
		UpdatePositionForSidePanelButtons(visibleButtons);

		finishScreenWarningLabel.IsVisible = !octagonManager.IsPremium();

		octagonManager.SetControlsHelpShownCount(octagonManager.GetControlsHelpShownCount()+3);

		if (octagonManager.GetHighestFinishedLevelIndex() >= 3 && askForReviewRequiredFinishedLevelCount > 0)
		{
			askForReviewRequiredFinishedLevelCount--;
		}

		if (askForReviewRequiredFinishedLevelCount <= 0 && askForReviewShowCount < 3)
		{
			askForReviewShowCount++;

			PlayerPrefs.SetInt("askForReviewShowCount", askForReviewShowCount);

			askForReviewRequiredFinishedLevelCount = 2;

			AskForReview();

			return;
		}

		if (!octagonManager.IsPremium())
		{
			ShowChartboost();
		}
	}

	public void ShowStartGame()
	{
		if(octagonManager.IsEndlessMode() && !octagonManager.IsPremium()){
			octagonManager.SetEndlessMode(false);
			ShowPremium();
		}else{
			SetAndShowCurrentScreen(startGameScreen);
			if(octagonManager.IsEndlessMode()){
				startGameScreenClassicSidePanel.Hide();
				startGameScreenEndlessSidePanel.Show();
				startGameScreenHeaderLabel.Text = "<span style=\"color: #686D7F\">BEST TIME</span> <b><span style=\"color: #FB0025\">" + FormatScoreTimeToText(octagonManager.GetLongestTime()) + "</span></b>";
				startGameScreenHeaderLabel.Show();
				startGameScreenHeaderPracticeLabel.Hide();
				
				List<dfButton> visibleButtons = new List<dfButton>();
				foreach(dfButton sidePanelButton in startGameScreenEndlessSidePanelButtons){
					if(sidePanelButton.IsVisible){
						visibleButtons.Add(sidePanelButton);
					}
				}
				UpdatePositionForSidePanelButtons(visibleButtons);
			}else{
				startGameScreenClassicSidePanel.Show();
				startGameScreenEndlessSidePanel.Hide();
				if(octagonManager.GetCurrentLevelIndex() <= octagonManager.GetHighestFinishedLevelIndex()){
					startGameScreenHeaderPracticeLabel.Text = "<span style=\"color: #FB0025\">PRACTICE LEVEL <b>" + (octagonManager.GetCurrentLevelIndex() + 1) + "</b></span>";
					startGameScreenHeaderPracticeLabel.Show();
					startGameScreenHeaderLabel.Hide();
				}else{
					startGameScreenHeaderLabel.Text = "<span style=\"color: #686D7F\">LEVELS FINISHED</span> <b><span style=\"color: #FB0025\">" + (octagonManager.GetHighestFinishedLevelIndex () + 1) + "</span></b>";
					startGameScreenHeaderLabel.Show();
					startGameScreenHeaderPracticeLabel.Hide();
				}

				List<dfButton> visibleButtons = new List<dfButton>();
				foreach(dfButton sidePanelButton in startGameScreenClassicSidePanelButtons){
					if(sidePanelButton.IsVisible){
						visibleButtons.Add(sidePanelButton);
					}
				}
				UpdatePositionForSidePanelButtons(visibleButtons);
			}
		}
	}

	public void ShowTVMainMenu()
	{
		SetAndShowCurrentScreen(tvMainMenuScreen._Panel);
		tvMainMenuScreen.Activate();
	}

	public void ShowTVSettings()
	{
		SetAndShowCurrentScreen(tvSettingsScreen._Panel);
		tvSettingsScreen.Activate();
	}

	public void ShowTVControls()
	{
		SetAndShowCurrentScreen(tvControlsScreen._Panel);
		tvControlsScreen.Activate();
	}

	public void ShowTVPause()
	{
		
		SetAndShowCurrentScreen (tvPauseScreen._Panel);
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.PauseGame();

		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);
		
		gyroController.EnableRotation = true;

		if(octagonManager.IsEndlessMode()){
			tvPauseScreen._HeaderLabel.Text = "TIME <b>" + FormatScoreTimeToText(lastElapsedTime) + "</b>";
		}else{
			tvPauseScreen._HeaderLabel.Text = ((octagonManager.GetCurrentLevelIndex() <= octagonManager.GetHighestFinishedLevelIndex()) ? "PRACTICE " : string.Empty) + "LEVEL <b>" + (octagonManager.GetCurrentLevelIndex() + 1) + "</b>";
		}

		tvPauseScreen.Activate();
	}

	public void ShowTVGameOver(float elapsedTime, float distanceTraveled)
	{
		SetAndShowCurrentScreen(tvGameOverScreen._Panel);
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.GameOver();

		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);

		gyroController.EnableRotation = true;

		if (octagonManager.IsEndlessMode())
		{
			tvGameOverScreen.SetRegenerate(false);
			tvGameOverScreen._HeaderLabel.Hide();
			
			this.blackOctagon.renderer.enabled = false;
			
			blueOctagon.RadialSpriteProgress = 1.0f;
			redOctagon.RadialSpriteProgress = elapsedTime / octagonManager.GetLongestTime();
			
			string format = string.Empty;
			if (elapsedTime < octagonManager.GetLongestTime())
			{
				format = "<span style=\"color: #686D7F\">BEST </span><b><span style=\"color: #139CCF; character-spacing:3\">" + FormatScoreTimeToText(octagonManager.GetLongestTime()) + "</span></b>";
				
				tvGameOverScreen._BestLabel.Text = format;
				tvGameOverScreen._BestLabel.Show();
				tvGameOverScreen._NewBestLabel.Hide();
			}
			else
			{
				format = "<span style=\"color: #FB0025\">NEW BEST</span>";
				
				tvGameOverScreen._NewBestLabel.Text = format;
				tvGameOverScreen._NewBestLabel.Show();
				tvGameOverScreen._BestLabel.Hide();
			}
			format = "<span style=\"color: #686D7F\">LAST </span><b><span style=\"color: #FB0025; character-spacing:3\">" + FormatScoreTimeToText(elapsedTime) + "</span></b>";
			tvGameOverScreen._LastLabel.Text = format;
		}
		else
		{
			tvGameOverScreen.SetRegenerate(true);
			tvGameOverScreen._HeaderLabel.Show();
			
			tvGameOverScreen._HeaderLabel.Text = ((octagonManager.GetCurrentLevelIndex() <= octagonManager.GetHighestFinishedLevelIndex()) ? "PRACTICE " : string.Empty) + "LEVEL <b>" + (octagonManager.GetCurrentLevelIndex() + 1) + "</b>";
			
			blueOctagon.RadialSpriteProgress = octagonManager.GetLongestDistance() / octagonManager.GetLevelLength();
			redOctagon.RadialSpriteProgress = distanceTraveled / octagonManager.GetLevelLength();
			
			string format = string.Empty;
			if (distanceTraveled < octagonManager.GetLongestDistance())
			{
				format = "<span style=\"color: #686D7F\">BEST </span><b><span style=\"color: #139CCF; character-spacing:3\">" + FormatScoreDistanceToText(octagonManager.GetLongestDistance()) + "</span></b>";
				
				tvGameOverScreen._BestLabel.Text = format;
				tvGameOverScreen._BestLabel.Show();
				tvGameOverScreen._NewBestLabel.Hide();
			}
			else
			{
				format = "<span style=\"color: #FB0025\">NEW BEST</span>";
				
				tvGameOverScreen._NewBestLabel.Text = format;
				tvGameOverScreen._NewBestLabel.Show();
				tvGameOverScreen._BestLabel.Hide();
			}
			format = "<span style=\"color: #686D7F\">LAST </span><b><span style=\"color: #FB0025; character-spacing:3\">" + FormatScoreDistanceToText(distanceTraveled) + "</span></b>";
			tvGameOverScreen._LastLabel.Text = format;
		}
		
		tvGameOverScreen.Activate();
	}
	
	public void ShowTVFinish()
	{
		timeSinceLastLevelCut = 0.0f;
		
		float currentDateAsSecs = (float)(DateTime.Now.Subtract(referenceDateTime).TotalSeconds);
		
		PlayerPrefs.SetFloat("lastLevelCutTime", currentDateAsSecs - timeSinceLastLevelCut);
		
		SetAndShowCurrentScreen(tvFinishScreen._Panel);
		player.enabled = false;
		player.HideGameplayObjects();
		octagonManager.HideOctagon();
		AudioManager.Instance.Finish();
		
		lensManager.backgroundLensParticleSystem.renderer.enabled = false;
		stripsManager.EnableMenuStyle(true);
		
		gyroController.EnableRotation = true;
		
		bool nextLevel = (octagonManager.GetCurrentLevelIndex() != octagonManager.GetLastPlayedLevelIndex());
		
		tvFinishScreen._HeaderLabel.Text = (nextLevel ? string.Empty : "PRACTICE ") + "LEVEL <b><span style=\"color: #FB0025\">" + (octagonManager.GetLastPlayedLevelIndex() + 1) + "</span></b>";
		
		String[] congratz = new String[]{"CRITICAL HIT!", "EPIC!", "AMAZEBALLS!", "WHAT A BELTER!", "BRILLIANT!", "PERFECTION!", "CHECK YOU OUT!", "THAT'S HOW IT'S DONE!"};
		tvFinishScreen._CongratzLabel.Text =  congratz[(int)(UnityEngine.Random.value*(congratz.Length-1)+0.5)];

		tvFinishScreen.Activate();
		
		octagonManager.SetControlsHelpShownCount(octagonManager.GetControlsHelpShownCount()+3);
		
		if (octagonManager.GetHighestFinishedLevelIndex() >= 3 && askForReviewRequiredFinishedLevelCount > 0)
		{
			askForReviewRequiredFinishedLevelCount--;
		}
		
		if (askForReviewRequiredFinishedLevelCount <= 0 && askForReviewShowCount < 3)
		{
			askForReviewShowCount++;
			
			PlayerPrefs.SetInt("askForReviewShowCount", askForReviewShowCount);
			
			askForReviewRequiredFinishedLevelCount = 2;
			
			AskForReview();
			
			return;
		}
	}
	
	public void ShowMainMenu()
	{
		SetAndShowCurrentScreen(mainMenuScreen);
		if(octagonManager.IsEndlessMode()){
			mainMenuScreenClassicPanel.Hide();
			mainMenuScreenEndlessPanel.Show();
			octagonAngle = 180;
		}else{
			mainMenuScreenClassicPanel.Show();
			mainMenuScreenEndlessPanel.Hide();
			octagonAngle = 0;
		}
		octagonSpinVelocity = 0;
		blackOctagon.transform.localEulerAngles = new Vector3(octagonAngle, 0, 0);
		
		octagonHolder.transform.localPosition = new Vector3(0, 0, 2);
		octagonHolder.transform.localRotation = Quaternion.identity;

		mainMenuScreenWarningPanel.IsVisible = !octagonManager.IsPremium();
		UpdateLastFinishLevelWarningLabel();
	}
	
	public void ShowCredits()
	{
		SetAndShowCurrentScreen(creditsScreen);
		creditsScreenSwipeControlsButtom.IsVisible = octagonManager.IsSwipeControls();
		creditsScreenTapControlsButtom.IsVisible = !octagonManager.IsSwipeControls();

		List<dfButton> visibleButtons = new List<dfButton>();
		foreach(dfButton sidePanelButton in creditsScreenSidePanelButtons){
			if(sidePanelButton.IsVisible){
				visibleButtons.Add(sidePanelButton);
			}
		}
		UpdatePositionForSidePanelButtons(visibleButtons);
		
		if(creditsScreenSwipeControlsButtom.IsVisible){
			creditsScreenTapControlsButtom.Position = creditsScreenSwipeControlsButtom.Position;
		}else if(creditsScreenTapControlsButtom.IsVisible){
			creditsScreenSwipeControlsButtom.Position = creditsScreenTapControlsButtom.Position;
		}
	}

	public void ShowSelectLevel()
	{		
		SetAndShowCurrentScreen(selectLevelScreen);

		selectLevelScreenHeaderLabel.Text = "LEVELS FINISHED <b><span style=\"color: #FB0025\">" + (octagonManager.GetHighestFinishedLevelIndex () + 1) + "</span></b>";
		selectLevelScreenLevelLabel.Text = (octagonManager.GetHighestFinishedLevelIndex() + 1 == octagonManager.GetCurrentLevelIndex()) ? "NEW" : (octagonManager.GetCurrentLevelIndex() + 1).ToString();
		
		selectedLevelIndex = octagonManager.GetCurrentLevelIndex();
		
		octagonSpinVelocity = 0;
		octagonAngle = octagonManager.GetCurrentLevelIndex() * 180;
		blackOctagon.transform.localEulerAngles = new Vector3(octagonAngle, 0, 0);

		octagonHolder.transform.localPosition = new Vector3(0, 0, 2);
		octagonHolder.transform.localRotation = Quaternion.identity;
	}

	public void StartSelectedLevel()
	{
		octagonManager.SetCurrentLevelIndex(selectedLevelIndex);
		
		PlayNextLevel();
	}
	
	public void ShowPremium()
	{
		prePremiumScreen = currentScreen;
		SetAndShowCurrentScreen(premiumScreen);
	}
	
	public void HidePremium()
	{
		SetAndShowCurrentScreen(prePremiumScreen);
	}

	public void RestorePurchase()
	{
				Debug.Log("restore");
		if (inAppBillingSupported && !restoringPurchaseInProgress)
		{
			restoringPurchaseInProgress = true;
			BillingService.Restore(premiumProductId, (paid) => { restoringPurchaseInProgress = false; PremiumAnswered(paid); });
		}
	}
	
	public void PurchasePremium()
	{
		Debug.Log("purchase");
		if (inAppBillingSupported && !buyingProductInProgress)
		{
			buyingProductInProgress = true;
			BillingService.Purchase(premiumProductId, (paid) => { buyingProductInProgress = false; PremiumAnswered(paid); });
		}
	}

	private void PremiumAnswered(bool paid)
	{
		if (paid)
		{
			octagonManager.SetPremium();
			premiumCorner.Hide();
			HidePremium();
		}
	}
	
	public void OpenWebPage(String url)
	{
		Application.OpenURL(url);
	}
	
	public void ShowFlowWebPage()
	{
		OpenWebPage("http://studio.example");
	}
	
	public void ShowObdetixWebPage()
	{
		OpenWebPage("http://developer.example");
	}
	
	public void ShowDalvelioWebPage()
	{
		OpenWebPage("http://artist.example");
	}

	public void ShowPriridorWebPage()
	{
		OpenWebPage("http://musician.example");
	}

	public void ShowPlayStorePageFullGame()
	{
		OpenWebPage("https://play.google.com/store/apps/details?id=com.example.octagonfull");
	}
	
	public void ShowAppstorePage()
	{
		OpenWebPage("https://itunes.apple.com/app/octagon-minimal-arcade-game/idYOUR_APP_STORE_ID?ls=1&mt=8");
	}
	
	public void AskForReview()
	{
		if (!octagonManager._AndroidTV)
		{
			EtceteraAndroid.askForReviewSetButtonTitles("Remind me later", "No, get of my back", "Rate the game");
			EtceteraAndroid.askForReviewNow("RATE OCTAGON", "Thanks for playing our game! If you’re having fun, rate Octagon and help us to make it even better. Sam & Nimbus Games", false);
		}
	}
	
	public void OpenReviewPageInStore(){
		EtceteraAndroid.openReviewPageInPlayStore(false);
	}

	public string EscapeURLExtra(String url) {
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	public void AskForFeedback()
	{
		string subject = "Octagon feedback";
		string recipient = "support@studio.example";
		string body = "*** " + SystemInfo.operatingSystem + ", " + SystemInfo.deviceModel + ", v. " + bundleVersion + " ***";
		
		Debug.Log(body);
		
		EtceteraAndroid.showEmailComposer(recipient, subject, body, false);
	}
	
	public void ShareMessage(string message)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<AndroidJavaObject> ("EXTRA_TEXT"), message);
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
	
	public void AskToReset(){
		EtceteraAndroidManager.alertButtonClickedEvent += AskToResetAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent += AskToResetAlertCancelledEvent;
		EtceteraAndroid.showAlert("RESET GAME", "Do you really want to reset your game? All progress will be lost.", "yes", "no");
	}
	
	public void AskToResetAlertButtonClickedEvent (string buttonText)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= AskToResetAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= AskToResetAlertCancelledEvent;
		if(buttonText == "yes"){
			octagonManager.ResetProgress();
		}
	}

	public void AskToResetAlertCancelledEvent ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= AskToResetAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= AskToResetAlertCancelledEvent;
	}

	public void ChangeControls()
	{
		octagonManager.SetSwipeControls(!octagonManager.IsSwipeControls());
		creditsScreenSwipeControlsButtom.IsVisible = octagonManager.IsSwipeControls();
		creditsScreenTapControlsButtom.IsVisible = !octagonManager.IsSwipeControls();
	}

	public void AskForControlChange(){
	
		if (controlsChangedAlertViewShowCount < 1)
		{
			controlsChangedAlertViewShowCount += 1;

			PlayerPrefs.SetInt("controlsChangedAlertViewShowCount", controlsChangedAlertViewShowCount);

			string changeMessage = "You are about to change " + (octagonManager.IsSwipeControls() ? "swipe" : "tap") + " controls to " + (octagonManager.IsSwipeControls() ? "tap" : "swipe") + " controls. Are you sure?";

			EtceteraAndroidManager.alertButtonClickedEvent += AskForControlChangeAlertButtonClickedEvent;
			EtceteraAndroidManager.alertCancelledEvent += AskForControlChangeAlertCancelledEvent;
			EtceteraAndroid.showAlert("Controls", changeMessage, "change", "close");
		}
		else
		{
			ChangeControls();
		}
	}
	
	public void AskForControlChangeAlertButtonClickedEvent (string buttonText)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= AskForControlChangeAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= AskForControlChangeAlertCancelledEvent;
		if(buttonText == "change"){
			ChangeControls();
		}
	}
	
	public void AskForControlChangeAlertCancelledEvent ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= AskForControlChangeAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= AskForControlChangeAlertCancelledEvent;
	}

	public void SetTapControl()
	{
		AskForControlChange();
	}
	
	public void SetSwipeControl()
	{
		AskForControlChange();
	}

	public void HideControlsHelpAndResumeGame()
	{
		player.enabled = true;

		this.ShowGameScore(true);
		tapControlsScreen.Hide();
		swipeControlsScreen.Hide();
		standaloneControlsScreen.Hide();
		tapControlsScreen.gameObject.SetActive(false);
		swipeControlsScreen.gameObject.SetActive(false);
		standaloneControlsScreen.gameObject.SetActive(false);
		gameScreen.Show();
		AudioManager.Instance.StartLevel();
	}

	public void ShowFirstTimeHelpForControls()
	{
		if(!octagonManager._AndroidTV){
			EtceteraAndroidManager.alertButtonClickedEvent += ShowFirstTimeHelpForControlsAlertButtonClickedEvent;
			EtceteraAndroidManager.alertCancelledEvent += ShowFirstTimeHelpForControlsAlertCancelledEvent;
			EtceteraAndroid.showAlert(octagonManager.IsSwipeControls() ? "SWIPE CONTROLS" : "TAP CONTROLS", "You can now change swipe to tap controls. Go to the info screen and tap a pink icon on the right to switch it.", "ok");
		}
	}

	public void ShowFirstTimeHelpForControlsAlertButtonClickedEvent (string buttonText)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= ShowFirstTimeHelpForControlsAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= ShowFirstTimeHelpForControlsAlertCancelledEvent;
	}

	public void ShowFirstTimeHelpForControlsAlertCancelledEvent ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= ShowFirstTimeHelpForControlsAlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= ShowFirstTimeHelpForControlsAlertCancelledEvent;
	}

	public void AlertViewLeftButtonPressed()
	{
		mouseDownScreen = null;
		alertViewScreen.Hide();
		alertViewScreen.gameObject.SetActive(false);
	}

	public void AlertViewRightButtonPressed()
	{
		mouseDownScreen = null;
		alertViewScreen.Hide();
		alertViewScreen.gameObject.SetActive(false);

		if(alertViewType == AlertViewType.QuitApplication){
			Application.Quit();
		}else if(alertViewType == AlertViewType.ResetProgress){
			octagonManager.ResetProgress();
		}
	}

	public dfPanel getCurrentScreen(){
		return currentScreen;
	}

	enum AlertViewType
	{
		ResetProgress,
		QuitApplication
	}
	
	private void OnApplicationPause(bool pauseStatus) {
		Debug.Log(string.Format("OnApplicationPause: {0}", pauseStatus));
		if (pauseStatus && !modalScreen.IsVisible && !alertViewScreen.IsVisible && currentScreen == gameScreen 
		    && !tapControlsScreen.IsVisible  && !swipeControlsScreen.IsVisible  && !standaloneControlsScreen.IsVisible) 
		{
			if(octagonManager._AndroidTV){
				ShowTVPause ();
			}else{
				ShowPauseGame();
			}
		}
	}
}
