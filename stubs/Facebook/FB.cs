// Stand-in for the Facebook SDK's Facebook.Unity.FB: a local sign-in that always succeeds, as the
// user "player", whose friends' ids are listed in FacebookFriends.json in the data folder (none
// without it). The sign-in is kept (FacebookLogin.json there) as the SDK keeps its access token;
// app requests (invites and gifts) are appended, one JSON object a line, to FacebookRequests.log
// there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		static string LoginFile { get { return Path.Combine(EngineHost.DataFolder, "FacebookLogin.json"); } }

		public static bool IsLoggedIn { get { return File.Exists(LoginFile); } }

		public static string UserId { get { return IsLoggedIn ? "player" : null; } }

		static string FriendsFile { get { return Path.Combine(EngineHost.DataFolder, "FacebookFriends.json"); } }

		public static List<string> Friends
		{
			get { return IsLoggedIn && File.Exists(FriendsFile) ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(FriendsFile)) : new List<string>(); }
		}

		public static void LogIn(Action<bool> onResult)
		{
			File.WriteAllText(LoginFile, JsonSerializer.Serialize(new Dictionary<string, string> { { "id", "player" } }));
			onResult(true);
		}

		// to: the chosen friends' ids, or null for the SDK's own friend picker.
		public static void AppRequest(string message, IEnumerable<string> to, string title, Action<bool> onResult)
		{
			var request = new Dictionary<string, object> { { "title", title }, { "message", message }, { "to", to } };
			File.AppendAllText(Path.Combine(EngineHost.DataFolder, "FacebookRequests.log"), JsonSerializer.Serialize(request) + "\n");
			onResult(true);
		}
	}
}
