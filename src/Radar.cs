/*
 * Draws a minimap from two groups of tagged objects. Every tenth frame it makes all markers
 * transparent. It then places marker i at one sixth of the world x/z offset from the player to
 * object i, and colours the marker if that object is within range.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour {
	private const float MAXR = 150f;
	private const float MAXR2 = 150f;
	GameObject[] gr;
	public GameObject[] gr2;
	private Transform playerTransform;
	private Transform playerTransform2;
	private GameObject[] plc;
	public GameObject[] plc2;
	public float dist;
	public float dist2;
	Color calpha;
	Color calpha2;
	float x,y,a;
	float x2,y2,a2;
	int frameCounter;

	private void  Awake (){
		calpha = new Color(1f,1f,1f,0f);
		playerTransform = GameObject.Find ("Player").transform;
		// Objects are matched to markers by array index, so each marker array needs at least as
		// many entries as its object array. The pairing follows the order FindGameObjectsWithTag
		// returns.
		plc = GameObject.FindGameObjectsWithTag("botwhale");
		gr = GameObject.FindGameObjectsWithTag("RE");
		calpha2 = new Color(1f,1f,1f,0f);
		plc2 = GameObject.FindGameObjectsWithTag("food");
		gr2 = GameObject.FindGameObjectsWithTag("RF");
		a = playerTransform.rotation.eulerAngles.y;
		a2 = playerTransform.rotation.eulerAngles.y;
	}
	
	// Update is called once per frame
	void  Update (){
		frameCounter ++;
		if (frameCounter >= 10){
			frameCounter = 0;
		transform.rotation = Quaternion.Euler(0,0,a2);
		// The z rotation uses the player yaw stored on the previous pass, because a is only
		// updated inside the loop below.
		transform.rotation = Quaternion.Euler(0,0,a);
		for (int i=0; i < gr.Length; i++){
			gr[i].GetComponent<Image>().color = calpha;
		}
		for (int i=0; i < gr2.Length; i++){
			gr2[i].GetComponent<Image>().color = calpha2;
		}

		for (int i=0; i < plc.Length; i++){			
			// Destroyed entries and objects without a BotController are skipped, so their markers
			// stay transparent from the reset above.
			if (plc[i] != null&&plc[i].GetComponent<BotController>() != null && i < plc.Length){
				Vector3 dif = plc[i].transform.position - playerTransform.position;
				// dist is compared with the squared distance, so a value of 900 shows objects
				// within 30 units.
				if (dif.sqrMagnitude < dist){
					if (plc[i].GetComponent<BotController>().botType == "botwhale"){
						gr[i].GetComponent<Image>().color = Color.red;
					}
					else{
						gr[i].GetComponent<Image>().color = Color.green;
					}
				}
				else{
					gr[i].GetComponent<Image>().color = calpha;
				}
				a = playerTransform.rotation.eulerAngles.y;
				// For example, an offset of (30, 0, -12) places the marker at (5, -2).
				gr[i].transform.localPosition = new Vector3(dif.x/6f,
				                                            dif.z/6f,0f);
			}
		}
		for (int i=0; i < plc2.Length; i++){			
			if (plc2[i] != null&&plc2[i].GetComponent<BotController>() != null && i < plc2.Length){
				Vector3 dif = plc2[i].transform.position - playerTransform.position;
				if (dif.sqrMagnitude < dist2){
					if (plc2[i].GetComponent<BotController>().botType == "botwhale"){
						// Objects in the second group are marked yellow when their botType is
						// "botwhale" and green otherwise.
						gr2[i].GetComponent<Image>().color = Color.yellow;
					}
					else{
						gr2[i].GetComponent<Image>().color = Color.green;
					}
				}
				else{
					gr2[i].GetComponent<Image>().color = calpha2;
				}
				a2 = playerTransform.rotation.eulerAngles.y;
				gr2[i].transform.localPosition = new Vector3(dif.x/6f,
				                                            dif.z/6f,0f);
			}
		}
		}
	}
}
