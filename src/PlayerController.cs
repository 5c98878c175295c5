/*
 * Holds player health, set by Scenes, and a whale-kill count.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public int healthCurrent;
	public int counterWhale;
}
