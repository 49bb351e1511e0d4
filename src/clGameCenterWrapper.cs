/*
 * Wraps Google Play Games sign-in, leaderboard display and score posting behind one lazily created
 * instance, and does nothing on any platform but Android. Sign-in state lives in a static flag set
 * by the authentication callback. Showing the leaderboard while signed out records a pending
 * request and starts sign-in; the callback shows the leaderboard if sign-in succeeds and clears
 * the request either way.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;



#region GameCenterWrapper

public class clGameCenterWrapper
{
	private static clGameCenterWrapper instance;

	private const bool cENABLED = true;

	private static bool isGooglePlaySignedIn = false;

	private static string googleLeaderboardPayID = "LEADERBOARD_ID_PLACEHOLDER";
	private static string googleLeaderboardFreeID = "LEADERBOARD_ID_PLACEHOLDER";

	private const int GOOGLE_ACTION_NONE = -1;
	private const int GOOGLE_ACTION_LEADERBOARD_SHOW = 0;
	private const int GOOGLE_ACTION_LEADERBOARD_POST_SCORE = 1;
	private int googlePlayActionRequestType = GOOGLE_ACTION_NONE;

	public static clGameCenterWrapper pInstance
	{ 
		get
		{
			if (instance == null) instance = new clGameCenterWrapper();
		
			return instance;
		}
	}

	public void mInitialize()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Activate makes Play Games the Social.Active platform, which the cast in
			// GoogleShowLeaderboard relies on.
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
			GooglePlaySignIn();
		}
	}

	public bool mIsUserAuthenticated()
	{
		bool wResult = false;

		// Off Android this always reports false.
		if (Application.platform == RuntimePlatform.Android) wResult = isGooglePlaySignedIn;
		
		return wResult;
	}

	public void mShowLeaderboard()
	{
		if (Application.platform == RuntimePlatform.Android) GoogleShowLeaderboard();
	}

	public void mReportScore(long aScore, string aLeaderBoardName)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Scores are sent only when already signed in, with no retry, to
			// googleLeaderboardFreeID; the result is discarded.
			if (isGooglePlaySignedIn) Social.ReportScore(aScore, googleLeaderboardFreeID, (bool success) => { });
		}
	}

	void GooglePlaySignIn()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				isGooglePlaySignedIn = success;
				
				if (success)
				{
					if (googlePlayActionRequestType == GOOGLE_ACTION_LEADERBOARD_SHOW) GoogleShowLeaderboard();
				}
				
				googlePlayActionRequestType = GOOGLE_ACTION_NONE;
			});
		}
	}

	void GoogleShowLeaderboard()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (!isGooglePlaySignedIn)
			{
				googlePlayActionRequestType = GOOGLE_ACTION_LEADERBOARD_SHOW;
				GooglePlaySignIn();
			}
			else
			{
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(googleLeaderboardFreeID);
			}
		}
	}
}

#endregion
