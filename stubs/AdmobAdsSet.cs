// Stand-in for the ad service: asked for an interstitial, it shows no ad and prints a line.
public class AdmobAdsSet {
	public static AdmobAdsSet Instance { get; } = new AdmobAdsSet ();
	public void showInterstitial () => System.Console.WriteLine ("AdmobAdsSet: interstitial asked for (stand-in, no ad shown)");
}
