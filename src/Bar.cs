/*
 * Draws a fill bar by setting the indicator's x scale to the ratio of current to maximum, clamped
 * to 0..1. The colour is applied once in Awake, and the ratio is reapplied every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour{
	public int pcur;
	public int pmax;
	public Color barColor;

	public GameObject BarIndicator;
	public GameObject BarBack;
	float dx;

	// Use this for initialization
	void Awake () {
		BarIndicator.GetComponent<Image>().color = barColor;
	}

	public void SetCurrent(int a){
		if (a < 0) {
			pcur = 0;
		}else if (a > pmax) {
			pcur = pmax;
		} else
			pcur = a;
		// For example, pcur 30 and pmax 120 give an x scale of 0.25.
		dx = (float)pcur / pmax;
		if (dx > 1) {
			dx = 1;
		}else if (dx < 0) {
			dx = 0;
		}
		BarIndicator.transform.localScale = new Vector3 (dx, 1, 1); 
	}

	public void SetMax(int a){
		// Zero or negative maximums are ignored, and the old value stays.
		if (a > 0)
		pmax = a;

	}

	void Update(){
			dx = (float)pcur / pmax;
			if (dx > 1) {
				dx = 1;
			}else if (dx < 0) {
				dx = 0;
			}
			BarIndicator.transform.localScale = new Vector3 (dx, 1, 1); 
	}
	
	 
}
