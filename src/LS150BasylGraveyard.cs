/*
 * Builds and runs one vertically scrolling location screen. SetUp loads the atlas for screen 150,
 * and its loaded event leads to OnAtlasLoaded. InitScreen configures the scroll handler, starts
 * the audio, registers scene objects and characters with their depths and positions, turns
 * hotspots off, places the player, runs the fade-in and then starts a coroutine that later adjusts
 * Hack's depth. InitReferences loads scripts and walk areas, parks every character and switches to
 * CH_00. Dialog events drive speech bubbles and talk animation, named script events start script
 * blocks, and custom code IDs are answered with completion events.
 */
using System.Collections;
using UnityEngine;
using RaltaVan;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Sound;
using RaltaVan.Dialog;
using RaltaVan.Script;
using RaltaVan.Events;

public class LS150BasylGraveyard : LocationScreen, SetUpAble
{
	/// <summary>
	/// CCFinished removes its listener from this script, so the field must be set before that
	/// handler runs.
	/// </summary>
	private Script myScript;
	[SerializeField] private CharacterObject mamaDola;
	[SerializeField] private CharacterObject reminepo;
	[SerializeField] private CharacterObject reminepoGlow;
	[SerializeField] private CharacterObject seile;
	[SerializeField] private CharacterObject basyl;
	[SerializeField] private CharacterObject flammen;
	[SerializeField] private CharacterObject explosionen;
	[SerializeField] private CharacterObject tor;
	[SerializeField] private CharacterObject basylLaura;
	[SerializeField] private CharacterObject mamaDolaHead;
	[SerializeField] private CharacterObject mamaDolaGlow;

	/// <summary>
	/// The listener is added before LoadAtlas, so a load that finishes inside that call is still
	/// seen.
	/// </summary>
	public void SetUp()
	{
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 150);
		actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas();
	}

	private void AtlasLoaded(RaltaVan.Events.Event e)
	{
		Debug.Log("Send event from LS150BasylGraveyard::SetUp");
		OnAtlasLoaded();
	}

	protected override void InitScreen()
	{
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS140_160_BGM");
		SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_150.10");
		
		// The horizontal border and the speed scale with the device multiplier, while the down
		// border does not. With a multiplier of 2, the right border is -1126 and the speed is 16.
		actScrollHandler.rightBorder = Mathf.RoundToInt(-563*SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		actScrollHandler.scrollingSpeed = Mathf.Round(8*SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		actScrollHandler.scrollType = ScrollHandler.ScrollType.SCROLL_VERTICAL;
		actScrollHandler.downBorder = 770;
		
		actWalkContainer.SetActCharacter(actPlayer);
		
		// Scrolling starts at position 0, and the handler listens for its own scroll-to events.
		actScrollHandler.actScrollToPos = 0;
		actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, actScrollHandler.RecieveScrollEvent);
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH4");
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter4);

		// Arguments are resource path, object ID, layer, start state and a flag; the object is
		// then looked up by the same ID to set its depth.
		AddGOObject("SingleGameObjects/LS150/GO_150.20", "GO_150.20", "MG", "startState", true);
		GetObjectByID("GO_150.20").z = -5;
		AddGOObject("SingleGameObjects/LS150/GO_150.30", "GO_150.30", "MG", "startState", true);
		GetObjectByID("GO_150.30").z = -5;
		AddGOObject("SingleGameObjects/LS150/GO_150.130", "GO_150.130", "MG", "startState", true);
		GetObjectByID("GO_150.130").z = 10;
		AddGOObject("SingleGameObjects/LS150/GO_150.161", "GO_150.161", "MG", "startState", false);
		GetObjectByID("GO_150.161").z = -1753;
		AddGOObject("SingleGameObjects/LS150/GO_150.162", "GO_150.162", "MG", "startState", false);
		GetObjectByID("GO_150.162").z = -1750;
		AddGOObject("SingleGameObjects/LS150/GO_150.163", "GO_150.163", "MG", "startState", false);
		GetObjectByID("GO_150.163").z = -1752;
		AddGOObject("SingleGameObjects/LS150/GO_150.164", "GO_150.164", "MG", "startState", false);
		GetObjectByID("GO_150.164").z = -1751;
		AddGOObject("SingleGameObjects/LS150/GO_150.180", "GO_150.180", "MG", "startState", false);
		GetObjectByID("GO_150.180").z = -5;
		AddGOObject("SingleGameObjects/LS150/GO_150.210", "GO_150.210", "MG", "startState", false);
		GetObjectByID("GO_150.210").z = -1950;
		AddGOObject("SingleGameObjects/LS150/GO_150.220", "GO_150.220", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS150/GO_150.230", "GO_150.230", "MG", "startState", false);

		//hotspot deactivated in state
		SetActiveStateForHotspotWithIDAndCheck("GO_150.02", false, true);
		// Each hotspot in this group is set to inactive, with the check enabled.
		SetActiveStateForHotspotWithIDAndCheck("GO_150.05", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.07", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.45", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.50", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.60", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.90", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.100", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.140", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.165", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.200", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_150.210", false, true);

		// Each character is registered with its scene ID and start animation, and its depth is set
		// afterwards.
		AddCharObject(mamaDola, "CH_40", "MG", "ANI_150.100", false, string.Empty, 1);
		mamaDola.z = -1250;
		AddCharObject(reminepo, "CH_240", "MG", "ANI_150.234", true, string.Empty, 1);
		reminepo.z = -7;
		AddCharObject(reminepoGlow, "ACT_150.20", "MG", "ANI_150.230", false, string.Empty, 1);
		reminepoGlow.z = -6;
		AddCharObject(seile, "ACT_150.1030", "MG", "ANI_150.1030", true, string.Empty, 1);
		seile.z = -5;
		AddCharObject(basyl, "ACT_150.10", "MG", "ANI_150.15", true, string.Empty, 1);
		basyl.z = -1910;
		AddCharObject(basylLaura, "ACT_150.12", "MG", "ANI_150.70", false, string.Empty, 1);
		basylLaura.z = -1912;
		AddCharObject(flammen, "ACT_150.25", "MG", "ANI_150.152", false, string.Empty, 1);
		flammen.z = -1705;
		AddCharObject(explosionen, "ACT_150.30", "MG", "ANI_150.185", false, string.Empty, 1);
		explosionen.z = -1690;
		AddCharObject(tor, "ACT_150.40", "MG", "ANI_150.200", true, string.Empty, 1);
		tor.z = 50;
		AddCharObject(mamaDolaHead, "CH_40B", "MG", "SEQ_20.30", false, string.Empty, 1);
		// The ID is assigned again after registration. Multiplying scaleX by -1 mirrors the
		// sprite, and a second multiplication would undo it.
		mamaDolaHead.objectID = "CH_40B";
		mamaDolaHead.scaleX *= -1;
		mamaDolaHead.x = 890;
		mamaDolaHead.y = -920;
		mamaDolaHead.z = -20;
		// The glow uses the same animation, mirroring, position and depth as the head, so the two
		// sprites overlap exactly.
		AddCharObject(mamaDolaGlow, "CH_40.10", "MG", "SEQ_20.30", false, string.Empty, 1);
		mamaDolaGlow.scaleX *= -1;
		mamaDolaGlow.x = 890;
		mamaDolaGlow.y = -920;
		mamaDolaGlow.z = -20;
		
		// Trigger areas and interaction modes come before player placement, and the fade-in
		// follows once everything is registered.
		SetupTriggerAreas();
		SetIAInteractionModes();
		
		SetPlayerToSavedEntryPoint();
		HandleFadeInScriptBefore(true);

		// Started last, so it runs after everything above has been placed.
		StartCoroutine(SetPeckPosition());
	}
	
	protected override void InitReferences()
	{
		// General script plus one description file for each of CH_00, CH_10 and CH_20, with
		// CH_00's scripts active.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS150_Basylenfriedhof_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS150_Basylenfriedhof_Robert", "CH_00");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS150_Basylenfriedhof_Laura", "CH_10");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS150_Basylenfriedhof_Hack", "CH_20");
		ActScriptHandler.SetActiveCharScripts("CH_00");

		SetInitialWalkContainer("WalkAreas/LS150/Robert/LS150_WA_Robert", robert.objectID);
		SetInitialWalkContainer("WalkAreas/LS150/Laura/LS150_WA_Laura", laura.objectID);
		SetInitialWalkContainer("WalkAreas/LS150/Hack/LS150_WA_Hack", hack.objectID);
		
		// Reads which character was used to enter this screen, parks every character, then makes
		// CH_00 the player.
		string oldCharID = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("changedScreenWithChar");
		SetAllCharsToParkPosition(oldCharID, true);
		ChangePlayerCharacter("CH_00", true, true);
	}
	
	/// <summary>
	/// Sentence IDs below 10 are zero-padded, so 3 gives "S03" and 15 gives "S15"; the key is the
	/// sentence description, an underscore and this fragment.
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
		// Only CH_00 and CH_10 have their sprite animated, and the null check skips speakers that
		// have no player object.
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
	/// Both handled texts register DialogScriptEventFinished before starting their block; other
	/// texts do nothing.
	/// </summary>
	public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		switch (e.GivenText)
		{
			case "end_MamaDola_Talk":
				EndCharTalk(mamaDola);
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS150-sendBackParkpos");
				break;
			case "startRitual":
				ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
				ActScriptHandler.StartScriptBlockWithID("LS150-startRitual");
				break;
		}
	}
	
	/// <summary>
	/// Recognized IDs report completion under their own ID.
	/// </summary>
	public override void ExecuteCustomCodeWithID(string gCodeID)
	{
		if (gCodeID == "StopFosfosDance")
		{
			StopFosfosDancingToSong();

			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "hackIA")
		{
			// Clears the acting interactive object before reporting completion.
			ActingIA = null;
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else
		{
			// Unknown IDs still dispatch a completion event, carrying null data.
			RaltaVan.Events.Event customCodeFinishedEvent = new RaltaVan.Events.Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
			DispatchEvent(customCodeFinishedEvent);
		}
	}
	
	/// <summary>
	/// Removing the listener before dispatching keeps a repeated scriptFinished event from
	/// producing a second completion.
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
		// The item container owner is reset to CH_00 after every character change.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}
	
	/*
	 * Workaround for: 	404877 - LA: 150 - Missing Peck at round one 
	 */
	private IEnumerator SetPeckPosition()
	{
		// The two end-of-frame waits make the coroutine resume at the end of the frame after the
		// one that started it.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// Only when Hack is not the active player is its local depth forced to -10; x and y keep
		// their current values.
		if (actPlayer.objectID != "CH_20")
		{
			hack.transform.localPosition = new Vector3(hack.transform.localPosition.x, hack.transform.localPosition.y, -10);
		}
	}
}
