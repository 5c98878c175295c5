/*
 * While the game is in Play and the Player is within 80 units, spawns a bullet every speed seconds
 * from the bot's position. Each bullet is aimed at the player, raised one unit and turned by a
 * random spread.
 */
using UnityEngine;


public class BotAttack : MonoBehaviour {
	public GameObject bullet;
	public float speed;
	float t;
	Transform playerTransform;
	GameManager gm;
	GameObject go;
	float distance;

	void Awake(){
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();
		playerTransform = GameObject.Find ("Player").GetComponent<Transform>();
	}

	// Update is called once per frame
	void Update () {
		if (gm.gameState == GameManager.GameState.Play) {
			distance = Vector3.Distance (transform.position, playerTransform.position);
			if (distance < 80) {
				// t starts at 0, so the first frame in range fires at once. The timer only counts
				// down while the player is in range.
				t -= Time.deltaTime;
				if (t < 0) {
					t = speed;

					go = GameObject.Instantiate (bullet);
					go.transform.position = transform.position;
					go.transform.LookAt (playerTransform);
					go.transform.position += new Vector3 (0, 1, 0);
					// The integer Random.Range gives whole-degree jitter from -8 to 7 on the x and
					// y axes.
					go.transform.Rotate(new Vector3 (Random.Range(-8, 8), Random.Range(-8, 8), 0));
				}
			}
		}
	}
}
