// Stand-in for the Google Play Games plug-in: no sign-in service. Signing in always succeeds; scores
// and achievement progress are printed and answered true while the user is signed in, and the
// leaderboard and achievements screens are printed instead of opened.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;
		public static bool DebugLogEnabled;
		internal bool bSignedIn;

		public static PlayGamesPlatform Instance
		{
			get { return sInstance ?? (sInstance = new PlayGamesPlatform()); }
		}

		/// <summary>Makes this platform Social's active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Report("score " + score + " to " + board, callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Report("progress " + progress + " of " + achievementID, callback);
		}

		void Report(string what, Action<bool> callback)
		{
			Engine.Print("play games: " + what + (bSignedIn ? " reported" : " refused, not signed in"));
			if (callback != null) callback(bSignedIn);
		}

		public void ShowLeaderboardUI() { Engine.Print("play games: leaderboard screen"); }
		public void ShowAchievementsUI() { Engine.Print("play games: achievements screen"); }
	}

	public class PlayGamesLocalUser
	{
		PlayGamesPlatform mPlatform;

		public PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			mPlatform = platform;
		}

		public bool authenticated { get { return mPlatform.bSignedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			mPlatform.bSignedIn = true;
			Engine.Print("play games: signed in");
			callback(true);
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
}
