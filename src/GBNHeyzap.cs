/*
 * Starts an ad SDK with the publisher ID. It can open its test suite and show a banner at the top
 * or bottom, then shows an interstitial every 50 seconds of play.
 */
using UnityEngine;

public class GBNHeyzap : MonoBehaviour {
	public string publisherId = "YOUR_PUBLISHER_ID";
	public bool banner;
	public bool bannerIsBottom;
	public bool test;
	float t;
	// Use this for initialization
	void Start () {
		// Starting above 50 makes the first interstitial appear on the first frame.
		t = 107f;
		HeyzapAds.start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
		if (test){
			HeyzapAds.showMediationTestSuite();
		}
		if (banner){
			if (bannerIsBottom){
				HZBannerAd.show( HZBannerAd.POSITION_BOTTOM);
			}
			else{
				HZBannerAd.show( HZBannerAd.POSITION_TOP);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		if (t > 50f){
			t = 0f;
			HZInterstitialAd.show( "default" );
		}
	}
}
