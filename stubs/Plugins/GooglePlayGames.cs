// Stand-in for the Google Play Games sign-in plug-in (namespace GooglePlayGames), written from its
// caller in src/clGameCenterWrapper.cs. It answers as a device where the player is not signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform pInstance;

		public static bool DebugLogEnabled { get; set; }

		readonly clLocalUser pLocalUser = new clLocalUser();

		public ILocalUser localUser
		{
			get { return pLocalUser; }
		}

		public static PlayGamesPlatform Activate()
		{
			if (pInstance == null) pInstance = new PlayGamesPlatform();
			Social.Active = pInstance;
			return pInstance;
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("PlayGamesPlatform: show leaderboard " + leaderboardId);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: score " + score + " not reported, not signed in");
			if (callback != null) callback(false);
		}

		class clLocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: not signed in");
				if (callback != null) callback(false);
			}
		}
	}
}
