/*
 * Plays one movie at a time over a canvas that persists across scenes, coordinating a platform
 * video player, an optional voice clip, optional subtitles and a skip prompt. PlayMovie starts the
 * player's load coroutine and picks the sound and subtitle files. WaitForMovie then waits for
 * loading to finish, pushes the movie input map and calls ResumePlayback to start all parts
 * together. A first skip input shows the prompt, and a second one while it is visible stops
 * playback. Both a natural end and a stop after loading run OnVideoEnd, which releases input,
 * resumes music and dispatches the finished event.
 */
namespace RaltaVan.MoviePlayer {
    using System.Collections;
    using System.Collections.Generic;
    using Rewired;
    using RewiredExtension;
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.Localization;
    using RaltaVan.Sound;
    using Event = RaltaVan.Events.Event;

    public class MoviePlayer : EventDispatcher {
        #region c.

        public const string EVENT_TYPE_FINISHED_MOVIE = "finished";

        #endregion

        #region f.

        public bool MovieIsPlaying;

        private GameObject _movieCanvas;

        private SoundChannel _soundChannel;

        private VideoPlayer _videoPlayer;

        private AudioClip _videoSound;
        private MovieSubtitleHandler _subtitleHandler;
        private Queue<string> _movies;
        private bool _withSubtitles;
        private bool _withSound;
        private bool _paused;
        private string _currentId;
        private MovieSkipMessage _skipMessage;

        private RewiredStack stack;

        private bool isGamepadUsed;

        /// <summary>
        /// Records whether the stack was in skip mode before the movie took input, so
        /// UnsubscribeInput can switch it back on.
        /// </summary>
        private bool unsubscribeInputWithSkip;

        #endregion

        private float showTimeLimit = 3.0f;

        #region m.

        public bool IsComplete { get; set; }
        public bool IsLoading { get; set; }

        public bool PlayMovie(string filename, bool isLastOne) {
            // Starting the coroutine runs LoadMovie up to its first yield at once. The handle is
            // passed to WaitForMovie, so playback begins only when loading has finished.
            Coroutine loading = this.StartCoroutine(this._videoPlayer.LoadMovie(filename, this.OnVideoEnd, isLastOne));
            this.IsComplete = false;
            this.IsLoading = true;
            this._currentId = filename;
            string soundPath = "Audio/MOV/";
            string subPath = "Data/Subtitles/";
            this._withSubtitles = false;
            this._withSound = false;

            // if this is set in the game, load the localized sound first and switch back to standard if it does not exist
            string soundPathLocal;
            // For a language other than English, the clip name with the "_EN" suffix is tried
            // first and the plain name is the fallback. For example, "intro" tries
            // "Audio/MOV/intro_EN", then "Audio/MOV/intro". The chosen path is loaded again below.
            if ( SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage != Language.ENGLISH ) {
                soundPathLocal = soundPath + filename + "_EN";
                this._videoSound = Resources.Load<AudioClip>(soundPathLocal);
                if ( !this._videoSound ) {
                    soundPathLocal = soundPath + filename;
                    this._videoSound = Resources.Load<AudioClip>(soundPathLocal);
                }
            }
            else {
                soundPathLocal = soundPath + filename;
            }

            this._videoSound = Resources.Load<AudioClip>(soundPathLocal);
            if ( this._videoSound ) {
                this._withSound = true;
                this._soundChannel.volume = SaveSystem.GlobalSettings.GetSharedSettings().SpeechVol;
            }

            if ( SaveSystem.GlobalSettings.GetSharedSettings().ShowText ) {
                string subPathLocal = subPath + filename + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
                TextAsset subtitle = Resources.Load<TextAsset>(subPathLocal);

                // try to load standard file if there is not matching localized file
                if ( !subtitle ) {
                    subtitle = Resources.Load<TextAsset>(subPath + filename);
                }

                if ( subtitle ) {
                    this._withSubtitles = true;
                    this._subtitleHandler.ParseSubtitleString(subtitle.text);
                }
            }
            this.StartCoroutine(this.WaitForMovie(loading));

            return true;
        }

        public void PauseMovie() {
            // Ignored while loading, because the player, sound and subtitles have not been started
            // yet.
            if ( this.IsLoading ) {
                return;
            }

            this._videoPlayer.Pause();

            if ( this._withSound ) {
                this._soundChannel.Pause();
            }

            if ( this._withSubtitles ) {
                this._subtitleHandler.Pause();
            }

            this._paused = true;
        }

        public void StopPlayback() {
            // During loading, only the coroutines on this component (the load and WaitForMovie)
            // are stopped. Input is therefore never subscribed, and neither OnVideoEnd nor the
            // finished event is raised.
            if ( this.IsLoading ) {
                this.StopAllCoroutines();
            }
            else {
                if ( this._withSound ) {
                    this._soundChannel.Stop();
                }

                if ( this._withSubtitles ) {
                    this._subtitleHandler.Stop();
                }

                // DesktopVideoPlayer and MobileVideoPlayer both stop their end-watching coroutine
                // in Stop, so OnVideoEnd is called here to release input and dispatch the finished
                // event.
                this._videoPlayer.Stop();
                this.OnVideoEnd();
            }
        }

        public void ResumePlayback() {
            if ( this.IsLoading ) {
                return;
            }

            this._movieCanvas.SetActive(true);
            this._videoPlayer.Play();

            if ( this._withSound ) {
                // A paused clip continues from where it stopped. Otherwise the clip plays from its
                // start, as on the first call from WaitForMovie, which clears _paused.
                if ( this._paused ) {
                    this._soundChannel.UnPause();
                }
                else {
                    this._soundChannel.Play(this._videoSound);
                }
            }

            if ( this._withSubtitles ) {
                this._subtitleHandler.Play();
            }

            this._paused = false;
        }

        public void CloseMoviePlayer() {
            Debug.LogWarning("CloseMoviePlayer called, but not yey implemented.\nPlease drop jdoe a message telling who the client is so he can implement it correctly.");
        }

        public void ForceStopMoviePlayer() {
            this._skipMessage.HideText();

            this.stack.Pop();
            this.stack.RemoveInputEventDelegate(this.OnSkipCheck, UpdateLoopType.Update, 71);
            this._skipMessage.StopListening();
            this.MovieIsPlaying = false;
            this.IsComplete = true;
            if ( this._withSound ) {
                this._soundChannel.Stop();
            }

            if ( this._withSubtitles ) {
                this._subtitleHandler.Stop();
            }

            this._videoPlayer.Stop();
        }

        public void OnVideoEnd() {
            this.UnsubscribeInput();
            this._skipMessage.StopListening();
            Debug.LogError("OnComplete");
            this.MovieIsPlaying = false;
            this.IsComplete = true;
            this._subtitleHandler.Stop();
            SoundManager.GetSharedSoundManager().ResumeCurrentMusic();

            // State is updated before dispatching, so handlers of the finished event already see
            // MovieIsPlaying false and IsComplete true.
            Event e = new Event(EVENT_TYPE_FINISHED_MOVIE, false, null);
            this.DispatchEvent(e);
        }

        /// <summary>
        /// Skips only when the prompt is already visible, so a single input cannot end the movie.
        /// The event argument is unused and may be null.
        /// </summary>
        public void SkipMovie(Event e) {
            if ( this._skipMessage.IsMessageVisible ) {
                this.StopPlayback();
            }
        }

        public void ForceSkip() {
            this.StopPlayback();
        }

        #endregion

        #region p.

        /// <summary>
        /// Waiting on the loading coroutine's handle resumes this one after LoadMovie completes.
        /// Input is subscribed and the prompt starts listening only after that, so OnSkipCheck
        /// receives nothing while loading.
        /// </summary>
        private IEnumerator WaitForMovie(Coroutine videoLoadingRoutine) {
            yield return videoLoadingRoutine;
            this.SubscribeInput();

            this.IsLoading = false;
            this._paused = false;
            this.MovieIsPlaying = true;
            // Music is paused only when the movie has its own clip, while OnVideoEnd resumes it in
            // every case.
            if ( this._withSound ) {
                SoundManager.GetSharedSoundManager().PauseCurrentMusic();
            }

            this._skipMessage.StartListening();
            this.ResumePlayback();
        }

        #endregion

        #region u.

        private void Awake() {
            // The canvas is found by tag or created from the prefab, then kept across scene loads.
            // The subtitle handler and skip prompt are taken from its children.
            this._movieCanvas = GameObject.FindGameObjectWithTag("MovieCanvas");
            if ( !this._movieCanvas ) {
                this._movieCanvas = Instantiate(Resources.Load<GameObject>("Prefabs/MovieCanvas"));
            }

            DontDestroyOnLoad(this._movieCanvas.gameObject);

            this._subtitleHandler = this._movieCanvas.GetComponentInChildren<MovieSubtitleHandler>();
            this._skipMessage = this._movieCanvas.GetComponentInChildren<MovieSkipMessage>();

            this._soundChannel = this.GetComponent<SoundChannel>();
            if ( !this._soundChannel ) {
                this._soundChannel = this.gameObject.AddComponent<SoundChannel>();
            }

            // If no video player has been assigned, one is added to the GameObject
            this._videoPlayer = this.GetComponent<VideoPlayer>();
            if ( this._videoPlayer == null ) {
                this._videoPlayer = this.gameObject.AddComponent<RaltaVan.MoviePlayer.Platforms.MobileVideoPlayer>();
            }
        }

        private void Start() {
            this.isGamepadUsed = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
        }

        private void Update() {
            // Keyboard path: Space skips only while the prompt is visible, which
            // MovieSkipMessage.Listening arranges for three seconds after any key.
            if ( !this.isGamepadUsed && this._skipMessage.IsMessageVisible && Input.GetKeyDown(KeyCode.Space) ) {
                this.StopPlayback();
            }
        }

        private void SubscribeInput() {
            stack = RewiredStack.GetStack();

            unsubscribeInputWithSkip = stack.IsInSkipMode();
            stack.DeactivateSkipMode();

            stack.Push(InputMaps.MOVIE_CHECK_SKIP_CONTROLS);
            stack.AddInputEventDelegate(OnSkipCheck, UpdateLoopType.Update, 71);
        }

        private void UnsubscribeInput()
        {
            if (unsubscribeInputWithSkip)
            {
                stack.ActivateSkipMode();
            }

            stack.Pop();
            stack.RemoveInputEventDelegate(OnSkipCheck, UpdateLoopType.Update, 71);
        }

        void OnSkipCheck(InputActionEventData data)
        {
            // A first press shows the prompt, and a press while it is visible skips through
            // SkipMovie. For example, pressing, releasing and pressing again within three seconds
            // ends the movie.
            if (data.GetButtonDown())
            {
                if (!this._skipMessage.IsMessageVisible)
                {
                    this._skipMessage.ShowText();
                }
                else
                {
                    this.SkipMovie(null);
                }
            }
            // The prompt hides once the action has been unpressed longer than showTimeLimit, for
            // example 3.2 seconds after release with the 3.0 limit.
            if ( this._skipMessage.IsMessageVisible)
            {
                if(data.GetButtonTimeUnpressed() > showTimeLimit)
                {
                    this._skipMessage.HideText();
                }
            }
        }

        #endregion
    }
}
