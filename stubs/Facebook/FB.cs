// Stands in for the Facebook SDK (global FB, FBResult, Facebook.HttpMethod) and its Graph server.
// A plain stand-in written from the game's calls: everything answers at once, in memory.
// Settings (read at FB.Init): FTV_FB_PLAYER, FTV_FB_PLAYER_ID, FTV_FB_APP_ID, FTV_FB_SCORES (JSON file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public class FBResult
{
	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	/// <summary>Null when the call went fine.</summary>
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }
}

/// <summary>One story posted with FB.Feed.</summary>
public class FBFeedPost
{
	public string LinkName;
}

public static class FB
{
	class ScoreEntry
	{
		public string id, name;
		public long score;
	}

	static string playerName = "Player", playerId = "10001";
	static long? playerScore;
	static readonly List<ScoreEntry> others = new List<ScoreEntry>();

	/// <summary>
	/// Has no counterpart in the SDK; it keeps every story Feed accepted, with only its link name.
	/// </summary>
	public static readonly List<FBFeedPost> Posts = new List<FBFeedPost>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get; private set; } = "1000000001";

	public static void Init(Action onInitComplete)
	{
		string player = Environment.GetEnvironmentVariable("FTV_FB_PLAYER");
		playerName = player ?? "Player";
		playerId = Setting("FTV_FB_PLAYER_ID", "10001");
		AppId = Setting("FTV_FB_APP_ID", "1000000001");
		IsLoggedIn = false;
		playerScore = null;
		LoadScores(Environment.GetEnvironmentVariable("FTV_FB_SCORES"));
		IsInitialized = true;
		Debug.Log("FB: initialized, app " + AppId + ", " + others.Count + " other players' scores");
		if (onInitComplete != null) onInitComplete();
	}

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	static void LoadScores(string path)
	{
		others.Clear();
		if (string.IsNullOrEmpty(path)) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonElement e in doc.RootElement.EnumerateArray())
				{
					others.Add(new ScoreEntry {
						id = e.GetProperty("id").ToString(),
						name = e.GetProperty("name").GetString(),
						score = (long)e.GetProperty("score").GetDouble()
					});
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("FB: could not read scores file " + path + ": " + e.Message);
		}
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		FBResult result;
		if (!IsInitialized)
		{
			result = new FBResult(null, "FB.Init has not been called");
		}
		else if (string.IsNullOrEmpty(playerName))
		{
			IsLoggedIn = false;
			result = new FBResult("{\"cancelled\":true}", "login failed: no player signed in");
		}
		else
		{
			IsLoggedIn = true;
			result = new FBResult(Json(new Dictionary<string, object> {
				{ "user_id", playerId }, { "access_token", "token-" + playerId }, { "granted_scopes", scope ?? string.Empty }
			}));
		}
		Debug.Log("FB: login (" + scope + ") " + (IsLoggedIn ? "as " + playerName : "failed: " + result.Error));
		if (callback != null) callback(result);
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		Debug.Log("FB: logged out");
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		FBResult result;
		if (!IsLoggedIn)
		{
			result = new FBResult(null, "not logged in");
			Debug.Log("FB: feed post refused, not logged in");
		}
		else
		{
			// Only linkName is kept; toId, caption, description, picture and the other arguments
			// are ignored, where the SDK's feed dialog would post them.
			Posts.Add(new FBFeedPost { LinkName = linkName });
			string postId = playerId + "_" + Posts.Count;
			Debug.Log("FB: posted to feed (" + postId + "): " + linkName + " " + link);
			result = new FBResult(Json(new Dictionary<string, object> { { "id", postId } }));
		}
		if (callback != null) callback(result);
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData = null)
	{
		FBResult result = Route(query ?? string.Empty, method, formData);
		Debug.Log("FB: " + method + " " + query + " -> " + (result.Error ?? "ok"));
		if (callback != null) callback(result);
	}

	static FBResult Route(string query, Facebook.HttpMethod method, Dictionary<string, string> form)
	{
		if (!IsLoggedIn) return new FBResult(null, "not logged in");
		int q = query.IndexOf('?');
		// Anything after '?' is dropped, so query parameters such as fields have no effect, unlike
		// the Graph API.
		string path = (q >= 0 ? query.Substring(0, q) : query).Trim('/');
		string[] parts = path.Split('/');
		bool get = method == Facebook.HttpMethod.GET;
		if (path == "me/scores" && get)
		{
			var data = new List<object>();
			if (playerScore.HasValue) data.Add(Entry(playerScore.Value, playerName, playerId));
			return Data(data);
		}
		if (path == "me/scores" && method == Facebook.HttpMethod.POST)
		{
			long score;
			if (form == null || !form.ContainsKey("score") || !long.TryParse(form["score"], out score)) return new FBResult(null, "missing score");
			playerScore = score;
			return Success();
		}
		if (path == AppId + "/scores" && get)
		{
			var all = new List<ScoreEntry>(others);
			if (playerScore.HasValue) all.Add(new ScoreEntry { id = playerId, name = playerName, score = playerScore.Value });
			return Data(all.OrderByDescending(o => o.score).Select(o => Entry(o.score, o.name, o.id)).ToList());
		}
		if (path == "me/permissions" && get)
		{
			return Data(new List<object> { Permission("publish_actions"), Permission("user_friends") });
		}
		if (parts.Length == 3 && parts[0] == "me" && parts[1] == "permissions" && method == Facebook.HttpMethod.POST) return Success();
		// Returns a blank 50 by 50 texture for any user, not the profile picture the Graph API
		// would send.
		if (parts.Length == 2 && parts[1] == "picture" && get) return new FBResult(string.Empty, null, new Texture2D(50, 50));
		// Any other Graph path fails here, where the real Graph API would serve it.
		return new FBResult(null, "unknown route");
	}

	static object Entry(long score, string name, string id)
	{
		return new Dictionary<string, object> { { "score", score }, { "user", new Dictionary<string, object> { { "name", name }, { "id", id } } } };
	}

	static object Permission(string name)
	{
		return new Dictionary<string, object> { { "permission", name }, { "status", "granted" } };
	}

	static FBResult Data(List<object> data) { return new FBResult(Json(new Dictionary<string, object> { { "data", data } })); }

	static FBResult Success() { return new FBResult("{\"success\":true}"); }

	static string Json(object value) { return JsonSerializer.Serialize(value); }
}
