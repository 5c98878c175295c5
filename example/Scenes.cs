/*
 * Builds the objects of a named scene and fills the scripts' public fields with the values that
 * the scripts and the tests read. Each new GameObject adds itself to PlayerLoop.objects when
 * constructed. Load is the function that Program and the tests register as PlayerLoop.SceneLoader,
 * so it runs inside PlayerLoop.Frame, after the old scene's objects are destroyed. Their scripts'
 * Awake, Start and Update calls come later in that same frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes "menu" and "game" as the editor would lay them out: the objects that the scripts look
/// up by name or tag, their components, and the inspector values that the scripts read.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Any other scene name builds nothing, so the frame that follows runs on an empty scene.
	/// </summary>
	public static void Load(string scene){
		if (scene == "menu") {
			Menu ();
		} else if (scene == "game") {
			Game ();
		}
	}

	static GameObject Add(string name, Transform parent = null){
		var go = new GameObject (name);
		// The parent setter keeps world position, and a new object sits at the origin, so a
		// child's local position starts at zero; a null parent leaves the object at the root.
		go.transform.parent = parent;
		return go;
	}

	static Sprite[] Sprites(string name, int n){
		// Gives sprites named name0 to name(n-1); for example, Sprites("star", 5) gives star0 to
		// star4, so index 4 is the last.
		return Enumerable.Range (0, n).Select (i => new Sprite { name = name + i }).ToArray ();
	}

	static void Menu(){
		var mm = Add ("MenuManager").AddComponent<MenuManager> ();
		mm.MainMenu = Add ("MainMenu").AddComponent<RectTransform> ();
		mm.LevelMenu = Add ("LevelMenu").AddComponent<RectTransform> ();
		mm.blocked = new Sprite { name = "blocked" };
		mm.star = Sprites ("star", 5);
		mm.lvlButton = new GameObject[5];
		// Each level button has its own Image plus children named "Image" and "Text", which the
		// tests reach through transform.Find; the Text of button i shows i + 1.
		for (int i = 0; i < 5; i++) {
			mm.lvlButton [i] = Add ("Level" + (i + 1));
			mm.lvlButton [i].AddComponent<Image> ();
			Add ("Image", mm.lvlButton [i].transform).AddComponent<Image> ();
			Add ("Text", mm.lvlButton [i].transform).AddComponent<Text> ().text = (i + 1).ToString ();
		}
		mm.textLoading = Add ("Loading");
		var loading = mm.textLoading.AddComponent<Text> ();
		loading.text = "Loading...";
		// The loading label stays hidden until a level is chosen.
		loading.enabled = false;
		mm.playerInfo.LevelMax = 5;
		Add ("Links").AddComponent<BtnUrl> ();
	}

	static void Game(){
		var go = Add ("GameManager");
		var gm = go.AddComponent<GameManager> ();
		// 40 matches the health bar's pmax and pcur set below.
		go.AddComponent<PlayerController> ().healthCurrent = 40;
		gm.screenGame = Add ("ScreenGame");
		gm.screenPause = Add ("ScreenPause");
		gm.screenWin = Add ("ScreenWin");
		Add ("Image", gm.screenWin.transform).AddComponent<Image> ();
		gm.screenLose = Add ("ScreenLose");
		// Inactive screens are skipped by GameObject.Find and their scripts get no frame calls
		// until activated.
		gm.screenPause.SetActive (false);
		gm.screenWin.SetActive (false);
		gm.screenLose.SetActive (false);
		gm.star = Sprites ("star", 4);
		gm.PL = Add ("Player");
		gm.playerInfo.LevelMax = 5;
		Add ("Camera");

		Add ("Env").AddComponent<Env> ().rain = Add ("Drop");

		var dn = Add ("DayNight").AddComponent<DayNight> ();
		dn.sun = Add ("Sun").AddComponent<Light> ();
		dn.txt = Add ("Clock").AddComponent<Text> ();
		dn.txtb = Add ("ClockShadow").AddComponent<Text> ();
		dn.txt.text = dn.txtb.text = "14:00";

		var bullet = Add ("Bullet");
		var whale = Add ("Whale");
		whale.tag = "botwhale";
		var bot = whale.AddComponent<BotController> ();
		bot.botType = "botwhale";
		bot.healthMax = 100;
		bot.runSpeed = 1;
		bot.head = Add ("Head", whale.transform);
		// Starts the whale 60 units along x from the origin, where Player is created.
		whale.transform.position = new Vector3 (60, 0, 0);
		whale.AddComponent<Rigidbody> ();
		whale.AddComponent<Renderer> ();
		var attack = whale.AddComponent<BotAttack> ();
		attack.bullet = bullet;
		attack.speed = 2;

		go = Add ("FadeRed");
		// Starts fully transparent, so nothing shows until FadeRed.StartFade.
		go.AddComponent<Image> ().color = Color.clear;
		go.AddComponent<FadeRed> ();
		Add ("soundPunch").AddComponent<AudioSource> ();

		var radar = Add ("Radar");
		var r = radar.AddComponent<Radar> ();
		r.dist = r.dist2 = 22500;
		var blip = Add ("WhaleBlip", radar.transform);
		blip.tag = "RE";
		blip.AddComponent<Image> ();

		var bar = Add ("HealthBar").AddComponent<Bar> ();
		bar.BarIndicator = Add ("BarIndicator");
		bar.BarIndicator.AddComponent<Image> ();
		bar.BarBack = Add ("BarBack");
		bar.BarBack.AddComponent<Image> ();
		bar.barColor = Color.green;
		bar.pmax = bar.pcur = 40;

		var sky = Add ("Sky").AddComponent<Sky> ();
		go = Add ("SunDisc");
		go.AddComponent<Renderer> ();
		go.AddComponent<RenderAtDay> ().sky = sky;
		go = Add ("Stars");
		go.AddComponent<Renderer> ();
		go.AddComponent<RenderAtNight> ().sky = sky;
		Add ("SkyboxGenerator").AddComponent<SkyboxGenerator> ();

		var ads = Add ("Ads").AddComponent<GBNHeyzap> ();
		ads.publisherId = "example-publisher";
		ads.banner = true;
		ads.bannerIsBottom = true;
		// Both scenes create a Links object, so GameObject.Find("Links") works in either.
		Add ("Links").AddComponent<BtnUrl> ();
	}
}
