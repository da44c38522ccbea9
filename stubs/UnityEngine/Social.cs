// Stand-in for Unity's engine Social API: a local player that signs in at once and a leaderboard store
// that keeps the best score per board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public sealed class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.Out.WriteLine("[social] signed in");
				if (callback != null) callback(true);
			}
		}

		static readonly LocalUser user = new LocalUser();
		static readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
			Console.Out.WriteLine("[social] score " + score + " on " + board);
			if (callback != null) callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Console.Out.WriteLine("[social] leaderboards: " + (best.Count == 0 ? "none" : string.Join(", ", best.Select(p => p.Key + "=" + p.Value))));
		}
	}
}
