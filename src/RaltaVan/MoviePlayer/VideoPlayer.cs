namespace RaltaVan.MoviePlayer {
    using System;
    using System.Collections;

    /// <summary>
    /// The platform player that MoviePlayer drives.
    /// </summary>
    public interface VideoPlayer {
        IEnumerator LoadMovie(string filename, Action onComplete, bool isLastOne);
        void Play();
        void Pause();
        void Stop();
    }
}
