/*
 * Drives a bot through a random wander state machine while GameManager is in Play. Bots of type
 * botwhale also chase and bite the player once they have taken damage. When health reaches zero
 * the death branch runs once; after that, later frames only count down deadTimer and then destroy
 * the object. Bots with autoaim set skip all movement and the death branch.
 */
using UnityEngine;

public class BotController : MonoBehaviour{
	public string botType;
	public int state;
	public float runSpeed;
	public float turnSpeed;
	public int healthCurrent;
	public int healthMax;
	public bool isded;
	public GameObject head;
	Animation anim;
	float deadTimer;
	public bool agressive;
	bool rt;
	public bool autoaim;
	public bool shark;
	public Animator sharkanim;

	GameManager gm;

	Vector3 tv;
	Quaternion tq;

	void Awake(){
		if (shark) {
			sharkanim.Play ("swim");
		}
		deadTimer = 25;
		healthCurrent = healthMax;
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();
	}

	void ChangeState(int a){
		state = a;
		if (a == 0) {
		} else if (a == 1) {
			// Sets a turn rate in degrees per second, used by states 1 and 2. States 0, 7, 8 and 9
			// have no movement code in Update, so the bot stands still in them.
			turnSpeed = Random.Range(-65f, 65f);
		} else if (a == 2) {
			turnSpeed = Random.Range(-65f, 65f);
		} else if (a == 7) {
		} else if (a == 8) {
		} else if (a == 9) {
		}

	}

	// Update is called once per frame
	void Update () {
		if (gm.gameState == GameManager.GameState.Play) {
			//alive
			if (!isded && !autoaim) {
				//-----------------move
				if (healthCurrent > 0) {
					//если был хит
					if (healthCurrent < healthMax) {
						agressive = true;
					}
					//прямо
					if (state == 1) {
						// State 1 moves at five times runSpeed and state 2 at twice runSpeed. Both
						// also turn by turnSpeed.
						transform.rotation = Quaternion.Euler (new Vector3 (0, GetComponent<Transform> ().rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
						transform.position += transform.forward * runSpeed * 5 * Time.deltaTime;
					}
					//left
					if (state == 2) {
						transform.rotation = Quaternion.Euler (new Vector3 (0, GetComponent<Transform> ().rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
						transform.position += transform.forward * runSpeed * 2 * Time.deltaTime;
					}
				
					//change state once per 10 frames
					if (Time.frameCount % 10 == 0) {
						//random next move
						int rand = Random.Range (0, 80);
						// Random.Range(0, 80) yields 0 to 79, so states 0, 1 and 2 each have a 1
						// in 80 chance per check. Any other value keeps the current state.
						if (rand == 0) {
							ChangeState (0);
						}
						if (rand == 1) {
							ChangeState (1);
						}
						if (rand == 2) {
							ChangeState (2);
						}
					
					}

					//-----------------AI
					//start moving  and rotating
					//move to player
					if (botType == "botwhale") {
						//dist to player
						float distance = Vector3.Distance (gm.PL.transform.position, transform.position);
						//is agressive

						if (distance < 80 && agressive) {
							//уупер скорость
							runSpeed = 2.5f;
							// Reapplies the yaw that tq saved on the previous chase frame.
							transform.rotation = Quaternion.Euler (new Vector3 (0, tq.eulerAngles.y, 0));

							float dx = transform.position.x - gm.PL.transform.position.x;
							float dz = transform.position.z - gm.PL.transform.position.z;
							float heightGap = Mathf.Abs (transform.position.y - gm.PL.transform.position.y);
							// Faces the player only when the height gap is under 4 and the
							// horizontal distance squared exceeds 6, which is about 2.45 units. It
							// then keeps only the yaw so the bot stays level.
							if (heightGap < 4 && dx * dx + dz * dz > 6) {
								transform.rotation = Quaternion.LookRotation (gm.PL.transform.position - transform.position, Vector3.up);
							}
							tq = transform.rotation;
							transform.rotation = Quaternion.Euler (new Vector3 (0, tq.eulerAngles.y, 0));
							//follow to player
							if (transform.position.y < gm.PL.transform.position.y - 1) {
								// Closes the height gap at 2 units per second by moving the
								// Rigidbody. It leaves a 2-unit band around the player's height.
								GetComponent<Rigidbody> ().position += Vector3.up * 2 * Time.deltaTime;
							}
							if (transform.position.y > gm.PL.transform.position.y + 1) {
								GetComponent<Rigidbody> ().position -= Vector3.up * 2 * Time.deltaTime;
							}
							//__________A.I.
							if (Time.frameCount % 10 == 0) {
								int rand = Random.Range (0, 8);
								// A roll of 0 bites when the head is within 21 units and the
								// height gap is under 4. It deals 2 damage to the PlayerController
								// on the GameManager object, then switches to state 7, which stops
								// movement.
								if (rand == 0 && Vector3.Distance(gm.PL.transform.position, head.transform.position) < 21 && heightGap < 4) {
									GameObject.Find ("GameManager").GetComponent<PlayerController> ().healthCurrent-= 2;
									GameObject.Find ("FadeRed").GetComponent<FadeRed> ().StartFade ();
									GameObject.Find ("soundPunch").GetComponent<AudioSource> ().Play ();
									ChangeState (7);
								}
								if (rand == 1) {
									if (distance > 1.8) {
										ChangeState (1);
									} else {
										ChangeState (2);
									}

								}
								if (rand == 2) {
									ChangeState (1);
								}
							}
							//______________________
							if (distance < 20) {
								runSpeed = 0.5f;
							}
							if (distance < 7) {
								runSpeed = 0;
							}
                         } else{
							// Outside 80 units, or before the bot has been hit, the whale moves at
							// normal speed.
							runSpeed = 1.0f;
						}
					}

				} else {
					//PUMP BOT DIe!!

					isded = true;

					if (botType == "botwhale") {
						// Runs once per bot, because isded now blocks this branch. Turning gravity
						// on lets the body fall.
						gm.playerInfo.XP += 200;
						GetComponent<Rigidbody> ().useGravity = true;

						//if not boss
						if (name != "BotSharkAgressive") {
							//count
							GameObject.Find ("GameManager").GetComponent<PlayerController> ().counterWhale++;

							// Only non-boss whales add to counterWhale and are tagged as food.
							tag = "food";
						}
					}

				}
			}
			if (isded) {
				// Once dead, the bot is destroyed after about 25 seconds of play.
				deadTimer -= Time.deltaTime;
				if (deadTimer < 0) {
					Destroy (gameObject);
				}
			}
		}

	}
}
