/*
 * Follows the player and produces rain at random. Each frame there is a small chance of starting a
 * shower of random length. While the shower lasts, rain objects are spawned around this object's
 * position. The public `on` flag is also read by the day/night lighting.
 */
using UnityEngine;

public class Env : MonoBehaviour {
	public GameObject rain;
	public GameObject smoke;
	public float sp;
	public bool on;
	private Transform playerTransform,cameraTransform;
	private Vector3 abovePlayer;
	float t;
	float rainRadius;
	GameObject go;
	public float raint;
	
	// Use this for initialization
	void  Awake (){
		rainRadius = 12f;
		abovePlayer = new Vector3(0f,10f,0f);
		playerTransform = GameObject.Find("Player").transform;
		cameraTransform = GameObject.Find("Camera").transform;
	}
	
	/// <summary>
	/// Spawns three rain objects every 0.1 s, each at a random spot in a ±12 unit square. It turns
	/// them toward the camera around the vertical axis only and parents them here so they move with
	/// the player.
	/// </summary>
	public void  Rain (){
		t += Time.deltaTime;
		if (t > 0.1f){
			t = 0f;
			for (int a=0; a<3; a++){
				go = Instantiate(rain,transform.position+new Vector3(Random.Range(-rainRadius,rainRadius),0f,Random.Range(-rainRadius,rainRadius)),transform.rotation);
				go.transform.LookAt(cameraTransform);
				go.transform.rotation = Quaternion.Euler(0,go.transform.rotation.eulerAngles.y,0f);
				go.transform.parent = transform;
			}
		}
	}
	// Update is called once per frame
	void  Update (){
		// Random.Range with ints excludes the upper bound, so this is a 1 in 4999 chance per
		// frame. If a shower is already running, a hit restarts it with a new duration.
		if (Random.Range(1,5000) == 7){
			raint = Random.Range(15f,100f);
			on = true;
		}
		transform.position = playerTransform.position+abovePlayer;
		// The height is forced to 62, which replaces the 10 unit offset added on the line above.
		// Only x and z follow the player.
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
