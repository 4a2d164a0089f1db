// Stand-in for the ConsoliAds ads SDK: it shows no ads, and records what it was asked (the banner
// shown or hidden, the last interstitial, the big banner) for the host to see. A rewarded video
// completes at once.
using System;

namespace Stores { }

namespace ConsoliDLL { }

public enum BigBannerPosition { Left, Right }

public class ConsoliAds {
    public static ConsoliAds Instance = new ConsoliAds();

    public bool IsBannerShown;
    public int LastInterstitial = -1;

    public void ShowBanner(int sceneIndex) { IsBannerShown = true; }

    public void HideBanner() { IsBannerShown = false; }

    public void ShowInterstitial(int sceneIndex) { LastInterstitial = sceneIndex; }

    public void ShowRewardedVideo(int sceneIndex, Action onCompleted) { onCompleted(); }
}

public static class AdsUtility {
    public static bool IsBigBannerShown;

    public static void showBigBanner(BigBannerPosition position) { IsBigBannerShown = true; }

    public static void hideBigBanner() { IsBigBannerShown = false; }
}
