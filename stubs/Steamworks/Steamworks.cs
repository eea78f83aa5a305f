// Stand-in for Steamworks.NET (Steamworks), written from the project's calls; it is not the library.
// The Steam client counts as running; an achievement set is recorded and printed. Host-facing: SteamUserStats.Achievements
// (ids set), SteamAPI.IsShutDown.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Steamworks
{
	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}
	}

	public static class Packsize
	{
		public static bool Test()
		{
			return true;
		}
	}

	public static class DllCheck
	{
		public static bool Test()
		{
			return true;
		}
	}

	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
		{
		}
	}

	public static class SteamAPI
	{
		static SteamAPI()
		{
			UnityPlayer.Resetting += () => IsShutDown = false;
		}

		public static bool IsShutDown { get; private set; }

		public static bool Init()
		{
			IsShutDown = false;
			Debug.Log("SteamAPI.Init: the store client stand-in counts as running");
			return true;
		}

		// App id 0 names no app, so no restart through Steam is asked for.
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			return unOwnAppID.m_AppId != 0;
		}

		public static void RunCallbacks()
		{
		}

		public static void Shutdown()
		{
			IsShutDown = true;
		}
	}

	public static class SteamUserStats
	{
		public static readonly List<string> Achievements = new List<string>();

		static SteamUserStats()
		{
			UnityPlayer.Resetting += Achievements.Clear;
		}

		public static bool SetAchievement(string pchName)
		{
			Achievements.Add(pchName);
			Debug.Log("SteamUserStats.SetAchievement: " + pchName);
			return true;
		}

		public static bool StoreStats()
		{
			return true;
		}
	}
}
