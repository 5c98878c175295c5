using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour {
	Image img;
	float a;

	void Awake () {
		img = GetComponent<Image>();
	}

	/// <summary>
	/// Turns the image red; Update fades it back out over half a second.
	/// </summary>
	public void StartFade(){
		a = 1f;
		img.color = Color.red;
	}

	void Update () {
		if (a > 0f) {
			a -= 2f * Time.deltaTime;
			if (a < 0f) {
				a = 0f;
			}
			img.color = new Color (1f, 0f, 0f, a);
		}
	}
}
