// Stand-in for the GOG Galaxy SDK (Galaxy.Api), written from the project's calls; it is not the library.
// No user is signed in: SignIn reports OnAuthFailure to the registered AUTH listener at the next ProcessData.
using UnityEngine;

namespace Galaxy.Api
{
	public enum ListenerType { AUTH }

	public abstract class IGalaxyListener
	{
	}

	public abstract class IAuthListener : IGalaxyListener
	{
		public enum FailureReason { FAILURE_REASON_GALAXY_SERVICE_NOT_SIGNED_IN }

		public abstract void OnAuthSuccess();
		public abstract void OnAuthFailure(FailureReason failureReason);
		public abstract void OnAuthLost();
	}

	public class IListenerRegistrar
	{
		/// <summary>
		/// Keeps only the last auth listener and ignores listenerType, unlike the real registrar.
		/// </summary>
		public void Register(ListenerType listenerType, IGalaxyListener listener)
		{
			GalaxyInstance.authListener = listener as IAuthListener;
		}
	}

	public class IUser
	{
		public void SignIn()
		{
			GalaxyInstance.signInPending = true;
		}
	}

	public class IStats
	{
		public void RequestUserStatsAndAchievements()
		{
		}

		/// <summary>
		/// Does nothing in this stub; the real SDK unlocks the named achievement.
		/// </summary>
		public void SetAchievement(string name)
		{
		}

		public void StoreStatsAndAchievements()
		{
		}
	}

	public static class GalaxyInstance
	{
		internal static IAuthListener authListener;
		internal static bool signInPending;

		static GalaxyInstance()
		{
			UnityPlayer.Resetting += () => { authListener = null; signInPending = false; };
		}

		public static void Init(string clientID, string clientSecret)
		{
		}

		public static IListenerRegistrar ListenerRegistrar()
		{
			return new IListenerRegistrar();
		}

		public static IUser User()
		{
			return new IUser();
		}

		public static IStats Stats()
		{
			return new IStats();
		}

		public static void ProcessData()
		{
			if (signInPending && authListener != null)
			{
				signInPending = false;
				authListener.OnAuthFailure(IAuthListener.FailureReason.FAILURE_REASON_GALAXY_SERVICE_NOT_SIGNED_IN);
			}
		}

		public static void Shutdown()
		{
		}
	}
}
