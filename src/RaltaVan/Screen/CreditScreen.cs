/*
 * Runs the end credits. On Start it pushes a credits input map, hooks the per-frame dispatcher,
 * stops all sound, starts the credits music and plays four animations. Each frame, unless the game
 * is paused, it moves the scrolling layer and advances the animations, both sped up while
 * scrollFaster is set. It dispatches CREDIT_REACHED_END once the layer passes upperScrollBorder.
 * Escape or the exit action fades the fader to opaque and then dispatches CREDITS_SKIPPED.
 * OnDestroy stops the music and resets the input stack; Dispose unhooks the frame handler and
 * disposes the animations.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Events;
using DG.Tweening;
using RaltaVan.Sound;
using Image = UnityEngine.UI.Image;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Screen
{
    public class CreditScreen : SeldevexSprite
    {
        public static string CREDIT_REACHED_END = "creditsReachedEnd";
        public static string CREDITS_SKIPPED = "creditsSkipped";
        public static string CREDIT_LOADED = "creditsReady";

        private Image bgQuad;
        [SerializeField]
        private GameObject scrollingLayer;
        private List<GameObject> tfArray;

        [SerializeField]
        private float scrollSpeed;
        /// <summary>
        /// Scales both the scroll distance and the animation time while scrollFaster is true, which
        /// only OnScrollStart and OnScrollEnd change.
        /// </summary>
        private float scrollFasterMultiplicator = 10;

        /// <summary>
        /// Played in Start, but driven by AdvanceTime in OnEnterFrame, so they follow the pause
        /// state and the scroll speed-up.
        /// </summary>
        public Starling.MovieClip anim0;
        public Starling.MovieClip anim1;
        public Starling.MovieClip anim2;
        public Starling.MovieClip anim3;

        /// <summary>
        /// Read only by the Escape check in LateUpdate, so repeated Escape presses start just one
        /// fade.
        /// </summary>
        private bool skipped;
        private bool scrollFaster;

        private RewiredExtension.RewiredStack stack;

        [SerializeField]
        private Image fader;
        [SerializeField]
        private float upperScrollBorder;

        /// <summary>
        /// Only logs an error; InitText, LoadAtlas, ProgressHandler, CompleteHandler and
        /// ErrorHandler do the same.
        /// </summary>
        public void StartLoad()
        {
            Debug.LogError("not yet implemented!");
        }

        public void InitText()
        {
            Debug.LogError("not yet implemented!");
        }
        public void Start()
        {
            SubscribeInputEvents();

            // Removed again when the end is reached and in Dispose.
            GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += OnEnterFrame;
            
            SoundManager.GetSharedSoundManager().StopAtmo();
            SoundManager.GetSharedSoundManager().StopMusic();
            SoundManager.GetSharedSoundManager().StopSpeechFile();
            SoundManager.GetSharedSoundManager().StopAllSFX();

            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("Credits_BGM", false);

            anim0.Play();
            anim1.Play();
            anim2.Play();
            anim3.Play();

            SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.credits);
        }

        private void SubscribeInputEvents()
        {
            stack = RewiredExtension.RewiredStack.GetStack();
            stack.Push(RewiredExtension.InputMaps.CREDITS_CONTROLS);

            // UnsubscribeInputEvents removes this handler with identical arguments.
            RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnExit, UpdateLoopType.Update,
                InputActionEventType.ButtonJustPressed, 64);
        }

        private void UnsubscribeInputEvents()
        {
            stack.Reset();
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnExit, UpdateLoopType.Update,
                InputActionEventType.ButtonJustPressed, 64);
            // After this, a second call would throw a NullReferenceException on stack.
            stack = null;
        }

        void LateUpdate()
        {
            //check if escape key was hit for skip
            if (!skipped && Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is read directly from Unity input, apart from the Rewired exit action
                // handled by OnExit.
                skipped = true;
                FadeOut();
            }
        }

        private void FadeOut()
        {
            // Fades to full opacity over 0.2 seconds. CREDITS_SKIPPED is dispatched only from
            // OnComplete, so listeners get it once the screen is covered.
            fader.DOFade(1.0f, 0.2f).OnComplete(OnFadeOutComplete);
        }

        private void OnFadeOutComplete()
        {
            Event e = new Event(CREDITS_SKIPPED, false, null);
            DispatchEvent(e);
        }

        private void OnScrollStart(InputActionEventData data)
        {
            scrollFaster = true;
        }

        private void OnScrollEnd(InputActionEventData data)
        {
            scrollFaster = false;
        }

        private void OnExit(InputActionEventData data)
        {
            skipped = true;
            FadeOut();
        }

        private void OnEnterFrame(EnterFrameEvent e)
        {
            if (!SeldevexContainer.GetTheSeldevex().isPaused)
            {
                // With scrollSpeed 20 and PassedTime 0.5 the layer moves 10 units, or 100 while
                // scrollFaster is set.
                float tempScrollSpeed = scrollFaster ? scrollSpeed*scrollFasterMultiplicator : scrollSpeed;
                // Resets x to 0 every frame; only y accumulates.
                scrollingLayer.transform.localPosition = new Vector2(0, scrollingLayer.transform.localPosition.y + tempScrollSpeed * e.PassedTime);

                // Adds the same offset to this sprite's own y.
                y += tempScrollSpeed * e.PassedTime;
                float tempPassedTime = scrollFaster ? e.PassedTime*scrollFasterMultiplicator : e.PassedTime;
                anim0.AdvanceTime(tempPassedTime);
                anim1.AdvanceTime(tempPassedTime);
                anim2.AdvanceTime(tempPassedTime);
                anim3.AdvanceTime(tempPassedTime);

                // The handler unsubscribes itself, so CREDIT_REACHED_END is sent once. The later
                // removal in Dispose is a no-op for a handler that is already gone.
                if (scrollingLayer.transform.localPosition.y >= upperScrollBorder)
                {
                    GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= OnEnterFrame;
                    Debug.Log("Credits reached end!");
                    Event e1 = new Event(CREDIT_REACHED_END, false, null);
                    DispatchEvent(e1);
                }
            }
        }

        public void LoadAtlas(string atlasName)
        {
            Debug.LogError("not yet implemented!");
        }

        public void ProgressHandler(Event e)
        {
            Debug.LogError("not yet implemented!");
        }

        public void CompleteHandler(Event e)
        {
            Debug.LogError("not yet implemented!");
        }

        public void ErrorHandler(Event e)
        {
            Debug.LogError("not yet implemented!");
        }

        void OnDestroy()
        {
            SoundManager.GetSharedSoundManager().StopMusic();

            UnsubscribeInputEvents();
        }

		#region DISPOSE
		/// <summary>
		/// The null checks let Dispose run more than once without disposing an animation twice.
		/// </summary>
		public override void Dispose()
	    {
            GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= OnEnterFrame;
            

            RemoveChildren();
            if(anim0 != null)
            {
                anim0.Dispose();
                anim0 = null;
            }
            if(anim1 != null)
            {
                anim1.Dispose();
                anim1 = null;
            }
            if (anim2 != null)
            {
                anim2.Dispose();
                anim2 = null;
            }
            if (anim3 != null)
            {
                anim3.Dispose();
                anim3 = null;
            }
            
            base.Dispose();
	    }
		#endregion
    }
}
