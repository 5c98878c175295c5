/*
 * Passes the given URL string to Application.OpenURL for the platform to open.
 */
using UnityEngine;

public class BtnUrl : MonoBehaviour {

	public void OpenGameURL(string sURL) {
		Application.OpenURL(sURL);
	}
}
