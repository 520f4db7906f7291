/*
 * Drives the game end to end: each test builds a Game, which loads settings, marks the first
 * launch as done unless told otherwise, stores the given preferences and starts the host's scene
 * with one frame. Commands then go through Game.Run to the host, and helpers such as Walls,
 * NearEnd and PlayUntilOver rebuild the tunnel or move the runner before frames are played.
 * Results are read from screen names, label texts, PlayerPrefs and the text printed to
 * Engine.Output. PlayerPrefs, Input, Engine, EtceteraAndroid and BillingService are static and
 * shared between tests, which is why test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Billing;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>What a player does in the game, run through the host's scene as a player runs it.</summary>
public class PlayTests
{
	[Fact]
	public void StartShowsTheMainMenuAndTheControlsAlertOnTheFirstLaunch()
	{
		// With firstLaunch set, "firstTimeLaunched" is not stored and PlayerPrefs.Load(null)
		// leaves the settings empty, so the controls alert is expected to be open with "ok" as its
		// third entry until it is answered.
		Game game = new Game(firstLaunch: true);
		Assert.Equal("mainMenuScreen", game.CurrentScreen);
		Assert.True(game.gui.mainMenuScreenClassicPanel.IsVisible);
		Assert.Equal("wSBSpeakerOn_r", game.gui.mainMenuScreenSoundButton.BackgroundSprite);
		Assert.Contains("versionLabel: 1.2.3", game.Describe());
		Assert.Equal("ok", EtceteraAndroid.OpenAlert[2]);
		game.Run("answer ok");
		Assert.Null(EtceteraAndroid.OpenAlert);

		// A fresh Game stores firstTimeLaunched as 1, so no alert opens; the float 0 for
		// isSoundEnabled is cast to int and stored with SetInt.
		game = new Game(prefs: new Dictionary<string, float> { { "isSoundEnabled", 0 } });
		Assert.Equal("wSBSpeakerOff_r", game.gui.mainMenuScreenSoundButton.BackgroundSprite);
		Assert.Null(EtceteraAndroid.OpenAlert);
	}

	[Fact]
	public void ChooseAModeByDraggingTheOctagonThenTapToGoOn()
	{
		// The 60 frames after the drag are one second of game time, since Time.deltaTime is fixed
		// at 1/60.
		Game game = new Game().Run("drag 300", "frames 60");
		Assert.True(game.manager.IsEndlessMode());
		Assert.True(game.gui.mainMenuScreenEndlessPanel.IsVisible);
		game.Run("tap 500 300");
		Assert.Equal("premiumScreen", game.CurrentScreen);
		game.Run("click HidePremium");
		Assert.Equal("mainMenuScreen", game.CurrentScreen);

		game.Run("drag -300", "frames 60");
		Assert.False(game.manager.IsEndlessMode());
		game.Run("press Fire1");
		Assert.Equal("startGameScreen", game.CurrentScreen);
	}

	[Fact]
	public void StartScreenShowsLevelsFinishedOrThePracticeLevelAndPlays()
	{
		// Both preferences are stored as ints; a highest finished index of 1 is expected to read
		// as 2 levels finished.
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 1 }, { "currentLevelIndex", 2 } });
		game.Run("press Fire1");
		Assert.Contains("LEVELS FINISHED</span> <b><span style=\"color: #FB0025\">2<", game.gui.startGameScreenHeaderLabel.Text);

		// Index 1 is not past the highest finished index 1, so it is expected to play as practice,
		// shown one higher as level 2.
		game.manager.SetCurrentLevelIndex(1);
		game.Run("press Fire2", "press Fire1");
		Assert.True(game.gui.startGameScreenHeaderPracticeLabel.IsVisible);
		Assert.Contains("PRACTICE LEVEL <b>2</b>", game.gui.startGameScreenHeaderPracticeLabel.Text);
		game.Run("press Fire1");
		Assert.Equal("gameScreen", game.CurrentScreen);
		// Start rebuilds the scene with the settings still in memory, so the level just played
		// must come back as the last played one.
		game.Start();
		Assert.Equal(1, game.manager.GetLastPlayedLevelIndex());
	}

	[Fact]
	public void PlayALevelGeneratesTheTunnelAcceleratesAndScoresThePercentage()
	{
		// The Play helper is not used here, so the controls help is still unseen and is expected
		// to cover the first run until Fire1 dismisses it.
		Game game = new Game().Run("press Fire1", "press Fire1");
		Assert.True(game.gui.swipeControlsScreen.IsVisible);
		Assert.Contains(game.Parts, p => !p.IsObstacle());
		Assert.True(game.manager.GetLevelLength() > 0f);
		game.Run("press Fire1");
		Assert.False(game.gui.swipeControlsScreen.IsVisible);

		game.Run("frames 100");
		// After 100 frames the speed is compared to three decimals.
		Assert.Equal(0.55f, Game.Get<float>(game.player, "currentSpeed"), 3);
		float percent = game.Distance / game.manager.GetLevelLength() * 100f;
		// The expected score floors both parts: a percent of 3.07 gives 3 and floor(0.07 * 100) =
		// 7, padded by "00" to "3.07%".
		Assert.Contains("score: " + Mathf.FloorToInt(percent) + "." + Mathf.FloorToInt((percent - Mathf.FloorToInt(percent)) * 100f).ToString("00") + "%", game.Describe());
	}

	[Fact]
	public void SteerToTheNeighbouringWallTurnsTheView()
	{
		// Input.SetAxis keeps a value until it is set again, so the axis is set back to 0 to end
		// the steer before the last 20 frames.
		Game game = new Game().Play().Walls(2000f, Vector2.zero, 0, Vector2.zero, 1).Run("frames 30", "axis Horizontal 1", "axis Horizontal 0", "frames 20");
		Assert.Equal(1, game.Side);
		Assert.Contains("roll: 45", game.Describe());
	}

	[Fact]
	public void FallOnAGapEndsInTheGameOverScreen()
	{
		// With a single wall 30 long the runner runs off its end; PlayUntilOver stops on the first
		// frame the screen leaves gameScreen, here within 600 frames, which is ten seconds of game
		// time.
		Game game = new Game().Play().Walls(30f, Vector2.zero, 0).PlayUntilOver(600);
		Assert.Equal("gameOverScreen", game.CurrentScreen);
		Assert.Equal("LEVEL <b>1</b>", game.gui.gameOverScreenHeaderLabel.Text);
		Assert.True(game.gui.gameOverScreenResultsNewBestLabel.IsVisible);
		// The test formats with "0.00", which rounds rather than floors.
		string last = (game.Distance / game.manager.GetLevelLength() * 100f).ToString("0.00") + "%";
		Assert.Contains("LAST </span><b><span style=\"color: #FB0025; character-spacing:3\">" + last, game.gui.gameOverScreenResultsLastLabel.Text);
		Assert.True(game.gui.gameOverScreenRegenerateButtonHelp.IsVisible);

		game.Run("press Fire1");
		Assert.Equal("gameScreen", game.CurrentScreen);
		// A 20-long wall ends this run sooner than the 30-long one did, so it is not a new best
		// and the best label is expected instead.
		game.Walls(20f, Vector2.zero, 0).PlayUntilOver(600);
		Assert.True(game.gui.gameOverScreenResultsBestLabel.IsVisible);
		game.Run("click RegenerateAndRestartLevelFromSidebar");
		Assert.Equal("gameScreen", game.CurrentScreen);
		Assert.True(PlayerPrefs.HasKey("regenerateLevelHelpShown"));
		// Fire2 on the game over screen is expected to leave for the start screen, not replay.
		game.Walls(30f, Vector2.zero, 0).PlayUntilOver(600).Run("press Fire2");
		Assert.Equal("startGameScreen", game.CurrentScreen);
	}

	[Fact]
	public void FinishALevelShowsTheFinishScreenAndTheLevelStaysFinished()
	{
		// With a file named, every PlayerPrefs change rewrites the whole file; the finally block
		// deletes it even when an assertion fails.
		string file = Path.GetTempFileName();
		try
		{
			// NearEnd puts the runner 20 units before the end, on the last non-obstacle wall that
			// reaches the level length.
			Game game = new Game(prefsFile: file).Play().NearEnd(20f).PlayUntilOver(600);
			Assert.Equal("finishScreen", game.CurrentScreen);
			Assert.Contains(">1</span>", game.gui.finishScreenHeaderLabel.Text);
			Assert.NotEqual(string.Empty, game.gui.finishScreenCongratzLabel.Text);
			Assert.Equal("TAP TO PLAY NEXT", game.gui.finishScreenFooterLabel.Text);

			game.Start();
			// Finishing the first level stores highest finished index 0, and it must survive the
			// restart.
			Assert.Equal(0, game.manager.GetHighestFinishedLevelIndex());
			// One Fire1 leaves the main menu and one starts play, expected on the next level,
			// index 1.
			game.Run("press Fire1", "press Fire1");
			Assert.Equal(1, game.manager.GetCurrentLevelIndex());
			Assert.Equal("gameScreen", game.CurrentScreen);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void FinishingTheFourthLevelOpensTheReviewPrompt()
	{
		// Current index 3 is the fourth level, one past the highest finished index 2.
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 2 }, { "currentLevelIndex", 3 } });
		game.Play().NearEnd(20f).PlayUntilOver(600);
		Assert.Equal("finishScreen", game.CurrentScreen);
		Assert.Contains("review prompt: RATE OCTAGON", game.Printed);
	}

	[Fact]
	public void PauseShowsTheLevelResumesAndQuitsToTheStartScreen()
	{
		Game game = new Game().Play().Run("frames 10", "press Fire3");
		Assert.Equal("pauseScreen", game.CurrentScreen);
		Assert.Equal("LEVEL <b>1</b>", game.gui.pauseScreenHeaderLabel.Text);
		game.Run("press Fire3");
		Assert.Equal("gameScreen", game.CurrentScreen);
		// The "pause" command is expected to open the same pause screen as Fire3.
		game.Run("pause");
		Assert.Equal("pauseScreen", game.CurrentScreen);
		game.Run("click QuitGame");
		Assert.Equal("startGameScreen", game.CurrentScreen);
	}

	[Fact]
	public void SelectALevelBySpinningAndTapping()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 1 }, { "currentLevelIndex", 2 } });
		game.gui.ShowSelectLevel();
		// Current index 2 is past the highest finished index 1, so the selector opens on the new
		// level.
		Assert.Equal("NEW", game.gui.selectLevelScreenLevelLabel.Text);
		// half a turn back and the spin that follows it
		game.Run("drag -20", "frames 900");
		// 900 frames give the spin fifteen seconds of game time to settle.
		Assert.Equal("2", game.gui.selectLevelScreenLevelLabel.Text);
		game.Run("tap 500 300");
		Assert.Equal("gameScreen", game.CurrentScreen);
		// The label "2" maps to index 1, one lower.
		Assert.Equal(1, game.manager.GetCurrentLevelIndex());
		game.Run("press Fire1", "press Fire3");
		Assert.Equal("PRACTICE LEVEL <b>2</b>", game.gui.pauseScreenHeaderLabel.Text);
	}

	[Fact]
	public void EndlessModeScoresTimeAndKeepsTheBestTime()
	{
		// Endless mode is played here with premium set.
		Game game = new Game(prefs: new Dictionary<string, float> { { "isPremium", 1 } });
		game.Run("drag 300", "frames 60", "press Fire1");
		Assert.Contains("BEST TIME", game.gui.startGameScreenHeaderLabel.Text);
		game.Play().Run("frames 90");
		Assert.Equal("s", game.scene.scoreTexts[7].text);
		Game.Set(game.player, "distanceTraveled", 7935f);
		game.Run("frames 1");
		// Setting the distance to 7935 and running one frame is expected to give a maximum speed
		// of 1.055 * 60 = 63.3, compared to two decimals.
		Assert.Equal(1.055f * 60f, game.player.maxSpeed, 2);

		game.Walls(1f, Vector2.zero, 0).PlayUntilOver(600);
		Assert.Equal("gameOverScreen", game.CurrentScreen);
		Assert.Contains(" sec", game.gui.gameOverScreenResultsLastLabel.Text);
		// longestTime is written with the "R" format in the invariant culture and read back with
		// GetFloat.
		Assert.True(PlayerPrefs.GetFloat("longestTime") > 1.5f);
		OctagonPart first = game.Parts[0];
		game.Run("press Fire1");
		// The engine's Object is false once destroyed, so restarting is expected to have destroyed
		// the old first wall.
		Assert.False(first);
	}

	[Fact]
	public void PremiumStaysLockedWhileBillingAnswersUnpaid()
	{
		// Start resets BillingService, so every purchase starts unpaid.
		Game game = new Game();
		game.gui.ShowPremium();
		game.Run("click PurchasePremium", "click RestorePurchase");
		Assert.False(game.manager.IsPremium());
		Assert.Equal("premiumScreen", game.CurrentScreen);
		Assert.Contains("billing: purchase premium: not paid", game.Printed);

		game.Run("click HidePremium");
		// After MarkPaid the same purchase click is expected to unlock premium and go back to the
		// main menu.
		BillingService.MarkPaid("premium");
		game.Run("click ShowPremium", "click PurchasePremium");
		Assert.True(game.manager.IsPremium());
		Assert.Equal("mainMenuScreen", game.CurrentScreen);
		Assert.False(game.gui.premiumCorner.IsVisible);
		game.gui.ShowMainMenu();
		Assert.False(game.gui.mainMenuScreenWarningPanel.IsVisible);

		// An Android TV game is expected to be premium without any purchase.
		Assert.True(new Game(androidTV: true).manager.IsPremium());
	}

	[Fact]
	public void EachFullDayWithoutFinishingCutsAFinishedLevel()
	{
		// The time is kept as float seconds from a fixed start; 26 hours ago is one full day plus
		// two hours.
		float now = (float)DateTime.Now.Subtract(new DateTime(2014, 1, 1)).TotalSeconds;
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 2 }, { "lastLevelCutTime", now - 26 * 3600 } });
		Assert.Equal(1, game.manager.GetHighestFinishedLevelIndex());
		Assert.True(game.gui.mainMenuScreenWarningPanel.IsVisible);
		// One day elapsed removes one finished level, and the 22 hours left may show as 21 or 22
		// once the minutes are rounded.
		Assert.Matches(@"^2[12]:\d\d$", game.gui.mainMenuScreenWarningTimeLabel.Text);
	}

	[Fact]
	public void CreditsSwitchControlsToggleSoundResetAndQuit()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 3 } });
		game.Run("click ShowCredits", "click SetTapControl");
		// Changing controls asks first; the alert must offer "change".
		Assert.Contains("change", EtceteraAndroid.OpenAlert);
		game.Run("answer change");
		Assert.False(game.manager.IsSwipeControls());
		// Going back to swipe controls is expected to switch with no alert.
		game.Run("click SetSwipeControl");
		Assert.Null(EtceteraAndroid.OpenAlert);
		Assert.True(game.manager.IsSwipeControls());

		game.Run("click AskToReset", "answer yes");
		// After the reset is answered yes, -1 is expected, below index 0, which the earlier test
		// stores once the first level is finished.
		Assert.Equal(-1, PlayerPrefs.GetInt("highestFinishedLevelIndex"));
		game.Run("click ShowFlowWebPage");
		Assert.Contains("open url: http://studio.example", game.Printed);

		game.Run("click ShowMainMenu", "click ToggleSound");
		Assert.Equal(0, PlayerPrefs.GetInt("isSoundEnabled"));
		Assert.Equal("wSBSpeakerOff_r", game.gui.mainMenuScreenSoundButton.BackgroundSprite);
		game.Run("click AskToQuitApplication");
		Assert.Equal("QUIT GAME", game.gui.alertViewTitleLabel.Text);
		game.Run("click AlertViewRightButtonPressed");
		// Application.Quit sets Engine.QuitRequested and prints "quit".
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ShareSendsTheMessageToThePhonesShareIntent()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 3 }, { "currentLevelIndex", 4 }, { "longestTime", 75.5f } });
		game.manager.UpdateLevelTime(75.5f);
		game.gui.ShowGeneralShare();
		game.gui.ShowFinishedLevelShare();
		game.gui.ShowEndlessLevelTimeShare();
		// Each share ends in AndroidJavaObject's startActivity, which prints the intent's action,
		// type and EXTRA_TEXT value.
		Assert.Contains("share: android.intent.action.SEND text/plain You will both love&hate this game!", game.Printed);
		Assert.Contains("text/plain I reached level 4 in Octagon!", game.Printed);
		// 75.5 seconds is 60 + 15.5, printed as 1 min 15.50 sec.
		Assert.Contains("text/plain I last 1 min 15.50 sec in Octagon!", game.Printed);
	}

	[Fact]
	public void ReviewAndFeedbackOpenThePromptTheStorePageAndTheEmail()
	{
		Game game = new Game().Run("click ShowCredits", "click AskForReview", "click OpenReviewPageInStore", "click AskForFeedback");
		Assert.Contains("review prompt: RATE OCTAGON", game.Printed);
		Assert.Contains("store review page: play store", game.Printed);
		Assert.Contains("e-mail: to support@studio.example | subject Octagon feedback | *** " + SystemInfo.operatingSystem, game.Printed);
		Assert.Contains("v. 1.2.3 ***", game.Printed);
		Assert.Equal("a%20b%26c", game.gui.EscapeURLExtra("a b&c"));
	}

	[Fact]
	public void AndroidTVIsPlayedWithTheArrowsFire1AndFire2()
	{
		Game game = new Game(androidTV: true);
		Assert.Equal("tvMainMenuScreen", game.CurrentScreen);
		game.Run("press Fire1", "press Fire2");
		Assert.Equal("tvPauseScreen", game.CurrentScreen);
		game.Run("press Fire1");
		Assert.Equal("gameScreen", game.CurrentScreen);
		// Walls with no pivots and sides leaves the tunnel empty, so the runner falls at once.
		game.Walls(0f).PlayUntilOver(600);
		Assert.Equal("tvGameOverScreen", game.CurrentScreen);
		Assert.True(game.gui.tvGameOverScreen._RegenerateButton.IsVisible);
		// Setting the vertical axis to -1 and back to 0 is one step down the menu before Fire1
		// selects it.
		game.Run("axis Vertical -1", "axis Vertical 0", "press Fire1");
		Assert.Equal("gameScreen", game.CurrentScreen);
		game.NearEnd(20f).PlayUntilOver(600);
		Assert.Equal("tvFinishScreen", game.CurrentScreen);
		game.Run("press Fire1");
		Assert.Equal("gameScreen", game.CurrentScreen);

		game.Run("press Fire2", "axis Axis6 1", "axis Axis6 0", "press Fire1", "axis Vertical -1", "axis Vertical 0", "axis Vertical -1", "axis Vertical 0", "press Fire1");
		Assert.Equal("tvSettingsScreen", game.CurrentScreen);
		game.Run("axis Vertical -1", "axis Vertical 0", "press Fire1");
		Assert.Equal("tvControlsScreen", game.CurrentScreen);
		game.Run("press Fire2");
		Assert.Equal("tvSettingsScreen", game.CurrentScreen);
		game.Run("press Fire2", "press Fire2");
		// From the settings screen two Fire2 presses are expected to end the run.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CloudProgressTakesTheHigherLevel()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 1 } });
		game.manager.PlayServicesLoadCloudDataForKeySucceeded(0, "4");
		Assert.Equal(4, PlayerPrefs.GetInt("highestFinishedLevelIndex"));
		// A lower cloud value must not lower the level already stored.
		game.manager.PlayServicesLoadCloudDataForKeySucceeded(0, "2");
		Assert.Equal(4, game.manager.GetHighestFinishedLevelIndex());
		Assert.Contains("log: Update level finished: 4", game.Printed);
		game.gui.PlayGameServicesAuthenticationSucceeded(string.Empty);
		game.manager.PlayServicesSubmitScoreFailed(string.Empty, string.Empty);
		Assert.Contains("log: PlayGameServicesAuthenticationSucceeded", game.Printed);
		Assert.Contains("log: PlayServicesSubmitScoreFailed", game.Printed);
	}

	[Fact]
	public void SoundFollowsTheGameAndStaysOffWhenSwitchedOff()
	{
		Game game = new Game();
		AudioManager audio = game.scene.audio;
		Assert.Equal(audio.menuMusic, audio.musicSource.clip);
		Assert.True(audio.musicSource.isPlaying);
		game.Play();
		Assert.Equal(audio.gameMusic, audio.musicSource.clip);
		game.Walls(30f, Vector2.zero, 0).PlayUntilOver(600);
		// PlayOneShot records every clip in oneShots, so the game over sound appears there.
		Assert.Contains(audio.gameOverClip, audio.effectsSource.oneShots);

		game.Run("press Fire2", "press Fire2", "click ToggleSound");
		// AudioSource.isPlaying is false after Stop or Pause, so switching sound off must stop the
		// music.
		Assert.False(audio.musicSource.isPlaying);
		game.Start();
		audio = game.scene.audio;
		game.Play().Run("axis Horizontal 1");
		Assert.False(audio.musicSource.isPlaying);
		// oneShots records every call, so an empty list means the game played no effect at all
		// with sound off.
		Assert.Empty(audio.effectsSource.oneShots);
	}

	[Fact]
	public void MenuVisualsFollowTheTiltTheProgressAndTheScreen()
	{
		Game game = new Game();
		Renderer lens = game.player.GetComponent<LensManager>().backgroundLensParticleSystem.renderer;
		Material strip = game.scene.strips.strips[0].material;
		Assert.False(lens.enabled);
		Assert.Equal(game.scene.strips.menuColor.r, strip.GetColor("_Color").r);

		// Two walls at the same pivot, sides 0 and 7, give the runner a floor and a neighbour.
		game.Play().Walls(2000f, Vector2.zero, 0, Vector2.zero, 7).Run("frames 30");
		Assert.True(lens.enabled);
		Assert.Equal(game.scene.strips.gameColor.r, strip.GetColor("_Color").r);
		Quaternion before = game.scene.strips.strips[0].transform.localRotation;
		game.Run("axis Horizontal -1", "frames 5");
		Assert.NotEqual(before.z, game.scene.strips.strips[0].transform.localRotation.z);

		game.Walls(0f).PlayUntilOver(600);
		RadialSprite red = Game.Get<RadialSprite>(game.gui, "redOctagon");
		// The red octagon's progress is expected to equal the share of the level covered, to four
		// decimals.
		Assert.Equal(game.Distance / game.manager.GetLevelLength(), red.RadialSpriteProgress, 4);
		Assert.True(red.renderer.enabled);

		// Input.acceleration starts at (0, 0, -1), a still device face up; an x of 0.5 tilts it.
		Input.acceleration = new Vector3(0.5f, 0f, -1f);
		game.Run("frames 60");
		Assert.True(game.scene.gyro.tiltFactor > 0.4f);
		Assert.True(game.scene.gyro.cameraForwardDir.x > 0.1f);
	}
}
