/*
 * Places the four HUD buttons beside the ad banner, two on each side, and shrinks them when they
 * and the banner do not fit across the screen. Start runs the layout with the current banner
 * metrics, and it runs again each time SmartAds reports a banner until OnDestroy unsubscribes.
 */
using UnityEngine;
using Renvarix;
using Renvarix.Android;
using System;
using static Mahjong.GameModels;

public class GameHUD : MonoBehaviour
{
	public Transform pauseBtn;
	public Transform undoBtn;
	public Transform hintBtn;
	public Transform highlightBtn;
	public GameObject stealBtn;
	
	private static string TAG = "GameHUD";
	
	void Start()
	{
		GLog.d(TAG, "will check banner metrics");
		SmartAds.OnBannerAvailable += onBannerAvailable;
		OnBannerMetrics(MainScene.smartAds.GetBannerMetrics());
		
		// The steal button is shown only in debug builds.
		if(Debug.isDebugBuild){
			NGUITools.SetActive(stealBtn, true);
		}else{
			NGUITools.SetActive(stealBtn, false);
		}
		
	}
	
	private void onBannerAvailable(object sender, EventArgs args){
		OnBannerMetrics(MainScene.smartAds.GetBannerMetrics());
	}
					
	public void OnBannerMetrics(Rect bannerMetrics)
	{
		// A banner narrower than 480 pixels, an empty rect included, is replaced by a 480 by 75
		// rect centred at the bottom of the screen in pixel coordinates.
		if(bannerMetrics.width < 480){
			bannerMetrics.width = 480;
			bannerMetrics.height = 75;
			bannerMetrics.x = (Screen.width-480) * 0.5f;
			bannerMetrics.y = Screen.height - 75;
		}
		
		GLog.d(TAG, "(before) BANNER x:" + bannerMetrics.x + " y:" + bannerMetrics.y + " w:" + bannerMetrics.width + " h:" + bannerMetrics.height);
		
		// Converts pixels to GameRoot units and pads the banner by 32 and 16; bannerX is its left
		// edge, with the banner centred on 0.
		float _scale = GameRoot.ScreenHeight / Screen.height;
		float bannerWidth = (bannerMetrics.width * _scale) + 32;
		float bannerHeight = (bannerMetrics.height * _scale) + 16;
		float bannerX = -bannerWidth*0.5f;
		float buttonWidth = undoBtn.gameObject.GetComponent<UISprite>().width;
		float buttonSpacing = 5f;
		
		// With ScreenWidth 1136, banner 800 and spacing 5, each button gets (1136-800-20)/4 = 79,
		// a scale of 0.79 for 100-wide sprites; the pressed scale is 90% of that.
		if(bannerWidth + buttonWidth*4 + buttonSpacing*4 > GameRoot.ScreenWidth){
			float bannerRightX = GameRoot.ScreenWidth - bannerWidth - buttonSpacing * 4;
			buttonWidth = bannerRightX / 4f;
			float newScale = buttonWidth / undoBtn.gameObject.GetComponent<UISprite>().width;
			Vector3 newScaleVector = new Vector3(newScale, newScale, 1f);
			undoBtn.localScale = newScaleVector;
			pauseBtn.localScale = newScaleVector;
			hintBtn.localScale = newScaleVector;
			highlightBtn.localScale = newScaleVector;
			undoBtn.gameObject.GetComponent<BaseButton>().normalScale = newScaleVector;
			pauseBtn.gameObject.GetComponent<BaseButton>().normalScale = newScaleVector;
			hintBtn.gameObject.GetComponent<BaseButton>().normalScale = newScaleVector;
			highlightBtn.gameObject.GetComponent<BaseButton>().normalScale = newScaleVector;
			
			undoBtn.gameObject.GetComponent<BaseButton>().reducedScale = newScaleVector * 0.9f;
			pauseBtn.gameObject.GetComponent<BaseButton>().reducedScale = newScaleVector * 0.9f;
			hintBtn.gameObject.GetComponent<BaseButton>().reducedScale = newScaleVector * 0.9f;
			highlightBtn.gameObject.GetComponent<BaseButton>().reducedScale = newScaleVector * 0.9f;
		}
				
		//check if buttons can be positioned on the side of banner
		
		Vector3 localPos = undoBtn.localPosition;
		// Undo sits just left of the banner and pause left of undo; hint sits just right of the
		// banner and highlight right of hint, all using the possibly reduced width.
		localPos.x = bannerX - buttonWidth * 0.5f - buttonSpacing;
		undoBtn.localPosition = localPos;
		
		localPos = pauseBtn.localPosition;
		localPos.x = undoBtn.localPosition.x - buttonWidth - buttonSpacing;
		pauseBtn.localPosition = localPos;
		
		localPos = hintBtn.localPosition;
		localPos.x = bannerX + bannerWidth + buttonWidth*0.5f + buttonSpacing;
		hintBtn.localPosition = localPos;
		
		localPos = highlightBtn.localPosition;
		localPos.x = hintBtn.localPosition.x + buttonWidth + buttonSpacing;
		highlightBtn.localPosition = localPos;
		
		
		GLog.d(TAG, "Banner width: " + bannerWidth + ", bannerX: " + bannerX + ", button width: " + buttonWidth);
		GLog.d(TAG, "Button scale: " + undoBtn.gameObject.GetComponent<BaseButton>().normalScale);
		GLog.d(TAG, "undo btn: " + undoBtn.localPosition);
		GLog.d(TAG, "pause btn: " + pauseBtn.localPosition);
		GLog.d(TAG, "hint btn: " + hintBtn.localPosition);
		GLog.d(TAG, "highlight btn: " + highlightBtn.localPosition);
		
		GLog.d(TAG, "(after) BANNER x:" + bannerMetrics.x + " y:" + bannerMetrics.y + " w:" + bannerMetrics.width + " h:" + bannerMetrics.height);
	}

	void OnDestroy()
	{
		SmartAds.OnBannerAvailable -= onBannerAvailable;
	}
}
