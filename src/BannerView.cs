/*
 * Sizes the backdrop behind the bottom ad banner, and this widget, from the banner's reported
 * pixel rectangle, converting pixels to UI units. Start applies the metrics once with the backdrop
 * hidden. Each OnBannerAvailable reapplies them and shows the backdrop. Once ad removal is
 * purchased, or AdsRemoved is assigned, both objects are deactivated.
 */
using System;
using UnityEngine;

public class BannerView : MonoBehaviourPersistentSingleton<BannerView>
{
    public UISprite bannerBackground;

    private static string TAG = "BannerView";

    void Start ()
	{
	    bannerBackground.gameObject.SetActive(false);

        // update banner size for the first time
        OnBannerMetrics(MainScene.smartAds.GetBannerMetrics());
	    GLog.d(TAG, "First banner metrics");

		// update banner size every time a new banner is shown (could change)
		Renvarix.Android.SmartAds.OnBannerAvailable += onBannerAvailable;
	}
	void onBannerAvailable(object sender, EventArgs args) {
        OnBannerMetrics(MainScene.smartAds.GetBannerMetrics());
        bannerBackground.gameObject.SetActive(true);
	}
	
	void OnBannerMetrics(Rect bannerMetrics)
    {
        // remove ads
        if (MainScene.smartAds.IsRemoveAdsPurchased())
        {
            bannerBackground.gameObject.SetActive(false);
            gameObject.SetActive(false);

            return;
        }
        
        GLog.d(TAG, "Screen size: " + Screen.width + " x " + Screen.height);
        GLog.d(TAG, "Viewport size: " + GameRoot.ScreenWidth + " x " + GameRoot.ScreenHeight);        
		GLog.d(TAG, "BANNER x:"+bannerMetrics.x+" y:"+bannerMetrics.y+" w:"+bannerMetrics.width+" h:"+bannerMetrics.height);
        
        Vector2 atlasSize = GetComponentInParent<UIPanel>().GetViewSize();

        // Resize banner from pixels in native resolution to the sizes expected in NGUI atlas resolution
        float ratio = GameRoot.ScreenHeight / Screen.height;
       	float bannerW = bannerMetrics.width * ratio;
        float bannerH = bannerMetrics.height * ratio;
		
        // resize banner background image
        GLog.d(TAG, "BACKGROUND SIZE: " + bannerBackground.width + "x" + bannerBackground.height + ", pos: " + bannerBackground.transform.localPosition);
        bannerBackground.width = (int)(bannerW + 32);
        bannerBackground.height = (int)(bannerH + 16);

        Vector3 pos = bannerBackground.transform.localPosition;
        pos.x = 0;
        pos.y = bannerBackground.height * 0.5f;
        bannerBackground.transform.localPosition = pos;

        GLog.d(TAG, "BACKGROUND SIZE after bannerMetrics: " + bannerBackground.width + "x" + bannerBackground.height + ", pos: " + bannerBackground.transform.localPosition);

        // The fallback runs after the backdrop is sized, so it changes only this widget's size.
        if (bannerMetrics.width < 200)
        {
            // Banner width is too small: fall back to a default banner size in pixels
            bannerMetrics.width = 480;
            bannerMetrics.height = 75;
        }
        
        // Uses the panel's view height over the display resolution: at 1280 over 1920, 480x75
        // gives 320x50.
        float ratio2 =  atlasSize.y / Screen.currentResolution.height;
		gameObject.GetComponent<UIWidget>().height = (int)(bannerMetrics.height * ratio2);
		gameObject.GetComponent<UIWidget>().width = (int)(bannerMetrics.width * ratio2);
	}

    public bool AdsRemoved
    {
        // Any value assigned, true or false, hides both objects.
        set
        {
            bannerBackground.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

	void OnDestroy()
	{
		// Unsubscribes from the static event, which would otherwise keep calling this destroyed
		// view.
		Renvarix.Android.SmartAds.OnBannerAvailable -= onBannerAvailable;
	}
}
