/*
 * Checks the game's rules by building a scene through the Game and GameScene helpers, writing
 * stored prefs, driving frames and input with script strings, and reading private fields and
 * methods by reflection through Game.Get, Game.Set and Game.Call. The generator tests replace the
 * generator's static number source with a scripted one and put the old one back in a finally
 * block. Several tests rebuild the scene after changing PlayerPrefs, so within a test the order of
 * pref writes and builds matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that play rests on, class by class.</summary>
public class OctagonManagerRules
{
	[Fact]
	public void LoadingClampsTheStoredIndicesAndKeepsEndlessOnlyWithPremium()
	{
		PlayerPrefs.Load(null);
		// With highest finished index 1, the first unfinished level is 2, so the stored 5 and 7
		// are expected to come back as 2.
		PlayerPrefs.SetInt("highestFinishedLevelIndex", 1);
		PlayerPrefs.SetInt("currentLevelIndex", 5);
		PlayerPrefs.SetInt("lastPlayedLevelIndex", 7);
		// Endless mode is stored as on, but whether it survives depends on the Build flag and
		// isPremium: off for Build(false), on for Build(true), and on again for Build(false) once
		// isPremium is 1.
		PlayerPrefs.SetInt("isEndlessMode", 1);
		OctagonManager manager = GameScene.Build(false).manager;
		Assert.Equal(2, manager.GetCurrentLevelIndex());
		Assert.Equal(2, manager.GetLastPlayedLevelIndex());
		Assert.False(manager.IsEndlessMode());

		Assert.True(GameScene.Build(true).manager.IsEndlessMode());
		PlayerPrefs.SetInt("isPremium", 1);
		Assert.True(GameScene.Build(false).manager.IsEndlessMode());
	}

	[Fact]
	public void LevelIndicesStayBetweenZeroAndTheFirstUnfinishedLevel()
	{
		// Highest finished index 2 makes 3 the upper bound for the current index, so -3 comes back
		// as 0 and 9 is stored as 3.
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 2 } });
		game.manager.SetCurrentLevelIndex(-3);
		Assert.Equal(0, game.manager.GetCurrentLevelIndex());
		game.manager.SetCurrentLevelIndex(9);
		Assert.Equal(3, PlayerPrefs.GetInt("currentLevelIndex"));

		// A finish at index 0 is below the stored highest of 2, so neither the highest index nor
		// the longest distance may change, and the 50 recorded here must not show up as the
		// longest distance.
		game.manager.UpdateLevelDistance(50f);
		game.manager.UpdateFinishedLevelIndex(0);
		Assert.Equal(2, game.manager.GetHighestFinishedLevelIndex());
		Assert.Equal(0f, game.manager.GetLongestDistance());
		// Finishing index 3 raises the highest to 3 and moves the current index one past it, to 4.
		game.manager.UpdateFinishedLevelIndex(3);
		Assert.Equal(3, PlayerPrefs.GetInt("highestFinishedLevelIndex"));
		Assert.Equal(4, game.manager.GetCurrentLevelIndex());

		// A cut of 9, more than the levels finished, bottoms out at -1, meaning none finished, and
		// puts the current and last played indices back at 0.
		game.manager.CutLevelProgress(9);
		Assert.Equal(-1, PlayerPrefs.GetInt("highestFinishedLevelIndex"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevelIndex"));
		Assert.Equal(0, game.manager.GetLastPlayedLevelIndex());
	}
}

public class OctagonGeneratorRules
{
	/// <summary>A number source that always gives the same number, kept in the range asked for.</summary>
	private class Constant : System.Random
	{
		private int value;
		public Constant(int value) { this.value = value; }
		/// <summary>
		/// Clamping to maxValue - 1 keeps the fixed number a valid index when fewer choices are
		/// asked for; for example, Constant(2).Next(2) gives 1.
		/// </summary>
		public override int Next(int maxValue) { return Math.Min(value, maxValue - 1); }
		/// <summary>
		/// The lower bound wins over the fixed value; for example, Constant(0).Next(3, 8) gives 3.
		/// </summary>
		public override int Next(int minValue, int maxValue) { return Math.Max(minValue, Math.Min(value, maxValue - 1)); }
	}

	/// <summary>Gives a number first (the variant a pattern draws), then seeded random numbers.</summary>
	private class FirstThen : System.Random
	{
		private int first;
		/// <summary>
		/// Seeding the base with 7 makes the numbers after the first one repeat from run to run.
		/// </summary>
		public FirstThen(int first) : base(7) { this.first = first; }
		public override int Next(int maxValue)
		{
			// A negative first means the scripted number is spent. FirstThen(2).Next(2) gives 1,
			// and every later Next(int) call falls through to the seeded base.
			int value = first < 0 ? base.Next(maxValue) : Math.Min(first, maxValue - 1);
			first = -1;
			return value;
		}
	}

	/// <summary>
	/// This is the generator's private static number source, read and replaced by reflection.
	/// </summary>
	private static FieldInfo randomizer = typeof(OctagonGenerator).GetField("randomizer", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>
	/// Swaps in the given numbers while run executes and puts the previous source back even if run
	/// throws, so an assertion failing inside it cannot leave fixed numbers behind for other tests.
	/// </summary>
	private static T WithNumbers<T>(System.Random numbers, Func<T> run)
	{
		object before = randomizer.GetValue(null);
		randomizer.SetValue(null, numbers);
		try
		{
			return run();
		}
		finally
		{
			randomizer.SetValue(null, before);
		}
	}

	/// <summary>Runs one pattern from a fresh start and lists the parts it lays.</summary>
	private static List<string> Pattern(OctagonGenerator generator, string method)
	{
		// Resets the generator's private position, side and difficulty state so every pattern
		// starts at z 0 on side 0 with no previous part, which lets runs of different methods be
		// compared string for string.
		Game.Set(generator, "selectedLevel", 10);
		Game.Set(generator, "isEndlessMode", false);
		Game.Set(generator, "levelLength", 3000f);
		Game.Set(generator, "difficultyMultiplier", 1f);
		Game.Set(generator, "difficultyMaxGenTypes", 2);
		Game.Set(generator, "currentZ", 0f);
		Game.Set(generator, "prevCurrentZ", 0f);
		Game.Set(generator, "currentSide", 0);
		Game.Set(generator, "currentOctagonPart", null);
		// The generator's own lists are cleared rather than replaced, so the called method fills
		// the same instances that are read back below.
		List<OctagonPart> parts = Game.Get<List<OctagonPart>>(generator, "parts");
		List<OctagonPart> obstacles = Game.Get<List<OctagonPart>>(generator, "obstacles");
		parts.Clear();
		obstacles.Clear();
		Game.Call(generator, method);
		// Each part becomes a string of side, pivot, from and to, with walls before obstacles, so
		// two equal lists mean the same layout in the same order.
		List<string> layout = parts.Concat(obstacles).Select(p => p.GetSide() + " " + p.GetPivot() + " " + p.GetFromPos() + " " + p.GetToPos()).ToList();
		// Destroying the laid objects keeps them out of later runs in the same scene.
		foreach (OctagonPart part in parts.Concat(obstacles))
		{
			UnityEngine.Object.Destroy(part.gameObject);
		}
		return layout;
	}

	private static int[] GeneratorTypes(OctagonGenerator generator)
	{
		return Game.Get<int[]>(generator, "generatorTypes");
	}

	[Fact]
	public void EveryPatternAndEachOfItsVariantsIsFoundAndRuns()
	{
		OctagonGenerator generator = new Game().scene.generator;
		// Every listed type is run with 0, 1 and 2 as its first drawn number, and each run must
		// lay at least one part.
		foreach (int type in GeneratorTypes(generator))
		{
			for (int variant = 0; variant <= 2; variant++)
			{
				List<string> layout = WithNumbers(new FirstThen(variant), () => Pattern(generator, "Generator" + type.ToString("0000")));
				Assert.NotEmpty(layout);
			}
		}
		// This is the reverse check: every private method named Generator, then S or O, then four
		// digits must have its number in the type list. Substring(10) skips the ten letters before
		// the digits, so GeneratorO0062 gives 62.
		foreach (MethodInfo method in typeof(OctagonGenerator).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Where(m => Regex.IsMatch(m.Name, "^Generator[SO]\\d{4}$")))
		{
			Assert.Contains(int.Parse(method.Name.Substring(10)), GeneratorTypes(generator));
		}
	}

	[Fact]
	public void WallsCoverEveryZOfTheReturnedLengthOnSidesZeroToSeven()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 40 } });
		// Level -1 passes true as the second argument with level 0. Levels 0 to 40 are all
		// reachable because the stored highest index is 40.
		for (int level = -1; level <= 40; level++)
		{
			List<OctagonPart> parts = new List<OctagonPart>();
			Vector2 pivot = Vector2.zero;
			int side = 0;
			float length = game.scene.generator.GenerateLevel(Math.Max(level, 0), level < 0, parts, ref pivot, ref side);

			float reach = 0f;
			// Sorted by start, each wall must begin at or before the furthest end seen so far. For
			// example, walls at 0–100 and 100–250 leave no gap, but a next wall starting at 260
			// would. Walls starting past the returned length are left out.
			foreach (OctagonPart wall in parts.Where(p => !p.IsObstacle() && p.GetFromPos() <= length).OrderBy(p => p.GetFromPos()))
			{
				Assert.True(wall.GetFromPos() <= reach, "gap before " + wall.GetFromPos() + " on level " + level);
				reach = Math.Max(reach, wall.GetToPos());
			}
			Assert.True(reach >= length);
			Assert.All(parts, p => Assert.InRange(p.GetSide(), 0, 7));
			// The side handed back through the ref argument must also be a face from 0 to 7.
			Assert.InRange(side, 0, 7);
			foreach (OctagonPart part in parts)
			{
				UnityEngine.Object.Destroy(part.gameObject);
			}
		}
	}

	[Fact]
	public void APatternThatForbidsARepeatIsNotDrawnTwiceInARow()
	{
		OctagonGenerator generator = new Game().scene.generator;
		int[] types = GeneratorTypes(generator);
		// A copy is patched so the original array can be restored after the run.
		int[] patched = (int[])types.Clone();
		// the opposite pattern (never twice in a row) first, the plain one after it
		patched[0] = 10;
		for (int i = 1; i < patched.Length; i++)
		{
			patched[i] = 0;
		}
		Game.Set(generator, "generatorTypes", patched);
		List<OctagonPart> parts = new List<OctagonPart>();
		Vector2 pivot = Vector2.zero;
		int side = 0;
		// With Constant(0) every draw picks the first entry of the type list. If pattern 10 could
		// follow itself, only its two faces would be used, so more than two faces shows the draw
		// moved on to type 0.
		WithNumbers(new Constant(0), () => generator.GenerateLevel(0, false, parts, ref pivot, ref side));
		Game.Set(generator, "generatorTypes", types);

		// the opposite pattern alone only ever uses two faces
		Assert.True(parts.Select(p => p.GetSide()).Distinct().Count() > 2);
	}

	[Fact]
	public void Pattern0062DrawsItsOwnVariants()
	{
		OctagonGenerator generator = new Game().scene.generator;
		// The layout drawn through the 0062 dispatcher must equal a direct GeneratorO0062 run
		// under the same numbers and differ from GeneratorO0060.
		List<string> drawn = WithNumbers(new Constant(2), () => Pattern(generator, "Generator0062"));
		Assert.Equal(WithNumbers(new Constant(2), () => Pattern(generator, "GeneratorO0062")), drawn);
		Assert.NotEqual(WithNumbers(new Constant(2), () => Pattern(generator, "GeneratorO0060")), drawn);
	}

	[Fact]
	public void TheDoubleQuadStripEndsOnTheSideOfItsLastPanel()
	{
		OctagonGenerator generator = new Game().scene.generator;
		List<string> layout = WithNumbers(new Constant(0), () => Pattern(generator, "Generator1050"));
		// The first field of the last layout string is the side of the last part laid, which must
		// match the generator's current side afterwards.
		Assert.Equal(int.Parse(layout.Last().Split(' ')[0]), Game.Get<int>(generator, "currentSide"));
	}

	[Fact]
	public void SideAndPivotHelpersStepAroundTheOctagon()
	{
		OctagonGenerator generator = new Game().scene.generator;
		// For faces 20 from the centre, a corner lies 20 * tan 22.5°, about 8.28, along the face
		// from its middle.
		float edge = Mathf.Tan(22.5f * Mathf.Deg2Rad) * 20f;
		Assert.Equal(-edge, generator.LeftPivot(Vector2.zero, 0).x, 4);
		Assert.Equal(edge, generator.RightPivot(Vector2.zero, 2).y, 4);
		// The opposing pivot is 20 across from the given one: along -y for side 0 and along +x for
		// side 2.
		Assert.Equal(-20f, generator.OpposingPivot(Vector2.zero, 0).y, 4);
		Assert.Equal(20f, generator.OpposingPivot(Vector2.zero, 2).x, 4);
		Vector2 outer = generator.RightOuterPivot(Vector2.zero, 0);
		// The right outer pivot of side 0 lies 20 * sin 45°, about 14.14, along x.
		Assert.Equal(20f * Mathf.Sin(45f * Mathf.Deg2Rad), outer.x, 4);
		Assert.Equal(0, generator.LeftOuterSide(7));
		Assert.Equal(7, generator.RightOuterSide(0));
		Assert.Equal(7, generator.LeftInnerSide(0));
		Assert.Equal(2, generator.OpposingSide(6));
		// ClampSide wraps into 0 to 7, so -1 gives 7, -15 gives 1 (-15 + 16) and 11 gives 3 (11 -
		// 8).
		Assert.Equal(7, Game.Call(generator, "ClampSide", -1));
		Assert.Equal(1, Game.Call(generator, "ClampSide", -15));
		Assert.Equal(3, Game.Call(generator, "ClampSide", 11));
	}
}

public class PlayerRules
{
	[Theory]
	[InlineData(5, 37.5f)]
	[InlineData(10, 45f)]
	[InlineData(20, 51f)]
	[InlineData(40, 60f)]
	[InlineData(50, 60.9f)]
	[InlineData(60, 61.5f)]
	public void TheSpeedCapFollowsTheLevelBand(int level, float cap)
	{
		// A highest index of 99 keeps the stored level from being clamped, so the cap read after
		// ResetPlayer belongs to that level. The expected caps rise from 37.5 at level 5 to 61.5
		// at level 60.
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 99 }, { "currentLevelIndex", level } });
		game.player.ResetPlayer();
		Assert.Equal(cap, game.player.maxSpeed, 3);
	}

	[Fact]
	public void AMoveGoesInnerThenOuterThenFlatAsTheFloorAllows()
	{
		Game game = new Game().Play();
		OctagonGenerator g = game.scene.generator;
		// Walls takes a length and then pivot and side pairs. With inner face 7 present, the left
		// move lands on 7 at pivot zero. With only outer face 1, it lands on 1 at the left outer
		// pivot. With only face 0, it stays on 0 and moves to the left pivot.
		game.Walls(2000f, Vector2.zero, 0, Vector2.zero, 7, g.LeftOuterPivot(Vector2.zero, 0), 1).Run("frames 30", "axis Horizontal -1", "axis Horizontal 0", "frames 20");
		Assert.Equal(7, game.Side);
		Assert.Equal(Vector2.zero, Game.Get<Vector2>(game.player, "pivot"));

		game.Play().Walls(2000f, Vector2.zero, 0, g.LeftOuterPivot(Vector2.zero, 0), 1).Run("frames 30", "axis Horizontal -1", "axis Horizontal 0", "frames 20");
		Assert.Equal(1, game.Side);
		Assert.Equal(g.LeftOuterPivot(Vector2.zero, 0).x, Game.Get<Vector2>(game.player, "pivot").x, 3);

		game.Play().Walls(2000f, Vector2.zero, 0, g.LeftPivot(Vector2.zero, 0), 0).Run("frames 30", "axis Horizontal -1", "axis Horizontal 0", "frames 20");
		Assert.Equal(0, game.Side);
		Assert.Equal(g.LeftPivot(Vector2.zero, 0).x, Game.Get<Vector2>(game.player, "pivot").x, 3);
		// All three moves leave the game on the game screen, so a move onto a missing face does
		// not end the run.
		Assert.Equal("gameScreen", game.CurrentScreen);
	}

	[Fact]
	public void SwipesByDirectionAndTapsByHalfWithTheCornerLeftAlone()
	{
		// Faces 0, 1, 2, 5 and 6 all exist, so every expected move has a floor to land on.
		Game game = new Game().Play().Walls(5000f, Vector2.zero, 0, Vector2.zero, 1, Vector2.zero, 2, Vector2.zero, 5, Vector2.zero, 6).Run("frames 30");
		// A swipe of +120 x and +10 y goes to face 1, one of +120 y goes to 5, and the following
		// swipe of -120 y leaves the side at 5.
		game.Run("swipe 500 300 620 310", "frames 20");
		Assert.Equal(1, game.Side);
		game.Run("swipe 500 300 500 420", "frames 30");
		Assert.Equal(5, game.Side);
		game.Run("swipe 500 300 500 180", "frames 20");
		Assert.Equal(5, game.Side);

		game.manager.SetSwipeControls(false);
		// With tap control, a tap at 900,100 goes to 6, the corner tap at 1130,635 changes
		// nothing, and one at 300,500 goes to 2.
		game.Run("tap 900 100", "frames 20");
		Assert.Equal(6, game.Side);
		game.Run("tap 1130 635", "frames 20");
		Assert.Equal(6, game.Side);
		game.Run("tap 300 500", "frames 30");
		Assert.Equal(2, game.Side);
	}

	[Fact]
	public void AnObstacleCountsOnceAndShakesTheCamera()
	{
		Game game = new Game().Play().Walls(5000f, Vector2.zero, 0);
		// Two obstacles sit on face 0, at z 20–25 and 60–65. After 110 frames the player is past
		// only the first, after 70 more past both, and each obstacle must add exactly one hit.
		foreach (float z in new[] { 20f, 60f })
		{
			OctagonPart obstacle = ((GameObject)UnityEngine.Object.Instantiate(game.scene.generator.obstaclePrefab)).GetComponent<OctagonPart>();
			obstacle.SetPart(Vector2.zero, 0, z, z + 5f);
		}
		game.Run("frames 110");
		Assert.InRange(game.Distance, 25f, 60f);
		Assert.Equal(1, Game.Get<int>(game.player, "hitObstaclesCount"));
		game.Run("frames 70");
		Assert.InRange(game.Distance, 65f, 100f);
		Assert.Equal(2, Game.Get<int>(game.player, "hitObstaclesCount"));
		// After the second hit, shake time must still be running and the camera must sit off x 0.
		Assert.True(Game.Get<float>(game.player, "cameraShakeTime") > 0f);
		Assert.NotEqual(0f, game.scene.camera.transform.localPosition.x);
	}
}

public class GUIManagerRules
{
	private static string Score(Game game)
	{
		// Joins the text of only the enabled score labels, so a hidden label counts as empty.
		return string.Concat(game.scene.scoreTexts.Where(t => t.renderer.enabled).Select(t => t.text));
	}

	[Fact]
	public void TheScoreShowsTimeInEndlessAndAPercentageOtherwise()
	{
		Game game = new Game();
		// 0.05125 of the level length shows as 5.12%. Twice the length leaves the labels empty,
		// while the text formatter on its own caps at 100.00%.
		game.gui.UpdateScoreLabel(1f, game.manager.GetLevelLength() * 0.05125f);
		Assert.Equal("5.12%", Score(game));
		game.gui.UpdateScoreLabel(1f, game.manager.GetLevelLength() * 2f);
		Assert.Equal(string.Empty, Score(game));
		game.manager.SetEndlessMode(true);
		// 65.43 seconds shows as 1:05.43s, and times under a minute show seconds only, as 5.25s.
		game.gui.UpdateScoreLabel(65.43f, 0f);
		Assert.Equal("1:05.43s", Score(game));
		game.gui.UpdateScoreLabel(5.25f, 0f);
		Assert.Equal("5.25s", Score(game));
		Assert.Equal("1 min 05.50 sec", Game.Call(game.gui, "FormatScoreTimeToText", 65.5f));
		Assert.Equal("100.00%", Game.Call(game.gui, "FormatScoreDistanceToText", game.manager.GetLevelLength() * 3f));
	}

	[Fact]
	public void PremiumIsNeverCutAndTheCutWaitsForTheMenus()
	{
		// The current time is taken in seconds since a fixed start, the unit lastLevelCutTime is
		// stored in, so subtracting 50 * 3600 makes the last cut 50 hours old.
		float now = (float)DateTime.Now.Subtract(new DateTime(2014, 1, 1)).TotalSeconds;
		// With premium, the highest index stays at 2 and the warning panel stays hidden.
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 2 }, { "isPremium", 1 }, { "lastLevelCutTime", now - 50 * 3600 } });
		Assert.Equal(2, game.manager.GetHighestFinishedLevelIndex());
		Assert.False(game.gui.mainMenuScreenWarningPanel.IsVisible);

		game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 2 } }).Play();
		// Without premium, the 50 hours are set directly. During play and after Fire3 the index
		// holds at 2, and it drops to 0 only after ShowStartGame and one more frame.
		Game.Set(game.gui, "timeSinceLastLevelCut", 50f * 3600f);
		game.Run("frames 2");
		Assert.Equal(2, game.manager.GetHighestFinishedLevelIndex());
		game.Run("press Fire3");
		Assert.Equal(2, game.manager.GetHighestFinishedLevelIndex());
		game.gui.ShowStartGame();
		game.Run("frames 1");
		Assert.Equal(0, game.manager.GetHighestFinishedLevelIndex());
	}

	[Fact]
	public void ACancelledAlertChangesNothing()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 3 } });
		// Every alert opened here is cancelled, so the finished index and swipe control must stay
		// as they were.
		game.Run("click ShowCredits", "click AskToReset", "cancel", "click SetTapControl", "cancel");
		Assert.Equal(3, game.manager.GetHighestFinishedLevelIndex());
		Assert.True(game.manager.IsSwipeControls());
	}

	[Fact]
	public void TheReviewPromptComesEveryOtherFinishAtMostThreeTimes()
	{
		Game game = new Game(prefs: new Dictionary<string, float> { { "highestFinishedLevelIndex", 3 } });
		List<int> prompted = new List<int>();
		// Counting printed prompt lines before and after each finish shows which finishes
		// prompted: 1, 3 and 5 of eight, with a stored count of 3.
		for (int finish = 1; finish <= 8; finish++)
		{
			int before = Regex.Matches(game.Printed, "review prompt").Count;
			game.gui.ShowFinish();
			if (Regex.Matches(game.Printed, "review prompt").Count > before)
			{
				prompted.Add(finish);
			}
		}
		Assert.Equal(new[] { 1, 3, 5 }, prompted);
		Assert.Equal(3, PlayerPrefs.GetInt("askForReviewShowCount"));
	}
}

public class PartRules
{
	[Fact]
	public void TVFocusStaysOnVisibleButtonsWithinTheScreen()
	{
		Game game = new Game(androidTV: true);
		TVMainMenuScreen menu = game.gui.tvMainMenuScreen;
		// Vertical 1 focuses Classic. Three Axis4 presses, each released, then move focus to
		// Settings.
		game.Run("axis Vertical 1", "axis Vertical 0");
		Assert.True(menu._ClassicButton.HasFocus);
		game.Run("axis Axis4 1", "axis Axis4 0", "axis Axis4 1", "axis Axis4 0", "axis Axis4 1", "axis Axis4 0");
		Assert.True(menu._SettingsButton.HasFocus);

		game.manager.SetEndlessMode(true);
		// In endless mode the game over screen opens with Retry focused, and one Vertical -1 step
		// after a frame moves focus to Menu.
		game.gui.ShowTVGameOver(1f, 0f);
		Assert.True(game.gui.tvGameOverScreen._RetryButton.HasFocus);
		game.Run("frames 1", "axis Vertical -1", "axis Vertical 0");
		Assert.True(game.gui.tvGameOverScreen._MenuButton.HasFocus);
	}

	private static float Area(Mesh mesh)
	{
		// Sums half of each triangle's cross-product magnitude, which gives the mesh's area
		// whatever the winding.
		float area = 0f;
		for (int i = 0; i < mesh.triangles.Length; i += 3)
		{
			Vector3 a = mesh.vertices[mesh.triangles[i]];
			area += Vector3.Cross(mesh.vertices[mesh.triangles[i + 1]] - a, mesh.vertices[mesh.triangles[i + 2]] - a).magnitude / 2f;
		}
		return area;
	}

	[Fact]
	public void TheRadialOctagonFillsByItsProgress()
	{
		Game game = new Game();
		RadialSprite sprite = Game.Get<RadialSprite>(game.gui, "blueOctagon");
		Mesh mesh = sprite.GetComponent<MeshFilter>().mesh;
		// The full octagon is expected to have area 2√2, about 2.83. Half progress must give half
		// of that, and 0.3 about 0.3 of it to one decimal.
		float octagon = 2f * (float)Math.Sqrt(2.0);
		sprite.RadialSpriteProgress = 1f;
		Assert.Equal(octagon, Area(mesh), 3);
		sprite.RadialSpriteProgress = 0.5f;
		Assert.Equal(octagon / 2f, Area(mesh), 3);
		sprite.RadialSpriteProgress = 0.3f;
		Assert.Equal(0.3f * octagon, Area(mesh), 1);
		// NaN progress must leave a mesh of zero area.
		sprite.RadialSpriteProgress = 0f / 0f;
		Assert.Equal(0f, Area(mesh));
		Assert.All(mesh.colors32, c => Assert.Equal(19, c.r));
	}

	[Fact]
	public void MutedSoundResumesNoMusic()
	{
		Game game = new Game();
		AudioManager audio = game.scene.audio;
		// With sound off, resuming music and starting a level leave the music silent. Turning
		// sound back on must start the game music.
		audio.SetSoundEnabled(false);
		audio.ResumeMusic();
		audio.StartLevel();
		Assert.False(audio.musicSource.isPlaying);
		audio.SetSoundEnabled(true);
		Assert.True(audio.musicSource.isPlaying);
		Assert.Equal(audio.gameMusic, audio.musicSource.clip);
	}
}
