/*
 * Runs an in-game clock and lights the scene from it. Each frame adds SPEED times the frame time
 * to t, and every 60 units one game minute passes, which is about every half second. Hour and
 * minute drive the two text labels. The separate minute counter gt drives the sun colour, the sun
 * intensity and the ambient light, which are dimmed while the Env component reports rain.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNight : MonoBehaviour {
	private const float SPEED = 120f;
	public int min;
	public int hour;
	/// <summary>
	/// Holds fractional progress toward the next game minute. It resets to zero on each tick, so
	/// any overshoot past 60 is dropped.
	/// </summary>
	float t;
	/// <summary>
	/// Counts minutes of the day from 0 to 1439 and is the only clock the lighting reads. It starts
	/// at 0 regardless of the hour set in Awake.
	/// </summary>
	public float gt;
	float lt;
	public Light sun;
	public Color col;
	public Text txt;
	public Text txtb;
	private float cr,cg,cb,ca;
	Env env;

	// Use this for initialization
	void  Awake (){ 
		env = GameObject.Find("Env").GetComponent<Env>();
		
		min = 0;
		hour = 14;
	}
	
	void  Update (){
		t += SPEED*Time.deltaTime;
		if (t > 60f){
			t = 0f;
			gt ++;
			if (gt >= 1440f){
				gt = 0f;
			}
			min ++;
			if (min >= 60){
				min = 0;
				hour ++;
				if (hour >= 24){
					hour = 0;
				}
			}
			
			// Writes two digits for the hour and two for the minute, so hour 9 and minute 5 give
			// "09:05". The labels only change on a tick.
			txt.text = (hour/10).ToString()+(hour%10).ToString()+":"+(min/10)
				.ToString()+(min%10).ToString();
			txtb.text = txt.text;
		}

		// lt is 0 at gt 720 and rises to 2160 at gt 0. For example, gt 360 gives 1080.
		lt = Mathf.Abs(gt-720f)*3f;
		if (env.on){
			cr = (55f+lt/7f)/450f;
			cg = (55f+lt/10f)/450f;
			cb = (60f+lt/12f)/450f;
		}
		else{
			// With no rain, gt 720 gives red 55/256 ≈ 0.21. At gt 0, red is (55+308.6)/256 ≈ 1.42,
			// which the clamp below cuts to 1. Rain divides by 450 instead, which gives a darker
			// tint.
			cr = (55f+lt/7f)/256f;
			cg = (55f+lt/10f)/256f;
			cb = (60f+lt/12f)/256f;
		}
		if (cr > 1f){
			cr = 1f;
		}
		else if (cr < 0f){
			cr = 0f;
		}
		if (cg > 1f){
			cg = 1f;
		}
		else if (cg < 0f){
			cg = 0f;
		}
		if (cb > 1f){
			cb = 1f;
		}
		else if (cb < 0f){
			cb = 0f;
		}

		col = new Color(cr,cg,cb);

		cr = col.r * 256f;
		cg = col.g * 256f;
		cb = col.b * 256f;

		sun.color = col;
		// Sun intensity ranges from 0.17 at lt 0 to about 1.25 at lt 2160.
		ca = 0.17f + (lt/2000f);
		sun.intensity = ca;
		ca = 0.23f + (lt/3000f);
		if (env.on){
			ca = 0.1f + (lt/4000f);
		}
		else{
			ca = 0.2f + (lt/3000f);
		}
		// The grey ambient level reaches at most 0.64 in rain (0.1 + 2160/4000) and at most 0.92
		// otherwise.
		RenderSettings.ambientLight = new Color(ca,ca,ca);
	}
}
