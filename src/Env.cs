using UnityEngine;

public class Env : MonoBehaviour {
	public GameObject rain;
	public GameObject smoke;
	public float sp;
	public bool on;
	private Transform pltr,camtr;
	private Vector3 vu;
	float t;
	float rr;
	GameObject go;
	public float raint;
	
	// Use this for initialization
	void  Awake (){
		rr = 12f;
		vu = new Vector3(0f,10f,0f);
		pltr = GameObject.Find("Player").transform;
		camtr = GameObject.Find("Camera").transform;
	}
	
	public void  Rain (){
		t += Time.deltaTime;
		// Every tenth of a second, three drops spawn within 12 units of the rain spot, turned
		// toward the camera only about the vertical axis.
		if (t > 0.1f){
			t = 0f;
			for (int a=0; a<3; a++){
				go = Instantiate(rain,transform.position+new Vector3(Random.Range(-rr,rr),0f,Random.Range(-rr,rr)),transform.rotation) as GameObject;
				go.transform.LookAt(camtr);
				go.transform.rotation = Quaternion.Euler(0,go.transform.rotation.eulerAngles.y,0f);
				go.transform.parent = transform;
			}
		}
	}
	// Update is called once per frame
	void  Update (){
		// About one chance in 4999 per frame starts a shower of 15 to 100 seconds; a roll during
		// rain restarts the timer.
		if (Random.Range(1,5000) == 7){
			raint = Random.Range(15f,100f);
			on = true;
		}
		transform.position = pltr.position+vu;
		transform.position = new Vector3(transform.position.x,62f,transform.position.z);
		if (on){
			raint -= Time.deltaTime;
			if (raint < 0f){
				raint = 0f;
				on = false;
			}
			Rain();
		}
	}
}
