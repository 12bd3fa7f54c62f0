/*
 * Sets up ADGUnitySDK banner and interstitial units at startup and exposes calls to show or hide
 * them. Start configures and initialises both units, then schedules RequestInterstitial two
 * seconds later to show an interstitial and the banner. On iPhone builds, Start also starts the
 * Zucks conversion-measurement and AdtechStudio plugins. RequestBanner and both public toggles
 * return early in the macOS editor, so no native SDK calls are made there.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /* >>>>>          ZUCKS PROGRAM ID SECURITY KEY   <<<<<<<<<<<*/
    private const string IOS_PROGRAM_ID = "YOUR_ZUCKS_PROGRAM_ID";
    private const string IOS_SECURITY_KEY = "YOUR_ZUCKS_SECURITY_KEY";
    public ADGReceiveAd Func;

    void Start()
    {
        //request banner for eatch Screen
        RequestBanner();
        // Invoke finds the method by its name string, so renaming RequestInterstitial silently
        // breaks this delayed call. The delay runs after the units were initialised in
        // RequestBanner.
        Invoke("RequestInterstitial", 2f);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //launcZucks measurement plugins
            ZucksMeasurePlugin.setConversionWithcode(IOS_PROGRAM_ID, IOS_SECURITY_KEY);
            //launch adTEch studio plugin
            adTech();
        }
    }

    void adTech()
    {
        AdtechStudioPlugin.initialize();
        AdtechStudioPlugin.setObject("dmid", "YOUR_ADTECH_DMID");
        AdtechStudioPlugin.setObject("cid", "YOUR_ADTECH_CID");
        AdtechStudioPlugin.setObject("pid", "1");
        AdtechStudioPlugin.setObject("cpi", "1");
        AdtechStudioPlugin.setObject("hash", " #dmid+uuid+iu+jb ");
        AdtechStudioPlugin.launchIfNeeded();
    }

    void RequestBanner()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            return;
        }
        //banner IOS zone id
        ADGUnitySDK.IOSLocationID = "YOUR_IOS_LOCATION_ID";
        ADGUnitySDK.AndroidLocationID = "YOUR_ANDROID_LOCATION_ID";
        ADGUnitySDK.AdType = "SP";
        ADGUnitySDK.IsIOSEasyPosition = true;
        ADGUnitySDK.Vertical = "BOTTOM";
        //zone id for interstital ad in main game
        ADGUnitySDK.IOSInterLocationID = "YOUR_IOS_INTER_LOCATION_ID";
        ADGUnitySDK.AndroidInterLocationID = "YOUR_ANDROID_INTER_LOCATION_ID";
        //change Background type in Interstitail Ads
        ADGUnitySDK.BackgroundType = 2;
        //change Close button type in Interstitial Ads
        ADGUnitySDK.CloseButtonType = 2;
        //Init ADGUnitySDK 
        ADGUnitySDK.initADG();
        //Init InterAUnitySDK 
        ADGUnitySDK.initInterADG();
    }

    void RequestInterstitial()
    {
        ADGUnitySDK.showInterADG();
        ADGUnitySDK.showADG();
    }

    public void setBannerVisible(bool visible)
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            return;
        }
        if (visible)
        {
            ADGUnitySDK.showADG();
        }
        else
        {
            ADGUnitySDK.hideADG();
        }
    }

    public void setFullBannerVisible(bool visible)
    {
        // Random.value lies in [0, 1], so this returns early about half the time and the
        // interstitial appears on roughly every other request. Passing false hides nothing.
        if (Application.platform == RuntimePlatform.OSXEditor || Random.value > 0.5f)
        {
            return;
        }
        if (visible)
        {
            ADGUnitySDK.showInterADG();
        }
    }
}
