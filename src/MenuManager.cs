/*
 * Reads progress from PlayerPrefs and opens the level panel when the game scene set param_level to
 * 1. It marks each level button as locked, next, or finished with its stars. Choosing a level or
 * survival saves LevelCurrent and GAMEMODE, then loads the game scene, where GameManager reads
 * them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
	//menu screen
	public RectTransform MainMenu;          
	public RectTransform LevelMenu;	


	//element image where is cross
	public Sprite blocked;
	//result stars sprites
	public Sprite[] star;
	//levels buttons
	public GameObject[] lvlButton;
	//loading text. Show it after you tap on level
	public GameObject textLoading;

	[System.Serializable]
	public struct PlayerData{
		public int LevelCurrent;
		public int LevelEnded;
		/// <summary>
		/// LevelMax is never read from PlayerPrefs, so it keeps its serialized value.
		/// </summary>
		public int LevelMax;
		public int Score;
		public int GAMEMODE;
	}


	public PlayerData playerInfo;



	// Use this for initialization
	void Start () {
		//all hide
		HidePanel(LevelMenu);

		//levels menu?
		if (PlayerPrefs.HasKey ("param_level") && PlayerPrefs.GetInt ("param_level") == 1) {
			ShowPanel (LevelMenu);
			HidePanel (MainMenu);
			// Resetting the flag makes later visits open the main menu.
			PlayerPrefs.SetInt ("param_level", 0);
		}

		LoadPlayerData ();
		UpdateStars (lvlButton.Length);
	}

	//-----------------------------------------------player info
	private void LoadPlayerData(){
		if (PlayerPrefs.HasKey ("LevelCurrent")) {
			playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent");
		}
		if (PlayerPrefs.HasKey ("LevelEnded")) {
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded");
		}
		if (PlayerPrefs.HasKey ("Score")) {
			playerInfo.Score = PlayerPrefs.GetInt ("Score");
		}
		if (PlayerPrefs.HasKey ("GAMEMODE")) {
			playerInfo.GAMEMODE = PlayerPrefs.GetInt ("GAMEMODE");
		}
	}

	public void SetGameMode(int a){
		// The mode is kept in memory only until LoadLevel or LoadSurvival saves it.
		playerInfo.GAMEMODE = a;
	}

	private void SavePlayerData(){
		PlayerPrefs.SetInt ("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded", playerInfo.LevelEnded);
		PlayerPrefs.SetInt ("Score", playerInfo.Score);
		PlayerPrefs.SetInt ("GAMEMODE", playerInfo.GAMEMODE);
	}
	//----------------------------------------------panels control
	//show panel
	public void ShowPanel(RectTransform panelRect)
	{
		panelRect.anchoredPosition = Vector2.zero;
	}


	//hide panel
	public void HidePanel(RectTransform panelRect)
	{
		// Panels are hidden by moving them 10000 units to the side, not by deactivating them.
		panelRect.anchoredPosition = new Vector2(10000, 0);
	}


	public void LoadLevel(int levelID){
		// Allows any level up to one past the last finished level, capped by LevelMax. For
		// example, with LevelEnded 2, levels up to 3 load.
		if (levelID <= playerInfo.LevelEnded + 1 && levelID <= playerInfo.LevelMax) {
			playerInfo.LevelCurrent = levelID;
			//set enable text
			SavePlayerData ();
			textLoading.GetComponent<Text> ().enabled = true;
			Debug.Log ("Level " + levelID.ToString () + " loaded");
			Application.LoadLevel ("game");
		}
	}
	public void LoadSurvival (){
		Debug.Log ("SURVIVAL MODE ACTIVATED");
		// Survival runs as level number 10.
		playerInfo.LevelCurrent = 10;
		SavePlayerData ();
		textLoading.GetComponent<Text> ().enabled = true;
		Application.LoadLevel ("game");
	}
	//---------------------------------------
	private void UpdateStars (int n){
		for (int i = 0; i < n; i++) {
			// Button i stands for level i + 1. With LevelEnded 2 and LevelMax 5, buttons 0 and 1
			// show saved stars, button 2 shows star[0] as the next playable level, and buttons 3
			// and 4 are locked.
			if (i > playerInfo.LevelEnded || i >= playerInfo.LevelMax) {
				// Locked buttons use star[4], so star needs five sprites.
				lvlButton [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = star [4];
				//hide text label
				lvlButton [i].transform.FindChild ("Text").GetComponent<Text> ().enabled = false;
				//show cross
				lvlButton [i].GetComponent<Image> ().sprite = blocked;
			}else if (i == playerInfo.LevelEnded) {
				//first non-opened level
				//show star
				lvlButton [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = star [0];
			}else {
				int stars = 0;
				string levelkey = "lvl" + (i + 1).ToString ();
				if (PlayerPrefs.HasKey (levelkey)) {
					//read stars
					stars = PlayerPrefs.GetInt (levelkey);
				} 
				// A stored value outside 0..3 leaves the button's sprite unchanged.
				if (stars >= 0 && stars < 4) {
					//show star
					lvlButton [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = star [stars];
				}
			}
		}
	}


	public void OpenGameURL(string sURL){
		Application.OpenURL (sURL);
	}

}
