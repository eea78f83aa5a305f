/*
 * Runs a close-up puzzle of four wheels, each turned in 72-degree steps through five positions,
 * where certain combinations of positions form a named projection. Wheel positions live in
 * wheelStates and are saved to the game data store after every move, and InitStates restores them
 * on entry by rotating each wheel and activating its shape animator. Input handlers select a wheel
 * and call MoveWheel, which updates the position at once, starts the AnimateRotation coroutine and
 * sets the shapes. When the rotation ends, CheckProjection runs a first-time script for each newly
 * formed projection and records it. A hotspot mode suspends wheel input until DisableHotspotMode
 * is called.
 */
using Rewired;
using RewiredExtension;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using static UFExtensions;

public class LS205LookLook : LocationScreen, SetUpAble
{
    private string myScriptId = string.Empty;
    private Script myScript;

    [SerializeField]
    private GameObject[] wheels;
    [SerializeField]
    private GameObject[] selectGlows;
    [SerializeField]
    private Animator[] shapesWheel1;
    [SerializeField]
    private Animator[] shapesWheel2;
    [SerializeField]
    private Animator[] shapesWheel3;
    [SerializeField]
    private Animator[] shapesWheel4;

    /// <summary>
    /// Position of each wheel, 0 to 4. Position k means the wheel is turned -72*k degrees from its
    /// start, and for k above 0, shape animator k-1 of that wheel is active.
    /// </summary>
    private int[] wheelStates = new int[4];
    /// <summary>
    /// Names of projections already formed, loaded from the dash-separated "seenProjections" entry
    /// and extended by CheckProjection.
    /// </summary>
    private List<string> seenProjections = new List<string>();

    /// <summary>
    /// Set while AnimateRotation runs. While it is set, MoveWheel ignores moves for every wheel,
    /// not only the one turning.
    /// </summary>
    private bool wheelInMotion;
    /// <summary>
    /// Index of the wheel picked by controller input, kept in 0..3 by the wrapping in
    /// SelectLeftWheel and SelectRightWheel.
    /// </summary>
    private int selectedWheel;
    /// <summary>
    /// While true, controller wheel selection and turning are ignored and no select glow is shown.
    /// </summary>
    private bool hotspotMode;

    private RewiredStack stack;

    /// <summary>
    /// Creates the atlas manager for screen 205 and starts loading; the loaded event goes to
    /// AtlasLoaded, which passes it on to OnAtlasLoaded.
    /// </summary>
    public void SetUp()
    {
        // create atlas manager
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 205);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, this.AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);

    }

    private void AtlasLoaded(RaltaVan.Events.Event e)
    {
        Debug.Log("Send event from LS205LookLook::SetUp");
        this.OnAtlasLoaded();

    }

    /// <summary>
    /// Sets music, atmosphere, chapter and rich presence, and marks the interface as a close-up. It
    /// then moves the first child of every shape animator to a fixed offset, with z rising by 10
    /// per wheel, and finally restores the puzzle.
    /// </summary>
    protected override void InitScreen()
    {
        //play music
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS_200", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_205.10");

        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH5");
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter5);

        this.actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
        GameContainer.GetGC().ActInterface.UpdateInterface();

        // The entry reads "EMPTY" until it is written, so the tutorial shows only on the first
        // visit and is then flagged "false".
        if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("firstTimeLookLook") == "EMPTY")
        {
            StartTutorialScreen("LookLook");
            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("firstTimeLookLook", "false");
        }

        //Adjust Shapes if necessary
        //wheel0
        //0
        shapesWheel1[0].gameObject.transform.GetChild(0).localPosition = new Vector3(818f, -495f, 0f);
        //1
        shapesWheel1[1].gameObject.transform.GetChild(0).localPosition = new Vector3(928f, -222f, 0f);
        //2
        shapesWheel1[2].gameObject.transform.GetChild(0).localPosition = new Vector3(819f, -246f, 0f);
        //3
        shapesWheel1[3].gameObject.transform.GetChild(0).localPosition = new Vector3(902f, -261f, 0f);

        //wheel1
        //0
        shapesWheel2[0].gameObject.transform.GetChild(0).localPosition = new Vector3(810f, -590f, 10f);
        //1
        shapesWheel2[1].gameObject.transform.GetChild(0).localPosition = new Vector3(758f, -156f, 10f);
        //2
        shapesWheel2[2].gameObject.transform.GetChild(0).localPosition = new Vector3(1120f, -300f, 10f);
        //3
        shapesWheel2[3].gameObject.transform.GetChild(0).localPosition = new Vector3(750f, -320f, 10f);

        //wheel2
        //0
        shapesWheel3[0].gameObject.transform.GetChild(0).localPosition = new Vector3(923f, -260f, 20f);
        //1
        shapesWheel3[1].gameObject.transform.GetChild(0).localPosition = new Vector3(715f, -508f, 20f);
        //2
        shapesWheel3[2].gameObject.transform.GetChild(0).localPosition = new Vector3(903f, -296f, 20f);
        //3
        shapesWheel3[3].gameObject.transform.GetChild(0).localPosition = new Vector3(783f, -162f, 20f);

        //wheel3
        //0
        shapesWheel4[0].gameObject.transform.GetChild(0).localPosition = new Vector3(783f, -331f, 30f);
        //1
        shapesWheel4[1].gameObject.transform.GetChild(0).localPosition = new Vector3(748f, -296f, 30f);
        //2
        shapesWheel4[2].gameObject.transform.GetChild(0).localPosition = new Vector3(607f, -148f, 30f);
        //3
        shapesWheel4[3].gameObject.transform.GetChild(0).localPosition = new Vector3(987f, -170f, 30f);

        // After the screen setup, input is subscribed, ToggleController shows the glow for the
        // selected wheel, and InitStates restores the saved wheel positions and seen projections.
        this.SetIAInteractionModes();
        this.SetPlayerToSavedEntryPoint();
        this.HandleFadeInScriptBefore(true);

        SubscribeInput();
        ToggleController();
        InitStates();
    }

    /// <summary>
    /// Pushes the look-look input map onto the shared Rewired stack and binds the five handlers to
    /// action ids 84 to 88, each firing on the frame a button is first pressed.
    /// </summary>
    private void SubscribeInput()
    {
        stack = RewiredStack.GetStack();
        stack.Push(InputMaps.LOOKLOOK_CONTROLS);

        RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, this.SelectLeftWheel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 84);
        RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, this.SelectRightWheel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 85);
        RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, this.MoveClockwise, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 86);
        RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, this.MoveCounterclockwise, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 87);
        RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, this.SwitchToHotspots, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 88);
    }

    /// <summary>
    /// Undoes SubscribeInput by popping the map and removing each delegate with the same handler,
    /// update loop, event type and action id used to add it.
    /// </summary>
    private void UnsubscribeInput()
    {
        stack.Pop();
        RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, this.SelectLeftWheel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 84);
        RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, this.SelectRightWheel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 85);
        RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, this.MoveClockwise, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 86);
        RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, this.MoveCounterclockwise, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 87);
        RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, this.SwitchToHotspots, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 88);
    }

    /// <summary>
    /// Refreshes the select glow after the base toggle, so the glow follows a change of controller
    /// setting.
    /// </summary>
    public override void ToggleController()
    {
        base.ToggleController();
        ShowGlow();
    }

    /// <summary>
    /// Loads the general script file for this screen and the character script for CH_00, then makes
    /// CH_00's scripts active.
    /// </summary>
    protected override void InitReferences()
    {
        //script stuff
        this.ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS205_GuckGuck_General");
        this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS205_GuckGuck_Robert", "CH_00");
        this.ActScriptHandler.SetActiveCharScripts("CH_00");
    }

    /// <summary>
    /// Parks every character first, then makes CH_00 the player.
    /// </summary>
    protected override void InitCharActivation()
    {
        //set all to park position
        this.SetAllCharsToParkPosition(string.Empty, true);

        //set the player to active
        this.ChangePlayerCharacter("CH_00", true, true);
    }

    /// <summary>
    /// Shows a dialog line in a speech bubble and, for CH_00 or CH_10, drives the player's mouth,
    /// mood and position.
    /// </summary>
    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        //here we have got a speech
        string sentenceNumber = string.Empty;

        // Pads the sentence number to two digits, so 7 gives "S07" and 12 gives "S12". The result
        // is joined to the current sentence description with an underscore.
        if (e.GivenSentenceId < 10)
        {
            sentenceNumber = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceNumber = "S" + e.GivenSentenceId;
        }

        string newSentenceId = tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceNumber;

        this.ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, newSentenceId);

        this.talkingCharacterID = e.GivenCharacterId;

        if (this.talkingCharacterID == "CH_00" || this.talkingCharacterID == "CH_10")
        {
            this.actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        //set the character to the given position
        if (this.talkingCharacterID != "CH_00" && this.talkingCharacterID != "CH_10")
        {
            return;
        }

        this.actPlayer.StartMood(e.GivenMood, true);
        this.actPlayer.StartTransFor(e.GivenPos);
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
    }

    /// <summary>
    /// For "lookProjection", runs the script named after the current projection, such as
    /// "LS205-look_Flag", or "LS205-look_Random" when no combination matches. Completion is
    /// reported from CCFinished. Any other id is reported as invalid.
    /// </summary>
    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        if (gCodeID == "lookProjection")
        {
            //create the necessary script
            myScript = this.ActScriptHandler.GetScriptWithKey("LS205-look_" + this.GetCurrentProjection());

            //listen to the event that is fired as soon the script has ended
            myScript.AddEventListener<ScriptEvent>("scriptFinished", this.CCFinished);

            // Kept so that CCFinished reports the finish under the same code id.
            myScriptId = gCodeID;

            //execute the script
            this.ActScriptHandler.HandleScript(myScript, true);
        } else
        {
            SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
    }

    //////////////////////////////////////////////////
    //
    // SCRIPTING STUFF
    //
    //////////////////////////////////////////////////

    public void CCFinished(ScriptEvent e)
    {
        // Detaches from the script held in myScript, then reports the custom code as finished.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", this.CCFinished);

        this.SendCustomCodeFinishedEvent(myScriptId);
    }

    /// <summary>
    /// Restores each wheel from its saved "wheelState_i" entry and turns its transform to match. It
    /// then sets the wheel's shapes with a random direction and plays the idle slideshow on each
    /// active shape.
    /// </summary>
    private void InitStates()
    {
        for (int i = 0; i < 4; i++)
        {
            if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("wheelState_" + i) != "EMPTY")
            {
                wheelStates[i] = int.Parse(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("wheelState_" + i));

                // Each position is -72 degrees per step, taken modulo 360: position 1 is 288,
                // position 2 is 216, and so on. Position 0 needs no turn.
                switch (wheelStates[i])
                {
                    case 0:
                        break;
                    case 1:
                        wheels[i].transform.Rotate(0f, 0f, 288f);
                        break;
                    case 2:
                        wheels[i].transform.Rotate(0f, 0f, 216f);
                        break;
                    case 3:
                        wheels[i].transform.Rotate(0f, 0f, 144f);
                        break;
                    case 4:
                        wheels[i].transform.Rotate(0f, 0f, 72f);
                        break;
                }
            }

            // Called for every wheel, including those with no saved entry, so every wheel's
            // animators are reset and given a random FromRight value.
            SetShapes(i, Random.Range(0, 2).ToBool()); // randomize animations on intro
        }

        // Position 0 has no shape. Positions 1 to 4 select animator position-1, so position 3
        // plays shapesWheel1[2].
        if (wheelStates[0] != 0)
        {
            shapesWheel1[wheelStates[0] - 1].Play("SlideshowIdle");
        }

        if (wheelStates[1] != 0)
        {
            shapesWheel2[wheelStates[1] - 1].Play("SlideshowIdle");
        }

        if (wheelStates[2] != 0)
        {
            shapesWheel3[wheelStates[2] - 1].Play("SlideshowIdle");
        }

        if (wheelStates[3] != 0)
        {
            shapesWheel4[wheelStates[3] - 1].Play("SlideshowIdle");
        }

        // The stored string ends each name with a dash, so "Flag-Gorf-" yields "Flag", "Gorf" and
        // an empty entry. The list is only read with Contains.
        foreach (string projection in GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("seenProjections").Split('-'))
        {
            seenProjections.Add(projection);
        }
    }

    /// <summary>
    /// Enters hotspot mode and hides every select glow. Repeated presses while already in the mode
    /// do nothing.
    /// </summary>
    private void SwitchToHotspots(InputActionEventData data)
    {
        if (!hotspotMode)
        {
            hotspotMode = true;

            foreach (GameObject glow in selectGlows)
            {
                glow.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides all glows, then lights the one for selectedWheel, but only on the controller version
    /// and only outside hotspot mode.
    /// </summary>
    private void ShowGlow()
    {
        if (hotspotMode) return;

        foreach (GameObject glow in selectGlows)
        {
            if (glow != null)
            {
                glow.SetActive(false);
            }
        }

        if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
        {
            return;
        }

        selectGlows[selectedWheel].SetActive(true);
    }

    /// <summary>
    /// Moves the selection one wheel left, wrapping from 0 to 3, after hiding all hotspots.
    /// </summary>
    private void SelectLeftWheel(InputActionEventData data)
    {
        if (hotspotMode) return;

        GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();

        selectedWheel--;

        if (selectedWheel == -1)
        {
            selectedWheel = 3;
        }

        ShowGlow();
    }

    /// <summary>
    /// Moves the selection one wheel right, wrapping from 3 to 0, after hiding all hotspots.
    /// </summary>
    private void SelectRightWheel(InputActionEventData data)
    {
        if (hotspotMode) return;

        GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();

        selectedWheel++;

        if (selectedWheel == 4)
        {
            selectedWheel = 0;
        }

        ShowGlow();
    }

    /// <summary>
    /// Leaves hotspot mode and restores the glow for the selected wheel.
    /// </summary>
    public void DisableHotspotMode()
    {
        hotspotMode = false;

        ShowGlow();
    }

    /// <summary>
    /// In hotspot mode this button does not turn a wheel. Instead it closes the context menu, hides
    /// hotspots and returns to wheel mode.
    /// </summary>
    private void MoveClockwise(InputActionEventData data)
    {
        if (hotspotMode)
        {
            GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActCM();
            GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();
            DisableHotspotMode();

            return;
        }

        MoveWheel(selectedWheel.ToString() + "_right");
    }

    /// <summary>
    /// Turns the selected wheel counterclockwise; ignored in hotspot mode.
    /// </summary>
    private void MoveCounterclockwise(InputActionEventData data)
    {
        if (hotspotMode) return;

        MoveWheel(selectedWheel.ToString() + "_left");
    }

    /// <summary>
    /// Takes a move string of the form "&lt;wheel&gt;_&lt;direction&gt;", such as "2_left". It
    /// plays the turn sound, starts the rotation, updates the wheel's position and sets the shapes.
    /// </summary>
    public void MoveWheel(string move)
    {
        // Ignored during a sequence or while any wheel is still rotating, so each wheel's position
        // and its transform stay in step.
        if (SeldevexContainer.GetTheSeldevex().SeqModeON || wheelInMotion) return;

        // A move on the mouse version also closes the context menu, hides hotspots and leaves
        // hotspot mode.
        if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
        {
            GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActCM();
            GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();
            DisableHotspotMode();
        }

        SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName("SFX_205_10");

        var cogId = int.Parse(move.Split('_')[0]);
        var dir = move.Split('_')[1];

        // "right" turns -72 degrees and counts the position up, wrapping 4 to 0. "left" turns +72
        // degrees and counts down, wrapping 0 to 4. Any other direction changes nothing but still
        // reaches SetShapes.
        switch (dir)
        {
            case "right":
                StartCoroutine(AnimateRotation(cogId, -72));

                // The position changes here, before the animation ends. CheckProjection reads it
                // only when AnimateRotation finishes.
                wheelStates[cogId]++;

                if (wheelStates[cogId] == 5)
                {
                    wheelStates[cogId] = 0;
                }

                break;
            case "left":
                StartCoroutine(AnimateRotation(cogId, 72));

                wheelStates[cogId]--;

                if (wheelStates[cogId] == -1)
                {
                    wheelStates[cogId] = 4;
                }

                break;
        }

        // A right turn passes false for FromRight, and a left turn passes true.
        SetShapes(cogId, dir != "right");
    }

    /// <summary>
    /// Turns a wheel by rotator degrees at 200 degrees per second, one step per frame. It then
    /// snaps the wheel to the exact target and checks for a projection.
    /// </summary>
    private IEnumerator AnimateRotation(int wheel, int rotator)
    {
        wheelInMotion = true;

        GameObject rotateWheel = wheels[wheel];

        Vector3 startRotation = rotateWheel.transform.rotation.eulerAngles;
        // Euler z lies in 0..360, so a negative target is wrapped: turning -72 from 0 gives -72,
        // which is stored as 288.
        int desiredRotator = Mathf.RoundToInt(startRotation.z) + rotator;

        if (desiredRotator < 0)
        {
            desiredRotator = 360 + desiredRotator;
        }

        if (rotator > 0)
        {
            // Stops once z reaches the target. A target of exactly 360 is never reached because z
            // wraps to near 0, so the loop also stops when z drops below its start, for example
            // when starting from 288.
            while (rotateWheel.transform.rotation.eulerAngles.z < desiredRotator && !(desiredRotator == 360 && rotateWheel.transform.rotation.eulerAngles.z < startRotation.z))
            {
                rotateWheel.transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * 200));

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // At 0, the test z > target would fail before any step. Setting 359 first lets z fall
            // to the target, for example 288.
            if (Mathf.RoundToInt(rotateWheel.transform.rotation.eulerAngles.z) == 0)
            {
                rotateWheel.transform.rotation = Quaternion.Euler(0, 0, 359);
            }

            // For a target of 0, z wraps to about 359 instead of reaching 0, so the loop also
            // stops when z rises above its start.
            while (rotateWheel.transform.rotation.eulerAngles.z > desiredRotator && !(desiredRotator == 0 && rotateWheel.transform.rotation.eulerAngles.z > startRotation.z))
            {
                rotateWheel.transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * -200));

                yield return new WaitForEndOfFrame();
            }
        }

        // Snapping removes the overshoot of the last frame step. An angle of 360 gives the same
        // rotation as 0.
        rotateWheel.transform.rotation = Quaternion.Euler(0, 0, desiredRotator);

        wheelInMotion = false;

        // Projections are checked only after a turn completes, using the positions MoveWheel
        // already stored.
        CheckProjection();
    }

    /// <summary>
    /// Resets Active on all four animators of the given wheel and sets their FromRight. It then
    /// sets Active on the current shape of every wheel and saves the given wheel's position as
    /// "wheelState_&lt;index&gt;".
    /// </summary>
    private void SetShapes(int wheelIndex, bool fromRight)
    {
        switch (wheelIndex)
        {
            case 0:
                foreach (Animator animator in shapesWheel1)
                {
                    animator.SetBool("Active", false);
                    animator.SetBool("FromRight", fromRight);
                }
                break;
            case 1:
                foreach (Animator animator in shapesWheel2)
                {
                    animator.SetBool("Active", false);
                    animator.SetBool("FromRight", fromRight);
                }
                break;
            case 2:
                foreach (Animator animator in shapesWheel3)
                {
                    animator.SetBool("Active", false);
                    animator.SetBool("FromRight", fromRight);
                }
                break;
            case 3:
                foreach (Animator animator in shapesWheel4)
                {
                    animator.SetBool("Active", false);
                    animator.SetBool("FromRight", fromRight);
                }
                break;
        }

        // For the given wheel, this turns its new shape back on after the reset, or none for
        // position 0. The other wheels were not reset, so setting them again leaves them as they
        // were.
        if (wheelStates[0] != 0)
        {
            shapesWheel1[wheelStates[0] - 1].SetBool("Active", true);
        }

        if (wheelStates[1] != 0)
        {
            shapesWheel2[wheelStates[1] - 1].SetBool("Active", true);
        }

        if (wheelStates[2] != 0)
        {
            shapesWheel3[wheelStates[2] - 1].SetBool("Active", true);
        }

        if (wheelStates[3] != 0)
        {
            shapesWheel4[wheelStates[3] - 1].SetBool("Active", true);
        }

        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("wheelState_" + wheelIndex, wheelStates[wheelIndex].ToString());
    }

    /// <summary>
    /// Does nothing for "Random" or for a projection already in seenProjections. Otherwise it
    /// records the projection, runs its "LS205-first_" script and appends it to the saved
    /// dash-separated list.
    /// </summary>
    private void CheckProjection()
    {
        var currentProjection = GetCurrentProjection();

        if (currentProjection == "Random") return;

        var currentSeenProjections = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("seenProjections");

        if (!seenProjections.Contains(currentProjection))
        {
            seenProjections.Add(currentProjection);
            myScript = ActScriptHandler.GetScriptWithKey("LS205-first_" + currentProjection);
            ActScriptHandler.HandleScript(myScript, true);

            // Checked whenever a new projection is added while WindFountain, Asposian and
            // Strawbear are all in the list. The script runs on a new ScriptHandler added to this
            // object, not on ActScriptHandler.
            if (seenProjections.Contains("WindFountain") && seenProjections.Contains("Asposian") && seenProjections.Contains("Strawbear"))
            {
                ScriptHandler emcHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject);
                myScript = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey("LS205-learntAllWords");
                emcHandler.HandleScript(myScript, false);
            }

            // "EMPTY" stands for no stored list, so it is dropped before appending; a first "Flag"
            // saves "Flag-".
            if (currentSeenProjections == "EMPTY")
            {
                currentSeenProjections = string.Empty;
            }

            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("seenProjections", currentSeenProjections + currentProjection + "-");
        }
    }

    /// <summary>
    /// Compares the four positions with fixed combinations and returns the matching name, or
    /// "Random" when none matches; positions 1,1,2,0 give "WindFountain". Each combination differs,
    /// so at most one test matches. Fosfos has two combinations that differ only in the first
    /// wheel.
    /// </summary>
    public string GetCurrentProjection()
    {
        var projection = "Random";

        if (wheelStates[0] == 1 && wheelStates[1] == 1 && wheelStates[2] == 2 && wheelStates[3] == 0)
        {
            projection = "WindFountain";
        }

        if (wheelStates[0] == 4 && wheelStates[1] == 3 && wheelStates[2] == 3 && wheelStates[3] == 2)
        {
            projection = "Asposian";
        }

        if (wheelStates[0] == 0 && wheelStates[1] == 4 && wheelStates[2] == 1 && wheelStates[3] == 2)
        {
            projection = "Strawbear";
        }

        if (wheelStates[0] == 2 && wheelStates[1] == 4 && wheelStates[2] == 1 && wheelStates[3] == 2)
        {
            projection = "TumbleMouse";
        }

        if (wheelStates[0] == 0 && wheelStates[1] == 0 && wheelStates[2] == 4 && wheelStates[3] == 1)
        {
            projection = "Fosfos";
        }

        if (wheelStates[0] == 3 && wheelStates[1] == 0 && wheelStates[2] == 4 && wheelStates[3] == 1)
        {
            projection = "Fosfos";
        }

        if (wheelStates[0] == 0 && wheelStates[1] == 3 && wheelStates[2] == 0 && wheelStates[3] == 4)
        {
            projection = "PinWheel";
        }

        if (wheelStates[0] == 3 && wheelStates[1] == 0 && wheelStates[2] == 0 && wheelStates[3] == 1)
        {
            projection = "Gorf";
        }

        if (wheelStates[0] == 1 && wheelStates[1] == 2 && wheelStates[2] == 0 && wheelStates[3] == 1)
        {
            projection = "Basyl";
        }

        if (wheelStates[0] == 0 && wheelStates[1] == 0 && wheelStates[2] == 3 && wheelStates[3] == 2)
        {
            projection = "Flag";
        }

        return projection;
    }

    /// <summary>
    /// Leaves the close-up for screen LS200 at entry point EN_200.20.
    /// </summary>
    public override void ExitCloseUp()
    {
        base.RequestChangeScreenToID("LS200", "EN_200.20");
    }

    /// <summary>
    /// Releases the input map and handlers when the screen object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        UnsubscribeInput();
    }
}
