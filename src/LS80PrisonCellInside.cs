/*
 * Sets up and runs one location screen, the inside of a prison cell (screen number 80). SetUp
 * loads the screen's atlas and passes control to the base LocationScreen through OnAtlasLoaded
 * once loading is done. The Init overrides supply the scene: the script handler and walk area, the
 * player character, music and ambience, game objects with their depths, disabled hotspots and the
 * placed characters. At runtime, dialog handler events drive speech bubbles and the player's
 * mouth, mood and pose. Dialog script events and custom code IDs are mapped to named script blocks
 * or scripts on ActScriptHandler, including the random knocking game.
 */
using System;
using UnityEngine;
using RaltaVan;
using RaltaVan.Achievements;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.Events;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LS80PrisonCellInside : LocationScreen, SetUpAble
{
	private Script myScript;

    /// <summary>
    /// Inspector-assigned character objects; InitScreen registers each one with AddCharObject under
    /// a character or actor ID, and the dialog handlers end talks on libretta and oboe.
    /// </summary>
    [SerializeField]
    private CharacterObject libretta;

    [SerializeField]
    private CharacterObject oboe;

    [SerializeField]
    private CharacterObject spuelung;

    [SerializeField]
    private CharacterObject abfluss;

	[SerializeField]
    private CharacterObject klo;

	[SerializeField]
    private CharacterObject ratte;

    /// <summary>
    /// After registration under "CH_30", InitScreen also writes "CH_30" into this object's objectID
    /// directly.
    /// </summary>
    [SerializeField]
    private CharacterObject Seq_Emil;

    string myScriptId;

    /// <summary>
    /// Registers AtlasLoaded before calling LoadAtlas, so the loaded event is caught even if
    /// loading completes inside that call.
    /// </summary>
    public void SetUp()
    {
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 80);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);
    }

	/// <summary>
	/// Callback for the atlas manager's loaded event; hands the rest of the screen start-up to the
	/// base class.
	/// </summary>
	void AtlasLoaded(RaltaVan.Events.Event e)
	{
		Debug.Log("Send event from LS80PrisonCellInside::SetUp");
		
		OnAtlasLoaded();
	}
	
    /// <summary>
    /// Builds the scene state; the calls at the end depend on the objects, hotspots and characters
    /// added above.
    /// </summary>
    protected override void InitScreen() 
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS80_100_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_80.10");
		
        // The walk container is bound to the current player before any positioning happens further
        // down.
        actWalkContainer.SetActCharacter(actPlayer);
            	
        // set CustomDataSet for chaptering achievements
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH2");

        // Reports chapter 2 as rich presence, matching the "CH2" chapter entry just stored in the
        // game data.
        IAchievementManager achman = SeldevexContainer.GetTheSeldevex().achievementManager;
		achman.SetPresenceString(RichPresenceEnum.chapter2);
		
        // Each depth is set right after its AddGOObject by looking the object up through the ID
        // just registered, so a lookup must never come before its add.
        AddGOObject("SingleGameObjects/LS80/GO_80.30", "GO_80.30", "MG", "startState", true);
        GetObjectByID("GO_80.30").z = -5.0f;
        AddGOObject("SingleGameObjects/LS80/GO_80.40", "GO_80.40", "MG", "startState", true);
        GetObjectByID("GO_80.40").z = -6.0f;
        AddGOObject("SingleGameObjects/LS80/GO_80.50", "GO_80.50", "MG", "startState", false);
        GetObjectByID("GO_80.50").z = -5.0f;
        AddGOObject("SingleGameObjects/LS80/GO_80.60", "GO_80.60", "MG", "startState", true);
        GetObjectByID("GO_80.60").z = -2001.0f;

		AddGOObject("SingleGameObjects/LS80/GO_80.110", "GO_80.110", "MG", "startState", true);
		GetObjectByID("GO_80.110").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.120", "GO_80.120", "MG", "startState", false);
		GetObjectByID("GO_80.120").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.140", "GO_80.140", "MG", "startState", true);
		GetObjectByID("GO_80.140").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.150", "GO_80.150", "MG", "startState", false);
		GetObjectByID("GO_80.150").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.160", "GO_80.160", "MG", "startState", false);
		GetObjectByID("GO_80.160").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.170", "GO_80.170", "MG", "startState", true);
		GetObjectByID("GO_80.170").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.220", "GO_80.220", "MG", "startState", false);
		GetObjectByID("GO_80.220").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.230", "GO_80.230", "MG", "startState", false);
		GetObjectByID("GO_80.230").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.250", "GO_80.250", "MG", "startState", false);
		GetObjectByID("GO_80.250").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.260", "GO_80.260", "MG", "startState", false);
		GetObjectByID("GO_80.260").z = -5.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.265", "GO_80.265", "MG", "startState", false);
		// Besides its depth, GO_80.265 gets a fixed x/y position, and multiplying scaleX by -1
		// mirrors it horizontally relative to whatever scale it was added with.
		GetObjectByID("GO_80.265").x = 2674.0f;
		GetObjectByID("GO_80.265").y = -121.0f;
		GetObjectByID("GO_80.265").z = -1995.0f;
		GetObjectByID("GO_80.265").scaleX *= -1.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.550", "GO_80.550", "MG", "startState", true);
		GetObjectByID("GO_80.550").z = 10.0f;
		AddGOObject("SingleGameObjects/LS80/GO_80.560", "GO_80.560", "MG", "startState", false);
		GetObjectByID("GO_80.560").z = 10.0f;

		// These objects get no depth override and keep the z that AddGOObject gives them.
		AddGOObject("SingleGameObjects/LS80/GO_80.270", "GO_80.270", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.280", "GO_80.280", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.290", "GO_80.290", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.300", "GO_80.300", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.310", "GO_80.310", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.340", "GO_80.340", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.350", "GO_80.350", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.360", "GO_80.360", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.370", "GO_80.370", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.380", "GO_80.380", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.390", "GO_80.390", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.400", "GO_80.400", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.410", "GO_80.410", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.420", "GO_80.420", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.430", "GO_80.430", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.440", "GO_80.440", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.450", "GO_80.450", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.460", "GO_80.460", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.470", "GO_80.470", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.480", "GO_80.480", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.490", "GO_80.490", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.500", "GO_80.500", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.510", "GO_80.510", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.520", "GO_80.520", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.530", "GO_80.530", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS80/GO_80.540", "GO_80.540", "MG", "startState", false);
		
		// Each of these hotspots starts inactive; several IDs match game objects added above.
		SetActiveStateForHotspotWithIDAndCheck("GO_80.25", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.50", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.72", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.75", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.80", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.82", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.85", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.90", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.100", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.120", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.135", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.150", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.160", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.190", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.200", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.220", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.230", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.240", false, true);	
		SetActiveStateForHotspotWithIDAndCheck("GO_80.250", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_80.260", false, true);
		
		// The fourth argument is the starting animation ID for each character; libretta also gets
		// its own depth.
		AddCharObject(libretta, "CH_60", "MG", "ANI_80.200", true, string.Empty, 1.0f);
		libretta.z = -747.0f;
				
		// oboe is the only character here added with a null animation instead of an animation ID.
		AddCharObject(oboe, "CH_120", "MG", null, true, string.Empty, 1.0f);
		
		AddCharObject(spuelung, "ACT_80.20", "MG", "ANI_80.140", true, string.Empty, 1.0f);
		spuelung.z = -1.0f;
		AddCharObject(abfluss, "ACT_80.10", "MG", "ANI_80.30", false, string.Empty, 1.0f);
		abfluss.z = -1.0f;
		AddCharObject(klo, "ACT_80.15", "MG", "ANI_80.62", true, string.Empty, 1.0f);
		klo.z = -1.0f;
		AddCharObject(ratte, "ACT_80.30", "MG", "ANI_80.160", false, string.Empty, 1.0f);
		ratte.z = -2.0f;
		
		AddCharObject(Seq_Emil, "CH_30", "MG", "ANI_80.300", false, string.Empty, 1.0f);
		Seq_Emil.objectID = "CH_30";
		Seq_Emil.z = -1.0f;
		
        // Trigger areas and interaction modes are set before the player is moved to the saved
        // entry point, and the fade-in script is started last, once the scene is complete.
        SetupTriggerAreas();
        SetIAInteractionModes();
		SetPlayerToSavedEntryPoint();

        HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences() 
    {
        // The general script file for this screen is loaded first; the character description file
        // and the active character scripts are then tied to "CH_10".
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS80_Zelle_Innen_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS80_Zelle_Innen_Laura", "CH_10");
		ActScriptHandler.SetActiveCharScripts("CH_10");
		
		// Walk areas start with the file for the inherited laura object, keyed by its objectID.
		SetInitialWalkContainer("WalkAreas/LS80/Laura/LS80_WA_Laura", laura.objectID);
	}

	protected override void InitCharActivation() 
    {
        // Every character is parked first, then "CH_10" is made the player character.
        SetAllCharsToParkPosition(string.Empty, true);

        ChangePlayerCharacter("CH_10", true, true);
    }

	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		// Pads the sentence number to at least two digits: id 7 gives "S07", id 12 gives "S12",
		// and an id of 100 or more is written with all its digits.
		string scriptSentenceName;
        if (e.GivenSentenceId < 10)
            scriptSentenceName = "S0" + e.GivenSentenceId;
        else
            scriptSentenceName = "S" + e.GivenSentenceId;

        // Joins the current sentence description and the padded number with an underscore, e.g. a
        // description D and id 3 give "D_S03".
        string givenSentenceName = tempDH.GetCurrentSentenceDescriptionString() + "_" + scriptSentenceName;
        
        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, givenSentenceName);

        talkingCharacterID = e.GivenCharacterId;
        // Only "CH_00" and "CH_10" animate the player; lines from other characters show a bubble
        // but leave actPlayer untouched.
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
        	// A line of exactly "..." shows its bubble without starting the mouth animation.
        	if (e.GivenText != "...")
            	actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        // Mood and pose are applied to the player even for a "..." line, since this check does not
        // look at the text.
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
			actPlayer.StartMood(e.GivenMood, true);
            actPlayer.StartTransFor(e.GivenPos);
        }
    }
    
	public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		// Script event texts are matched exactly; any text not listed here is ignored.
		switch (e.GivenText)
		{
			case "end_Libretta_Talk":
			EndCharTalk(libretta);
			break;
			
			// Both oboe and libretta talks are ended, in that order, for either oboe talk end.
			case "end_Oboe_Talk":
			EndCharTalk(oboe);
			EndCharTalk(libretta);
			break;

			case "end_OboeKlopf_Talk":
			EndCharTalk(oboe);
			EndCharTalk(libretta);
			break;
			
			case "checkMaterials":
			// Each script-starting case attaches DialogScriptEventFinished to ActScriptHandler
			// before starting the block, so the block's "scriptFinished" event reaches that
			// handler.
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-dialogCheckMaterials1");
			break;
				
			case "activateLibrettaCactus":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-aktiviereLibrettaKaktusThema");		
			break;
			
			case "chooseCactus":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-chooseCactus");
			break;
			
			case "cactusFailed":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-cactusFailed");
			break;
			
			// libretta's talk is ended before the picture script block starts.
			case "giveCactusPicture":
			EndCharTalk(libretta);
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-giveCactusPicture");
			break;
			
			case "activateOboeGame":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-aktiviereOboeMaterialThema");
			break;
			
			case "startKnockingGame":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-startKnockingGame");
			break;
			
			case "answer1Time":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-checkAnswer1Time");
			break;
			
			case "answer2Times":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-checkAnswer2Times");
			break;
			
			case "answer3Times":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-checkAnswer3Times");
			break;
			
			case "answer4Times":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-checkAnswer4Times");		
			break;
			
			case "answer5Times":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-checkAnswer5Times");
			break;
			
			case "answer6Times":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS80-checkAnswer6Times");
			break;
		}
	}
	   
	/// <summary>
	/// Handles custom code IDs sent from scripts; every branch reports back with either a finished
	/// or an invalid-finished event for the same ID.
	/// </summary>
	public override void ExecuteCustomCodeWithID(string gCodeID) 
	{
		if (gCodeID == "startKnockingGame")
		{
			// The integer overload of Random.Range excludes its upper bound, so this picks 0 to 4,
			// i.e. one to five knocks.
			switch (UnityEngine.Random.Range(0, 5))
			{
				case 0: // knockingOnce
				// The finished event is sent right after enqueueing, not when the knock script has
				// played.
				ActScriptHandler.EnqueueScript("LS80-knock1Time");
				SendCustomCodeFinishedEvent(gCodeID);
				break;
				case 1: // knockingTwice
				ActScriptHandler.EnqueueScript("LS80-knock2Times");
				SendCustomCodeFinishedEvent(gCodeID);
				break;
				case 2: // knockingTrice
				ActScriptHandler.EnqueueScript("LS80-knock3Times");
				SendCustomCodeFinishedEvent(gCodeID);
				break;
				case 3: // knockingFour
				ActScriptHandler.EnqueueScript("LS80-knock4Times");
				SendCustomCodeFinishedEvent(gCodeID);
				break;
				case 4: // knockingFive
				ActScriptHandler.EnqueueScript("LS80-knock5Times");
				SendCustomCodeFinishedEvent(gCodeID);
				break;
				default: 
					Debug.Log ("Knocking Game: Random index out of range.");
				SendCustomCodeInvalidFinishedEvent(gCodeID);
				break;
			}
		}
		else if (gCodeID == "correctAnswer")
		{
			ActScriptHandler.EnqueueScript("LS80-correctAnswer");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID =="wrongAnswer")
		{
			ActScriptHandler.EnqueueScript("LS80-wrongAnswer");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "startLibrettaTalk")
		{
			// Starts libretta's talk and reports completion without waiting for the talk to end.
			libretta.StartTalk();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else
			SendCustomCodeInvalidFinishedEvent(gCodeID);
	}

	public void CCFinished(ScriptEvent e)
	{
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);

		SendCustomCodeFinishedEvent(myScriptId);
	}
}
