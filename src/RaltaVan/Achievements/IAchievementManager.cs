namespace RaltaVan.Achievements
{
    public interface IAchievementManager
    {
        void Initialize();
        void Shutdown();
        void ShowAchievementsUI();
        /// <summary>
        /// SetPresenceString takes a RichPresenceEnum value rather than a string.
        /// </summary>
        void SetPresenceString(RichPresenceEnum val);
        void UnlockAchievementWithID(string achID);
        void UpdateChapterSolved(int val);
        void UpdateGameProgress(float val);
    }
}
