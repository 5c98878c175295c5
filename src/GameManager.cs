/*
 * Holds the game state that the bot scripts poll, and stops time in every state except Play. It
 * shows the win or lose screen and moves player progress between playerInfo and PlayerPrefs. Start
 * loads saved data, clears the star count and enters Play. Level changes save first, restore the
 * time scale and then load the game or menu scene.
 */
using UnityEngine;
using UnityEngine.UI;



public class GameManager : MonoBehaviour {
	public enum GameState{Play, Pause, Win, Lose};


	//----pages
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;


	public GameState gameState;

	/// <summary>
	/// Bot scripts read the player's position through this field.
	/// </summary>
	public GameObject PL;

	public Vector2 JoyPos;

	//result stars sprites
	public Sprite[] star;

	[System.Serializable]
	public struct PlayerData{
		
		public int LevelCurrent;
		public int LevelEnded;
		public int LevelMax;
		public int Score;
		public int Star;

		public int XP;
		public int PLEVEL;
		public int PHEALTH;
		public int PENERGY;
		public int PFOOD;
		public int GAMEMODE;
	}


	public PlayerData playerInfo;


	// Use this for initialization
	void Start () {

		LoadPlayerData ();
		playerInfo.Star = 0;

		ChangeState ("Play");

	}

	public void SetJoy(Vector2 v){
		JoyPos = v;
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	/// <summary>
	/// An unknown name only logs a warning and keeps the current state and time scale.
	/// </summary>
	public void ChangeState(string state){
		Debug.Log ("Switch game state to " + state);
		switch(state){
		case("Play"):
			gameState = GameState.Play;
			Time.timeScale = 1;
			break;
		case("Pause"):
			gameState = GameState.Pause;
			Time.timeScale = 0;
			break;
		case("Win"):
			gameState = GameState.Win;
			Time.timeScale = 0;
			break;
		case("Lose"):
			gameState = GameState.Lose;
			Time.timeScale = 0;
			break;
		default:
			Debug.LogWarning ("STATE NOT FOUND!");
			break;
		}
	}

	public void LevelRestart(){
		//----
		SavePlayerData ();

		//----
		Time.timeScale = 1;
		// The time scale is reset first because it is global, and would otherwise stay at 0 from
		// Pause, Win or Lose in the reloaded scene.
		Application.LoadLevel ("game");
	}

	public void LevelNext(){
		SavePlayerData ();

		playerInfo.LevelCurrent++;
		// This second save stores the incremented level, which the reloaded scene's Start reads
		// back.
		SavePlayerData ();
		Time.timeScale = 1;
		Application.LoadLevel ("game");
	}


	public void LoadMenu(){
		// param_level tells MenuManager's Start which panel to open: 0 for the main menu, 1 for
		// the level menu.
		PlayerPrefs.SetInt ("param_level", 0);
		SavePlayerData ();
	
		Time.timeScale = 1;
		Application.LoadLevel ("menu");
	}

	public void LoadMenulLevel(){
		PlayerPrefs.SetInt ("param_level", 1);
		SavePlayerData ();

		Time.timeScale = 1;
		Application.LoadLevel ("menu");
	}

	public void Lose(){
		gameState = GameState.Lose;
		Time.timeScale = 0;
		Debug.Log ("Lose");

		screenGame.SetActive (false);
		screenLose.SetActive (true);
	}

	public void Win(){
		// Every win scores three stars. The clamp keeps the value a valid index into star, which
		// needs at least four sprites.
		playerInfo.Star = 3;
		gameState = GameState.Win;
		Time.timeScale = 0;

		Debug.Log ("Win " + playerInfo.Star.ToString() + " stars");

		screenGame.SetActive (false);
		screenWin.SetActive (true);

		playerInfo.Star = Mathf.Clamp (playerInfo.Star, 0, 3);
		// The star count goes to PlayerPrefs now, but the raised LevelEnded is stored only by a
		// later SavePlayerData call.
		SetLevelStar (playerInfo.Star);
		if (playerInfo.LevelCurrent > playerInfo.LevelEnded) {
			playerInfo.LevelEnded = playerInfo.LevelCurrent;
		}
		GameObject starimg = screenWin.transform.Find ("Image").gameObject;
		starimg.GetComponent<Image> ().sprite = star [playerInfo.Star];
	}
	//------------------------------------player data

	public void LoadPlayerData(){
		// Level and score keep their current values when no key exists. The stats below fall back
		// to defaults: XP 0, level 1, health 40, energy 80, food 40.
		if (PlayerPrefs.HasKey ("LevelCurrent")) {
			playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent");
		}
		if (PlayerPrefs.HasKey ("LevelEnded")) {
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded");
		}
		if (PlayerPrefs.HasKey ("Score")) {
			playerInfo.Score = PlayerPrefs.GetInt ("Score");
		}
		////player status
		if (PlayerPrefs.HasKey ("XP")) {
			playerInfo.XP = PlayerPrefs.GetInt ("XP");
		} else {
			playerInfo.XP = 0;
		}
		if (PlayerPrefs.HasKey ("PLEVEL")) {
			playerInfo.PLEVEL = PlayerPrefs.GetInt ("PLEVEL");
		} else {
			playerInfo.PLEVEL = 1;
		}
		if (PlayerPrefs.HasKey ("PHEALTH")) {
			playerInfo.PHEALTH = PlayerPrefs.GetInt ("PHEALTH");
		} else {
			playerInfo.PHEALTH = 40;
		}
		if (PlayerPrefs.HasKey ("PENERGY")) {
			playerInfo.PENERGY = PlayerPrefs.GetInt ("PENERGY");
		} else {
			playerInfo.PENERGY = 80;
		}
		if (PlayerPrefs.HasKey ("PFOOD")) {
			playerInfo.PFOOD = PlayerPrefs.GetInt ("PFOOD");
		} else {
			playerInfo.PFOOD = 40;
		}
	}

	private void SavePlayerData(){
		// GAMEMODE is not written here, so the value MenuManager stored stays in PlayerPrefs.
		PlayerPrefs.SetInt ("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded", playerInfo.LevelEnded);
		PlayerPrefs.SetInt ("Score", playerInfo.Score);

		// Raises stats to floors of 50 health, 75 energy and 50 food, both in memory and in
		// storage. For example, a default health of 40 is saved as 50.
		if (playerInfo.PHEALTH < 50) {
			playerInfo.PHEALTH = 50;
		}
		PlayerPrefs.SetInt ("PHEALTH", playerInfo.PHEALTH);
		if (playerInfo.PENERGY < 75) {
			playerInfo.PENERGY = 75;
		}
		PlayerPrefs.SetInt ("PENERGY", playerInfo.PENERGY);
		if (playerInfo.PFOOD < 50) {
			playerInfo.PFOOD = 50;
		}
		PlayerPrefs.SetInt ("PFOOD", playerInfo.PFOOD);
		PlayerPrefs.SetInt ("XP", playerInfo.XP);
		PlayerPrefs.SetInt ("PLEVEL", playerInfo.PLEVEL);

		Debug.Log ("L"+playerInfo.PLEVEL+" XP"+playerInfo.XP +"  H"+ playerInfo.PHEALTH + " E" + playerInfo.PENERGY + " F" + playerInfo.PFOOD);
	}

	private int GetLevelStar(){
		int stars=0;	//stars for saving
		// Reads stars stored under "lvl" plus the level number, such as lvl3 for level 3, and
		// returns 0 when the key is absent.
		string levelkey = "lvl" + playerInfo.LevelCurrent.ToString ();
		if (PlayerPrefs.HasKey (levelkey)) {
			//---get current
			stars = PlayerPrefs.GetInt (levelkey);
		}
		return stars;
	}
	private void SetLevelStar(int stars){
		int savedStars=0;	//stars saved before
		string levelkey = "lvl" + playerInfo.LevelCurrent.ToString ();
		if (PlayerPrefs.HasKey (levelkey)) {
			//---get current
			savedStars = PlayerPrefs.GetInt (levelkey);
			//---write if is > current
			if (savedStars < stars) {
				PlayerPrefs.SetInt (levelkey, stars);
				Debug.Log ("saved stars: ");
				Debug.Log (stars);
			}
		} else {
			//---key is not here. Save first stars
			PlayerPrefs.SetInt (levelkey, stars);
			Debug.Log ("saved stars: ");
			Debug.Log (stars);
		}
	}

	public void OpenGameURL(string sURL){
		Application.OpenURL (sURL);
	}
}
