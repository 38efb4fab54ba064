// AdBuddiz stand-in: the ad SDK's calls, plain. No ad network is reachable, so every ad request
// fails and reports that through AdBuddizManager.didFailToShowAd.
public static class AdBuddizBinding
{
	public static void init() { }
	public static void showAd()
	{
		AdBuddizManager.Fail("AdBuddiz: no ad network reachable");
	}
}

public class AdBuddizManager
{
	public delegate void DidFailToShowAd(string adBuddizError);
	public static event DidFailToShowAd didFailToShowAd;
	internal static void Fail(string error) { if (didFailToShowAd != null) didFailToShowAd(error); }
}
