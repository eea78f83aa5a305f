/*
 * Mobile video player that plays an .mp4 file through a MediaPlayerCtrl component and shows it on
 * a RawImage, with a background, on the movie canvas. The control's OnReady and OnEnd events set
 * IsLoading and IsComplete, and LoadMovie and WaitForVideoEnd poll those flags. As a result, the
 * caller's completion callback runs only after OnEnd. The image and background appear only once
 * the control reports the playing state.
 */
namespace RaltaVan.MoviePlayer.Platforms {
    using System;
    using System.Collections;
    using System.IO;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using RaltaVan.Localization;

    public class MobileVideoPlayer : MonoBehaviour, VideoPlayer {
        private RawImage _rawImage;
        private Action _onComplete;
        private GameObject _movieBG;
        private GameObject _movieImage;

        private MediaPlayerCtrl mediaPlayerCtrl;

        #region m.

        /// <summary>
        /// Both properties read the media control directly, so they reflect its current state
        /// rather than this component's flags.
        /// </summary>
        public bool IsPlaying { get { return this.mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING; } }

        public float Duration { get { return this.mediaPlayerCtrl.GetDuration(); } }
        public bool IsComplete { get; private set; }
        public bool IsLoading { get; private set; }

        // Media Player Custom //

        public IEnumerator LoadMovie(string filename, Action onComplete, bool isLastOne) {
            this.IsLoading = true;
            this.IsComplete = false;
            this.IsLastOne = isLastOne;
            this._onComplete = onComplete;

            string moviePath = "Video/" + filename;
            string moviePathLocal = moviePath + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();

            if (SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage != Language.ENGLISH)
            {
                //Set local movie url
                bool localMovieAssetExists = File.Exists(Path.Combine(Application.streamingAssetsPath,moviePathLocal + ".mp4"));
                if (localMovieAssetExists)
                {
                    this.mediaPlayerCtrl.Load(moviePathLocal + ".mp4");
                }
                else
                {
                    this.mediaPlayerCtrl.Load(moviePath + ".mp4");
                }
            }
            else
            {
                this.mediaPlayerCtrl.Load(moviePath + ".mp4");
            }

            // Loading ends when the control raises OnReady, which clears IsLoading. The lambda is
            // equivalent to waiting while IsLoading is true.
            yield return new WaitWhile(() => { var condition = true; return this.IsLoading == condition; });
        }

        private void OnReady() {
            this.IsLoading = false;
        }

        private void OnEnd() {
            this.IsComplete = true;
        }

        public void Pause() {
            // Stops both watcher coroutines. Play starts them again and clears IsComplete.
            this.StopAllCoroutines();
            this.mediaPlayerCtrl.Pause();
        }

        public void Play() {
            EventSystem.current.SetSelectedGameObject(null);
            this.mediaPlayerCtrl.Play();
            // IsComplete is cleared before the end watcher starts; otherwise a flag left from the
            // previous movie would end this one at once.
            this.IsComplete = false;
            this.StartCoroutine(this.WaitForPlaying());
            this.StartCoroutine(this.WaitForVideoEnd());
        }

        private IEnumerator WaitForPlaying() {
            while ( this.mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ) {
                yield return null;
            }
            // The image and background appear 0.2 s after the playing state is first seen.
            yield return new WaitForSeconds(0.2f);
            this._rawImage.gameObject.SetActive(true);
            this._movieBG.gameObject.SetActive(true);
        }

        public void Stop() {
            // The coroutines are stopped before IsComplete is set, so the completion callback is
            // not called on Stop.
            this.StopAllCoroutines();

            this._rawImage.gameObject.SetActive(false);
            this._movieBG.gameObject.SetActive(false);
            this.mediaPlayerCtrl.Stop();
            this.IsComplete = true;
        }

        public bool IsLastOne { get; private set; }

        #endregion

        #region u.

        private void Awake() {
            // The control is created here, so it exists for every later call, and its events are
            // hooked before any load can raise them.
            this.mediaPlayerCtrl = this.gameObject.AddComponent<MediaPlayerCtrl>();
            this.mediaPlayerCtrl.OnReady += this.OnReady;
            this.mediaPlayerCtrl.OnEnd += this.OnEnd;

            GameObject movieCanvas = GameObject.FindGameObjectWithTag("MovieCanvas");
            if ( movieCanvas != null ) {
                if ( this._movieImage == null ) {
                    Transform existingVideoImage = this.transform.Find("VideoImage");
                    if ( existingVideoImage == null ) {
                        // Uses the same Desktop prefabs and lookup as DesktopVideoPlayer: the
                        // child lookup is on this object's transform, and new objects go under the
                        // canvas.
                        this._movieImage = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/Desktop/VideoImage"));
                        this._movieImage.name = "VideoImage";
                        this._movieImage.transform.SetParent(movieCanvas.transform, false);
                        this._movieImage.transform.SetAsFirstSibling();
                        this._movieImage.SetActive(false);
                    }
                    else {
                        this._movieImage = existingVideoImage.gameObject;
                    }

                    this._rawImage = this._movieImage.GetComponent<RawImage>();
                    // The image is flipped vertically, and its object is set as the control's
                    // first target together with a YUV shader found by name.
                    this._rawImage.transform.localScale = new Vector3(1, -1);
                    if ( this.mediaPlayerCtrl.m_TargetMaterial == null ) {
                        this.mediaPlayerCtrl.m_TargetMaterial = new GameObject[1];
                    }

                    this.mediaPlayerCtrl.m_TargetMaterial[0] = this._rawImage.gameObject;
                    this.mediaPlayerCtrl.m_shaderYUV = Shader.Find("Unlit/Unlit_YUV");
                }

                if ( this._movieBG == null ) {
                    // Made first sibling after the image, the background is drawn behind the
                    // image.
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
        }

        private void OnDestroy() {
            if ( this.mediaPlayerCtrl ) {
                // The control added in Awake is removed along with the image objects.
                Destroy(this.mediaPlayerCtrl);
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
            // IsComplete is set only by OnEnd or Stop, and Stop ends this coroutine first, so the
            // callback runs only after OnEnd.
            while ( !this.IsComplete ) {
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
