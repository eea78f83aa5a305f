/*
 * Shows the windmonk sign as a close-up of screen 175, reached from and left back to LS170. After
 * the atlas loads, InitScreen starts the sound, records chapter 5, marks the interface as being in
 * a close-up and refreshes it. InitCharActivation parks every character and makes CH_00 the
 * player. There are no script events here, and every custom code ID is answered as invalid.
 */
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.Script;
using RaltaVan.Sound;

using RaltaVan.LocationScreen;
using UnityEngine;
using Event = RaltaVan.Events.Event;


public class LS175WindmonkSign : LocationScreen, SetUpAble
{
    /// <summary>
    /// Declared, but no method of this class uses it.
    /// </summary>
    private Script myScript;

    public void SetUp()
    {
		// Screen number 175 selects the atlas; the listener is added before loading starts.
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager (gameObject, 175);
		actAtlasMgr.AddEventListener<Event> (LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas ();
		return;
    }

	private void AtlasLoaded(Event e) {
		Debug.Log("Send event from LS175WindmonkSign::SetUp");
		OnAtlasLoaded ();
		return;
	}

    protected override void InitScreen()
    {
        // INIT AUDIO
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS170_190_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_175.10");

        // save the chapter that we are in and the chapter which we have passed and the progress.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH5");
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter5);

		//hide items
        actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
        // The interface is refreshed right after IsInCloseUp is set, so the change shows at once.
        GameContainer.GetGC().ActInterface.UpdateInterface();

        SetIAInteractionModes();

        SetPlayerToSavedEntryPoint();
        HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS175_Windmoenchschild_General");

		//sets the talkings etc.
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS175_Windmoenchschild_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts("CH_00");
    }

    protected override void InitCharActivation()
    {
        // All characters are moved to their park positions before CH_00 becomes the player
        // character.
        SetAllCharsToParkPosition();
        ChangePlayerCharacter("CH_00", true, true);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        string eneteredTextSuffix;
        if (e.GivenSentenceId < 10)
        {
            eneteredTextSuffix = "S0" + e.GivenSentenceId.ToString();
        }
        else
        {
            eneteredTextSuffix = "S" + e.GivenSentenceId.ToString();
        }

        string generatedKey = tempDH.GetCurrentSentenceDescriptionString() + "_" + eneteredTextSuffix;
        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId,
            false, false, generatedKey);

        // write down who is talking
        talkingCharacterID = e.GivenCharacterId;

        // handle specific talking char stuff
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
            // Always animates actPlayer, even when CH_10 is the speaker.
            actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        // Speakers other than CH_00 and CH_10 stop here, so only a player speaker changes mood and
        // transform.
        if(talkingCharacterID != "CH_00" && talkingCharacterID != "CH_10") {
            return;
        } // player does not have anything left to be changed 

        actPlayer.StartMood(e.GivenMood, true);
        actPlayer.StartTransFor(e.GivenPos);
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
		// The switch has no cases, so every dialog script event is ignored.
		switch (e.GivenText) {
			
		}
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
		// Every code ID, known or not, is answered with the invalid-finished event.
		SendCustomCodeInvalidFinishedEvent (gCodeID);
    }

	public override void ExitCloseUp() {
		// Leaving the close-up returns to LS170 through entry point EN_170.40.
		RequestChangeScreenToID ("LS170", "EN_170.40");
	}

}
