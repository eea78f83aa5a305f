/*
 * Defines the steps a location-screen script is made of: a base step that finishes by setting a
 * flag and dispatching a "stepFinished" ScriptEvent, and many subclasses that each perform one
 * action. Each subclass has a static factory that adds it as a component to a given GameObject and
 * copies the arguments into its fields. A caller runs ExecuteStep, whose result says whether the
 * action started, and then waits for "stepFinished". Instant steps call StepCompleted inside
 * ExecuteStep. Waiting steps subscribe to an event from the location screen, interface or scroll
 * handler, then remove that listener and complete in the handler. SkipStep cuts a step short, and
 * by default simply completes it.
 */
using UnityEngine;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

// ReSharper disable once CheckNamespace
namespace RaltaVan.Script.ScriptType
{
    /// <summary> Base class for all ScriptSteps </summary>
    public class ScriptStep : EventDispatcher
    {
        /// <summary>
        /// Set by StepCompleted and cleared only by ResetStep, so a step object can be run again
        /// after ResetStep.
        /// </summary>
        public bool stepWasCompleted;
        /// <summary>
        /// Passed to the bubble display as its last-one flag; the speech bubble factory sets it to
        /// true and the sound bubble factory sets it to false.
        /// </summary>
        public bool isLastOne;
		public bool isLastMov = true;
		
        /// <summary>
        /// Hook with no effect here; subclasses may override it.
        /// </summary>
        public virtual void CancelStep() { }

        /// <summary> Skips the current step, if SkipStep isn't overwritten in derived class, it just marks it as completed </summary>
        public virtual void SkipStep()
        {
            // Completes the step without doing its action, so listeners of "stepFinished" move on
            // at once.
            StepCompleted();
        }

        /// <summary> Call this when the step was completed! Triggers the 'stepFinished' event.</summary>
        public void StepCompleted()
        {
            // The flag is set before dispatching, so a listener reacting to "stepFinished" already
            // sees stepWasCompleted as true.
            stepWasCompleted = true;
            // Every step signals its end through this one event type; the second argument is
            // passed as false.
            var gEvent = new ScriptEvent("stepFinished", false);
            DispatchEvent(gEvent);
        }

        /// <summary> Resets the "stepWasCompleted" bool </summary>
        public void ResetStep()
        {
            // Only the flag is cleared; listeners added by subclasses are left untouched.
            stepWasCompleted  = false;
        }
        
        /// <summary> This executes the current step, has to be overwritten in derived classes </summary>
        /// <returns>True if execution has started</returns>
        public virtual bool ExecuteStep() { return false; }

        /// <summary>
        /// Tick hook for timer-driven steps; ScriptHandleFluteNote overrides it to count ticks
        /// until it may complete.
        /// </summary>
        public virtual void CountTimer() { }		
    }

    /// <summary>
    /// Frees the camera, and can reset it, over a given duration after an optional delay. If wait
    /// is true, it completes only when the scroll handler reports that the camera was freed.
    /// </summary>
    public class ScriptCameraFreeAndReset : ScriptStep
    {
        /// <summary>
        /// Passed to CameraFreeAndReset as its first argument.
        /// </summary>
        private bool reset;

        /// <summary>
        /// If false, the step completes as soon as it is executed, even while a delayed camera
        /// action is still pending.
        /// </summary>
        public bool wait;
        
        /// <summary>
        /// Seconds to wait before the camera call; an exact 0 runs the call at once.
        /// </summary>
        private float delay;

        /// <summary> The duration of the move in seconds </summary>
        public float duration { get; set; }

        /// <summary>
        /// Example: reset true, duration 1.5, delay 0, wait true gives a component that calls
        /// CameraFreeAndReset(true, 1.5) at once and completes when the free event arrives.
        /// </summary>
        public static ScriptCameraFreeAndReset Create(GameObject owner, bool reset, float duration, float delay, bool wait)
        {
            // Create the child class version
            var sc = owner.AddComponent<ScriptCameraFreeAndReset>();
            sc.reset = reset;
            sc.duration = duration;
            sc.wait = wait;
            sc.delay = delay;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // Any non-zero delay, including a negative one, goes through the coroutine;
            // WaitForSeconds with a negative value just waits about one frame.
            if (delay != 0)
            {
                StartCoroutine(WaitAndFree());
            }
            else
            {
                // With no delay the camera call happens inside ExecuteStep itself.
                GameContainer.GetGC().ActLS.CameraFreeAndReset(reset, duration);    
            }

            // The completion choice does not depend on the delay branch, so a non-waiting delayed
            // step is already finished before the camera moves.
            if (!wait)
            {
                StepCompleted();
            }
            else
            {
                // The listener is added after the camera call, and ResetCompleted ends the step
                // when the scroll handler dispatches the camera-free event.
                GameContainer.GetGC().ActLS.actScrollHandler.AddEventListener<Event>(RaltaVan.LocationScreen.ScrollingEvent.EVENT_TYPE_CAMERA_FREE, ResetCompleted);
            }

            return true;
        }
        
        private System.Collections.IEnumerator WaitAndFree()
        {
            // The coroutine runs on this component, so it stops if the component or its GameObject
            // is destroyed or disabled before the delay ends.
            yield return new WaitForSeconds(delay);
            
            GameContainer.GetGC().ActLS.CameraFreeAndReset(reset, duration);
        }

        public void ResetCompleted(Event gEvent)
        {
            // Unsubscribes first, so a later camera-free event does not complete this step a
            // second time.
            GameContainer.GetGC().ActLS.actScrollHandler.RemoveListener<Event>(RaltaVan.LocationScreen.ScrollingEvent.EVENT_TYPE_CAMERA_FREE, ResetCompleted);
            StepCompleted();
        }
    }

    /// <summary>
    /// Locks the camera and saves its state, passing whether to ignore orientation, and completes
    /// at once.
    /// </summary>
    public class ScriptCameraLockAndSave : ScriptStep
    {
        private bool ignoreOrientation;

        public static ScriptCameraLockAndSave Create(GameObject owner, bool gIgnoreOrientation)
        {
            // Create the child class version
            var sc = owner.AddComponent<ScriptCameraLockAndSave>();
            sc.ignoreOrientation = gIgnoreOrientation;
            return sc;
        }

        public override bool ExecuteStep()
        {
            GameContainer.GetGC().ActLS.CameraLockAndSave(ignoreOrientation);
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Scrolls the camera to a fixed position over a duration after an optional delay. It works
    /// like the free-and-reset step, but listens for the scroll-to event.
    /// </summary>
    public class ScriptCameraScrollTo : ScriptStep
    {
        public bool wait;
        
        private float delay;

        /// <summary> The destination position </summary>
        public Vector2 position { get; set; }

        /// <summary> The duration of the move in seconds </summary>
        public float duration { get; set; }

        /// <summary>
        /// The coordinates are stored unchanged as a Vector2; example: x 10, y -4 gives position
        /// (10, -4).
        /// </summary>
        public static ScriptCameraScrollTo Create(GameObject owner, float x, float y, float duration, float delay, bool wait)
        {
            // Create the child class version
            var sc = owner.AddComponent<ScriptCameraScrollTo>();
            sc.position = new Vector2(x, y);
            sc.duration = duration;
            sc.wait = wait;
            sc.delay = delay;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // Any non-zero delay defers the scroll to WaitAndScroll; 0 scrolls immediately.
            if (delay != 0)
            {
                StartCoroutine(WaitAndScroll());
            }
            else
            {
                GameContainer.GetGC().ActLS.CameraScrollTo(position, duration);    
            }

            // Without wait, the step completes right away, independent of the scroll or the delay.
            if (!wait)
            {
                StepCompleted();
            }
            else
            {
                // With wait, ScrollCompleted finishes the step when the scroll handler dispatches
                // EVENT_TYPE_CAMERA_SCROLL_TO.
                GameContainer.GetGC().ActLS.actScrollHandler.AddEventListener<Event>(RaltaVan.LocationScreen.ScrollingEvent.EVENT_TYPE_CAMERA_SCROLL_TO, ScrollCompleted);
            }

            return true;
        }
        
        /// <summary>
        /// Reads position and duration when the delay ends, so changes made to these properties
        /// during the delay take effect.
        /// </summary>
        private System.Collections.IEnumerator WaitAndScroll()
        {
            yield return new WaitForSeconds(delay);
            
            GameContainer.GetGC().ActLS.CameraScrollTo(position, duration);
        }

        public void ScrollCompleted(Event gEvent)
        {
            // The listener is removed before completing, so the step finishes only once per
            // registration.
            GameContainer.GetGC().ActLS.actScrollHandler.RemoveListener<Event>(RaltaVan.LocationScreen.ScrollingEvent.EVENT_TYPE_CAMERA_SCROLL_TO, ScrollCompleted);
            StepCompleted();
        }
    }

    /// <summary>
    /// Zooms the camera to a target size over a duration after an optional delay, and can wait for
    /// the zoom-finished event.
    /// </summary>
    public class ScriptCameraZoomTo : ScriptStep
    {
        /// <summary> The destination position </summary>
        public float size { get; set; }

        /// <summary> The duration of the move in seconds </summary>
        public float duration { get; set; }
        
        private float delay;

        public bool wait;

        /// <summary>
        /// The requested size is scaled once, at creation, by the current cameraScale.
        /// </summary>
        public static ScriptCameraZoomTo Create(GameObject owner, float size, float duration, float delay, bool wait)
        {
            // Create the child class version
            var sc = owner.AddComponent<ScriptCameraZoomTo>();
            // Example: size 5 with cameraScale 2 stores 10; a later change to cameraScale does not
            // affect this step.
            sc.size = size * SeldevexContainer.GetTheSeldevex().cameraScale;
            sc.duration = duration;
            sc.wait = wait;
            sc.delay = delay;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // A non-zero delay moves the zoom into the WaitAndZoom coroutine; 0 zooms inside this
            // call.
            if (delay != 0)
            {
                StartCoroutine(WaitAndZoom());
            }
            else
            {
                GameContainer.GetGC().ActLS.CameraZoomTo(size, duration);    
            }

            // With wait false, completion is immediate and does not depend on when the zoom
            // happens.
            if (!wait)
            {
                StepCompleted();
            }
            else
            {
                // ZoomCompleted finishes the step when the scroll handler reports the zoom-to
                // event.
                GameContainer.GetGC().ActLS.actScrollHandler.AddEventListener<Event>(RaltaVan.LocationScreen.ScrollingEvent.EVENT_TYPE_CAMERA_ZOOM_TO, ZoomCompleted);
            }

            return true;
        }
        
        private System.Collections.IEnumerator WaitAndZoom()
        {
            yield return new WaitForSeconds(delay);
            
            GameContainer.GetGC().ActLS.CameraZoomTo(size, duration);
        }

        public void ZoomCompleted(Event gEvent)
        {
            // The handler unsubscribes itself before completing, so repeated zoom events cannot
            // complete the step again.
            GameContainer.GetGC().ActLS.actScrollHandler.RemoveListener<Event>(RaltaVan.LocationScreen.ScrollingEvent.EVENT_TYPE_CAMERA_ZOOM_TO, ZoomCompleted);
            StepCompleted();
        }
    }

    /// <summary>
    /// Switches the active player character to the object with the stored id, then completes at
    /// once.
    /// </summary>
    public class ScriptChangeActChar : ScriptStep
    {
        // See Choosen Object ids in LocationScreen to keep track
        private string objectId;

        private ScriptChangeActChar(string gScriptID)
        {
        }

        private ScriptChangeActChar()
        {
        }

        /// <summary>
        /// The id is stored as given and used only when the step executes.
        /// </summary>
        public static ScriptChangeActChar CreateaAndAddChangeActChar(GameObject owner, string objectId)
        {
            // Create the child class version
            ScriptChangeActChar sc = owner.AddComponent<ScriptChangeActChar>();
            sc.objectId = objectId;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // Both boolean arguments are passed as true.
            GameContainer.GetGC().ActLS.ChangePlayerCharacter(objectId, true, true);
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Sets a skin on the player, on a player sprite or on a character, looked up by name in that
    /// order.
    /// </summary>
    public class ScriptChangeSkin : ScriptStep
    {
        private string objectName = string.Empty;
        private string skinName = string.Empty;
        /// <summary>
        /// Passed through to SetSkin on whichever object is found.
        /// </summary>
        private bool addToOld;


        private ScriptChangeSkin(string objectName, string skinName)
        {
        }

        private ScriptChangeSkin()
        {
        }

        /// <summary>
        /// Copies the object name, skin name and addToOld flag onto a new component; the fields
        /// start as empty strings.
        /// </summary>
        public static ScriptChangeSkin CreateAnddAddScriptChangeSkin(GameObject owner, string objectName, string skinName, bool addToOld )
        {
            ScriptChangeSkin sc = owner.AddComponent<ScriptChangeSkin>();
            sc.objectName = objectName;
            sc.skinName = skinName;
            sc.addToOld = addToOld;

            return sc;
        }

        public override bool ExecuteStep()
        {
            // Laura
            if (objectName == "PLAYER")
            {
                // The literal name "PLAYER" targets the current player object rather than an id
                // lookup.
                GameContainer.GetGC().ActLS.actPlayer.SetSkin(skinName, addToOld);
            }
            else
            {
                // Some Player anim sprite
                RaltaVan.LocationScreen.PlayerSprite ps = GameContainer.GetGC().ActLS.GetPlayerObjectByID(objectName);
                // Player sprites are tried before characters, so a name that matches both sets the
                // skin on the player sprite only.
                if (ps == null)
                {
                    // not player anim or standing sprite, maybe it's a character?
                    RaltaVan.SeldevexObject.CharacterObject ch = GameContainer.GetGC().ActLS.GetCharacterByID(objectName);
                    if (ch != null)
                    {
                        ch.SetSkin(skinName, addToOld);
                    }
                    else
                    {
                        // When nothing matches, only an error is logged; the step still completes
                        // below.
                        UnityEngine.Debug.LogError("Script ChangeSkin: Character Object with name " + objectName +
                                              " not found!");
                    }
                }
                else
                {
                    // found the player anim sprite
                    ps.SetSkin(skinName, addToOld);
                }
            }

            // Completion does not depend on whether a skin was actually set.
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Combines two items into a result item through the interface. It then waits for the inventory
    /// interface animation to end before completing.
    /// </summary>
    public class ScriptCombineItems : ScriptStep
    {
        private string itemAID;
        private string itemBID;
        private string resultItemID;

        private ScriptCombineItems(string gAID, string gBID, string gRID)
        {
        }

        private ScriptCombineItems()
        {
        }

        /// <summary>
        /// The three ids are stored as given and passed on in order A, B, result.
        /// </summary>
        public static ScriptCombineItems CreateAndAddScriptCombineItems(GameObject owner, string gAID, string gBID, string gRID)
        {
            ScriptCombineItems sc = owner.AddComponent<ScriptCombineItems>();
            sc.itemAID = gAID;
            sc.itemBID = gBID;
            sc.resultItemID = gRID;

            return sc;
        }

        public override bool ExecuteStep()
        {
            // If the combination is not accepted, the method returns false without changing skip
            // state, listeners or input maps, so the step is reported as not started.
            if (GameContainer.GetGC().ActInterface.HandleItemCombA(itemAID, itemBID, resultItemID) == true)
            {
                // Skipping is blocked while the combine animation plays and allowed again in
                // OnCombineFinished.
                GameContainer.GetGC().ActInterface.AllowSkip = false;
                
                GameContainer.GetGC().ActInterface.ShowInterfaceWithID(RaltaVan.Interface.InterfaceType.INVENTORY, false);
                // The inventory is shown before this listener is added.
                GameContainer.GetGC().ActInterface.AddEventListener<Event>("interfaceAnimComplete", OnCombineFinished);
                // Pushes the combine-item input map onto the input stack for the duration of the
                // combine.
                RewiredExtension.RewiredStack.GetStack().Push(RewiredExtension.InputMaps.COMBINE_ITEM_CONTROLS);
                return true;
            }

            return false;
        }

        public void OnCombineFinished(Event gEvent)
        {
            // Allows skipping again before completing, so the next step starts with skipping
            // re-enabled.
            GameContainer.GetGC().ActInterface.AllowSkip = true;
            
            // Removes itself so later "interfaceAnimComplete" events from the interface do not
            // complete this step again.
            GameContainer.GetGC().ActInterface.RemoveListener<Event>("interfaceAnimComplete", OnCombineFinished);
            StepCompleted();
        }
    }


    /// <summary>
    /// Runs the location screen's custom code for codeID and completes when either of two finish
    /// events arrives.
    /// </summary>
    public class ScriptCustomCode : ScriptStep
    {
        public string codeID;
        
        /// <summary>
        /// When true, SkipStep does nothing, so the step can end only through a finish event.
        /// </summary>
        bool wait;

		private ScriptCustomCode (string gCodeID)
		{
		}

        private ScriptCustomCode()
        {
        }

        /// <summary>
        /// wait defaults to false, so a skip completes the step at once unless the script asks to
        /// wait.
        /// </summary>
        public static ScriptCustomCode CreateAndAddScriptCustomCode(GameObject owner, string gCodeID, bool wait = false)
        {
            ScriptCustomCode sc = owner.AddComponent<ScriptCustomCode>();
            sc.codeID = gCodeID;
            sc.wait = wait;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // The listeners are registered before execution, so a finish event raised during
            // ExecuteCustomCodeWithID is not missed.
            GameContainer.GetGC().ActLS.AddEventListener<CustomCodeEvent>("cc_scriptFinished", OnCCFinished);
            // The second listener catches the id-less custom-code-finished event, so a finish that
            // is reported without a matching code id still ends the step.
            GameContainer.GetGC().ActLS.AddEventListener<Event>(LocationScreen.LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED, OnLSCCFinished);
            GameContainer.GetGC().ActLS.ExecuteCustomCodeWithID(codeID);
            return true;
        }

        /// <summary>
        /// Example: with codeID "X", events with CodeId "X" or "cc_invalid_X" complete the step;
        /// any other id is ignored, and this step keeps waiting.
        /// </summary>
        public void OnCCFinished(CustomCodeEvent gEvent)
        {
            // Only events of type "cc_scriptFinished" are accepted, even though the handler
            // receives every CustomCodeEvent it is registered for.
            if (gEvent.type == "cc_scriptFinished")
            {
                if (gEvent.CodeId == codeID || gEvent.CodeId == "cc_invalid_" + codeID)
                {
                    OnLSCCFinished(gEvent);
                }
            }
        }

        /// <summary>
        /// Screens finish unknown or sub-scripted codes with "customCodeFinished", which has no code id.
        /// </summary>
        public void OnLSCCFinished(Event gEvent)
        {
            // Both listeners are removed whichever one fired, so the step cannot be completed
            // twice.
            GameContainer.GetGC().ActLS.RemoveListener<CustomCodeEvent>("cc_scriptFinished", OnCCFinished);
            GameContainer.GetGC().ActLS.RemoveListener<Event>(LocationScreen.LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED, OnLSCCFinished);
            StepCompleted();
        }

        public override void SkipStep()
        {
            // A waiting custom code ignores skips and leaves its listeners in place.
            if (!wait)
            {
                base.SkipStep();
            }
        }

    }

    /// <summary>
    /// Shows a character's speech bubble and completes when the location screen dispatches
    /// "stepActionDone". Skipping removes the bubble and stops its speech sound.
    /// </summary>
    public class ScriptDisplayBubble : ScriptStep
    {
        /// <summary> The character ID </summary>
        private string charID;

        /// <summary> The text to show in the speech bubble </summary>
        private string text;

        /// <summary>The mood of the character, where normal = 0, happy, sad, angry and so on </summary>
        private string mood;

        /// <summary>
        /// First dot-separated part of a three-part mood string, otherwise "default".
        /// </summary>
        private string talkPos;

        /// <summary>
        /// Middle part of a three-part mood string, first part of a two-part one, otherwise
        /// "default".
        /// </summary>
        private string mouth;
        
        /// <summary> The speechSoundID (automatically build together) </summary>
        private string speechSoundID;

        private ScriptDisplayBubble(string gCHID, string gText, string gMood)
        {
        }

        private ScriptDisplayBubble()
        {
        }

        /// <summary>
        /// Parses gMood into talk position, mouth and mood from the parts separated by '.'.
        /// </summary>
        public static ScriptDisplayBubble CreateAnddAddScriptDisplayBubble(GameObject owner, string gCHID, string gText,
                                                                           string gMood)
        {
            ScriptDisplayBubble sc = owner.AddComponent<ScriptDisplayBubble>();
            // Marks this bubble as the last one; ScriptDisplaySoundBubble sets the same flag to
            // false.
            sc.isLastOne = true;
            
            sc.charID = gCHID;
            // A null text keeps the field null instead of overwriting it; SetText can fill it in
            // later.
            if (gText != null)
            {
                sc.text = gText;
            }

            // Example: "left.open.happy" gives talkPos "left", mouth "open" and mood "happy";
            // "open.happy" gives mouth "open", mood "happy" and talkPos "default".
            var values = gMood.Split('.');
            switch (values.Length)
            {
                // No dot in the string: the whole string is the mood, and both mouth and talk
                // position fall back to "default".
                case 1:
                    sc.mood = gMood;
                    sc.mouth = "default";
                    sc.talkPos = "default";
                    break;
                case 2:
                    sc.mood = values[1];
                    sc.mouth = values[0];
                    sc.talkPos = "default";
                    break;
                // Three or more parts: only the first three are used and any further parts are
                // ignored.
                default:
                    sc.mood = values[2];
                    sc.mouth = values[1];
                    sc.talkPos = values[0];
                    break;
            }
            return sc;
        }

        public void SetText(string gText)
        {
            text = gText;
        }

        public void SetSpeechIDWithString(string gString)
        {
            // A null id becomes the string "ERROR!", so the bubble always receives a non-null
            // sound id.
            speechSoundID = gString ?? "ERROR!";
        }

        public override bool ExecuteStep()
        {
            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            // Without a current location screen the step reports that it did not start and
            // registers no listener.
            if (ls == null)
            {
                return false;
            }

            // The player turns toward the speaker only when no dialogue is running and a player
            // exists.
            if (ls.CheckIfDialogueIsRunning() == false && ls.actPlayer != null)
            {
                if (ls.actPlayer == ls.laura)
                {
                    // When the active player is Laura and she is in the hocker state, her
                    // orientation is left unchanged.
                    if (!((PCLaura)ls.laura).InHockerState)
                    {
                        ls.actPlayer.SetOrientationTo(ls.CheckOrientation());
                    }
                }
                else
                {
                    ls.actPlayer.SetOrientationTo(ls.CheckOrientation());
                }
            }

            ls.StopWalkForSpeech();
            // The listener is registered before the bubble is shown, so a "stepActionDone"
            // dispatched during the show call still reaches BubbleRemoved.
            ls.AddEventListener<Event>("stepActionDone", BubbleRemoved);
            // The numeric argument is passed as 0 and the boolean before isLastOne as true.
            ls.ShowSpeechBubbleWithGivenTextAndPos(text, charID, talkPos, mouth, mood, 0, true, isLastOne, speechSoundID);
            return true;
        }

        public void BubbleRemoved(Event e)
        {
            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            if (ls == null)
            {
                // With no location screen the listener cannot be removed and the step does not
                // complete.
                return;
            }

            ls.RemoveListener<Event>("stepActionDone", BubbleRemoved);
            // Skipping is turned off as the step completes.
            GameContainer.GetGC().ActInterface.AllowSkip = false;

            StepCompleted();
        }

        public override void SkipStep()
        {
            // The bubble manager is found by the "DialogCanvas" tag each time a skip happens.
            RaltaVan.SpeechBubble.BubbleManager bm =
                GameObject.FindGameObjectWithTag("DialogCanvas").GetComponent<RaltaVan.SpeechBubble.BubbleManager>();
            bm.SkipBubble();

            RaltaVan.Sound.SoundManager.GetSharedSoundManager().StopSpeechFile();

            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;

            // Removes the ready-to-talk callback, so a bubble whose player animation has not
            // finished does not appear after the skip.
            ls.actPlayer.RemoveListener<Event>(RaltaVan.LocationScreen.PlayerSprite.EVENT_TYPE_READY_TO_TALK,
                                        ls.ShowSpeechBubbleAfterAnim);
            // Removes the bubble directly, passing null as the event argument.
            ls.RemoveSpeechBubbleTriggered(null);
            // The listener is removed before base.SkipStep completes the step, so a later
            // "stepActionDone" does not complete it a second time.
            ls.RemoveListener<Event>("stepActionDone", BubbleRemoved);
            GameContainer.GetGC().ActInterface.AllowSkip = false;
            base.SkipStep();
        }
    }

    /// <summary>
    /// Shows a sound bubble at a scaled screen position with a line of text, and completes when
    /// "stepActionDone" arrives.
    /// </summary>
    public class ScriptDisplaySoundBubble : ScriptStep
    {
        // the position for sound bubbles
        private Vector2 pos;

        // the text (names of persons) which should displayed upward
        private string text;

        /// <summary>
        /// Set through SetSpeechIDWithString; it stays null if that method is never called.
        /// </summary>
        public string SpeechSoundID;

        private ScriptDisplaySoundBubble(int gX, int gY, string gText)
        {
        }

        private ScriptDisplaySoundBubble()
        {
        }

        /// <summary>
        /// Scales the integer coordinates by 1.875 and keeps the text unless it is null.
        /// </summary>
        public static
            ScriptDisplaySoundBubble
            CreateAndAddScriptDisplaySoundBubble(GameObject owner, int gX, int gY, string gText)
        {
            ScriptDisplaySoundBubble sc = owner.AddComponent<ScriptDisplaySoundBubble>();
            // The sound bubble is never flagged as the last one.
            sc.isLastOne = false;
            
            // Example: gX 100 and gY 40 give pos (187.5, 75).
            sc.pos = new Vector2(gX, gY) * 1.875f;
            if (gText != null)
            {
                sc.text = gText;
            }

            return sc;
        }

        public void SetText(string gText)
        {
            text = gText;
        }

        public void SetSpeechIDWithString(string gString)
        {
            // A null id is replaced by "ERROR!" and a log message, so the bubble call never
            // receives null from this setter.
            if (gString != null)
            {
                SpeechSoundID = gString;
            }
            else
            {
                SpeechSoundID = "ERROR!";
                UnityEngine.Debug.Log("ScriptDisplayBubble: ERROR! no speechSoundID was defined!");
            }
        }

        public override bool ExecuteStep()
        {
            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            if (ls == null)
            {
                return false;
            }

            // Unlike the speech bubble, the listener here is added after the show call.
            ls.ShowSoundBubbleWithGivenTextAndLastOne(text, SpeechSoundID, pos, 0, isLastOne);
            ls.AddEventListener<Event>("stepActionDone", BubbleRemoved);

            return true;
        }

        public void BubbleRemoved(Event e)
        {
            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            if (ls == null)
            {
                // Only a log entry is written here; the step stays incomplete and its listener
                // stays registered.
                UnityEngine.Debug.Log("ERROR on ScriptDisplayBubble: Did not find the LS");
                return;
            }

            ls.RemoveListener<Event>("stepActionDone", BubbleRemoved);
            // Skipping is turned off at completion.
            GameContainer.GetGC().ActInterface.AllowSkip = false;
            StepCompleted();
        }

        public override void SkipStep()
        {
            // Here the speech file is stopped before the bubble is skipped.
            RaltaVan.Sound.SoundManager.GetSharedSoundManager().StopSpeechFile();
            RaltaVan.SpeechBubble.BubbleManager bm =
                GameObject.FindGameObjectWithTag("DialogCanvas").GetComponent<RaltaVan.SpeechBubble.BubbleManager>();
            bm.SkipBubble();

            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            // Removes the listener so the bubble's later removal cannot complete the step again
            // after the skip.
            ls.RemoveListener<Event>("stepActionDone", BubbleRemoved);
            GameContainer.GetGC().ActInterface.AllowSkip = false;
            base.SkipStep();
        }

        /// <summary>
        /// Clears the string references and then runs the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            text = null;
            SpeechSoundID = null;

            base.Dispose();
        }
    }

    /// <summary>
    /// Enables or disables walking for the given character id, then completes at once.
    /// </summary>
    public class ScriptEnableWalk : ScriptStep
    {
        private bool enable;
        private string charID;


        public static ScriptEnableWalk Create(GameObject owner, bool gEnable, string gCharID)
        {
            // Create the child class version
            var sc = owner.AddComponent<ScriptEnableWalk>();
            sc.enable = gEnable;
            sc.charID = gCharID;
            return sc;
        }

        public override bool ExecuteStep()
        {
            GameContainer.GetGC().ActLS.EnableWalk(enable, charID);
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Starts another script by id, either queued with a delay or run directly at the end of the
    /// frame. It completes immediately in both cases.
    /// </summary>
    public class ScriptEnqueue : ScriptStep
    {
        public string ScriptID;
        public float Delay;
        /// <summary>
        /// Defaults to true, so a factory call without gAsync queues the script.
        /// </summary>
        public bool Async = true;

        private ScriptEnqueue(string gScriptID, float gDelay)
        {
        }

        private ScriptEnqueue()
        {
        }

        public static ScriptEnqueue CreateAndAddScriptEnqueue(GameObject owner, string gScriptID, float gDelay, bool gAsync = true)
        {
            ScriptEnqueue sc = owner.AddComponent<ScriptEnqueue>();
            sc.ScriptID = gScriptID;
            sc.Delay = gDelay;
            sc.Async = gAsync;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // Only the queued path uses Delay; the direct path waits just until the end of the
            // current frame.
            if (Async)
            {
                GameContainer.GetGC().ActLS.ActScriptHandler.EnqueueScript(ScriptID, Delay);
            }
            else
            {
               // The coroutine runs on this component, so destroying it before the end of the
               // frame stops the script from starting.
               this.StartCoroutine(StartScript());
            }
            // The step completes before the direct-path script runs, so the next step and the
            // started script can overlap.
            StepCompleted();
            return true;
        }

        private System.Collections.IEnumerator StartScript()
        {
            // Waits until the current frame is rendered before looking up the script by key.
            yield return new WaitForEndOfFrame();
            
            var script = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey(ScriptID);
            // The fetched script is handed over as is, with true as the second argument.
            GameContainer.GetGC().ActLS.ActScriptHandler.HandleScript(script, true);
        }

        public override void Dispose()
        {
            ScriptID = null;

            base.Dispose();
        }
    }

    /// <summary>
    /// Queues a script with a delay chosen at random within a range.
    /// </summary>
    public class ScriptEnqueueRand : ScriptStep
    {
        public string ScriptID;
        public float Delay;


        private ScriptEnqueueRand(string gScriptID, float gMin, float gMax)
        {
        }

        private ScriptEnqueueRand()
        {
        }


        /// <summary>
        /// The component added and returned is a ScriptEnqueue, so its Async stays true and its
        /// ExecuteStep queues the script with the random delay.
        /// </summary>
        public static ScriptEnqueue CreateAndAddScriptEnqueueRand(GameObject owner, string gScriptID, float gMin, float gMax)
        {
            ScriptEnqueue sc = owner.AddComponent<ScriptEnqueue>();
            sc.ScriptID = gScriptID;
            // The float overload of Random.Range is used, so the delay can be any value from gMin
            // to gMax inclusive; example: 2 and 5 can give 3.7.
            sc.Delay = UnityEngine.Random.Range(gMin, gMax);
            return sc;
        }

        public override bool ExecuteStep()
        {
            // Queues the script and completes at once, without waiting for it to run.
            GameContainer.GetGC().ActLS.ActScriptHandler.EnqueueScript(ScriptID, Delay);
            StepCompleted();
            return true;
        }

        public override void Dispose()
        {
            ScriptID = null;

            base.Dispose();
        }
    }

    /// <summary>
    /// Leaves the current screen for another screen and entry point, remembering which character
    /// made the change.
    /// </summary>
    public class ScriptExitScreen : ScriptStep
    {
        

        private string toLoadScreen;
        private string entryPoint;
        public bool IsITScript;
        /// <summary>
        /// Stored under "changedScreenWithChar" on exit; it stays "EMPTY" when no character id was
        /// given.
        /// </summary>
        private string characterID = "EMPTY";

        /// <summary>
        /// Copied into the location screen's FadeOut setting when the step runs; defaults to true.
        /// </summary>
        public bool fadeOut = true;


        private ScriptExitScreen(string gLSID, string gEntryPoint)
        {
        }

        private ScriptExitScreen()
        {
        }

        /// <summary>
        /// Short screen ids of five characters or fewer get a composed entry point, while longer
        /// ids use gEntryPoint unchanged.
        /// </summary>
        public static ScriptExitScreen CreateAndAddScriptExitScreen(GameObject owner, string gLSID, string gEntryPoint, string gCharacterID)
        {
            ScriptExitScreen sc = owner.AddComponent<ScriptExitScreen>();
            sc.toLoadScreen = gLSID;
            if (gCharacterID != null)
            {
                sc.characterID = gCharacterID;
            }

            if (gLSID.Length <= 5)
            {
                // outerzone
                var temp = sc.toLoadScreen.Substring(2);
                // Drops the first two characters of the screen id; example: "AB123" with entry
                // "P1" gives "EN_123.P1". An id shorter than two characters makes Substring throw.
                sc.entryPoint = "EN_" + temp + "." + gEntryPoint;
            }
            else
            {
                sc.entryPoint = gEntryPoint;
            }

            // New steps always start on the location screen's script handler; IsITScript is
            // public, so a caller can route the request through the item script handler instead.
            sc.IsITScript = false;
            return sc;
        }

        public override bool ExecuteStep()
        {
            GameContainer.GetGC().ActLS.FadeOut = fadeOut;

            // Clears the whole input-map stack before the screen change.
            RewiredExtension.RewiredStack.GetStack().Reset();

            // Written before the change is requested, so the new screen can read which character
            // came over.
            RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("changedScreenWithChar", characterID);

            if (!IsITScript)
            {
                GameContainer.GetGC().ActLS.ActScriptHandler.RequestChangeScreenToID(toLoadScreen, entryPoint);
            }
            else
            {
                RaltaVan.SeldevexObject.GameObjectDataContainer.GetSharedDataInstance().itemScriptHandler.RequestChangeScreenToID(toLoadScreen, entryPoint);
            }
            // Completes right after requesting the change, without waiting for the new screen to
            // load.
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Plays a flute note and can glow it. A glowing note completes at once; any other note starts
    /// a timer and completes from CountTimer.
    /// </summary>
    public class ScriptHandleFluteNote : ScriptStep
    {
		private bool glow;
		private int noteID;
		/// <summary>
		/// Number of CountTimer ticks since the timer was started or stopped.
		/// </summary>
		private int check;
		
		/// <summary>
		/// Tick limit compared against check; with 0, one tick is enough.
		/// </summary>
		public const int FOSFOS_ZOTTEL_TIME = 0;

		public ScriptHandleFluteNote (int gNote, bool gGlow)
		{
		}

        private ScriptHandleFluteNote()
        {
        }

        /// <summary>
        /// The note id and glow flag are copied, and the tick counter starts at 0.
        /// </summary>
        public static ScriptHandleFluteNote CreateAndAddFluteNote(GameObject owner, int gNote, bool gGlow)
        {
            ScriptHandleFluteNote sc = owner.AddComponent<ScriptHandleFluteNote>();
            sc.glow = gGlow;
            sc.noteID = gNote;
            sc.check = 0;
            return sc;
        }

        public override bool ExecuteStep()
        {
            GameContainer.GetGC().ActLS.HandleFlute(noteID, glow);

			// Only the non-glow path starts the timer that later calls CountTimer.
			if(glow)
            {
                StepCompleted();
            }
			else
			{
			    StartTimer();
			}
				
            return true;
        }
		
		/// <summary>
		/// Resets the counter before stopping the timer on the location screen.
		/// </summary>
		public void StopTimer()
		{
			this.check = 0;
			GameContainer.GetGC().ActLS.StopFosfosTimer();
		}

		/// <summary>
		/// Resets the counter so counting starts fresh with each timer start.
		/// </summary>
		public void StartTimer()
		{
			this.check = 0;
			GameContainer.GetGC().ActLS.StartFosfosTimer();
		}
		
		public override void CountTimer()
		{
			// Example: with the limit at 0, the first call raises check to 1, which exceeds 0, so
			// the timer stops and the step completes on the first tick.
			check++;
			
			// Note id 0 also ends the step on its first tick, whatever the count.
			if(check > ScriptHandleFluteNote.FOSFOS_ZOTTEL_TIME || noteID == 0)
			{
				StopTimer();
				StepCompleted();
			}
		}
		/// <summary>
		/// Overridden with an empty body, so cancelling this step has no effect.
		/// </summary>
		public override void CancelStep()
		{		
		}
    }

    /// <summary>
    /// Hides the flute-nose interface and completes at once.
    /// </summary>
    public class ScriptHideFlutenose : ScriptStep
    {

        private ScriptHideFlutenose()
        {
        }

        public static ScriptHideFlutenose Create(GameObject owner)
        {
            ScriptHideFlutenose sc = owner.AddComponent<ScriptHideFlutenose>();
            return sc;
        }

        public override bool ExecuteStep()
        {
            // fade it out
            GameContainer.GetGC().ActInterface.HideFluteNoseInterface(true);
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Shows the flute-nose interface, lets the player learn a song, saves the song as learned, and
    /// completes only after the interface is hidden again.
    /// </summary>
    public class ScriptLearnSong : ScriptStep
    {
        public string song = string.Empty;


        private ScriptLearnSong()
        {
        }

        public static ScriptLearnSong CreateAndAddScriptLearnSong(GameObject owner, string gSong)
        {
            ScriptLearnSong sc = owner.AddComponent<ScriptLearnSong>();
            sc.song = gSong;
            return sc;
        }

        public override bool ExecuteStep()
        {
            // Completion happens at the end of the coroutine, not in this call.
            StartCoroutine(LearnSong());
            return true;
        }

        private System.Collections.IEnumerator LearnSong()
        {
            GameContainer.GetGC().ActInterface.ShowFluteNoseInterface(true);

            // Waits for the interface's own LearnSong coroutine to finish before saving anything.
            yield return StartCoroutine(GameContainer.GetGC().ActInterface.actFluteNoseInterface.LearnSong(song));

            // add the song to the saved songs
            RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(song, "YES");
            // A fixed 2.5 second pause comes between saving the song and hiding the interface.
            yield return new WaitForSeconds(2.5f);

            // fade it out
            GameContainer.GetGC().ActInterface.HideFluteNoseInterface(false);

            StepCompleted();
        }
    }

    /// <summary>
    /// Locks or unlocks a character by id, then refreshes the character button.
    /// </summary>
    public class ScriptLockChar : ScriptStep
    {
        public bool toLock;
        public string charId = string.Empty;


        private ScriptLockChar(string gCharID, int gX, int gY)
        {
        }

        private ScriptLockChar()
        {
        }

        public static ScriptLockChar CreateAndAddScriptLockChar(GameObject owner, string charId, bool toLock)
        {
            ScriptLockChar sc = owner.AddComponent<ScriptLockChar>();
            sc.charId = charId;
            sc.toLock = toLock;

            return sc;
        }

        public override bool ExecuteStep()
        {
            
            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            // Without a location screen the step reports that it did not start and nothing is
            // locked.
            if (ls == null)
            {
                return false;
            }

            ls.LockCharacter(charId, toLock);

            // Refreshes the character button after the lock change, then the step completes.
            GameContainer.GetGC().ActLS.actInterfaceManager.SetCharacterButton();
            
            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Enables or disables a dialogue topic in the saved game state and on the current screen.
    /// </summary>
    public class ScriptModDialogue : ScriptStep
    {
        public bool Enabled;
        public string TopicID;

        private ScriptModDialogue(string gTID, bool gEnabled)
        {
        }

        private ScriptModDialogue()
        {
        }

        public static ScriptModDialogue CreateAndAddScriptModDialogue(GameObject owner, string gTID, bool gEnabled)
        {
            ScriptModDialogue sc = owner.AddComponent<ScriptModDialogue>();
            sc.Enabled = gEnabled;
            sc.TopicID = gTID;

            return sc;
        }

        public override bool ExecuteStep()
        {
            // The topic id must contain at least one '_', or the index below goes out of range.
            var splitted = TopicID.Split('_');

            // The group is the first two underscore-separated parts; example: "T_05_3" gives group
            // "T_05".
            var groupId = splitted[0] + "_" + splitted[1];
            RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetTopicEnabled(TopicID, Enabled, groupId);
            // The saved state is updated first, then the running screen's dialogue state.
            GameContainer.GetGC().ActLS.UpdateDialogState(TopicID, Enabled);

            StepCompleted();
            return true;
        }
    }

    /// <summary>
    /// Turns a player sprite to a stored orientation code.
    /// </summary>
    public class ScriptModOrientation : ScriptStep
    {
        private string charID;
        private int orientation;


        private ScriptModOrientation(string gCharID, int gOrient)
        {
        }

        private ScriptModOrientation()
        {
        }

        /// <summary>
        /// Maps LEFT to 1, RIGHT to 2, UP to 3, and any other string, including null, to 4.
        /// </summary>
        public static ScriptModOrientation CreateAndAddScriptModOrientation(GameObject owner, string gCharID, string gOrient)
        {
            ScriptModOrientation sc = owner.AddComponent<ScriptModOrientation>();
            sc.charID = gCharID;
            switch (gOrient)
            {
                case "LEFT":
                    sc.orientation = 1;
                    break;
                case "RIGHT":
                    sc.orientation = 2;
                    break;
                case "UP":
                    sc.orientation = 3;
                    break;
                default:
                    sc.orientation = 4;
                    break;
            }
            return sc;
        }

        public override bool ExecuteStep()
        {
            RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
            // Returns false without completing when there is no location screen.
            if (ls == null)
            {
                return false;
            }

            // For these three ids, a sprite that is not found is skipped without a log.
            if (charID == "CH_00" || charID == "CH_10" || charID == "CH_20")
            {
                RaltaVan.LocationScreen.PlayerSprite ps = ls.GetPlayerObjectByID(charID);
                if (ps != null)
                {
                    ps.SetOrientationTo(orientation);
                }
            }
            else
            {
                RaltaVan.LocationScreen.PlayerSprite ps = ls.GetPlayerObjectByID(charID);
                if(ps!= null)
                {
                    ps.SetOrientationTo(orientation);
                } else {
                    // For other ids, a missing sprite is only logged, and the step still
                    // completes.
                    UnityEngine.Debug.LogError("AFScriptModOrientation: CRITICAL ERROR! charID was NULL!");
                }
            }
            StepCompleted();
            return true;
        }
    }
}
