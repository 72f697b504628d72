// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms).
// A plain stand-in written from the game's calls: Social forwards to the active platform.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		/// <summary>Interactive sign-in.</summary>
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform active;

		/// <summary>Until a platform is set, a signed-out one that refuses everything.</summary>
		public static ISocialPlatform Active
		{
			get { return active ?? (active = new NoPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		sealed class NoPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback) { Debug.Log("Social: no platform to sign in to"); if (callback != null) callback(false); }

			public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }

			public void ShowLeaderboardUI() { Debug.Log("Social: no platform, no leaderboard"); }
		}
	}
}
