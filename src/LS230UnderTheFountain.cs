/*
 * Builds and runs location screen 230. It follows the same flow as screen 220: the atlas loads,
 * the base class is notified, InitScreen sets up music, objects, sprites, hotspots and the player,
 * and dialog events become speech bubbles. The atmo stage is stored under its own key,
 * "AtmoUnderFountain", and is applied at the end of InitScreen. The "startOboeMusic" dialog event
 * ends the current dialog script and runs the oboe music script on a newly created ScriptHandler.
 * Unknown custom code IDs still report a normal finish.
 */
using System.Linq;

using UnityEngine;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using Event = RaltaVan.Events.Event;

/// <summary>
/// Brunnen von unten angesehen
/// </summary>
public class LS230UnderTheFountain : LocationScreen, SetUpAble
{
	/// <summary>
	/// Assigned when the oboe music script starts, and read by CCFinished to detach its listener.
	/// </summary>
	Script myScript;
	
	[SerializeField]
	CharacterObject notenbaenke;
	
	[SerializeField]
	CharacterObject lautsprecher;
	
	[SerializeField]
	CharacterObject wind;
	
	[SerializeField]
	CharacterObject symbole;
	
	public void SetUp()
	{
		// Creates the atlas manager for screen 230, with the listener added before the load
		// starts.
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 230);
		actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas(false);
	}
	
	private void AtlasLoaded(Event e)
	{
		Debug.Log("Send event from LS230UnderTheFountain::SetUp");
		// WICHTIG, dieses Event muss nach der Initierung des Atlas Managers gesendet werden, damit der Lobbyscreen weiss,
		// dass das erste Asset erfolgreich geladen wurde.
		OnAtlasLoaded();
	}
	
	protected override void InitScreen ()
	{
		// music 
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS210_230_BGM", true);
		
		// set the starting character of the LS
		actWalkContainer.SetActCharacter(actPlayer);
		
		// set achievement stuff
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH6");
		// Only the presence string is set here; chapter-solved and progress counters are not
		// touched.
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter6);
		
		// add ga objects
		AddGOObject("SingleGameObjects/LS230/GO_230.60", "GO_230.60", "MG", "startState", false);
		// Objects and sprites on this screen use depths from -700 to -2000.
		GetObjectByID("GO_230.60").z = -940f;
		
		AddGOObject("SingleGameObjects/LS230/GO_230.130", "GO_230.130", "MG", "startState", true);
		GetObjectByID("GO_230.130").z = -700f;
		
		AddGOObject("SingleGameObjects/LS230/GO_230.140", "GO_230.140", "MG", "startState", false);
		
		AddGOObject("SingleGameObjects/LS230/GO_230.170", "GO_230.170", "MG", "startState", false);
		
		
		// make some hotspots unavailable
		SetActiveStateForHotspotWithIDAndCheck("GO_230.35", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_230.40", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_230.50", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_230.60", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_230.70", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_230.80", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_230.140", false, true);
		
		// add sprites
		AddCharObject(notenbaenke, "ACT_230.30", "MG", "ANI_230.30", true, string.Empty);
		notenbaenke.z = -930f;
		AddCharObject(lautsprecher, "ACT_230.10", "MG", "ANI_230.20", false, string.Empty);
		lautsprecher.z = -940f;
		// The wind gets an empty animation key, so it starts with no animation.
		AddCharObject(wind, "ACT_230.80", "MG", string.Empty, false, string.Empty);
		wind.z = -950f;
		AddCharObject(symbole, "ACT_230.15", "MG", "ANI_230.17", true, string.Empty);
		symbole.z = -2000f;
		
		// set up triggerareas
		SetupTriggerAreas();
		
		// interactionmodes
		SetIAInteractionModes();
		
		// set player to savedentrypoint, so Robert is on the correct side
		SetPlayerToSavedEntryPoint();
		
		HandleFadeInScriptBefore(true);
		
		// atmo
		InitAtmo();
	}
	
	protected override void InitReferences()
	{
		// The main script and Robert's description both come from the same file.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject,
			"Data/Scripting/GO_LS230_Unter_dem_Brunnen_Robert");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS230_Unter_dem_Brunnen_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts("CH_00");
		SetInitialWalkContainer("WalkAreas/LS230/Robert/LS230_WA_Robert", robert.objectID);
	}
	
	/// <summary>
	/// EMPTY gives ATMO_230.10, EmilOut 230.20, EmilAttack 230.30. Any other value starts nothing.
	/// </summary>
	private void InitAtmo()
	{
		if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoUnderFountain") == "EMPTY")
		{
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_230.10");
		}
		else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoUnderFountain") == "EmilOut")
		{
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_230.20");
		}
		else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoUnderFountain") == "EmilAttack")
		{
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_230.30");
		}
	}
	
	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		string tempSentenceID;
		// Same two-digit padding as on screen 220: 5 becomes "S05", 14 becomes "S14".
		if (e.GivenSentenceId < 10) 
		{
			tempSentenceID = "S0" + e.GivenSentenceId;
		}
		else
		{
			tempSentenceID = "S" + e.GivenSentenceId;
		}
		string descID = tempDH.GetCurrentSentenceDescriptionString() + "_" + tempSentenceID;
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, descID);
		
		talkingCharacterID = e.GivenCharacterId;
		
		// if Robert should talk, he is not in the dialog handler, so do the talking in here
		if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			PlayerSprite tempPlayer = GetPlayerObjectByID(talkingCharacterID);
			
			if (tempPlayer != null)
			{
				// Unlike screen 220, the mouth animation also starts when the text is "...".
				tempPlayer.StartTalkingWithKey(e.GivenMouth);
				tempPlayer.StartMood(e.GivenMood, true);
				tempPlayer.StartTransFor(e.GivenPos);
			}
		}
	}
	
	public override void OnRcvDHScriptEvent (DialogHandlerEvent e)
	{
		switch(e.GivenText)
		{
			case "end_Oboe_Talk":
				// Registers the finish listener before starting LS230-endOboeTalk, so the end of
				// that block is handled.
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS230-endOboeTalk");
				break;
			case "startOboeMusic":
				// The listener must be in place before the dispatch below, because the manual
				// scriptFinished event goes straight to DialogScriptEventFinished.
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				// do nothing, because the script that is later executed will create a new scripthandler
				ActScriptHandler.DispatchEvent(new ScriptEvent("scriptFinished", false));
				// The new handler runs the script taken from the active screen's handler under
				// lsID + "-startOboeMusic". For example, an lsID of "LS230" gives the key
				// "LS230-startOboeMusic".
				ScriptHandler tempSH = ScriptHandler.CreateAndAddScriptHandler(this.gameObject);
				myScript = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey(GameContainer.GetGC().ActLS.lsID + "-startOboeMusic");
				tempSH.HandleScript(myScript, false);
				break;
			default:
				break;
		}
	}
	
	public override void ExecuteCustomCodeWithID (string gCodeID)
	{
		if (gCodeID == "StopFosfosDance")
		{ 
			StopFosfosDancingToSong();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "EmilOut")
		{
			// The key is written so InitAtmo picks the same stage later, and the matching file
			// plays right away.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("AtmoUnderFountain", "EmilOut");
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_230.20");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "EmilAttack")
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("AtmoUnderFountain", "EmilAttack");
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_230.30");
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
			// Unknown IDs finish with the same bubbling event as a completed custom code, not an
			// invalid one.
			Event tempEvent = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED, true);
			DispatchEvent(tempEvent);
		}
	}
	
	public void CCFinished(ScriptEvent e)
	{
		// The listener detaches before the finish event is sent, so repeated scriptFinished events
		// on myScript do not dispatch again.
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
		
		Event tempEvent = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED, true);
		DispatchEvent(tempEvent);
	}
	
	protected override void OnCHChangeFinished ()
	{
		base.OnCHChangeFinished();
		// After any character change, the item container owner is set back to CH_00.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}
	
}
