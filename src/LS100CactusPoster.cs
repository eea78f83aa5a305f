using System;
using System.Linq;
using DG.Tweening;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.GameState;
using RaltaVan.Dialog;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Close-up of the cactus poster. It has no hotspots of its own and no custom codes.
/// </summary>
public class LS100CactusPoster : LocationScreen, SetUpAble
{
    private Script myScript;

    public LS100CactusPoster()
        : base()
    {
    }
	
    #region SetUpAble implement
    public void SetUp()
    {
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 100);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
    }
	
    private void AtlasLoaded(RaltaVan.Events.Event e)
    {
        Debug.Log("Send event from LS100CactusPoster::SetUp");
        OnAtlasLoaded();
    }
    #endregion
	
    protected override void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS80_100_BGM");
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_100.10");
        
        // This screen marks chapter 2 for the chapter entry and the rich presence on every entry.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH2");
        // Set RichPresence to CH2
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter2);
        actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
        GameContainer.GetGC().ActInterface.UpdateInterface();

        SetIAInteractionModes();
        SetPlayerToSavedEntryPoint();
        HandleFadeInScriptBefore(true);
    }
    
    #region basic init references
    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS100_Kaktusposter_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS100_Kaktusposter_Laura", "CH_10");
        ActScriptHandler.SetActiveCharScripts("CH_10");
    }
    
    protected override void InitCharActivation()
    {
        // Parking every character first prevents any character from a previous screen remaining
        // visible before Laura is brought in.
        SetAllCharsToParkPosition(System.String.Empty, true);   //hides all chars
        ChangePlayerCharacter("CH_10", true); //after setting all chars to park position, animate laura into the scene
    }
    #endregion
    
    #region DH events
    public override void OnRCVDHEvent (RaltaVan.Dialog.DialogHandlerEvent e)
	{
		#region speech bubble text
		string tSentencePrefix;
		// Two-digit sentence tag: for example, ID 3 becomes "S03" and ID 15 becomes "S15".
		if(e.GivenSentenceId < 10)
			tSentencePrefix = "S0" + e.GivenSentenceId;
		else
			tSentencePrefix = "S"+e.GivenSentenceId;
		string designationString = tempDH.GetCurrentSentenceDescriptionString() + "_" + tSentencePrefix;	
		ShowSpeechBubbleWithGivenTextAndPos (e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, designationString);
		#endregion
		
		talkingCharacterID = e.GivenCharacterId;
		
		// Dont forget! Set mouth start and give the right destinationpos to indicate the walk direction
		if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			actPlayer.StartTalkingWithKey(e.GivenMouth);
		}

        if (talkingCharacterID != "CH_00" && talkingCharacterID != "CH_10")
			return;

		actPlayer.StartMood(e.GivenMood, true);
		actPlayer.StartTransFor(e.GivenPos);
	}
	#endregion

	#region DH script events
	public override void OnRcvDHScriptEvent (RaltaVan.Dialog.DialogHandlerEvent e)
	{
        switch(e.GivenText)
        {
            default:
            break;
        }
	}
	#endregion
	
    /// <summary>
    /// This screen defines no custom codes, so every ID is reported as invalid. This keeps the
    /// script from waiting.
    /// </summary>
    public override void ExecuteCustomCodeWithID (string gCodeID)
    {
        SendCustomCodeInvalidFinishedEvent(gCodeID);
    }

    #region Close Up pressed - leave this screen
    /// <summary>
    /// Leaving the close-up returns to LS90 at entry EN_90.10.
    /// </summary>
    public override void ExitCloseUp()
    {
        RequestChangeScreenToID("LS90","EN_90.10");
    }
    #endregion
}
