/*
 * Builds and runs location screen 220. SetUp loads atlas 220, and its loaded event reaches the
 * base class through OnAtlasLoaded. InitScreen sets scrolling, music and chapter progress, and
 * picks an atmo sound from saved custom data. It then registers game objects and character sprites
 * with their depths, disables hotspots and places the player. At run time, dialog events become
 * speech bubbles and dialog script events start script blocks. Custom code IDs sent by scripts
 * rewrite the saved keys "IsRobertLeft" and "AtmoWindfountain" and call InitAtmo again, so the
 * atmo follows the player's side and the story stage.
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

public class LS220WindfountainSquare : LocationScreen, SetUpAble
{
	/// <summary>
	/// Read only by CCFinished, which detaches itself from this script's scriptFinished event.
	/// </summary>
	Script myScript;
	
	[SerializeField]
	CharacterObject kamera;
	
	[SerializeField]
	CharacterObject hypnoserad;
	
	[SerializeField]
	CharacterObject frSchmitz;
	
	/// <summary>
	/// The two lance guards have their own types so the "changeGuardState" custom code can set
	/// changePosition on each.
	/// </summary>
	[SerializeField]
	LS220LanzenwacheL lanceGuardL;
	
	[SerializeField]
	LS220LanzenwacheR lanceGuardR;
	
	[SerializeField]
	CharacterObject onkelOboe;
	
	[SerializeField]
	CharacterObject lautsprecher;
	
	[SerializeField]
	CharacterObject serophius;
	
	[SerializeField]
	CharacterObject emil;
	
	[SerializeField]
	CharacterObject tribuehne_left;
	
	[SerializeField]
	CharacterObject tribuehne_right;
	
	[SerializeField]
	CharacterObject floetennasen;
	
	public void SetUp()
	{
		// The listener is added before LoadAtlas starts, so the loaded event is caught even if
		// loading finishes during that call.
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 220);
		actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas(false);
	}
	
	private void AtlasLoaded(Event e)
	{
		Debug.Log("Send event from LS220WindfountainSquare::SetUp");
		// WICHTIG, dieses Event muss nach der Initierung des Atlas Managers gesendet werden, damit der Lobbyscreen weiss,
		// dass das erste Asset erfolgreich geladen wurde.
		OnAtlasLoaded();
	}
	
	protected override void InitScreen ()
	{
		// Border and speed scale with the device multiplier. For example, 1.5 gives
		// RoundToInt(-787.5) = -788 as the right border and Round(12) = 12 as the speed.
		actScrollHandler.rightBorder = Mathf.RoundToInt(-525*SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		actScrollHandler.scrollingSpeed = Mathf.Round(8*SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		actScrollHandler.actScrollToPos = 0;
		// Scroll-to events go to the scroll handler's own RecieveScrollEvent, so the handler moves
		// itself.
		actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, actScrollHandler.RecieveScrollEvent);
		
		// music 
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS210_230_BGM", true);
		
		// atmo
		if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoWindfountain") == "EMPTY")
		{
			// "EMPTY" is the only value that plays ATMO_220.10. Every other stage is handled by
			// InitAtmo.
			Debug.Log("atmo at windfountain is empty, playing 220.10");
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.10");
		}
		else
		{
			// atmo restarten
			InitAtmo();
		}
		
		// set the starting character of the LS
		actWalkContainer.SetActCharacter(actPlayer);
		
		// set achievement stuff
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH6");
		// These run on every InitScreen, so the chapter is marked solved and progress is set to 80
		// each time the screen is entered.
		SeldevexContainer.GetTheSeldevex().achievementManager.UpdateChapterSolved(5);
		SeldevexContainer.GetTheSeldevex().achievementManager.UpdateGameProgress(80f);
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter6);
		
		// add game objects
		AddGOObject("SingleGameObjects/LS220/GO_220.10", "GO_220.10", "MG", "startState", false);
		// GetObjectByID has to follow AddGOObject, because the ID is looked up only after it was
		// registered.
		GetObjectByID("GO_220.10").z = -5f;
		AddGOObject("SingleGameObjects/LS220/GO_220.70", "GO_220.70", "MG", "startState", false);
		GetObjectByID("GO_220.70").z = -5f;
		AddGOObject("SingleGameObjects/LS220/GO_220.80", "GO_220.80", "MG", "startState", true);
		GetObjectByID("GO_220.80").z = -5f;
		AddGOObject("SingleGameObjects/LS220/GO_220.210", "GO_220.210", "MG", "startState", true);
		GetObjectByID("GO_220.210").z = -5f;
		
		// These five objects are added without a depth change and are switched off as hotspots
		// further down.
		AddGOObject("SingleGameObjects/LS220/GO_220.260", "GO_220.260", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS220/GO_220.270", "GO_220.270", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS220/GO_220.280", "GO_220.280", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS220/GO_220.290", "GO_220.290", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS220/GO_220.300", "GO_220.300", "MG", "startState", false);
		
		// GO_220.310 to .330 are added but are not in the hotspot list below, so their hotspot
		// state stays as loaded.
		AddGOObject("SingleGameObjects/LS220/GO_220.310", "GO_220.310", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS220/GO_220.320", "GO_220.320", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS220/GO_220.330", "GO_220.330", "MG", "startState", false);
		
		
		// make some hotspots unavailable
		SetActiveStateForHotspotWithIDAndCheck("GO_220.10", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.70", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.105", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.120", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.141", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.142", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.143", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.145", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.146", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.148", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.152", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.155", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.195", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.240", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.260", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.270", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.280", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.290", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_220.300", false, true);
		
		
		// add sprites
		AddCharObject(kamera, "ACT_220.10", "MG", "ANI_220.20", true, string.Empty);
		kamera.z = -5f;
		AddCharObject(hypnoserad, "ACT_220.30", "MG", "ANI_220.40", false, string.Empty);
		hypnoserad.z = -5f;
		AddCharObject(frSchmitz, "CH_70", "MG", "ANI_220.200", true, string.Empty);
		AddCharObject(lanceGuardL, "CH_420", "MG", "ANI_220.120", true, string.Empty);
		lanceGuardL.z = -10;
		AddCharObject(lanceGuardR, "CH_430", "MG", "ANI_220.125", true, string.Empty);
		lanceGuardR.z = -12;
		AddCharObject(onkelOboe, "CH_120", "MG", "ANI_220.10", true, string.Empty);
		onkelOboe.z = -5f;
		AddCharObject(lautsprecher, "ACT_220.300", "MG", "ANI_220.90", true, string.Empty);
		lautsprecher.z = 1f;
		AddCharObject(serophius, "ACT_220.480", "MG", "ANI_220.670", true, string.Empty);
		serophius.z = 1f;
		AddCharObject(emil, "CH_30", "MG", "ANI_220.760", false, string.Empty);
		emil.objectID = "CH_30";
		emil.z = 501;
		AddCharObject(tribuehne_left, "ACT_220.660", "MG", "ANI_220.6065", true, string.Empty);
		tribuehne_left.z = 10f;
		AddCharObject(tribuehne_right, "ACT_220.650", "MG", "ANI_220.6010", true, string.Empty);
		tribuehne_right.z = 32f;
		AddCharObject(floetennasen, "ACT_220.680", "MG", "ANI_220.6080", true, string.Empty);
		floetennasen.z = 515f;
		
		// set up triggerareas
		SetupTriggerAreas();
		
		// interactionmodes
		SetIAInteractionModes();
		
		// set player to savedentrypoint, so Robert is on the correct side
		SetPlayerToSavedEntryPoint();
		
		// Runs last, after all objects exist and the player stands at the saved entry point.
		HandleFadeInScriptBefore(true);
	}
	
	protected override void InitReferences()
	{
		// The general script file drives the screen, and Robert's description file is tied to
		// CH_00. CH_00 is then made active so its scripts are used.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject,
			"Data/Scripting/GO_LS220_Windbrunnenplatz_und_Hinterhof_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS220_Windbrunnenplatz_und_Hinterhof_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts("CH_00");
		SetInitialWalkContainer("WalkAreas/LS220/Robert/LS220_WA_Robert_1", robert.objectID);
	}
	
	/// <summary>
	/// Picks the atmo from side and stage. With Robert on the left: Init gives 40, EmilOut 50,
	/// EmilAttack 60. On the right: EmilOut gives 20 and EmilAttack 30. Any other pair, such as
	/// Init on the right, starts no atmo. Example: "RobertRight" with "EmilAttack" plays
	/// ATMO_220.30.
	/// </summary>
	private void InitAtmo()
	{
		if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("IsRobertLeft") == "TRUE")
		{
			if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoWindfountain") == "Init")
			{
				SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.40");
			}
			else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoWindfountain") == "EmilOut")
			{
				SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.50");
			}
			else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoWindfountain") == "EmilAttack")
			{
				SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.60");
			}
		}
		else
		{
			if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoWindfountain") == "EmilOut")
			{
				SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.20");
			}
			else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoWindfountain") == "EmilAttack")
			{
				SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.30");
			}
		}
	}
	
	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		string tempSentenceID;
		// Pads the sentence number to two digits: 7 becomes "S07", 12 becomes "S12", 123 becomes
		// "S123".
		if (e.GivenSentenceId < 10) 
		{
			tempSentenceID = "S0" + e.GivenSentenceId;
		}
		else
		{
			tempSentenceID = "S" + e.GivenSentenceId;
		}
		// The description ID joins the current sentence description with that suffix, for example
		// "<description>_S07".
		string descID = tempDH.GetCurrentSentenceDescriptionString() + "_" + tempSentenceID;
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, descID);
		
		// Stored so other code knows who is speaking now.
		talkingCharacterID = e.GivenCharacterId;
		
		// if Robert should talk, he is not in the dialog handler, so do the talking in here
		if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			PlayerSprite tempPlayer = GetPlayerObjectByID(talkingCharacterID);
			
			if (tempPlayer != null)
			{
				// Prüft, ob der Charakter nur denken soll
				if (e.GivenText != "...")
				{
					// A text of "..." skips the mouth animation, but mood and the position
					// transition are still applied.
					tempPlayer.StartTalkingWithKey(e.GivenMouth);
				}
				tempPlayer.StartMood(e.GivenMood, true);
				tempPlayer.StartTransFor(e.GivenPos);
			}
		}
	}
	
	public override void OnRcvDHScriptEvent (DialogHandlerEvent e)
	{
		// Each script case registers DialogScriptEventFinished before starting its block, so the
		// block's scriptFinished event reaches it.
		switch(e.GivenText)
		{
			case "end_Oboe_Talk":
				EndCharTalk(onkelOboe);
				break;
			case "startAdventure":
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS220-startAdventure");
				break;
			case "adventureFailure":
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS220-adventureFailure");
				// Nothing in this class clears this mark, so once a failure is recorded, the
				// success case below no longer unlocks Achie_24.
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("LS220_OboeAdventure", "fail");
				break;
			case "adventureSuccess":
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS220-adventureSuccess");
				ActingIA = null;
				// The achievement is unlocked only when no failure was recorded for the oboe
				// adventure.
				if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("LS220_OboeAdventure") != "fail") {
					SeldevexContainer.GetTheSeldevex().achievementManager.UnlockAchievementWithID("Achie_24");
				}
				break;
			case "startOboeMusic":
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS220-startOboeMusic");
				break;
			default:
				break;
		}
	}
	
	
	/// <summary>
	/// Each known ID ends with SendCustomCodeFinishedEvent so the calling script can go on. IDs
	/// must match the script text exactly, and unknown IDs get the invalid-finished event.
	/// </summary>
	public override void ExecuteCustomCodeWithID (string gCodeID)
	{
		if (gCodeID == "StopFosfosDance")
		{ 
			StopFosfosDancingToSong();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "changeGuardState")
		{
			// Both guards take the flag; how they react is up to their own types.
			lanceGuardL.changePosition = true;
			lanceGuardR.changePosition = true;
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "RobertLeft")
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("IsRobertLeft", "TRUE");
			// InitAtmo is called again right after the side changes, so the atmo switches between
			// the left and right variants at once.
			InitAtmo();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "RobertRight")
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("IsRobertLeft", "FALSE");
			InitAtmo();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "EmilOut")
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("AtmoWindfountain", "EmilOut");
			// The stage value is saved first, because InitAtmo reads it back from the game state.
			InitAtmo();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "EmilAttack")
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("AtmoWindfountain", "EmilAttack");
			InitAtmo();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "220Initializied")
		{
			// Only stores stage Init with Robert on the left. No atmo is played here, so the sound
			// changes on the next InitAtmo call.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("AtmoWindfountain", "Init");
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("IsRobertLeft", "TRUE");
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
		else if (gCodeID == "stopOboeTalk")
		{
			EndCharTalk(onkelOboe);
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else
		{
			SendCustomCodeInvalidFinishedEvent(gCodeID);
		}
	}
	
	public void CCFinished(ScriptEvent e)
	{
		// The listener removes itself first, so it fires only once per run.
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
