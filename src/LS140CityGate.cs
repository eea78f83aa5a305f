/*
 * Builds and runs one location screen. SetUp asks an atlas manager for screen 140 and waits for
 * its loaded event, and AtlasLoaded then hands control back to the base screen through
 * OnAtlasLoaded. InitScreen starts the audio, records chapter progress, registers scene objects
 * and characters with their depth values, turns hotspots off, and finishes by placing the player
 * and running the fade-in. InitReferences connects the dialog scripts and walk areas for each
 * playable character. Dialog events become speech bubbles and talk animations, and script-driven
 * custom code IDs are answered with completion events.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Sound;
using RaltaVan.Dialog;
using RaltaVan.Script;
using RaltaVan.Events;

public class LS140CityGate : LocationScreen, SetUpAble
{
	/// <summary>
	/// Script that CCFinished detaches its scriptFinished listener from, so it must be set before
	/// CCFinished runs.
	/// </summary>
	private Script myScript;
	/// <summary>
	/// Characters assigned in the inspector; InitScreen registers each with an ID and animation,
	/// then sets its depth.
	/// </summary>
	[SerializeField] private CharacterObject konfusius;
	[SerializeField] private CharacterObject mamaDola;
	[SerializeField] private CharacterObject fluss;
	[SerializeField] private CharacterObject hutfigur;
	[SerializeField] private CharacterObject schlafender;
	[SerializeField] private CharacterObject symbole;
	
	/// <summary>
	/// The listener is attached before LoadAtlas, so the loaded event reaches AtlasLoaded even if
	/// loading completes during that call.
	/// </summary>
	public void SetUp()
	{
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 140);
		actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas();
	}

	private void AtlasLoaded(RaltaVan.Events.Event e)
	{
		Debug.Log("Send event from LS140CityGate::SetUp");
		OnAtlasLoaded();
	}
	
	protected override void InitScreen()
	{
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS140_160_BGM");
		SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_140.10");
		
		actWalkContainer.SetActCharacter(actPlayer);
		// Stores "CH4" as the current chapter, then reports chapter 3 as solved, sets overall
		// progress to 48.0 and sets the chapter 4 rich presence.
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH4");
		SeldevexContainer.GetTheSeldevex().achievementManager.UpdateChapterSolved(3);
		SeldevexContainer.GetTheSeldevex().achievementManager.UpdateGameProgress(48.0f);
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter4);
		
		// Each call passes a resource path, an object ID, the "MG" layer, a start state and a
		// flag; GetObjectByID then finds the object by that same ID so its depth can be set.
		AddGOObject("SingleGameObjects/LS140/GO_140.30", "GO_140.30", "MG", "startState", false);
		GetObjectByID("GO_140.30").z = -5;
		AddGOObject("SingleGameObjects/LS140/GO_140.35", "GO_140.35", "MG", "startState", false);
		GetObjectByID("GO_140.35").z = -5;
		AddGOObject("SingleGameObjects/LS140/GO_140.70", "GO_140.70", "MG", "startState", true);
		GetObjectByID("GO_140.35").z = -5;
		AddGOObject("SingleGameObjects/LS140/GO_140.75", "GO_140.75", "MG", "startState", true);
		GetObjectByID("GO_140.75").z = -2;
		AddGOObject("SingleGameObjects/LS140/GO_140.80", "GO_140.80", "MG", "startState", false);
		GetObjectByID("GO_140.35").z = -5;
		AddGOObject("SingleGameObjects/LS140/GO_140.140", "GO_140.140", "MG", "startState", true);
		GetObjectByID("GO_140.140").z = -5;
		AddGOObject("SingleGameObjects/LS140/GO_140.170", "GO_140.170", "MG", "startState", true);
		GetObjectByID("GO_140.170").z = -6;
		AddGOObject("SingleGameObjects/LS140/GO_140.205", "GO_140.205", "MG", "startState", false);
		GetObjectByID("GO_140.205").z = -6;
		AddGOObject("SingleGameObjects/LS140/GO_140.225", "GO_140.225", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS140/GO_140.230", "GO_140.230", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS140/GO_140.240", "GO_140.240", "MG", "startState", false);
		GetObjectByID("GO_140.240").z = -1980;
		AddGOObject("SingleGameObjects/LS140/GO_140.250", "GO_140.250", "MG", "startState", true);
		GetObjectByID("GO_140.250").z = 508;
		AddGOObject("SingleGameObjects/LS140/GO_140.260", "GO_140.260", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS140/GO_140.280", "GO_140.280", "MG", "startState", false);
		
		//hotspot deactivated in state
		SetActiveStateForHotspotWithIDAndCheck("GO_140.02", false, true);
		// The true argument asks for the check; each call here passes false for the active state.
		SetActiveStateForHotspotWithIDAndCheck("GO_140.05", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.07", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.30", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.42", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.45", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.77", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.80", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.165", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.175", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.185", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_140.205", false, true);

		// The ID given here is the one dialog and script events use for the character, and the
		// string is its starting animation; depth is set right after registration.
		AddCharObject(konfusius, "CH_260", "MG", "ANI_140.150", true, string.Empty, 1);
		konfusius.z = 0;
		AddCharObject(mamaDola, "CH_40", "MG", "ANI_140.200", true, string.Empty, 1);
		mamaDola.z = 505;
		AddCharObject(fluss, "ACT_140.10", "MG", "ANI_140.10", true, string.Empty, 1);
		fluss.z = -1950;
		AddCharObject(hutfigur, "CH_250", "MG", "ANI_140.15", true, string.Empty, 1);
		hutfigur.z = 100;
		AddCharObject(schlafender, "CH_270", "MG", "ANI_140.170", true, string.Empty, 1);
		schlafender.z = -1980;
		AddCharObject(symbole, "ACT_140.50", "MG", "ANI_140.140", false, string.Empty, 1);
		symbole.z = -1980;
		
		// Resets the facing flag before the player is placed at the entry point.
		PCRobert.isFlipped = false;
		
		// Trigger areas and interaction modes are set up before the player is placed, and the
		// fade-in script runs last once the scene is complete.
		SetupTriggerAreas();
		SetIAInteractionModes();
		
		SetPlayerToSavedEntryPoint();
		HandleFadeInScriptBefore(true);
	}

	/// <summary>
	/// Loads the general script plus one description file per playable character, keyed by CH_00,
	/// CH_10 and CH_20, and makes CH_00's scripts active.
	/// </summary>
	protected override void InitReferences()
	{
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS140_Stadttor_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS140_Stadttor_Robert", "CH_00");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS140_Stadttor_Laura", "CH_10");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS140_Stadttor_Hack", "CH_20");
		ActScriptHandler.SetActiveCharScripts("CH_00");

		// Each walk area is bound to a character by that character's objectID.
		SetInitialWalkContainer("WalkAreas/LS140/Robert/LS140_WA_Robert", robert.objectID);
		SetInitialWalkContainer("WalkAreas/LS140/Laura/LS140_WA_Laura", laura.objectID);
		SetInitialWalkContainer("WalkAreas/LS140/Hack/LS140_WA_Hack", hack.objectID);
	}
	
	/// <summary>
	/// Builds a voice fragment key from the sentence ID, padded to two digits. Sentence 7 gives
	/// "S07" and sentence 12 gives "S12", so with description "D" the key is "D_S07".
	/// </summary>
	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		string fragmentString;
		if (e.GivenSentenceId < 10)
		{
			fragmentString = "S0" + e.GivenSentenceId;
		}
		else
		{
			fragmentString = "S" + e.GivenSentenceId;
		}
		
		string fragment = tempDH.GetCurrentSentenceDescriptionString() + "_" + fragmentString;
		
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, fragment);
		
		talkingCharacterID = e.GivenCharacterId;
		// Only CH_00 and CH_10 get mouth, mood and transform animation. Other speakers get only
		// the bubble, and the null check skips an ID that has no player sprite.
		if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			PlayerSprite ps = GetPlayerObjectByID(talkingCharacterID);
			if (ps != null)
			{
				ps.StartTalkingWithKey(e.GivenMouth);
				ps.StartMood(e.GivenMood);
				ps.StartTransFor(e.GivenPos); 
			}
		}

	}
	
	/// <summary>
	/// Text that matches neither case is ignored.
	/// </summary>
	public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		switch (e.GivenText)
		{
			case "end_Konfusius_Talk":
				EndCharTalk(konfusius);
				// The finished listener is registered before the block starts, so its completion
				// is not missed.
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS140-sendBackParkpos");
				break;
			case "end_Robert_Talk":
				robert.StopTalk();
				break;
		}
	}

	/// <summary>
	/// Each recognized ID does its work and then reports completion with that ID.
	/// </summary>
	public override void ExecuteCustomCodeWithID(string gCodeID)
	{
		if (gCodeID == "StopFosfosDance")
		{
			StopFosfosDancingToSong();

			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "fadeOutMusic")
		{
			SoundManager.GetSharedSoundManager().FadeOutMusic();

			SendCustomCodeFinishedEvent(gCodeID);

		}
		else if (gCodeID == "fadeInMusic")
		{
			SoundManager.GetSharedSoundManager().FadeInMusic();

			SendCustomCodeFinishedEvent(gCodeID);

		}
		else
		{
			// An unrecognized ID still produces a completion event, built with null data and no
			// ID.
			RaltaVan.Events.Event customCodeFinishedEvent = new RaltaVan.Events.Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
			DispatchEvent(customCodeFinishedEvent);
		}
	}
	
	/// <summary>
	/// Detaches itself first, so later scriptFinished events from the same script do not dispatch
	/// again.
	/// </summary>
	public void CCFinished(ScriptEvent e)
	{
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
		
		RaltaVan.Events.Event customCodeFinishedEvent = new RaltaVan.Events.Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
		DispatchEvent(customCodeFinishedEvent);
	}
	
	protected override void OnCHChangeFinished()
	{
		base.OnCHChangeFinished();
		// After any character change, the item container owner is set back to CH_00.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}

}
