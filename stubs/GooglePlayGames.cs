//Stand-in for the Google Play Games sign-in and leaderboard service: the local user signs in when
//asked; scores and achievements are kept in memory and printed by its screens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private bool signedIn;
		private string defaultLeaderboard;
		private Dictionary<string, long> bestScores = new Dictionary<string, long>();
		private List<string> achievements = new List<string>();

		public static void Activate()
		{
			Social.Active = new PlayGamesPlatform();
		}

		public void SetDefaultLeaderboardForUI(string leaderboardId)
		{
			defaultLeaderboard = leaderboardId;
		}

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return signedIn; } }

		/// <summary>
		/// Signs in at once and always reports success, while the real service goes through an
		/// account sign-in that can fail or be cancelled.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Console.WriteLine("[play games] signed in");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bestScores.TryGetValue(board, out long best);
			bestScores[board] = Math.Max(best, score);
			callback(signedIn);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100.0 && !achievements.Contains(achievementID))
			{
				achievements.Add(achievementID);
			}
			callback(signedIn);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[play games] achievements: " + string.Join(", ", achievements));
		}

		public void ShowLeaderboardUI()
		{
			bestScores.TryGetValue(defaultLeaderboard, out long best);
			Console.WriteLine("[play games] leaderboard " + defaultLeaderboard + ": best " + best);
		}
	}
}
