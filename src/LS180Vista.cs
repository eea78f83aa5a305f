/*
 * Builds one location screen. SetUp starts loading its atlas, and when the loaded event arrives
 * AtlasLoaded hands control to the base class through OnAtlasLoaded. InitScreen sets music and
 * ambience, adds scene objects with their depths, disables a set of hotspots and registers the
 * five serialized characters. InitReferences points the script handler at this screen's script
 * files. Dialog events become speech bubbles and player animations, script events end the talk of
 * the two flutenose characters or start a script block, and custom code IDs are answered with a
 * finished event.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using Event = RaltaVan.Events.Event;

public class LS180Vista : LocationScreen, SetUpAble
{
	private Script myScript;

	[SerializeField]
	private CharacterObject flutenose1;

	[SerializeField]
	private CharacterObject flutenose2;

	[SerializeField]
	private CharacterObject kessel;

	[SerializeField]
	private CharacterObject statue;

	[SerializeField]
	private CharacterObject tafel;

	public void SetUp()
	{
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(base.gameObject, 180);
		// The listener is registered before LoadAtlas, so the loaded event cannot be missed even
		// if it fires during that call.
		actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas(false);
	}

	private void AtlasLoaded(Event e)
	{
		Debug.Log("Send event from LS180Vista::SetUp");
		OnAtlasLoaded();
	}

	protected override void InitScreen()
	{
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS170_190_BGM");
		SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_180.10");
		actWalkContainer.SetActCharacter(actPlayer);
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH5");
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter5);
		AddGOObject("SingleGameObjects/LS180/GO_180.50", "GO_180.50", "MG", "startState", true);
		// Each z assignment must follow its AddGOObject, because GetObjectByID finds the object by
		// the ID registered there.
		GetObjectByID("GO_180.50").z = -3f;
		AddGOObject("SingleGameObjects/LS180/GO_180.90", "GO_180.90", "MG", "startState", true);
		GetObjectByID("GO_180.90").z = -5f;
		AddGOObject("SingleGameObjects/LS180/GO_180.130", "GO_180.130", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS180/GO_180.140", "GO_180.140", "MG", "startState", false);
		GetObjectByID("GO_180.140").z = 0f;
		AddGOObject("SingleGameObjects/LS180/GO_180.145", "GO_180.145", "MG", "startState", false);
		GetObjectByID("GO_180.145").z = -5f;
		AddGOObject("SingleGameObjects/LS180/GO_180.150", "GO_180.150", "MG", "startState", false);
		// These hotspots start inactive; two of them share IDs with objects added above,
		// GO_180.140 and GO_180.145.
		SetActiveStateForHotspotWithIDAndCheck("GO_180.35", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.41", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.42", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.45", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.70", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.110", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.140", false);
		SetActiveStateForHotspotWithIDAndCheck("GO_180.145", false);
		AddCharObject(flutenose1, "CH_340", "MG", "ANI_180.130");
		flutenose1.z = -5f;
		AddCharObject(flutenose2, "CH_350", "MG", "ANI_180.135");
		flutenose2.z = -5f;
		AddCharObject(kessel, "ACT_180.10", "MG", "ANI_180.10");
		kessel.z = -8f;
		AddCharObject(statue, "ACT_180.20", "MG", "ANI_180.80");
		statue.z = -900f;
		AddCharObject(tafel, "ACT_180.30", "MG", "ANI_180.110");
		tafel.z = -8f;
		// Trigger areas and interaction modes are set before the player is placed at the saved
		// entry point, and the fade-in script is handled last.
		SetupTriggerAreas();
		SetIAInteractionModes();
		SetPlayerToSavedEntryPoint();
		HandleFadeInScriptBefore();
	}

	protected override void InitReferences()
	{
		// The general script loads first, then the character script is registered under CH_00 and
		// made active; the walk area is bound to robert's object ID.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(base.gameObject, "Data/Scripting/GO_LS180_Ausblick_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS180_Ausblick_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts("CH_00");
		SetInitialWalkContainer("WalkAreas/LS180/Robert/LS180_WA_Robert", robert.objectID);
	}

	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		// Sentence IDs below 10 get a leading zero, so 7 becomes S07 while 12 stays S12; the
		// result is appended to the current sentence description to form the analytics key.
		string text = ((e.GivenSentenceId >= 10) ? ("S" + e.GivenSentenceId) : ("S0" + e.GivenSentenceId));
		string dialogAnalyticsString = tempDH.GetCurrentSentenceDescriptionString() + "_" + text;
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, dialogAnalyticsString);
		talkingCharacterID = e.GivenCharacterId;
		// Only CH_00 and CH_10 get mouth, mood and transformation animations; other speakers get
		// just the bubble, and a null player lookup is skipped.
		if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			PlayerSprite playerObjectByID = GetPlayerObjectByID(talkingCharacterID);
			if (playerObjectByID != null)
			{
				playerObjectByID.StartTalkingWithKey(e.GivenMouth);
				playerObjectByID.StartMood(e.GivenMood);
				playerObjectByID.StartTransFor(e.GivenPos);
			}
		}
	}

	public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		string givenText = e.GivenText;
		// Null and unrecognised texts do nothing.
		if (givenText != null)
		{
			if (givenText == "end_Floetennasen_Talk")
			{
				// dialogEnded is set on both components before EndTalk runs on either of them.
				flutenose1.GetComponent<LS180Flutenose1>().dialogEnded = true;
				flutenose2.GetComponent<LS180Flutenose2>().dialogEnded = true;
				flutenose1.GetComponent<LS180Flutenose1>().EndTalk();
				flutenose2.GetComponent<LS180Flutenose2>().EndTalk();
			}
			else if (givenText == "activateFlutenosesTopic")
			{
				// The scriptFinished listener is added before the block starts, so the end of the
				// block is caught.
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS180-activateFlutenosesTopic");
			}
		}
	}

	public override void ExecuteCustomCodeWithID(string gCodeID)
	{
		if (gCodeID == "StopFosfosDance")
		{
			// Each known ID does its work and then reports its own ID as finished.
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
			// Unknown IDs still dispatch a plain finished event without the ID, so every ID ends
			// with a finished event.
			Event e = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED);
			DispatchEvent(e);
		}
	}

	public void CCFinished(ScriptEvent e)
	{
		// The handler removes itself first, so it runs once per registration, then dispatches the
		// finished event.
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
		Event e2 = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED);
		DispatchEvent(e2);
	}

	protected override void OnCHChangeFinished()
	{
		base.OnCHChangeFinished();
		// After the base work, ownership of the item container is set to CH_00.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}
}
