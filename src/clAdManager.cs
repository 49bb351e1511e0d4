/*
 * Gates and shows Appodeal banner, interstitial and rewarded-video ads, and turns the SDK's
 * listener callbacks into game actions and notifications. Start initializes the SDK and registers
 * this component as the listener for all three ad types, so callbacks only arrive after Start has
 * run with cENABLED set. mNoAds is the shared gate for banners and interstitials. mAvaliate counts
 * calls and raises pRequest flags every few calls for the game to poll. Rewarded-video callbacks
 * keep pVideoRewardStatus so onRewardedVideoClosed can choose between a complete and an incomplete
 * notice.
 */
using UnityEngine;
using System;

using AppodealAds.Unity.Common;
using AppodealAds.Unity.Api;

public class clAdManager : MonoBehaviour, IBannerAdListener, IInterstitialAdListener, IRewardedVideoAdListener
{
	public struct stCounter
	{
		public int pBanner;
		public int pInterstitial;
		public int pVideoReward;
	}
	public struct stRequest
	{
		public bool pBanner;
		public bool pInterstitial;
		public bool pVideoReward;
	}
	enum enVideoRewardStatus
	{
		Null,
		Shown,
		Closed,
		Finished,
	}
	/// <summary>
	/// Running call counts kept by mAvaliate; each wraps back to zero when it reaches its
	/// threshold.
	/// </summary>
	stCounter pCounter;
	enVideoRewardStatus pVideoRewardStatus;

	/// <summary>
	/// Flags raised by mAvaliate and read by callers to decide whether to offer an interstitial or
	/// a rewarded video; showing an interstitial or finishing a video clears the matching flag.
	/// </summary>
	public stRequest pRequest;

	bool cENABLED = true;

	readonly DateTime cBANNER_DATE = new DateTime(2017, 1, 1);
	int cREQUEST_COUNT_BANNER = 1;
	int cREQUEST_COUNT_INTER = 3;
	int cREQUEST_COUNT_VIDEO_REWARD = 2;

    /// <summary>
    /// Zeroes the interstitial and rewarded-video counts so the next mAvaliate cycle needs the full
    /// number of calls again.
    /// </summary>
    void mResetCounters()
    {
        pCounter.pInterstitial = 0;
        pCounter.pVideoReward = 0;
    }
	/// <summary>
	/// True means suppress ads: on Android with no connection, on the editor or any non-mobile
	/// player, when cENABLED is off, or when the player profile reports no-ads.
	/// </summary>
	bool mNoAds()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!clAndroidTools.mIsConnected())
			{
				return true;
			}                
		}
		if(!clAuxFunctions.mIsMobile())
		{ 
			return true;
		}
		if(!cENABLED || clGameRefs.pProfileManager.mGetNoAds())
		{ 
			return true;
		}
		return false;
	}
	public bool mIsBannerLoaded()
	{
		return Appodeal.isLoaded(Appodeal.BANNER);
	}
	public void mShowBanner()
	{
		if(mNoAds())
		{
			return;
		}
		Appodeal.show(Appodeal.BANNER_BOTTOM);
	}
	public void mHideBanner()
	{
		Appodeal.hide(Appodeal.BANNER);
	}
	public bool mIsVideoRewardLoaded()
	{
		return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
	}
	public void mShowVideoReward()
	{
		if(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
		{
			Appodeal.show(Appodeal.REWARDED_VIDEO);
		}
	}
	public bool mIsInterstitialLoaded()
	{
        // Reports false while ads are suppressed, matching mShowInterstitial, which refuses to
        // show in that case.
        if (mNoAds())
        {
            return false;
        }
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
	}
	public void mShowInterstitial()
	{
		if(mNoAds())
		{ 
			return;
		}
		if(Appodeal.isLoaded(Appodeal.INTERSTITIAL))
		{
			// The request flag is cleared before showing, so the same mAvaliate cycle cannot
			// trigger a second interstitial.
			pRequest.pInterstitial = false;
			Appodeal.show(Appodeal.INTERSTITIAL);
		}
	}
	/// <summary>
	/// With thresholds 2 and 3, calls 1 to 6 raise pVideoReward on calls 2, 4 and 6 and
	/// pInterstitial on calls 3 and 6. Both flags are cleared at the top of every call, so a flag
	/// lasts only until the next call unless that call raises it again.
	/// </summary>
	public void mAvaliate()
	{
		pRequest.pInterstitial = false;
		pRequest.pVideoReward  = false;

        pCounter.pVideoReward++;
        if(pCounter.pVideoReward >= cREQUEST_COUNT_VIDEO_REWARD)
        {
            pCounter.pVideoReward = 0;
            pRequest.pVideoReward = true;
        }

        pCounter.pInterstitial++;
        if(pCounter.pInterstitial >= cREQUEST_COUNT_INTER)
        {
            pCounter.pInterstitial = 0;
            pRequest.pInterstitial = true;
        }
	}
	// Use this for initialization
	void Start ()
	{
		if(!cENABLED)
		{
			return;
		}

		string wAppKey = "YOUR_APPODEAL_APP_KEY";
		Appodeal.disableLocationPermissionCheck();
		Appodeal.disableWriteExternalStoragePermissionCheck();
		Appodeal.initialize(wAppKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
		Appodeal.setBannerAnimation(false);
		Appodeal.setBannerCallbacks(this);
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setRewardedVideoCallbacks(this);
	}
	void OnApplicationFocus(bool hasFocus)
	{
		// Regaining focus triggers the SDK's resume hook; losing focus does nothing.
		if (hasFocus) 
		{ 
			Appodeal.onResume();
		}
	}
	public void onBannerLoaded(bool precache) { }
	public void onBannerFailedToLoad() { }
	public void onBannerShown() { }
	public void onBannerClicked() { }
	public void onInterstitialLoaded(bool isPrecache)
	{ 
		print("Interstitial loaded");
	}
	public void onInterstitialFailedToLoad()
	{ 
		print("Interstitial failed");
	}
	public void onInterstitialShown()
	{ 
		print("Interstitial opened");
	}
	public void onInterstitialClosed()
	{ 
		print("Interstitial closed");
		// Closing an interstitial moves the game on to its results screen, so showing the results
		// depends on this callback firing.
		clGameRefs.pGameManager.mShowGameResults();
	}
	public void onInterstitialClicked() { print("Interstitial clicked"); }
	public void onRewardedVideoLoaded()
	{ 
		print("Video rewarded loaded");
	}
	public void onRewardedVideoFailedToLoad()
	{ 
		print("Video rewarded failed");
		clNotificationCenter.PostNotification(this,"NTF_VIDEO_REWARD_FAILED");
	}
	public void onRewardedVideoShown()
	{ 
		print("Video rewarded shown");
		// Shown is recorded so that a later Closed without a Finished counts as incomplete.
		pVideoRewardStatus = enVideoRewardStatus.Shown;
		clNotificationCenter.PostNotification(this,"NTF_VIDEO_REWARD_SHOWN");
	}
	/// <summary>
	/// Finished may arrive before or after Closed; either a finished close or the status set by
	/// onRewardedVideoFinished decides complete, so an incomplete notice is only posted when
	/// neither source reports a finish.
	/// </summary>
	public void onRewardedVideoClosed(bool finished)
	{ 
		print("Video rewarded closed " + "[Finished]: " + finished);
		if(!finished)
		{
			if(pVideoRewardStatus != enVideoRewardStatus.Finished)
			{
				print("NTF_VIDEO_REWARD_INCOMPLETE");
				clNotificationCenter.PostNotification(this,"NTF_VIDEO_REWARD_INCOMPLETE");
			}
		}
		if(finished || pVideoRewardStatus == enVideoRewardStatus.Finished)
		{
			clNotificationCenter.PostNotification(this,"NTF_VIDEO_REWARD_COMPLETE");
		}

		// Closed is stored after the checks, so a Finished recorded before this close is used up
		// here and not reused by a later close.
		pVideoRewardStatus = enVideoRewardStatus.Closed;
	}
	public void onRewardedVideoFinished(int amount, string name)
	{ 
		print("Video rewarded finished: " + amount + " " + name);
		// Recording Finished lets onRewardedVideoClosed(false) still post the complete notice when
		// this callback arrives first.
		pVideoRewardStatus = enVideoRewardStatus.Finished;

		// A watched video restarts the interstitial count and withdraws the video request, so the
		// next interstitial needs a full cycle of mAvaliate calls.
		pCounter.pInterstitial = 0;
		pRequest.pVideoReward = false;
	}
}
