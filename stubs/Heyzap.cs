// Stand-in for the Heyzap ad SDK, which is not on these machines: no ad is shown, each call
// prints what it was asked for.
using System;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 1;

	public static void start(string publisherId, int flags){
		Console.WriteLine("Ads: start for publisher " + publisherId + ", flags " + flags);
	}

	public static void showMediationTestSuite(){
		Console.WriteLine("Ads: mediation test suite");
	}
}

public static class HZBannerAd {
	public const string POSITION_TOP = "top";
	public const string POSITION_BOTTOM = "bottom";

	public static void show(string position){
		Console.WriteLine("Ads: banner at the " + position);
	}
}

public static class HZInterstitialAd {
	public static void show(string tag){
		Console.WriteLine("Ads: interstitial " + tag);
	}
}
