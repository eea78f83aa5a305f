/*
 * Sets up the entrance hall screen. SetUp loads its atlas and then hands over to the inherited
 * setup, after which InitScreen picks the ambience from the saved "templeUP" entry, adds game
 * objects and the scene's characters at fixed depths, and places the player. Script-driven
 * behaviour reaches the screen through three overrides: OnRCVDHEvent shows dialogue lines,
 * OnRcvDHScriptEvent starts follow-up script blocks for word answers, and ExecuteCustomCodeWithID
 * handles named custom codes. The "top" and "bottom" codes write "templeUP" and switch the
 * ambience, so the choice carries over to later inits of this screen.
 */
using System;
using UnityEngine;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Script;
using RaltaVan;
using RaltaVan.Interface;
using RaltaVan.Animation;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using Event = RaltaVan.Events.Event;

/// <summary>
/// Location screen LS200: Wohnung Entrance Hall
/// </summary>
public class LS200EntranceHall : LocationScreen, RaltaVan.SetUpAble
{

    /// <summary>
    /// Script that CCFinished unsubscribes from.
    /// </summary>
    Script myScript;

    /// <summary>
    /// Characters assigned in the Unity inspector; InitScreen registers each one under its own
    /// character ID and depth.
    /// </summary>
    [SerializeField]
    CharacterObject mamadola;
    [SerializeField]
    CharacterObject baby;
    [SerializeField]
    CharacterObject babyShadow;
    [SerializeField]
    CharacterObject robertBaby;
    [SerializeField]
    CharacterObject viehfa;
    [SerializeField]
    CharacterObject viehnix;
    [SerializeField]
    CharacterObject viehfo;
    [SerializeField]
    CharacterObject guckguck;
    [SerializeField]
    CharacterObject frontOfWindow;
    [SerializeField]
    CharacterObject behindWindow;

    public void SetUp(){
        // The loaded listener is attached before LoadAtlas runs, so OnAtlasLoaded is reached once
        // loading completes.
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 200);
        actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);
    }
    void AtlasLoaded(Event e){
        Debug.Log("Send event from LS200EntranceHall::SetUp");
        OnAtlasLoaded();
    }

    // virtual and inherited functions
    protected override void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS_200", true);

        // "YES" picks ATMO_200.10, while "NO" and any other stored value fall back to ATMO_200.30.
        // These match the ambience played by the "top" and "bottom" codes.
        if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("templeUP").Equals("YES"))
        {
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_200.10");
        }
        else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("templeUP").Equals("NO"))
        {
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_200.30");
        }
        else
        {
            GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("templeUP");
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_200.30");
            
        }
        
		// The walk container is pointed at the current player before the player is placed at the
		// entry point further down.
		actWalkContainer.SetActCharacter(actPlayer);
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH5");
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter5);

        AddGOObject("SingleGameObjects/LS200/GO_200.20", "GO_200.20", "MG", "startState", true);
        GetObjectByID("GO_200.20").z = 10;
        AddGOObject("SingleGameObjects/LS200/GO_200.25", "GO_200.25", "MG", "startState", false);
        GetObjectByID("GO_200.25").z = 10;
        AddGOObject("SingleGameObjects/LS200/GO_200.50", "GO_200.50", "MG", "startState", true);
        AddGOObject("SingleGameObjects/LS200/GO_200.150", "GO_200.150", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS200/GO_200.170", "GO_200.170", "MG", "startState", false);
        
        SetActiveStateForHotspotWithIDAndCheck("GO_200.25", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.30", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.35", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.70", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.80", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.110", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.120", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_200.130", false, true);
        
        // Each character is added under an ID and a starting animation, then given a z depth. Most
        // share -1905, while babyShadow, the two window objects and guckguck get their own values.
        AddCharObject(mamadola, "CH_40", "MG", "ANI_200.300", false, string.Empty, 1f);
        mamadola.z = -1905;
        AddCharObject(baby, "CH_410", "MG", "ANI_200.360", false, string.Empty, 1f);
        baby.z = -1905;
        AddCharObject(babyShadow, "CH_410B", "MG", "ANI_200.345", true, string.Empty, 1f);
        babyShadow.z = -499;
        AddCharObject(robertBaby, "CH_00B", "MG", "ANI_200.580", false, string.Empty, 1f);
        robertBaby.z = -1905;
        AddCharObject(viehfa, "CH_310", "MG", "ANI_200.90", true, string.Empty, 1f);
        viehfa.z = -1905;
        AddCharObject(viehnix, "CH_320", "MG", "ANI_200.91", true, string.Empty, 1f);
        viehnix.z = -1905;
        AddCharObject(viehfo, "CH_330", "MG", "ANI_200.92", true, string.Empty, 1f);
        viehfo.z = -1905;
        // frontOfWindow and behindWindow get z -10 and 400, so they sort apart from each other and
        // from the characters at -1905.
        AddCharObject(frontOfWindow, "ACT_200.20", "MG", "ANI_200.11", true, string.Empty, 1f);
        frontOfWindow.z = -10;
        AddCharObject(behindWindow, "ACT_200.10", "MG", "ANI_200.10", true, string.Empty, 1f);
        behindWindow.z = 400;
        AddCharObject(guckguck, "ACT_200.50", "MG", "ANI_200.50", true, string.Empty, 1f);
        guckguck.z = -2001;

		// Trigger areas and interaction modes are set up before the player is placed and the
		// fade-in script runs.
		SetupTriggerAreas();
        SetIAInteractionModes();
		SetPlayerToSavedEntryPoint();
        HandleFadeInScriptBefore(true);
	}

    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS200_Vorraum_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS200_Vorraum_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts("CH_00");
        // The walk area is tied to the object ID of robert, an inherited character field.
        SetInitialWalkContainer("WalkAreas/LS200/Robert/LS200_WA_Robert", robert.objectID);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {


        string placeHolder = "000";
        // Sentence IDs below 10 get a leading zero, so 3 gives "S03" and 15 gives "S15"; the tag
        // forms the log description passed with the bubble.
        if (e.GivenSentenceId < 10)
        {
            placeHolder = "S0" + (e.GivenSentenceId).ToString();
        }
        else
        {
            placeHolder = "S" + (e.GivenSentenceId).ToString();
        }

        string logDescription = tempDH.GetCurrentSentenceDescriptionString() + "_" + placeHolder;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, logDescription);
        talkingCharacterID = e.GivenCharacterId;

        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
            // The speaker's own player object is looked up by ID. If none is found, the bubble
            // still shows, but no talk, mood or transition animation starts.
            PlayerSprite player = GetPlayerObjectByID(talkingCharacterID);
            if(player != null)
            {
                player.StartTalkingWithKey(e.GivenMouth);
                player.StartMood(e.GivenMood, true);
                player.StartTransFor(e.GivenPos);
            }
        }
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
        // Reacts to script events named in the dialogue text; names not listed here are ignored.
        switch (e.GivenText)
        {
            case "end_ViehVieh_Talk":
                // Ends the talk animation of all three characters together.
                EndCharTalk(viehfa);
                EndCharTalk(viehfo);
                EndCharTalk(viehnix);
                break;
            case "lastWordCorrect":
                // The listener is attached before the block starts, so the block's
                // "scriptFinished" event reaches DialogScriptEventFinished.
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS200-lastWordCorrect");
                break;
			case "correctWord":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS200-correctWord");
                break;
			case "incorrectWord":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS200-incorrectWord");
                break;
            default:
                break;
        }
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // Each named code does its work and then sends the finished event for that ID.
        if (gCodeID == "StopFosfosDance")
        {
            StopFosfosDancingToSong();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "top")
        {
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_200.10");
            // Stores the choice so the next InitScreen plays the same ambience.
            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("templeUP", "YES");
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "bottom")
        {
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_200.30");
            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("templeUP", "NO");
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "stopOuchSound")
        {
            // Stops the -DE and -EN variants of both effects, plus SFX_ANI_200.131.
            SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_200.530-DE");
            SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_200.530-EN");
            SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_200.550-DE");
            SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_200.550-EN");
            SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_200.131");
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else
        {
            // Unknown IDs are still answered, by dispatching the finished event directly with a
            // null payload.
            Event e = new Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
            DispatchEvent(e);
        }
    }

    public void CCFinished(ScriptEvent e)
    {
        // Detaches from myScript, then dispatches the finished event without a code ID.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        Event theEvent = new Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
        DispatchEvent(theEvent);
    }
    protected override void OnCHChangeFinished()
    {
        // The base handling runs first; the item container owner is then set to CH_00 whichever
        // character the change selected.
        base.OnCHChangeFinished();
        GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
    }
}
