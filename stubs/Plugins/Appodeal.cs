// Stand-in for the Appodeal ad plug-in (AppodealAds.Unity.Api and AppodealAds.Unity.Common), written
// from its callers in src/clAdManager.cs. No network: after initialize the banner, interstitial and a
// rewarded video count as loaded; shown ads play over frames, driven by a hidden GameObject.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface IBannerAdListener
	{
		void onBannerLoaded(bool precache);
		void onBannerFailedToLoad();
		void onBannerShown();
		void onBannerClicked();
	}

	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool isPrecache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoClosed(bool finished);
		void onRewardedVideoFinished(int amount, string name);
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int BANNER = 2;
		public const int BANNER_BOTTOM = 4;
		public const int REWARDED_VIDEO = 8;

		/// <summary>Seconds of Time.deltaTime a rewarded video plays before it finishes.</summary>
		public const float cVIDEO_LENGTH = 1f;

		// Test controls, off by default; mTestReset puts them back.
		/// <summary>No rewarded video is loaded: isLoaded(REWARDED_VIDEO) is false, show returns false.</summary>
		public static bool pTestNoRewardedVideo;
		/// <summary>The next rewarded video fails to load: onRewardedVideoFailedToLoad instead of shown. Used once.</summary>
		public static bool pTestVideoFailsToLoad;
		/// <summary>The next rewarded video is closed halfway: onRewardedVideoClosed(false), no finish. Used once.</summary>
		public static bool pTestVideoClosedEarly;
		/// <summary>The next rewarded video reports closed (finished) before finished. Used once.</summary>
		public static bool pTestVideoClosedFirst;
		/// <summary>True while a banner is shown.</summary>
		public static bool pBannerShown { get; private set; }

		enum enVideo
		{
			None,
			Starting,
			Playing,
		}

		static bool pInitialized;
		static int pLoaded;
		static IBannerAdListener pBannerListener;
		static IInterstitialAdListener pInterstitialListener;
		static IRewardedVideoAdListener pVideoListener;
		static enVideo pVideo;
		static bool pVideoEarly;
		static float pVideoTime;
		static bool pInterstitialOpen;
		static int pVideoFrame;
		static int pInterstitialFrame;
		static clRunner pRunner;

		/// <summary>Back to the state before initialize: no ads loaded or playing, no listeners, test controls off.</summary>
		public static void mTestReset()
		{
			pTestNoRewardedVideo = false;
			pTestVideoFailsToLoad = false;
			pTestVideoClosedEarly = false;
			pTestVideoClosedFirst = false;
			pBannerShown = false;
			pInitialized = false;
			pLoaded = 0;
			pBannerListener = null;
			pInterstitialListener = null;
			pVideoListener = null;
			pVideo = enVideo.None;
			pInterstitialOpen = false;
			if (pRunner != null) UnityEngine.Object.Destroy(pRunner.gameObject);
			pRunner = null;
		}

		public static void disableLocationPermissionCheck() { }
		public static void disableWriteExternalStoragePermissionCheck() { }
		public static void setBannerAnimation(bool value) { }
		public static void onResume() { }

		public static void initialize(string appKey, int adTypes)
		{
			pInitialized = true;
			if ((adTypes & (BANNER | BANNER_BOTTOM)) != 0) adTypes |= BANNER | BANNER_BOTTOM;
			pLoaded |= adTypes;
			if (pBannerListener != null) setBannerCallbacks(pBannerListener);
			if (pInterstitialListener != null) setInterstitialCallbacks(pInterstitialListener);
			if (pVideoListener != null) setRewardedVideoCallbacks(pVideoListener);
		}

		public static void setBannerCallbacks(IBannerAdListener listener)
		{
			pBannerListener = listener;
			if (listener != null && isLoaded(BANNER)) listener.onBannerLoaded(false);
		}

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			pInterstitialListener = listener;
			if (listener != null && isLoaded(INTERSTITIAL)) listener.onInterstitialLoaded(false);
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			pVideoListener = listener;
			if (listener != null && isLoaded(REWARDED_VIDEO)) listener.onRewardedVideoLoaded();
		}

		public static bool isLoaded(int adTypes)
		{
			int lLoaded = pTestNoRewardedVideo ? pLoaded & ~REWARDED_VIDEO : pLoaded;
			return pInitialized && adTypes != 0 && (adTypes & lLoaded) == adTypes;
		}

		public static bool show(int adTypes)
		{
			if ((adTypes & REWARDED_VIDEO) != 0)
			{
				bool lOk = isLoaded(REWARDED_VIDEO) && pVideo == enVideo.None;
				Debug.Log("Appodeal: show rewarded video" + (lOk ? "" : " (none loaded)"));
				if (!lOk) return false;
				pVideo = enVideo.Starting;
				pVideoFrame = Engine.frameCount;
				mRunner();
				return true;
			}
			if ((adTypes & INTERSTITIAL) != 0)
			{
				bool lOk = isLoaded(INTERSTITIAL) && !pInterstitialOpen;
				Debug.Log("Appodeal: show interstitial" + (lOk ? "" : " (none loaded)"));
				if (!lOk) return false;
				pInterstitialOpen = true;
				pInterstitialFrame = Engine.frameCount;
				mRunner();
				if (pInterstitialListener != null) pInterstitialListener.onInterstitialShown();
				return true;
			}
			bool lBanner = isLoaded(adTypes & (BANNER | BANNER_BOTTOM));
			Debug.Log("Appodeal: show banner" + (lBanner ? "" : " (none loaded)"));
			if (!lBanner) return false;
			pBannerShown = true;
			if (pBannerListener != null) pBannerListener.onBannerShown();
			return true;
		}

		public static void hide(int adTypes)
		{
			Debug.Log("Appodeal: hide banner");
			if ((adTypes & (BANNER | BANNER_BOTTOM)) != 0) pBannerShown = false;
		}

		static void mRunner()
		{
			if (pRunner != null) return;
			GameObject lObject = new GameObject("AppodealStandIn");
			UnityEngine.Object.DontDestroyOnLoad(lObject);
			pRunner = lObject.AddComponent<clRunner>();
		}

		/// <summary>
		/// One frame of the shown ads: the interstitial closes, the video starts, plays or ends. What was
		/// shown in this frame waits for the next one.
		/// </summary>
		static void mStep(float aDeltaTime)
		{
			if (pInterstitialOpen && Engine.frameCount > pInterstitialFrame)
			{
				pInterstitialOpen = false;
				if (pInterstitialListener != null) pInterstitialListener.onInterstitialClosed();
			}
			IRewardedVideoAdListener lListener = pVideoListener;
			if (pVideo == enVideo.Starting && Engine.frameCount > pVideoFrame)
			{
				if (pTestVideoFailsToLoad)
				{
					pTestVideoFailsToLoad = false;
					pVideo = enVideo.None;
					if (lListener != null) lListener.onRewardedVideoFailedToLoad();
					return;
				}
				pVideoEarly = pTestVideoClosedEarly;
				pTestVideoClosedEarly = false;
				pVideoTime = 0f;
				pVideo = enVideo.Playing;
				if (lListener != null) lListener.onRewardedVideoShown();
			}
			else if (pVideo == enVideo.Playing)
			{
				pVideoTime += aDeltaTime;
				if (pVideoEarly && pVideoTime >= cVIDEO_LENGTH / 2f)
				{
					pVideo = enVideo.None;
					if (lListener != null) lListener.onRewardedVideoClosed(false);
				}
				else if (pVideoTime >= cVIDEO_LENGTH)
				{
					pVideo = enVideo.None;
					bool lClosedFirst = pTestVideoClosedFirst;
					pTestVideoClosedFirst = false;
					if (lListener != null)
					{
						if (lClosedFirst) lListener.onRewardedVideoClosed(true);
						lListener.onRewardedVideoFinished(1, "reward");
						if (!lClosedFirst) lListener.onRewardedVideoClosed(true);
					}
				}
			}
		}

		/// <summary>Steps the shown ads each frame.</summary>
		class clRunner : MonoBehaviour
		{
			void Update()
			{
				mStep(Time.deltaTime);
			}
		}
	}
}
