// Stand-in for the AdMob ad service: no ad shows; it keeps what was asked, for a run to see.
public class AdmobHandler
{
    public static AdmobHandler Instance = new AdmobHandler();
    public bool bannerShown;
    public int interstitialsRequested;

    public void ShowBannerTop() => bannerShown = true;
    public void DestroyBanner() => bannerShown = false;
    public void RequestInterstitial() => interstitialsRequested++;
}
