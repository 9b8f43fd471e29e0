// Stand-in for the Play Games sign-in and leaderboard helper (GPGSUtil.Util): sign-in always
// succeeds on this machine, and reported scores are kept in the save folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GPGSUtil
{
	public class Util
	{
		static Util instance;
		public static Util GetInstance() { return instance ?? (instance = new Util()); }

		public event Action<bool> OnLoginActions;

		public void Initialize(bool enableSavedGames, bool requestEmail, bool requestServerAuthCode, bool debugLog) { }

		public void Login() { if (OnLoginActions != null) OnLoginActions(true); }

		static string file { get { return Path.Combine(Application.persistentDataPath, "gpgs_scores"); } }

		public void ReportScore(long score, string leaderboardId)
		{
			File.AppendAllText(file, leaderboardId + "\t" + score + Environment.NewLine);
		}

		/// <summary>The leaderboard's scores reported on this machine, best first.</summary>
		public List<long> LoadScores(string leaderboardId)
		{
			if (!File.Exists(file)) return new List<long>();
			return File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length > 1 && p[0] == leaderboardId)
				.Select(p => long.Parse(p[1])).OrderByDescending(s => s).ToList();
		}
	}
}
