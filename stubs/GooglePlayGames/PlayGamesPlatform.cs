// Stands in for Google Play Games services (GooglePlayGames.PlayGamesPlatform).
// A plain stand-in written from the game's calls: sign-in and leaderboards kept on this device.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>PlayerPrefs key set once an interactive sign-in has happened on this device.</summary>
		public const string SignedInKey = "PlayGames.signedIn";

		public static PlayGamesPlatform Instance { get; private set; }

		readonly LocalUser user;
		readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
		string defaultBoard;

		PlayGamesPlatform() { user = new LocalUser(this); }

		/// <summary>Makes a new platform the active Social one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			Debug.Log("PlayGames: activated");
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		/// <summary>Silent sign-in works only after an interactive one on this device.</summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			bool ok = !silent || PlayerPrefs.GetInt(SignedInKey, 0) == 1;
			if (ok && !silent) PlayerPrefs.SetInt(SignedInKey, 1);
			user.signedIn = ok;
			Debug.Log("PlayGames: " + (silent ? "silent" : "interactive") + " sign-in " + (ok ? "succeeded" : "failed"));
			if (callback != null) callback(ok);
		}

		public void SetDefaultLeaderboardForUI(string id) { defaultBoard = id; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.signedIn && !string.IsNullOrEmpty(board);
			if (ok)
			{
				List<long> list;
				if (!boards.TryGetValue(board, out list)) boards[board] = list = new List<long>();
				list.Add(score);
			}
			Debug.Log("PlayGames: report " + score + " to " + board + (ok ? "" : " refused"));
			if (callback != null) callback(ok);
		}

		/// <summary>Scores reported to a board, best first.</summary>
		public List<long> GetScores(string board)
		{
			List<long> list;
			List<long> copy = board != null && boards.TryGetValue(board, out list) ? new List<long>(list) : new List<long>();
			copy.Sort((a, b) => b.CompareTo(a));
			return copy;
		}

		public void ShowLeaderboardUI()
		{
			List<long> scores = GetScores(defaultBoard);
			Debug.Log("PlayGames: leaderboard " + defaultBoard + " (" + scores.Count + " scores)");
			for (int i = 0; i < scores.Count; i++) Debug.Log("  " + (i + 1) + ". " + user.userName + " " + scores[i]);
		}

		sealed class LocalUser : ILocalUser
		{
			readonly PlayGamesPlatform platform;
			internal bool signedIn;

			internal LocalUser(PlayGamesPlatform platform) { this.platform = platform; }

			public bool authenticated { get { return signedIn; } }
			public string userName { get { return signedIn ? "Player" : string.Empty; } }

			public void Authenticate(Action<bool> callback) { platform.Authenticate(callback, false); }
		}
	}
}
