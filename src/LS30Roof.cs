/*
 * Sets up and runs the LS30 roof screen along the same lines as the marketplace: the atlas loads
 * first, then objects, characters, hotspots, scripts and a vertically scrolling view are set up.
 * Dialog lines become speech bubbles and, for CH_00, player animation, while script events either
 * end the querolatius talk or start the ticket block. Custom codes either flag molly as hidden, or
 * report finished first and then, through a coroutine, run a scroll script at the end of the
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.Script;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;
using RaltaVan.Sound;

public class LS30Roof : LocationScreen, SetUpAble
{
    /// <summary>
    /// Last scroll script looked up by ScrollToRobert or ScrollToPeck.
    /// </summary>
    private RaltaVan.Script.Script myScript;

    [SerializeField]
    private CharacterObject querolatius;

    [SerializeField]
    private CharacterObject molly;

    [SerializeField]
    private CharacterObject getriebe;

    public void SetUp()
    {
        // Initiate Atlas
        this.actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 30);
        // The listener is attached before LoadAtlas, so a loaded event raised during that call
        // still reaches AtlasLoaded.
        this.actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        this.actAtlasMgr.LoadAtlas(false);
    }

    void AtlasLoaded(RaltaVan.Events.Event e)
    {
        Debug.Log("Send event from LS30Roof::SetUp");
        this.OnAtlasLoaded();
    }

    protected override void InitScreen()
    {
        // Initiate Sound
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS20_70_BGM", true);

        // Atmo
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_30.10");

        // Initiate Scrolling
        this.actScrollHandler.rightBorder = Mathf.RoundToInt(-563 * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
        this.actScrollHandler.scrollingSpeed = Mathf.Round(8 * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
        // Scrolling is vertical here, and the down border is a fixed 1080 that, unlike the right
        // border and speed, is not scaled by the device multiplier.
        this.actScrollHandler.scrollType = ScrollHandler.ScrollType.SCROLL_VERTICAL;
        this.actScrollHandler.downBorder = 1080;
        // The walk container gets the current player as its character.
        this.actWalkContainer.SetActCharacter(this.actPlayer);

        this.actScrollHandler.actScrollToPos = 0;
        this.actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, this.actScrollHandler.RecieveScrollEvent);

        // Set Chapter
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");

        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);

        // GO_30.20
        this.AddGOObject("SingleGameObjects/LS30/GO_30.20", "GO_30.20", "MG", "startState", true);
        this.GetObjectByID("GO_30.20").z = -5;

        // GO_30.60
        this.AddGOObject("SingleGameObjects/LS30/GO_30.60", "GO_30.60", "MG", "startState", false);
        this.GetObjectByID("GO_30.60").z = -5;

        // GO_30.80
        this.AddGOObject("SingleGameObjects/LS30/GO_30.80", "GO_30.80", "MG", "startState", true);
        // GO_30.80 and querolatius sit at nearly the same z, -1995 and -1990, far from the other
        // objects.
        this.GetObjectByID("GO_30.80").z = -1995;

        // GO_30.150
        this.AddGOObject("SingleGameObjects/LS30/GO_30.150", "GO_30.150", "MG", "startState", false);

        // Nine hotspots are switched off with the check flag on.
        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.02", false, true);  // Auto

        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.03", false, true);  // Gestaenge

        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.05", false, true);  // Fernglas-Minigame
        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.30", false, true);  // Offene Treppe
        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.40", false, true);  // Querolatius
        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.60", false, true);  // Molly
        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.100", false, true); // Sack
        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.110", false, true); // Ticket

        this.SetActiveStateForHotspotWithIDAndCheck("GO_30.120", false, true);  // Wackelnder Laden

        this.AddCharObject(this.querolatius, "CH_90", "MG", "ANI_30.10", true, string.Empty, 1f);
        this.querolatius.z = -1990;

        // The serialized molly must be an LS30Molly, because hideMolly casts it to that type and
        // the cast throws otherwise.
        this.AddCharObject(this.molly, "CH_110", "MG", "ANI_30.71", true, string.Empty, 1f);
        this.molly.z = -1;

        this.AddCharObject(this.getriebe, "ACT_30.15", "MG", "ANI_30.50", true, string.Empty, 1f);
        this.getriebe.z = 1;

        // Hack is drawn at 0.8 scale on this screen.
        this.hack.transform.localScale = new Vector2(0.8f, 0.8f);

        this.SetupTriggerAreas();

        this.SetIAInteractionModes();

        this.SetPlayerToSavedEntryPoint();

        this.HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences()
    {
        // Script
        this.ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS30_Dach_General");
        // Character lines come from one file each for CH_00 and CH_20, with CH_00 active first.
        this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS30_Dach_Robert", "CH_00");
        this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS30_Dach_Hack", "CH_20");
        this.ActScriptHandler.SetActiveCharScripts("CH_00");

        // Walk Areas
        this.SetInitialWalkContainer("WalkAreas/LS30/Robert/LS30_WA_Robert_1", this.robert.objectID);
        this.SetInitialWalkContainer("WalkAreas/LS30/Hack/LS30_WA_Hack", this.hack.objectID);
    }

    /// <summary>
    /// An ID that matches none of them is reported as invalid, so the calling script goes on.
    /// </summary>
    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // Sets the flag and then reports invalid, the same result an unknown ID gets.
        if (gCodeID == "hideMolly")
        {
            ((LS30Molly)this.molly).hide = true;
            this.SendCustomCodeInvalidFinishedEvent(gCodeID);            
        }
        else if(gCodeID == "scrollToRobert")
        {
            // The finished event goes out before the coroutine starts, so the calling script
            // carries on while the scroll script runs later.
            this.SendCustomCodeFinishedEvent(gCodeID);
            StartCoroutine(ScrollToRobert());
        }
        else if (gCodeID == "scrollToPeck")
        {
            this.SendCustomCodeFinishedEvent(gCodeID);
            StartCoroutine(ScrollToPeck());
        }
        else
        {
            this.SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
    }

    IEnumerator ScrollToRobert()
    {
        // Defers looking up and running the script to the end of the current frame, after the
        // finished event for scrollToRobert has been sent.
        yield return new WaitForEndOfFrame();

        myScript = this.ActScriptHandler.GetScriptWithKey("LS30-scrollToRobert");
        this.ActScriptHandler.HandleScript(myScript, true);
    }

    IEnumerator ScrollToPeck()
    {
        // Same one-frame deferral as ScrollToRobert, here for the peck scroll script.
        yield return new WaitForEndOfFrame();

        myScript = this.ActScriptHandler.GetScriptWithKey("LS30-scrollToPeck");
        this.ActScriptHandler.HandleScript(myScript, true);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        // Same two-digit padding as the marketplace: 5 gives S05, 10 gives S10.
        string sentenceIdString;
        if (e.GivenSentenceId < 10)
        {
            sentenceIdString = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceIdString = "S" + e.GivenSentenceId;
        }

        var stroyBoardString = this.tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceIdString;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, stroyBoardString);

        talkingCharacterID = e.GivenCharacterId;
        if (talkingCharacterID == "CH_00")
        {
            actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        // Tests the event's ID directly, which after the assignment above equals
        // talkingCharacterID.
        if (e.GivenCharacterId == "CH_00")
        {
            actPlayer.StartMood(e.GivenMood, true);
            actPlayer.StartTransFor(e.GivenPos);
        }
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
        switch (e.GivenText)
        {
            case "end_Querolatius_Talk":
                this.EndCharTalk(this.querolatius);
                break;
            case "give_ticket":
                // The listener goes on before the block starts, so the ticket block's
                // scriptFinished reaches DialogScriptEventFinished.
                this.ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                this.ActScriptHandler.StartScriptBlockWithID("LS30-getTicket");
                break;
            // Other script event texts are ignored.
            default:
                break;
        }
    }
}
