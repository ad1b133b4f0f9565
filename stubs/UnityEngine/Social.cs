// Stand-in for the Unity engine's social platform (Game Center / Google Play Games): the local
// user is never signed in here, and every report answers false. Reports are recorded, not sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get { return false; } }
		}

		public static readonly List<string> Reports = new List<string>();

		public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Reports.Add(achievementID + " " + progress);
			if (callback != null) callback(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Reports.Add(board + " " + score);
			if (callback != null) callback(false);
		}
	}
}
