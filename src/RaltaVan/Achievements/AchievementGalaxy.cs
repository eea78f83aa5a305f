/*
 * Achievement backend on the GOG Galaxy SDK. Initialize creates an auth listener, initializes the
 * SDK, registers the listener and starts sign-in. When sign-in succeeds, the listener calls
 * LoginSuccesful, which marks the manager ready and requests the user's stats and achievements;
 * unlocks that arrive earlier are dropped. Update pumps the SDK every frame with ProcessData, and
 * OnDestroy shuts the SDK down only after a successful sign-in. Presence, progress and the
 * achievements UI are only logged.
 */
using Galaxy.Api;
using UnityEngine;
using RaltaVan.Achievements;

namespace RaltaVan.Achievements
{
    public class GalaxyAchievementListener : Galaxy.Api.IAuthListener
    {
        /// <summary>
        /// Set through SetInstance before the listener is registered; OnAuthSuccess calls into it.
        /// </summary>
        private GalaxyAchievementManager managerInstance = null;

        public GalaxyAchievementListener() : base()
        {
        }

        public void SetInstance(GalaxyAchievementManager inst)
        {
            managerInstance = inst;
        }

        public override void OnAuthFailure(FailureReason failureReason)
        {
            Debug.Log("Failure:" + failureReason);
        }

        public override void OnAuthLost()
        {
            Debug.Log("AuthLost!");
        }
        
        public override void OnAuthSuccess()
        {
            Debug.Log("Auth Successful!");
            managerInstance.LoginSuccesful();
        }
    }

    [DisallowMultipleComponent]
    public class GalaxyAchievementManager : MonoBehaviour, IAchievementManager
    {    
        private Galaxy.Api.IStats stats;
        /// <summary>
        /// Becomes true only after a successful sign-in, and gates both unlocks and shutdown.
        /// </summary>
        public bool Initialized { get; private set; }
        
        private GalaxyAchievementListener listener;

        public void Initialize()
        {
            try
            {
                listener = new GalaxyAchievementListener();
                listener.SetInstance(this);

                GalaxyInstance.Init("YOUR_GALAXY_CLIENT_ID", "YOUR_GALAXY_CLIENT_SECRET");
                GalaxyInstance.ListenerRegistrar().Register(ListenerType.AUTH, listener);

                // Signing in
                GalaxyInstance.User().SignIn();
            }
            catch (System.Exception error)
            {
                Debug.Log(error);
            }
        }

        public void LoginSuccesful ()
        {
            try
            {
                Initialized = true;
                stats = GalaxyInstance.Stats();
                // Requested right after sign-in, before any unlock can reach SetAchievement.
                stats.RequestUserStatsAndAchievements();
            }
            catch (System.Exception error)
            {
                Debug.Log(error);
            }
        }

        public void SetPresenceString(RichPresenceEnum val)
        {
            Debug.Log("SetPresenceString is not implemented in Galaxy");
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("ShowAchievementsUI is not implemented in Galaxy");
        }
        
        public void Shutdown()
        {
            GalaxyInstance.Shutdown();
        }

        public void UnlockAchievementWithID(string achID)
        {
            if (Initialized)
            {
                try
                {
                    stats.SetAchievement(achID);
                    // Store sends the change to the backend; any exception here is only logged,
                    // never rethrown.
                    stats.StoreStatsAndAchievements();
                } catch (System.Exception error)
                {
                    Debug.Log(error);
                }
            }
        }

        public void UpdateChapterSolved(int val)
        {
            Debug.Log("UpdateChapterSolved is not implemented in Galaxy");
        }

        public void UpdateGameProgress(float val)
        {
            Debug.Log("UpdateGameProgress is not implemented in Galaxy");
        }

        void OnDestroy()
        {
            if (Initialized)
            {
                Shutdown();
            }
        }

        void Update ()
        {
            GalaxyInstance.ProcessData();
        }
    }
}
