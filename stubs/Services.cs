// Stand-ins for the analytics (Flurry), ads (AdMob banner and interstitials) and Standard Assets' CombineChildren: they print.
using UnityEngine;

public static class FlurryAndroid
{
	public static void logEvent(string eventName, bool isTimed) { Engine.Yaz("analytics: " + eventName + (isTimed ? " (timed)" : "")); }
	public static void endTimedEvent(string eventName) { Engine.Yaz("analytics end: " + eventName); }
}

public static class Interstitials
{
	public static void cacheAd() { Engine.Yaz("ad: interstitial cached"); }
	public static void showAd() { Engine.Yaz("ad: interstitial shown"); }
}

// With no renderer there is no mesh to combine.
public class CombineChildren : MonoBehaviour { }

// The AdMob plug-in's banner script, on the AdMobBanner prefab.
public class AdMobBanner : MonoBehaviour
{
	void Start() { Engine.Yaz("ad: banner shown"); }
}
