/*
 * Scrolls the active location screen to a position, or only changes its screen lock, and completes
 * as soon as the request is made.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.LocationScreen;
    using RaltaVan.Sound;

    public class ScriptScrollTo : ScriptStep
    {
        private int scrollToPos;
        private int scrollSpeed;
        private bool animated;
        private bool lockScreen;

        private ScriptScrollTo(int gScrollPos, int gSSpeed, bool gAnimated)
        {
        }

        private ScriptScrollTo()
        {
        }

        public static ScriptScrollTo Create(GameObject owner, int gScrollPos, int gSpeed, bool gAnimated, bool lockScreen)
        {
            ScriptScrollTo newAFScript = owner.AddComponent<ScriptScrollTo>();
            newAFScript.scrollSpeed = gSpeed;
            newAFScript.animated = gAnimated;
            newAFScript.scrollToPos = gScrollPos;
            newAFScript.lockScreen = lockScreen;
            return newAFScript;
        }

        /// Scroll to the XPosition in the aStep
        public override bool ExecuteStep()
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            if (actLS == null)
            {
                Debug.LogError("Error on AFScriptScrollTo: Could not find LS!");
                return false;
            }
            // A position of -1 means no scroll: only the screen lock is applied.
            if (scrollToPos == -1)
            {
                actLS.SetLockScreen(lockScreen);
            }
            else
            {
                // Speed, animation flag and lock pass through unchanged; the step completes right
                // after this call, even when the scroll is animated.
                actLS.ScrollToPos(this.scrollToPos, this.scrollSpeed, this.animated, lockScreen);
            }
            this.StepCompleted();
            
            return true;
        }

        /// <summary>
        /// Removes its own scroll-to listener before completing, so one event completes the step
        /// once.
        /// </summary>
        public void scrollCompleted(RaltaVan.Events.Event gEvent)
        {
            this.RemoveListener<RaltaVan.Events.Event>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, scrollCompleted);
            this.StepCompleted();
        }
    }
}
