/*
 * Achievement backend on Unity's Social API. Initialize starts local-user authentication, and its
 * callback stores the result in Initialized and then loads the achievement list only to log how
 * many there are. Unlocks report 100 percent progress and log the outcome, without checking
 * Initialized. ShowAchievementsUI opens the platform screen once the user is signed in and
 * otherwise retries sign-in. Presence, progress and shutdown only log.
 */
using UnityEngine;
using RaltaVan.Achievements;
using UnityEngine.SocialPlatforms;

namespace RaltaVan.Achievements
{
    public class MobileAchievementManager : MonoBehaviour, IAchievementManager
    {
        public bool Initialized { get; private set; }

        void Awake()
        {
        }

        public void Initialize()
        {
            if (!Initialized)
            {
                // Skipped once the user is authenticated; a failed attempt leaves Initialized
                // false, so a later call tries again.
                UnityEngine.Social.localUser.Authenticate(ProcessAuthentication);
            }
        }

        void ProcessAuthentication(bool success)
        {
            Initialized = success;
            Debug.Log("GC Login Succes:" + success);

            if (Initialized)
            {
                Debug.Log("userID:" + UnityEngine.Social.localUser.id);
                Debug.Log("userName:" + UnityEngine.Social.localUser.userName);
            }

            // Runs whatever the outcome, so the load is tried even when sign-in failed.
            UnityEngine.Social.LoadAchievements(ProcessLoadedAchievements);

        }

        void ProcessLoadedAchievements(IAchievement[] achievements)
        {
            if (achievements == null)
            {
                Debug.LogError("achievements could not be loaded and is null!");
                return;
            }
            if (achievements.Length == 0)
                Debug.Log("Error: no achievements found");
            else
                Debug.Log("Got " + achievements.Length + " achievements");
        }

        public void SetPresenceString(RichPresenceEnum val)
        {
            Debug.Log("Mobile does not need SetPresenceString");
        }

        public void Shutdown()
        {
            Debug.Log("Mobile does not need Shutdown");
        }

        public void UnlockAchievementWithID(string achID)
        {
            // A progress of 100.0 marks the achievement as complete; the callback only logs
            // whether the platform accepted it.
            UnityEngine.Social.ReportProgress(achID, 100.0, (bool result) => {
                if (result)
                {
                    Debug.Log("successfully reported achievement progress on:" + achID);
                }
                else
                {
                    Debug.Log("failed to report achievement:" + achID);
                }
            });
        }

        public void ShowAchievementsUI()
        {
            if (Initialized)
            {
                UnityEngine.Social.ShowAchievementsUI();
            }
            else
            {
                // This call does not open the UI; the user must ask again after authentication
                // completes.
                Initialize();
            }
        }

        public void UpdateChapterSolved(int val)
        {
            Debug.Log("Mobile does not need UpdateChapterSolved");
        }
        
        public void UpdateGameProgress(float val)
        {
            Debug.Log("Mobile does not need UpdateGameProgress");
        }
    }
}
