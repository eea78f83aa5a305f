#if !DISABLESTEAMWORKS
using Steamworks;
#endif
using System.Linq;
using System.Text;
using UnityEngine;

namespace RaltaVan.Achievements
{
    [DisallowMultipleComponent]
    public class SteamAchievementManager : MonoBehaviour, IAchievementManager
    {
        private const uint SteamAppId = 0u;

        //Property

        public bool Initialized { get; private set; }

        #region Steamworks

#if !DISABLESTEAMWORKS
		private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

		void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText) {
			Debug.LogWarning(pchDebugText);
		}
		void Awake() {
			
			if (!Packsize.Test()) {
				Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
			}

			if (!DllCheck.Test()) {
				Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
			}

			try {
				// Steam_RestartAppIfNecessary automatically returns if your game was 
				// launched through Steam, otherwise it relaunches your game through Steam.
				if (SteamAPI.RestartAppIfNecessary(new AppId_t(SteamAppId))) {
					Application.Quit();
					return;
				}
			}
			catch (System.DllNotFoundException e) { // We catch this exception here, as it will be the first occurence of it.
				Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

				Application.Quit();
				return;
			}
		}

		void Update() {
			if (!Initialized) {
				return;
			}

			SteamAPI.RunCallbacks();
		}

		void OnDestroy() {
			if (!Initialized) {
				return;
			}

			Shutdown ();
		}
#endif
        #endregion

        #region Interface Implementation for IAchievementManager

        public void Initialize()
        {
#if !DISABLESTEAMWORKS

            if (!Initialized)
            {
                Initialized = SteamAPI.Init();
            }

            if (!Initialized)
            {
                Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
            }
            else
            {
                if (m_SteamAPIWarningMessageHook == null)
                {
                    // Set up our callback to receive warning messages from Steam.
                    // You must launch with "-debug_steamapi" in the launch args to recieve warnings.
                    m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
                    SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
                }
            }
#endif
        }

        public void Shutdown()
        {
#if !DISABLESTEAMWORKS
            if (!Initialized)
            {
                Debug.LogWarning("[Steamworks.NET] Shutdown() failed. Steamworks hasn\'t been initialized.", this);
                return;
            }

            SteamAPI.Shutdown();
            Initialized = false;
#endif
        }

        public void ShowAchievementsUI()
        {

            Debug.Log ("ShowAchievementsUI is not implemented in Steam");
        }

        public void UnlockAchievementWithID(string achID)
        {
#if !DISABLESTEAMWORKS            
            if (Initialized)
            {
                SteamUserStats.SetAchievement(achID);
                SteamUserStats.StoreStats();
            }
#endif
        }

        public void UpdateGameProgress(float val)
        {

            Debug.Log ("UpdateGameProgess is not implemented in Steam");
        }

        public void UpdateChapterSolved(int val)
        {

            Debug.Log ("UpdateChapterSolved is not implemented in Steam");
        }

        public void SetPresenceString(RichPresenceEnum val)
        {

            Debug.Log ("SetPresenceString is not implemented in Steam");
        }

        #endregion
        //end manager
    }
}
