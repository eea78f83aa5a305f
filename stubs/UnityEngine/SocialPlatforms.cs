// Stand-in for Unity's Social API (no platform: nobody signs in), written from the project's calls.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(new IAchievement[0]);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public static void ShowAchievementsUI()
		{
		}

		sealed class LocalUser : ILocalUser
		{
			public string userName => "";
			public string id => "";

			/// <summary>
			/// Sign-in always fails here, so callers get false, where Unity asks the platform.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
