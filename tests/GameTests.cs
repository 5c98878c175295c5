using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test for each part of the game: scenes load through Scenes and frames run through the stand-in's
/// loop, as the example program does.
/// </summary>
public class GameTests {
	/// <summary>
	/// Clears the saved prefs file, fixes the random seed so frame-by-frame results repeat, and
	/// undoes any timeScale a previous test's pause or lose left behind.
	/// </summary>
	public GameTests(){
		PlayerPrefs.DeleteAll ();
		Random.InitState (1);
		Time.timeScale = 1;
	}

	// Loads a scene and runs its first frame of no time; change edits the scene before that frame.
	static void Load(string scene, Action change = null){
		// Replaced on every call so change runs right after the scene is built but before that
		// frame's Awake and Start calls.
		PlayerLoop.SceneLoader = s => {
			Scenes.Load (s);
			change?.Invoke ();
		};
		Application.LoadLevel (scene);
		PlayerLoop.Frame (0);
	}

	static void Run(float seconds){
		// Rounds to whole frames; for example, Run(7f / 60) runs 7 frames and Run(3) runs 180.
		for (int i = 0; i < Math.Round (seconds * 60); i++) {
			PlayerLoop.Frame (1f / 60);
		}
	}

	static T Get<T>(string name){
		// Throws if no active object has the name, which fails the test at that point.
		return GameObject.Find (name).GetComponent<T> ();
	}

	static StringWriter Capture(){
		var output = new StringWriter ();
		Console.SetOut (output);
		return output;
	}

	[Fact]
	public void GameStartsInPlayWithDefaultStats(){
		// Set to 0 first so the assertion proves that starting a game puts timeScale back to 1.
		Time.timeScale = 0;
		Load ("game");
		var gm = Get<GameManager> ("GameManager");
		Assert.Equal ((GameManager.GameState.Play, 1f), (gm.gameState, Time.timeScale));
		var p = gm.playerInfo;
		Assert.Equal (new[] { 0, 1, 40, 80, 40 }, new[] { p.XP, p.PLEVEL, p.PHEALTH, p.PENERGY, p.PFOOD });
	}

	[Fact]
	public void ChangeStatePausesResumesAndIgnoresUnknownNames(){
		Load ("game");
		var gm = Get<GameManager> ("GameManager");
		gm.ChangeState ("Pause");
		Assert.Equal ((GameManager.GameState.Pause, 0f), (gm.gameState, Time.timeScale));
		// An unknown state name leaves both the state and timeScale as they were.
		gm.ChangeState ("Stop");
		Assert.Equal ((GameManager.GameState.Pause, 0f), (gm.gameState, Time.timeScale));
		gm.ChangeState ("Play");
		Assert.Equal ((GameManager.GameState.Play, 1f), (gm.gameState, Time.timeScale));
	}

	[Fact]
	public void WinShowsThreeStarsAndNeverLowersProgress(){
		Load ("game");
		var gm = Get<GameManager> ("GameManager");
		gm.playerInfo.LevelCurrent = 2;
		gm.playerInfo.LevelEnded = 1;
		gm.Win ();
		Assert.True (gm.screenWin.activeInHierarchy);
		Assert.False (gm.screenGame.activeInHierarchy);
		Assert.Same (gm.star [3], gm.screenWin.transform.Find ("Image").GetComponent<Image> ().sprite);
		// Level 2 gets 3 stars saved under "lvl2", and LevelEnded rises from 1 to 2.
		Assert.Equal ((3, 2), (PlayerPrefs.GetInt ("lvl2"), gm.playerInfo.LevelEnded));

		PlayerPrefs.SetInt ("lvl1", 5);
		gm.playerInfo.LevelCurrent = 1;
		gm.Win ();
		// A lower level won with fewer stars keeps its saved 5 and leaves LevelEnded at 2.
		Assert.Equal ((5, 2), (PlayerPrefs.GetInt ("lvl1"), gm.playerInfo.LevelEnded));
	}

	[Fact]
	public void LoseShowsTheLoseScreenAndStopsTime(){
		Load ("game");
		var gm = Get<GameManager> ("GameManager");
		gm.Lose ();
		Assert.True (gm.screenLose.activeInHierarchy);
		Assert.False (gm.screenGame.activeInHierarchy);
		Assert.Equal ((GameManager.GameState.Lose, 0f), (gm.gameState, Time.timeScale));
	}

	[Fact]
	public void LeavingALevelSavesRaisedStatsAndLoadsTheNextScene(){
		Load ("game");
		var gm = Get<GameManager> ("GameManager");
		gm.playerInfo.LevelCurrent = 3;
		gm.playerInfo.PHEALTH = 30;
		gm.playerInfo.PENERGY = 10;
		gm.playerInfo.PFOOD = 20;
		gm.LevelNext ();
		// LevelNext only asks for a scene; the swap happens at the start of this frame, which is
		// why a new GameManager is found.
		PlayerLoop.Frame (0);
		var next = Get<GameManager> ("GameManager");
		Assert.NotSame (gm, next);
		var p = next.playerInfo;
		// Starting values 30, 10 and 20 come back as 50, 75 and 50, and the level moves from 3 to
		// 4.
		Assert.Equal (new[] { 4, 50, 75, 50 }, new[] { p.LevelCurrent, p.PHEALTH, p.PENERGY, p.PFOOD });

		next.LoadMenu ();
		PlayerLoop.Frame (0);
		var mm = Get<MenuManager> ("MenuManager");
		Assert.Equal ((Vector2.zero, new Vector2 (10000, 0)), (mm.MainMenu.anchoredPosition, mm.LevelMenu.anchoredPosition));

		Load ("game");
		Get<GameManager> ("GameManager").LoadMenulLevel ();
		PlayerLoop.Frame (0);
		mm = Get<MenuManager> ("MenuManager");
		Assert.Equal ((new Vector2 (10000, 0), Vector2.zero), (mm.MainMenu.anchoredPosition, mm.LevelMenu.anchoredPosition));
		Assert.Equal (0, PlayerPrefs.GetInt ("param_level"));
	}

	[Fact]
	public void MenuButtonsShowSavedStarsTheNextLevelAndLocks(){
		PlayerPrefs.SetInt ("LevelEnded", 2);
		PlayerPrefs.SetInt ("lvl1", 3);
		PlayerPrefs.SetInt ("lvl2", 1);
		Load ("menu");
		var mm = Get<MenuManager> ("MenuManager");
		var buttons = mm.lvlButton;
		// With LevelEnded 2, levels 1 and 2 show their saved 3 and 1 stars, level 3 is open with
		// star 0, and levels 4 and 5 show star 4.
		Assert.Equal (new[] { mm.star [3], mm.star [1], mm.star [0], mm.star [4], mm.star [4] },
			buttons.Select (b => b.transform.Find ("Image").GetComponent<Image> ().sprite));
		Assert.Equal (new[] { null, null, null, mm.blocked, mm.blocked }, buttons.Select (b => b.GetComponent<Image> ().sprite));
		Assert.Equal (new[] { true, true, true, false, false }, buttons.Select (b => b.transform.Find ("Text").GetComponent<Text> ().enabled));
	}

	[Fact]
	public void MenuLoadsOnlyOpenLevelsAndSurvival(){
		Load ("menu");
		var menu = GameObject.Find ("MenuManager");
		// Level 2 is locked while nothing is saved, so no LevelCurrent is written.
		menu.SendMessage ("LoadLevel", 2);
		Assert.False (PlayerPrefs.HasKey ("LevelCurrent"));
		menu.SendMessage ("LoadLevel", 1);
		Assert.True (Get<Text> ("Loading").enabled);
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelCurrent"));
		PlayerLoop.Frame (0);
		Assert.NotNull (GameObject.Find ("GameManager"));

		PlayerPrefs.SetInt ("LevelEnded", 5);
		Load ("menu");
		var mm = Get<MenuManager> ("MenuManager");
		// Level 6 is past LevelMax 5 and is ignored, so LevelCurrent stays at 1 from the earlier
		// choice.
		mm.LoadLevel (6);
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelCurrent"));
		mm.SetGameMode (2);
		mm.LoadSurvival ();
		Assert.Equal ((10, 2), (PlayerPrefs.GetInt ("LevelCurrent"), PlayerPrefs.GetInt ("GAMEMODE")));
	}

	[Fact]
	public void BarColoursItsIndicatorAndClampsIt(){
		Load ("game");
		var bar = Get<Bar> ("HealthBar");
		Assert.Equal (Color.green, bar.BarIndicator.GetComponent<Image> ().color);
		// A zero maximum is refused, and SetCurrent clamps into 0 to 40.
		bar.SetMax (0);
		Assert.Equal (40, bar.pmax);
		bar.SetCurrent (-5);
		Assert.Equal (0, bar.pcur);
		bar.SetCurrent (100);
		Assert.Equal (40, bar.pcur);
		bar.SetCurrent (10);
		// 10 of 40 gives an x scale of 0.25.
		Assert.Equal (new Vector3 (0.25f, 1, 1), bar.BarIndicator.transform.localScale);
	}

	[Fact]
	public void HurtWhaleNearThePlayerTurnsToItAndBites(){
		Load ("game");
		var whale = GameObject.Find ("Whale");
		var player = Get<PlayerController> ("GameManager");
		whale.transform.position = new Vector3 (10, 0, 10);
		// At full health the whale does not bite even within about 14 units.
		Run (3);
		Assert.Equal (40, player.healthCurrent);

		whale.GetComponent<BotController> ().healthCurrent = 90;
		var output = Capture ();
		// Up to 600 frames, 10 seconds, for the first bite.
		for (int i = 0; i < 600 && player.healthCurrent == 40; i++) {
			PlayerLoop.Frame (1f / 60);
		}
		// One bite costs 2 health, 40 to 38.
		Assert.Equal (38, player.healthCurrent);
		Assert.Contains ("Sound: soundPunch", output.ToString ());
		var fade = Get<Image> ("FadeRed");
		Assert.Equal ((1f, 0f, 0f), (fade.color.r, fade.color.g, fade.color.b));
		Assert.True (fade.color.a > 0.9f);
		var toPlayer = (GameObject.Find ("Player").transform.position - whale.transform.position);
		var facing = whale.transform.forward;
		// The cosine between the whale's facing and the way to the player, on the ground plane, is
		// over 0.99, so it faces almost straight at the player.
		Assert.True ((facing.x * toPlayer.x + facing.z * toPlayer.z) / Math.Sqrt (toPlayer.sqrMagnitude) > 0.99);

		whale.SetActive (false);
		// With no more bites, the red alpha falls 2 a second from about 1 and is clamped to 0
		// within 30 frames.
		Run (0.5f);
		Assert.Equal (0, fade.color.a);
	}

	[Fact]
	public void KilledWhaleSinksAsFoodAndCountsUnlessItIsTheBoss(){
		Load ("game");
		var gm = Get<GameManager> ("GameManager");
		var whale = GameObject.Find ("Whale");
		var bot = whale.GetComponent<BotController> ();
		bot.healthCurrent = 0;
		Run (2f / 60);
		Assert.True (bot.isded);
		Assert.True (whale.GetComponent<Rigidbody> ().useGravity);
		Assert.Equal ((200, 1, "food"), (gm.playerInfo.XP, Get<PlayerController> ("GameManager").counterWhale, whale.tag));

		Load ("game");
		whale = GameObject.Find ("Whale");
		// A whale with this name does not count and keeps its tag after dying.
		whale.name = "BotSharkAgressive";
		whale.GetComponent<BotController> ().healthCurrent = 0;
		PlayerLoop.Frame (1f / 60);
		Assert.Equal ((0, "botwhale"), (Get<PlayerController> ("GameManager").counterWhale, whale.tag));
	}

	[Fact]
	public void WhaleShootsWithinRangeEverySpeedSeconds(){
		Load ("game");
		var whale = GameObject.Find ("Whale");
		PlayerLoop.Frame (1f / 60);
		var bullet = PlayerLoop.objects.Single (g => g.name == "Bullet(Clone)");
		// The first shot comes in the first frame, one unit above the whale.
		Assert.Equal (whale.transform.position + Vector3.up, bullet.transform.position);
		Run (1.9f);
		Assert.Single (PlayerLoop.objects, g => g.name == "Bullet(Clone)");
		// 1.9 seconds gives no second shot, another 0.2 crosses the 2-second speed and fires one.
		Run (0.2f);
		Assert.Equal (2, PlayerLoop.objects.Count (g => g.name == "Bullet(Clone)"));

		// At 200 units the whale is out of range and fires nothing for 5 seconds.
		whale.transform.position = new Vector3 (200, 0, 0);
		Run (5);
		Assert.Equal (2, PlayerLoop.objects.Count (g => g.name == "Bullet(Clone)"));
	}

	[Fact]
	public void ClockRunsAndLightFollowsTheHourAndRain(){
		Load ("game");
		var dn = Get<DayNight> ("DayNight");
		// At the scene's 14:00 the sun's intensity is 1.25 and ambient red is 0.92.
		Assert.Equal (1.25f, dn.sun.intensity, 3);
		Assert.Equal (0.92f, RenderSettings.ambientLight.r, 3);
		var dry = dn.sun.color;
		Get<Env> ("Env").on = true;
		Get<Env> ("Env").raint = 10;
		// 31 frames, just over half a second, move both clock texts on by one minute, while rain
		// dims the ambient and the sun.
		Run (31f / 60);
		Assert.Equal (("14:01", "14:01"), (dn.txt.text, dn.txtb.text));
		Assert.Equal (0.64f, RenderSettings.ambientLight.r, 2);
		Assert.True (dn.sun.color.r < dry.r);
	}

	[Fact]
	public void RainFallsOverThePlayerUntilItsTimeRunsOut(){
		Load ("game");
		var env = Get<Env> ("Env");
		GameObject.Find ("Player").transform.position = new Vector3 (5, 0, 7);
		env.on = true;
		env.raint = 0.5f;
		Func<int> drops = () => PlayerLoop.objects.Count (g => g.name == "Drop(Clone)" && g.transform.parent == env.transform);
		Run (7f / 60);
		// After 7 frames there are 3 drops under Env, which has moved 62 units above the player.
		Assert.Equal (3, drops ());
		Assert.Equal (new Vector3 (5, 62, 7), env.transform.position);
		// raint 0.5 runs out within this second, after which no new drops appear.
		Run (1);
		Assert.False (env.on);
		int fallen = drops ();
		Run (1);
		Assert.Equal (fallen, drops ());
	}

	[Fact]
	public void RadarShowsWhalesInRangeAndFood(){
		// The food bot and its radar blip are added before the first frame, so every radar frame
		// sees them.
		Load ("game", () => {
			var food = new GameObject ("Food") { tag = "food" };
			food.transform.position = new Vector3 (0, 0, 30);
			var bot = food.AddComponent<BotController> ();
			bot.botType = "botwhale";
			bot.isded = true;
			var blip = new GameObject ("FoodBlip") { tag = "RF" };
			blip.AddComponent<Image> ();
			blip.transform.parent = GameObject.Find ("Radar").transform;
		});
		// Disabled so the whale stays at (60, 0, 0) during the radar frames.
		Get<BotController> ("Whale").enabled = false;
		Run (10f / 60);
		Assert.Equal (Color.red, Get<Image> ("WhaleBlip").color);
		// The whale 60 units away is drawn 10 units from the radar's centre.
		Assert.Equal (new Vector3 (10, 0, 0), GameObject.Find ("WhaleBlip").transform.localPosition);
		Assert.Equal (Color.yellow, Get<Image> ("FoodBlip").color);

		GameObject.Find ("Whale").transform.position = new Vector3 (200, 0, 0);
		Run (10f / 60);
		// Out of range at 200 units, the blip turns fully transparent.
		Assert.Equal (0, Get<Image> ("WhaleBlip").color.a);
	}

	[Fact]
	public void SkyTellsDayFromNightAndItsRenderersFollow(){
		Load ("game");
		var sky = Get<Sky> ("Sky");
		Assert.True (sky.IsDay);
		// Midnight counts as night at once, while the renderers switch only in the next frame.
		sky.Cycle.TimeOfDay = 0;
		Assert.True (sky.IsNight);
		PlayerLoop.Frame (1f / 60);
		Assert.Equal ((false, true), (Get<Renderer> ("SunDisc").enabled, Get<Renderer> ("Stars").enabled));
		// At latitude 80 on day 172 the sun is still up at midnight.
		sky.Cycle.Latitude = 80;
		sky.Cycle.JulianDate = 172;
		Assert.True (sky.IsDay);

		var lost = new GameObject ("NoSky");
		lost.AddComponent<Renderer> ();
		var atDay = lost.AddComponent<RenderAtDay> ();
		// Without a sky set, RenderAtDay turns itself off.
		PlayerLoop.Frame (1f / 60);
		Assert.False (atDay.enabled);
	}

	[Fact]
	public void AdsStartWithThePublisherBannerAndTimedInterstitials(){
		var output = Capture ();
		Load ("game");
		Assert.Contains ("start for publisher example-publisher", output.ToString ());
		Assert.Contains ("banner at the bottom", output.ToString ());
		Func<int> shown = () => Regex.Matches (output.ToString (), "interstitial").Count;
		// One interstitial shows at load, and the second comes between 50 and 51 one-second frames
		// later.
		Assert.Equal (1, shown ());
		for (int i = 0; i < 50; i++) {
			PlayerLoop.Frame (1);
		}
		Assert.Equal (1, shown ());
		PlayerLoop.Frame (1);
		Assert.Equal (2, shown ());
	}
}
