/*
 * Implements the achievement manager interface by logging each request instead of contacting any
 * service.
 */
using UnityEngine;
using RaltaVan.Achievements;

namespace RaltaVan.Achievements
{
    public class DummyAchievementManager : MonoBehaviour, IAchievementManager
    {
        public bool Initialized { get; private set; }

        public void Initialize()
        {
            // Initialize only sets the flag, once; repeated calls log nothing.
            if (!Initialized)
            {
                Debug.Log("init dummy achievement manager");
                Initialized = true;
            }
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("ShowAchievementsUI is not implemented in Dummy");
        }

        public void SetPresenceString(RichPresenceEnum val)
        {
            Debug.Log("Dummy wants to set presence:" + val);
        }

        public void Shutdown()
        {
            Debug.Log("Dummy does not need Shutdown");
        }

        public void UnlockAchievementWithID(string achID)
        {
            // Unlocks are logged even if Initialize was never called.
            Debug.Log("Dummy wants to unlock:" + achID);
        }

        public void UpdateChapterSolved(int val)
        {
            Debug.Log("Dummy wants to update chapter solved:" + val);
        }

        public void UpdateGameProgress(float val)
        {
            Debug.Log("Dummy wants to update progress:" + val);
        }
    }
}
