/*
 * Desktop video player that loads a MovieTexture from Resources and shows it on a RawImage, with a
 * background, on the movie canvas. It reports the end through the callback given to LoadMovie.
 * LoadMovie must finish before Play. Play starts a coroutine that polls the texture each frame
 * and, when it stops playing, calls the callback and hides both images. Pause and Stop end that
 * coroutine, so neither triggers the callback.
 */
using RaltaVan.Localization;

namespace RaltaVan.MoviePlayer.Platforms {
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class DesktopVideoPlayer : MonoBehaviour, VideoPlayer {
        private RawImage _rawImage;
        private MovieTexture _movieTexture;
        private Action _onComplete;

        private GameObject _movieBG;
        private GameObject _movieImage;

        #region m.

        /// <summary>
        /// Both properties read the loaded texture, so they need LoadMovie to have found one.
        /// </summary>
        public bool IsPlaying { get { return this._movieTexture.isPlaying; } }

        public float Duration { get { return this._movieTexture.duration; } }
        public bool IsComplete { get; private set; }
        public bool IsLoading { get; private set; }

        public IEnumerator LoadMovie(string filename, Action onComplete, bool isLastOne) {
            this.IsLoading = true;
            this.IsComplete = false;
            this.IsLastOne = isLastOne;
            this._onComplete = onComplete;
            // The previous movie's texture is unloaded before a new one is loaded, so this player
            // holds one texture at a time.
            if ( this._movieTexture ) {
                Resources.UnloadAsset(this._movieTexture);
                this._movieTexture = null;
            }

            string moviePath = "Video/" + filename;

            string moviePathLocal = moviePath + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();

            MovieTexture movieTexture = null;

            // For languages other than English, the suffixed path ("Video/intro" plus the language
            // suffix, for example) is tried first, and a miss falls back to the plain path below.
            if (SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage != Language.ENGLISH)
            {
                ResourceRequest movieTextureLocalRequest = Resources.LoadAsync<MovieTexture>(moviePathLocal);
                // Yielding the request suspends this coroutine until the asynchronous load is
                // done.
                yield return movieTextureLocalRequest;
                if (movieTextureLocalRequest.asset != null)
                {
                    movieTexture = movieTextureLocalRequest.asset as MovieTexture;
                }
                else
                {
                    
                    Debug.LogWarning("!WARNING - DesktopVideoPlayer did not find localized version "+moviePath);
                }
            }

            if(movieTexture == null)
            {
                ResourceRequest movieTextureRequest = Resources.LoadAsync<MovieTexture>(moviePath);
                yield return movieTextureRequest;

                movieTexture = movieTextureRequest.asset as MovieTexture;
            }

            
            

            // Without a video, only an error is logged. The null texture is still assigned and
            // IsLoading cleared, so the caller continues.
            if(movieTexture == null)
            {
                Debug.LogError("Desktopvideoplayer found NO video!");
            }

            this._rawImage.texture = movieTexture;
            this._movieTexture = movieTexture;
            this.IsLoading = false;
        }

        public void Pause() {
            // Pausing makes isPlaying false, so WaitForVideoEnd is stopped here; otherwise it
            // would treat the pause as the end and call the callback. Play restarts it.
            this.StopAllCoroutines();
            this._movieTexture.Pause();
        }

        public void Play() {
            // Clears the current UI selection so no menu element stays selected while the movie
            // plays.
            EventSystem.current.SetSelectedGameObject(null);
            this._rawImage.gameObject.SetActive(true);
            this._movieBG.gameObject.SetActive(true);
            this._movieTexture.Play();
            this.IsComplete = false;
            this.StartCoroutine(this.WaitForVideoEnd());
        }

        public void Stop() {
            // Stopping the coroutine first means the completion callback is not called, so
            // MoviePlayer.StopPlayback calls OnVideoEnd itself.
            this.StopAllCoroutines();
            this._rawImage.gameObject.SetActive(false);
            this._movieBG.gameObject.SetActive(false);
            this._movieTexture.Stop();
            this.IsComplete = true;
        }

        public bool IsLastOne { get; private set; }

        #endregion

        #region u.

        private void Awake() {
            GameObject movieCanvas = GameObject.FindGameObjectWithTag("MovieCanvas");
            if ( movieCanvas != null ) {
                if ( this._movieImage == null ) {
                    // The image is looked up by name under this object's own transform. If it is
                    // not found, the prefab is created under the movie canvas. Without a tagged
                    // canvas, neither image is set up.
                    Transform existingVideoImage = this.transform.Find("VideoImage");
                    if ( existingVideoImage == null ) {
                        this._movieImage = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Desktop/VideoImage"));
                        this._movieImage.name = "VideoImage";
                        this._movieImage.transform.SetParent(movieCanvas.transform, false);
                        // The image is made first sibling, then the background below it. The
                        // background therefore ends up first, so it is drawn behind the image, and
                        // both are drawn behind the rest of the canvas.
                        this._movieImage.transform.SetAsFirstSibling();
                        this._movieImage.SetActive(false);
                    }
                    else {
                        this._movieImage = existingVideoImage.gameObject;
                    }

                    this._rawImage = this._movieImage.GetComponent<RawImage>();
                }

                if ( this._movieBG == null ) {
                    Transform existingVideoBackgroundImage = this.transform.Find("VideokBackground");
                    if ( existingVideoBackgroundImage == null ) {
                        this._movieBG = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Desktop/VideokBackground"));
                        this._movieBG.name = "VideokBackground";
                        this._movieBG.transform.SetParent(movieCanvas.transform, false);
                        this._movieBG.transform.SetAsFirstSibling();
                        this._movieBG.gameObject.SetActive(false);
                    }
                    else {
                        this._movieBG = existingVideoBackgroundImage.gameObject;
                    }
                }
            }
        }

        public void Setup() {
            Debug.LogError("This is not needed on Desktop");
        }

        private void OnDestroy() {
            if ( this._movieTexture ) {
                Resources.UnloadAsset(this._movieTexture);
            }

            if ( this._rawImage ) {
                this._rawImage.transform.SetParent(null);
            }

            if ( this._movieImage != null ) {
                Destroy(this._movieImage);
            }

            if ( this._movieBG != null ) {
                Destroy(this._movieBG);
            }
        }

        private IEnumerator WaitForVideoEnd() {
            // Polled once per frame. A texture that never starts playing ends the loop on the
            // first check.
            while ( this._movieTexture.isPlaying ) {
                yield return null;
            }

            this.IsComplete = true;
            this._onComplete();
            this._movieImage.SetActive(false);
            this._movieBG.SetActive(false);
        }

        public void ForceStop()
        {
        }

        #endregion
    }
}
