using System;
using System.Linq;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.GameState;
using GameState = RaltaVan.GameState;
using RaltaVan.Dialog;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Close-up of the cable car control panel. Its hotspots are created in code, and the two custom
/// codes check panel states before running a success script.
/// </summary>
public class LS70ControlPanel : LocationScreen, SetUpAble
{

	private Script myScript;
    private string myScriptId = System.String.Empty;

    public LS70ControlPanel()
        : base()
    {
    }

    #region SetUpAble implement
    /// <summary>
    /// Screen setup waits for the atlas for screen 70 to load. OnAtlasLoaded only runs from the
    /// loaded event, so nothing here touches art directly.
    /// </summary>
    public void SetUp()
    {
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 70);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
    }

    private void AtlasLoaded(RaltaVan.Events.Event e)
    {
        Debug.Log("Send event from LS70ControlPanel::SetUp");
        OnAtlasLoaded();
    }
    #endregion

    /// <summary>
    /// Runs after the atlas is loaded. The hotspots must be added before they are hidden, and the
    /// interaction modes are set before the fade-in script starts.
    /// </summary>
    protected override void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS20_70_BGM");
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_70.10");

        // The chapter entry and the rich presence are set on every entry, so this screen marks
        // chapter 1 even after loading a save.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");
        // Set RichPresence to CH1
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);
        // Flagging the close-up and then refreshing the interface lets it switch to close-up mode.
        // Without the refresh, the flag would not show until the next update.
        actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
        GameContainer.GetGC().ActInterface.UpdateInterface();

        // Generate all HS dynamically
        AddGOObject("SingleGameObjects/LS70/GO_70.20", "GO_70.20", "MG", "startState");
        // Z is set right after adding, because GetObjectByID needs the object to be registered
        // first. The panel objects use depths of -5, -8 and -10 to layer them.
        GetObjectByID("GO_70.20").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.21", "GO_70.21", "MG", "startState");
        GetObjectByID("GO_70.21").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.22", "GO_70.22", "MG", "startState");
        GetObjectByID("GO_70.22").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.23", "GO_70.23", "MG", "startState");
        GetObjectByID("GO_70.23").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.24", "GO_70.24", "MG", "startState");
        GetObjectByID("GO_70.24").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.25", "GO_70.25", "MG", "startState");
        GetObjectByID("GO_70.25").z = -5;

        // The extra true argument is passed only for 70.30, 70.40, 70.90, 70.100, 70.120 and
        // 70.140.
        AddGOObject("SingleGameObjects/LS70/GO_70.30", "GO_70.30", "MG", "startState", true);
        GetObjectByID("GO_70.30").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.31", "GO_70.31", "MG", "startState");
        GetObjectByID("GO_70.31").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.36", "GO_70.36", "MG", "startState");
        GetObjectByID("GO_70.36").z = -10;

        AddGOObject("SingleGameObjects/LS70/GO_70.37", "GO_70.37", "MG", "startState");
        GetObjectByID("GO_70.37").z = -10;

        AddGOObject("SingleGameObjects/LS70/GO_70.40", "GO_70.40", "MG", "startState", true);
        GetObjectByID("GO_70.40").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.41", "GO_70.41", "MG", "startState");
        GetObjectByID("GO_70.41").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.42", "GO_70.42", "MG", "startState");
        GetObjectByID("GO_70.42").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.43", "GO_70.43", "MG", "startState");
        GetObjectByID("GO_70.43").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.44", "GO_70.44", "MG", "startState");
        GetObjectByID("GO_70.44").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.45", "GO_70.45", "MG", "startState");
        GetObjectByID("GO_70.45").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.46", "GO_70.46", "MG", "startState");
        GetObjectByID("GO_70.46").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.47", "GO_70.47", "MG", "startState");
        GetObjectByID("GO_70.47").z = -8;

        AddGOObject("SingleGameObjects/LS70/GO_70.55", "GO_70.55", "MG", "startState");
        GetObjectByID("GO_70.55").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.65", "GO_70.65", "MG", "startState");
        GetObjectByID("GO_70.65").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.75", "GO_70.75", "MG", "startState");
        GetObjectByID("GO_70.75").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.85", "GO_70.85", "MG", "startState");
        GetObjectByID("GO_70.85").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.90", "GO_70.90", "MG", "startState", true);
        GetObjectByID("GO_70.90").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.95", "GO_70.95", "MG", "startState");
        GetObjectByID("GO_70.95").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.100", "GO_70.100", "MG", "startState", true);
        GetObjectByID("GO_70.100").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.120", "GO_70.120", "MG", "startState", true);
        GetObjectByID("GO_70.120").z = -5;

        AddGOObject("SingleGameObjects/LS70/GO_70.140", "GO_70.140", "MG", "startState", true);
        GetObjectByID("GO_70.140").z = -5;

        // No depth is set for 70.170, so it keeps its default z.
        AddGOObject("SingleGameObjects/LS70/GO_70.170", "GO_70.170", "MG", "startState");

        // All settings start hidden. SetActiveStateForHotspotWithIDAndCheck takes the saved state
        // into account, so IDs not added above, such as 70.110, 70.130 and 70.150, are included
        // too.
        SetActiveStateForHotspotWithIDAndCheck("GO_70.20", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.21", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.22", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.23", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.24", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.25", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.36", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.37", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.41", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.42", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.43", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.44", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.45", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.46", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.47", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.55", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.65", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.75", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.85", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.95", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.110", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.130", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_70.150", false);

        // The interaction modes must be set before the player is placed and the fade-in runs, so
        // the hotspots respond correctly as soon as the screen is visible.
        SetIAInteractionModes();
        SetPlayerToSavedEntryPoint();
        HandleFadeInScriptBefore(true);
    }

    #region init references
    /// <summary>
    /// Loads the general script set for this screen and Robert's character scripts under CH_00,
    /// then makes CH_00 the active character script set.
    /// </summary>
    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS70_Steuerpult_Seilbahn_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS70_Steuerpult_Seilbahn_Robert", "CH_00");
        ActScriptHandler.SetActiveCharScripts("CH_00");
    }

    protected override void InitCharActivation()
    {
        ChangePlayerCharacter("CH_00", true);
    }
    #endregion

    #region DH events
	/// <summary>
	/// Builds the localisation key as the sentence description plus a two-digit sentence tag. For
	/// example, ID 7 gives "_S07" and ID 12 gives "_S12". Three-digit IDs are not padded.
	/// </summary>
	public override void OnRCVDHEvent (RaltaVan.Dialog.DialogHandlerEvent e)
	{
		string tSentencePrefix;
		if(e.GivenSentenceId < 10)
			tSentencePrefix = "S0" + e.GivenSentenceId;
		else
			tSentencePrefix = "S"+e.GivenSentenceId;
		string designationString = tempDH.GetCurrentSentenceDescriptionString() + "_" + tSentencePrefix;	
		ShowSpeechBubbleWithGivenTextAndPos (e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, designationString);
		
		talkingCharacterID = e.GivenCharacterId;
		
		// Dont forget! Set mouth start and give the right destinationpos to indicate the walk direction
		if (talkingCharacterID == "CH_00")
		{
			actPlayer.StartTalkingWithKey(e.GivenMouth);
		}
		if (e.GivenCharacterId != "CH_00")
			return;

		
			actPlayer.StartMood(e.GivenMood, true);
			actPlayer.StartTransFor(e.GivenPos);
	}
	#endregion
	
	#region DH script events

	public override void OnRcvDHScriptEvent (RaltaVan.Dialog.DialogHandlerEvent e)
	{
		               
		switch(e.GivenText){
			default:
			break;
		}
	}
	#endregion
	
	public override void ExecuteCustomCodeWithID (string gCodeID)
	{
		// The cable car counts as repaired only when 70.110, 70.130 and 70.150 are all active in
		// the LS70 game state. If any of them is inactive, the invalid event ends the custom code.
		if(gCodeID == "checkSeilbahnStatus")
		{
			if(GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.110", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.130", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.150", "LS70"))
			{
				// A separate handler runs the script. The script itself is still taken from
				// ActScriptHandler.
				var GC_gs = ScriptHandler.CreateAndAddScriptHandler(this.gameObject);
				myScript = ActScriptHandler.GetScriptWithKey("LS70-cablecarRepaired");
				// The finished listener removes itself, so calling this code again does not leave
				// duplicate listeners. myScript is shared with checkEinstellungen, so only one of
				// these scripts should run at a time.
				myScript.AddEventListener<ScriptEvent>("scriptFinished", CheckSeilbahnCCFinished);
				GC_gs.HandleScript(myScript);	
			}else{
				
				SendCustomCodeInvalidFinishedEvent(gCodeID);
			}
		}
		else if(gCodeID == "checkEinstellungen")
		{
			// All six settings states must be active in LS70 before the success script runs.
			if(GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.25", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.45", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.50", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.65", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.75", "LS70") &&
			   GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_70.80", "LS70"))
			{
				var GC_gs = ScriptHandler.CreateAndAddScriptHandler(this.gameObject);
				myScript = ActScriptHandler.GetScriptWithKey("LS70-settingsOkay");
				myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);
	            // The ID is stored so CCFinished can report which custom code finished.
	            myScriptId = gCodeID;
				GC_gs.HandleScript(myScript);	
			}else{
				
				SendCustomCodeInvalidFinishedEvent(gCodeID);
			}
		}
		else
		{
			SendCustomCodeInvalidFinishedEvent(gCodeID);
		}
	}
	        
    /// <summary>
    /// Removes the listener before reporting, so a later run of the same script does not report
    /// twice.
    /// </summary>
    public void CCFinished(ScriptEvent e)
    {
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        SendCustomCodeFinishedEvent(myScriptId);
    }
    
	/// <summary>
	/// Reports the fixed ID "checkSeilbahnStatus", because myScriptId is not set on that path.
	/// </summary>
	public void CheckSeilbahnCCFinished(ScriptEvent e)
	{
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CheckSeilbahnCCFinished);
		SendCustomCodeFinishedEvent("checkSeilbahnStatus");
	}

    #region Close Up

    /// <summary>
    /// Leaving the close-up always returns to screen LS40 at entry EN_40.10.
    /// </summary>
    public override void ExitCloseUp()
    {
        RequestChangeScreenToID("LS40", "EN_40.10");
    }
    #endregion
}
