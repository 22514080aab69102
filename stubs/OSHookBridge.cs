// Stand-in for the ad SDK's banner bridge: no ad network is called. A banner is shown and reported
// as the SDK's native side reports it, to the object named FSBannerP; closing it is the user's.
using UnityEngine;

public static class OSHookBridge
{
    public static void TryToShowBanner()
    {
        GameObject banner = GameObject.Find("FSBannerP");
        if (banner != null)
        {
            banner.SendMessage("OpenBannerAppsgeyser", "");
        }
    }
}
