/*
 * Sets up AdMob ads when the scene starts: Start stores itself in Instance, initialises the plugin
 * with the banner and interstitial unit IDs, preloads an interstitial and shows a bottom banner.
 * Inter shows the interstitial only if it is loaded.
 */
using UnityEngine;
using admob;

public class AdManager : MonoBehaviour {

    public static AdManager Instance;
    private string bannerid;
    private string interid;

	// Use this for initialization
	void Start ()
    {
        Instance = this;
        //Banner and Interstitial
        bannerid = "YOUR_BANNER_AD_UNIT_ID";
        interid = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        Admob.Instance().initAdmob(bannerid, interid);
        Admob.Instance().loadInterstitial();
        Banner();
	}

    private void Banner()
    { 
         Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 5,"defaultBanner");
    }

    public static void Inter()
    {
        if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
        }
    }
}
