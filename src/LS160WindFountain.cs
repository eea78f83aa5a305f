/*
 * Builds the wind fountain location screen. SetUp starts loading the atlas for screen 160, and
 * AtlasLoaded hands control to OnAtlasLoaded once it arrives. InitScreen starts the sound, records
 * chapter 4, adds the game and character objects with explicit depths, switches off three hotspots
 * and places the player. InitReferences attaches the script handler, with one description file
 * each for CH_00, CH_10 and CH_20, and registers a walk area for each of them. During play, dialog
 * sentences become keyed speech bubbles, dialog script events start named LS160 script blocks, and
 * custom code IDs each end by sending a finished event.
 */
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using UnityEngine;
using Event = RaltaVan.Events.Event;



public class LS160WindFountain : LocationScreen, SetUpAble
{
	/// <summary>
	/// Script whose scriptFinished listener CCFinished removes before reporting completion.
	/// </summary>
	private Script myScript;
    // exported CharacterObjects
    [SerializeField]
    private CharacterObject stift;

    /// <summary>
    /// Like stift above, set in the Unity inspector and registered in InitScreen under its own ID
    /// and start animation.
    /// </summary>
    [SerializeField]
    private CharacterObject bingopony;

    [SerializeField]
    private CharacterObject bingoponyEffect;

    [SerializeField]
    private CharacterObject windraeder;

    [SerializeField]
    private CharacterObject steg;

    [SerializeField]
    private CharacterObject symbol;

    [SerializeField]
    private CharacterObject robertPendel;

    [SerializeField]
    private CharacterObject lauraHut;

    [SerializeField]
    private CharacterObject chiliKiste;


	public void SetUp ()
	{
		// Screen number 160 selects the atlas; the loaded listener is attached before LoadAtlas so
		// it is already in place when loading completes.
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager (gameObject, 160);
		actAtlasMgr.AddEventListener<Event> (LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas ();
		return;
	}

	/// <summary>
	/// Runs when the atlas manager reports the atlas as loaded; it logs and passes on to the base
	/// OnAtlasLoaded.
	/// </summary>
	private void AtlasLoaded(Event e) {
		Debug.Log("Send event from LS160WindFountain::SetUp");
		OnAtlasLoaded ();
		return;
	}

	protected override void InitScreen ()
	{
		// INIT SOUND
		SoundManager.GetSharedSoundManager ().PlayMusicWithFileName ("LS140_160_BGM", true);
		// Background music is started with looping enabled (true), then the atmosphere track for
		// this screen.
		SoundManager.GetSharedSoundManager ().PlayAtmoWithFileName ("ATMO_160.10");


		// INIT CHARS
		// init player
		actWalkContainer.SetActCharacter (actPlayer);

        // Stores "CH4" as the current chapter in the shared game data and sets the rich presence
        // to chapter 4.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH4");
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter4);

        // init the GameObjects
        AddGOObject("SingleGameObjects/LS160/GO_160.30", "GO_160.30", "MG", "startState", true);
		// GetObjectByID can find GO_160.30 only after AddGOObject has registered it under that ID,
		// so the depth is set right after the add.
		GetObjectByID ("GO_160.30").z = 225f;

        // These four objects get false as the last argument, unlike GO_160.30 and GO_160.140.
        AddGOObject("SingleGameObjects/LS160/GO_160.75", "GO_160.75", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS160/GO_160.120", "GO_160.120", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS160/GO_160.130", "GO_160.130", "MG", "startState", false);

        AddGOObject("SingleGameObjects/LS160/GO_160.140", "GO_160.140", "MG", "startState", true);
		GetObjectByID ("GO_160.140").z = -1f;

        AddGOObject("SingleGameObjects/LS160/GO_160.150", "GO_160.150", "MG", "startState", false);

        // hotspots
        SetActiveStateForHotspotWithIDAndCheck("GO_160.02", false);
        // Together with GO_160.02 above, three hotspots get false as their active state when the
        // screen starts.
        SetActiveStateForHotspotWithIDAndCheck("GO_160.05", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_160.07", false);

        // init charObjects
        AddCharObject(stift, "CH_290", "MG", "ANI_160.10");
        // Each character object gets its depth after AddCharObject: stift and bingopony 220,
        // windraeder 350, steg 200, and the remaining five -1.
        stift.z = 220f;

        AddCharObject(bingopony, "CH_300", "MG", "ANI_160.220");
        bingopony.z = 220f;

        // Registered under an ACT_ ID with false as the last argument, while bingopony itself uses
        // CH_300 and the default.
        AddCharObject(bingoponyEffect, "ACT_160.90", "MG", "ANI_160.205", false);
        bingoponyEffect.z = 220f;

        AddCharObject(windraeder, "ACT_160.20", "MG", "ANI_160.20");
        windraeder.z = 350f;

        AddCharObject(steg, "ACT_160.40", "MG", "ANI_160.41");
        steg.z = 200f;

        AddCharObject(symbol, "ACT_160.60", "MG", "ANI_160.60", false);
        symbol.z = -1f;

        // robertPendel, lauraHut and chiliKiste are all added with false and depth -1, as symbol
        // is.
        AddCharObject(robertPendel, "CH_00B", "MG", "ANI_160.200", false);
        robertPendel.z = -1f;

        AddCharObject(lauraHut, "CH_10B", "MG", "ANI_160.81", false);
        lauraHut.z = -1f;

        AddCharObject(chiliKiste, "ACT_160.10", "MG", "ANI_160.150", false);
        chiliKiste.z = -1f;

        // setup anim areas
        SetupTriggerAreas();

		// Runs after the trigger areas are set up, once every object and character of the screen
		// is registered.
		SetIAInteractionModes();

		// FADEIN

	    SetPlayerToSavedEntryPoint();
        // The player is placed at the saved entry point before the fade-in script is handled.
        HandleFadeInScriptBefore(true);
	}

	protected override void InitReferences ()
	{
		// The general scene script is loaded first; the character description files below are
		// attached to this handler.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler (gameObject, "Data/Scripting/GO_LS160_Windbrunnen_General");

		// Each description file is keyed by a player character ID: Robert CH_00, Laura CH_10, Hack
		// CH_20.
		ActScriptHandler.AddCharDescFile ("Data/Scripting/GO_LS160_Windbrunnen_Robert", "CH_00");
		ActScriptHandler.AddCharDescFile ("Data/Scripting/GO_LS160_Windbrunnen_Laura", "CH_10");
		ActScriptHandler.AddCharDescFile ("Data/Scripting/GO_LS160_Windbrunnen_Hack", "CH_20");
		// CH_00's scripts are the active ones when the screen opens.
		ActScriptHandler.SetActiveCharScripts ("CH_00");

        // add specific walk containers to the global world element containers
        SetInitialWalkContainer("WalkAreas/LS160/Robert/LS160_WA_Robert_1", robert.objectID);
        // Each walk container is keyed by the objectID of its player character: robert, laura or
        // hack.
        SetInitialWalkContainer("WalkAreas/LS160/Laura/LS160_WA_Laura_1", laura.objectID);
        SetInitialWalkContainer("WalkAreas/LS160/Hack/LS160_WA_Hack", hack.objectID);
    }

	public override void OnRCVDHEvent (DialogHandlerEvent e)
	{
		// Sentence IDs under 10 get a leading zero so the suffix has at least two digits: 7 gives
		// "S07", 12 gives "S12", 105 gives "S105".
		string eneteredTextSuffix;
		if (e.GivenSentenceId < 10) {
			eneteredTextSuffix = "S0" + e.GivenSentenceId.ToString ();
		} else {
			eneteredTextSuffix = "S" + e.GivenSentenceId.ToString ();
		}

		// The key is the current sentence description, an underscore and the suffix; for sentence
		// 7 of description D it is "D_S07".
		string generatedKey = tempDH.GetCurrentSentenceDescriptionString () + "_" + eneteredTextSuffix;
		ShowSpeechBubbleWithGivenTextAndPos (e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, 
			false, false, generatedKey);
		
		// write down who is talking
		talkingCharacterID = e.GivenCharacterId;

		// handle specific talking char stuff
		if(talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10") {
			// Only the two player IDs get talking, mood and transform animations; if no player
			// sprite matches, those steps are skipped.
			PlayerSprite tempPlayer = GetPlayerObjectByID (talkingCharacterID);
			if (tempPlayer != null) {
				tempPlayer.StartTalkingWithKey (e.GivenMouth);
				tempPlayer.StartMood (e.GivenMood, true);
				tempPlayer.StartTransFor (e.GivenPos);
			}
		}
	}

	public override void OnRcvDHScriptEvent(DialogHandlerEvent e) {
        // Every case that starts a script block adds the DialogScriptEventFinished listener first,
        // so it is in place when the block finishes.
        switch (e.GivenText) {
            case "end_Stift_Talk":
                // Ending the stift or bingopony talk runs the shared LS160-sendBackParkpos block.
                EndCharTalk(stift);
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS160-sendBackParkpos");
                break;
            case "talkedAboutChili":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS160-talkedAboutChili");
                break;
            case "end_Bingopony_Talk":
                EndCharTalk(bingopony);
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS160-sendBackParkpos");
                break;
            // Each activateBingoOptions event starts the script block with the matching LS160
            // name.
            case "activateBingoOptions1":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS160-activateBingoOptions1");
                break;
            case "activateBingoOptions2":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS160-activateBingoOptions2");
                break;
            // Any other script text is ignored.
            default:
                break;
        }
    }

    /// <summary>
    /// Each known code ID runs its action and then reports completion with
    /// SendCustomCodeFinishedEvent for that ID.
    /// </summary>
    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        if (gCodeID == "startFluteSongTutorial")
        {
            StartTutorialScreen("FluteSong");
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "StopFosfosDance")
        {
            StopFosfosDancingToSong();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "fadeOutMusic") {
            SoundManager.GetSharedSoundManager().FadeOutMusic();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "fadeInMusic") {
            SoundManager.GetSharedSoundManager().FadeInMusic();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "hackIA") {
            // "hackIA" only sets ActingIA to null before reporting completion.
            ActingIA = null;
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "StartFosfosDance")
        {
            StartFosfosDancingToSong("windsong");
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else
        {
            // Unknown IDs still dispatch a plain custom-code-finished event, so whatever waits for
            // the code can go on.
            Event e1 = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED);
            DispatchEvent(e1);
            return;
        }

        return;
	}

	// Called after a script is finished
	// Send a event over to tell the actInteractionController that the custom code was executed
	public void CCFinished(ScriptEvent e)
	{
        // The listener is removed first, so later scriptFinished events from myScript do not run
        // this method again.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
		Event e1 = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED);
		DispatchEvent (e1);
		return;
	}

	protected override void OnCHChangeFinished ()
	{
		// method that is called after all chars have acted
        // inventory owner is ch_00 afterwards in all situations
        base.OnCHChangeFinished ();
		// Runs after the base method, so the inventory owner ends up as CH_00 whatever the base
		// method left it as.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}
}
