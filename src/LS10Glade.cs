/*
 * Runs the glade location screen. SetUp loads atlas 10, and its loaded event reaches the base
 * screen through AtlasLoaded. InitScreen starts the sound, picks the scroll borders from the
 * "fossilizedRobert" entry, and registers game objects, hotspots and characters with their
 * positions and depths. InitCharActivation keeps the player on CH_20 until
 * "characterSwitchEnabled" leaves "EMPTY". Script custom codes enable scrolling, run a flashback
 * fade that stores the player's z in savedRobertZPos between its two steps, start tutorials and
 * count drownings toward an achievement.
 */
using DG.Tweening;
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

public class LS10Glade : RaltaVan.LocationScreen.LocationScreen, SetUpAble
{
	private Script myScript;

	[SerializeField]
	private CharacterObject fressbluete1;

	[SerializeField]
	private CharacterObject fressbluete2;

	[SerializeField]
	private CharacterObject fressbluete3;

	[SerializeField]
	private CharacterObject lurchiUpperDoor;

	[SerializeField]
	private CharacterObject lurchiLowerDoor;

	[SerializeField]
	private CharacterObject basyl;

	[SerializeField]
	private CharacterObject farn;

	[SerializeField]
	private CharacterObject baumfrucht;

	[SerializeField]
	private CharacterObject mamaDolaHead;

	[SerializeField]
	private CharacterObject mamaDolaBg;

	[SerializeField]
	private CharacterObject seq1Robert;

	[SerializeField]
	private CharacterObject seq1RobertFront;

	[SerializeField]
	private CharacterObject seq1RobertBack;

	[SerializeField]
	private CharacterObject seq2Robert;

	[SerializeField]
	private CharacterObject cliff;

	[SerializeField]
	private CharacterObject cliff2;

	[SerializeField]
	private SpriteRenderer flashbackHider;

	/// <summary>
	/// Holds the player's z from "fadeToFlashback" until "fadeFromFlashback". If the second step
	/// runs first, z is set to the float default of 0.
	/// </summary>
	private float savedRobertZPos;

	public void SetUp()
	{
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(base.gameObject, 10);
		actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas();
	}

	private void AtlasLoaded(Event e)
	{
		Debug.Log("Send event from LS10Glade::SetUp");
		OnAtlasLoaded();
	}

	protected override void InitScreen()
	{
		// The background music is started with the loop flag set to true.
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS10_BGM", true);
		SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_10.10");
		// Only the exact value "NO" registers the scroll listener and uses borders 970 and -990.
		// Any other value uses 2000 and 0 and leaves the listener off until "activateScrolling"
		// applies the same values as this branch, so the two places must stay in step.
		if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("fossilizedRobert") == "NO")
		{
			actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, actScrollHandler.RecieveScrollEvent);
			actScrollHandler.startScrollRightBorder = 970;
			actScrollHandler.rightBorder = -990;
		}
		else
		{
			actScrollHandler.startScrollRightBorder = 2000;
			actScrollHandler.rightBorder = 0;
		}
		actWalkContainer.SetActCharacter(actPlayer);
		// The scroll position is reset to 0 on both branches.
		actScrollHandler.actScrollToPos = 0;
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);
		// Each game object loads from its own path under SingleGameObjects/LS10 in "startState".
		// Some pass _generateColliderMask false, and most then get a z override. GO_10.240, .370,
		// .380, .390 and .400 keep the z they were loaded with.
		AddGOObject("SingleGameObjects/LS10/GO_10.40", "GO_10.40", "MG", "startState", true);
		GetObjectByID("GO_10.40").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.90", "GO_10.90", "MG", "startState", true);
		GetObjectByID("GO_10.90").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.95", "GO_10.95", "MG", "startState", true);
		GetObjectByID("GO_10.95").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.100", "GO_10.100", "MG", "startState", true, _generateColliderMask: false);
		GetObjectByID("GO_10.100").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.105", "GO_10.105", "MG", "startState", true, _generateColliderMask: false);
		GetObjectByID("GO_10.105").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.240", "GO_10.240", "MG", "startState", true, _generateColliderMask: false);
		AddGOObject("SingleGameObjects/LS10/GO_10.280", "GO_10.280", "MG", "startState", true);
		GetObjectByID("GO_10.280").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.320", "GO_10.320", "MG", "startState", true);
		GetObjectByID("GO_10.320").z = 25f;
		AddGOObject("SingleGameObjects/LS10/GO_10.330", "GO_10.330", "MG", "startState", true, _generateColliderMask: false);
		GetObjectByID("GO_10.330").z = -10f;
		AddGOObject("SingleGameObjects/LS10/GO_10.350", "GO_10.350", "MG", "startState", true, _generateColliderMask: false);
		GetObjectByID("GO_10.350").z = -15f;
		AddGOObject("SingleGameObjects/LS10/GO_10.370", "GO_10.370", "MG", "startState", true, _generateColliderMask: false);
		AddGOObject("SingleGameObjects/LS10/GO_10.380", "GO_10.380", "MG", "startState", true, _generateColliderMask: false);
		AddGOObject("SingleGameObjects/LS10/GO_10.390", "GO_10.390", "MG", "startState", true);
		AddGOObject("SingleGameObjects/LS10/GO_10.400", "GO_10.400", "MG", "startState", true);
		// Every hotspot call passes the same flags. Some of these IDs match game objects added
		// above, such as GO_10.90 and GO_10.320, and others do not.
		SetActiveStateForHotspotWithIDAndCheck("GO_10.02", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.05", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.10", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.50", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.52", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.55", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.62", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.65", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.70", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.80", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.90", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.95", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.100", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.105", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.110", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.112", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.115", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.130", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.135", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.145", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.150", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.155", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.160", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.170", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.250", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.260", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.270", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.300", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.310", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.320", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.330", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.340", _setStatus: false, _checkVisitedTA: true);
		SetActiveStateForHotspotWithIDAndCheck("GO_10.350", _setStatus: false, _checkVisitedTA: true);
		AddCharObject(fressbluete1, "ACT_10.10", "MG", "ANI_10.20");
		// The objectID is set again to the same ID that was just passed to AddCharObject.
		fressbluete1.objectID = "ACT_10.10";
		fressbluete1.x = 123f;
		fressbluete1.y = -968.4f;
		fressbluete1.z = -10f;
		// Multiplying by -1 mirrors the sprite horizontally relative to the scale AddCharObject
		// left, so running it twice would undo the flip.
		fressbluete1.scaleX *= -1f;
		AddCharObject(fressbluete2, "ACT_10.20", "MG", "ANI_10.10");
		fressbluete2.objectID = "ACT_10.20";
		fressbluete2.x = 478.3f;
		fressbluete2.y = -798f;
		fressbluete2.z = -10f;
		AddCharObject(fressbluete3, "ACT_10.30", "MG", "ANI_10.10");
		fressbluete3.objectID = "ACT_10.30";
		fressbluete3.x = 1387.6f;
		fressbluete3.y = -451.8f;
		fressbluete3.z = -5f;
		AddCharObject(lurchiUpperDoor, "ACT_10.40", "MG", "ANI_10.80");
		// The upper door is nudged one unit up on y after placement.
		lurchiUpperDoor.y++;
		lurchiUpperDoor.z = -10f;
		AddCharObject(lurchiLowerDoor, "ACT_10.50", "MG", "ANI_10.150");
		lurchiLowerDoor.z = -15f;
		AddCharObject(basyl, "ACT_10.60", "MG", "ANI_10.220");
		basyl.z = -20f;
		AddCharObject(farn, "ACT_10.100", "MG", "ANI_10.490");
		farn.z = -8f;
		AddCharObject(baumfrucht, "ACT_10.130", "MG", "ANI_10.620");
		baumfrucht.z = -2.5f;
		// Head and background share the position (2413, -317) and start from the same key without
		// named animation. The head's z of -15 sorts it apart from the background's -10.
		AddCharObject(mamaDolaHead, "CH_40", "MG", "SEQ_20.30", _useNamedAnimation: false);
		mamaDolaHead.z = -15f;
		mamaDolaHead.x = 2413f;
		mamaDolaHead.y = -317f;
		AddCharObject(mamaDolaBg, "CH_40.10", "MG", "SEQ_20.30", _useNamedAnimation: false);
		mamaDolaBg.z = -10f;
		mamaDolaBg.x = 2413f;
		mamaDolaBg.y = -317f;
		// The sequence pieces start with an empty animation key. Their z values are grouped on
		// purpose: -17 to -19 for the seq1 parts and 23 to 25 for seq2 and the cliffs.
		AddCharObject(seq1Robert, "CH_00B", "MG", string.Empty, _useNamedAnimation: false);
		seq1Robert.z = -18f;
		AddCharObject(seq1RobertFront, "ACT_10.420", "MG", string.Empty, _useNamedAnimation: false);
		seq1RobertFront.z = -19f;
		AddCharObject(seq1RobertBack, "ACT_10.450", "MG", string.Empty, _useNamedAnimation: false);
		seq1RobertBack.z = -17f;
		AddCharObject(seq2Robert, "ACT_10.470", "MG", string.Empty, _useNamedAnimation: false);
		seq2Robert.z = 24f;
		AddCharObject(cliff, "ACT_10.480", "MG", string.Empty, _useNamedAnimation: false);
		cliff.z = 25f;
		AddCharObject(cliff2, "ACT_10.490", "MG", string.Empty, _useNamedAnimation: false);
		cliff2.z = 23f;
		// Assigning a Vector2 to localScale converts it to a Vector3 with z = 0, while x and y
		// become 0.79.
		hack.transform.localScale = new Vector2(0.79f, 0.79f);
		SetupTriggerAreas();
		SetIAInteractionModes();
		SetPlayerToSavedEntryPoint();
		HandleFadeInScriptBefore();
	}

	protected override void InitReferences()
	{
		// Description files load for both CH_00 and CH_20, but only CH_20's scripts are made
		// active at start.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(base.gameObject, "Data/Scripting/GO_LS10_Lichtung_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS10_Lichtung_Robert", "CH_00");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS10_Lichtung_Hack", "CH_20");
		ActScriptHandler.SetActiveCharScripts("CH_20");
		SetInitialWalkContainer("WalkAreas/LS10/Robert/LS10_WA_Robert", robert.objectID);
		SetInitialWalkContainer("WalkAreas/LS10/Hack/LS10_WA_Hack_1", hack.objectID);
	}

	protected override void InitCharActivation()
	{
		// "EMPTY" is the same marker checkDrownAchievement treats as no count yet. While it holds,
		// CH_00 stays locked and Hack, set off the ground and standing still, becomes the player
		// without moving to a park position.
		if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("characterSwitchEnabled") == "EMPTY")
		{
			LockCharacter("CH_00");
			((PCHack)hack).IsOnGround = false;
			hack.StandStill();
			ChangePlayerCharacter("CH_20", setCharToParkPos: false);
		}
		else
		{
			// Once "startCharacterSwitchTutorial" has stored "YES", CH_00 is unlocked and the base
			// activation decides who plays.
			LockCharacter("CH_00", lockChar: false);
			base.InitCharActivation();
		}
	}

	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		// This uses the same two-digit padding as the intro screen: 5 becomes "S05".
		string text = ((e.GivenSentenceId >= 10) ? ("S" + e.GivenSentenceId) : ("S0" + e.GivenSentenceId));
		string texdId = tempDH.GetCurrentSentenceDescriptionString() + "_" + text;
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, texdId);
		talkingCharacterID = e.GivenCharacterId;
		// Both checks test for CH_00, so mouth, mood and transform all go to actPlayer, whichever
		// character it currently is. Other speakers get only the bubble.
		if (talkingCharacterID == "CH_00")
		{
			actPlayer.StartTalkingWithKey(e.GivenMouth);
		}
		if (!(e.GivenCharacterId != "CH_00"))
		{
			actPlayer.StartMood(e.GivenMood);
			actPlayer.StartTransFor(e.GivenPos);
		}
	}

	public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		// Only "end_MamaDola_Talk" is handled: it switches the background to SEQ_20.40 and ends
		// the head's talk. Any other script text is ignored.
		switch (e.GivenText)
		{
		case "end_MamaDola_Talk":
			mamaDolaBg.PlayAnimationWithGivenKey("SEQ_20.40");
			EndCharTalk(mamaDolaHead);
			break;
		default:
			break;
		}
	}

	public override void ExecuteCustomCodeWithID(string gCodeID)
	{
		if (gCodeID == "activateScrolling")
		{
			// This writes the same listener and borders as InitScreen's "NO" branch and stores
			// "NO", so a later InitScreen starts with scrolling on. ActingIA is also cleared.
			actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, actScrollHandler.RecieveScrollEvent);
			actScrollHandler.startScrollRightBorder = 970;
			actScrollHandler.rightBorder = -990;
			ActingIA = null;
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fossilizedRobert", "NO");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "fadeToFlashback")
		{
			// The player's z is saved and then moved to -2202 while the hider fades to opaque over
			// 0.25 seconds. The finished event goes out without waiting for the tween.
			savedRobertZPos = actPlayer.z;
			actPlayer.z = -2202f;
			flashbackHider.DOFade(1f, 0.25f);
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "fadeFromFlashback")
		{
			// The head restarts SEQ_20.20, the hider fades back out with zero duration, so at
			// once, and the saved z is restored.
			mamaDolaHead.ActAnimationHandler.PlayAnimationWithKey("SEQ_20.20", false, false);
			flashbackHider.DOFade(0f, 0f);
			actPlayer.z = savedRobertZPos;
			SendCustomCodeFinishedEvent("fadeFromFlashback");
		}
		else if (gCodeID == "startIntroTutorial")
		{
			StartTutorialScreen("Intro");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "startCharacterSwitchTutorial")
		{
			// The flag is stored before the tutorial opens, so the next InitCharActivation takes
			// the unlocked path.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			StartTutorialScreen("CharacterSwitch");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "stopLurchiSound")
		{
			SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_10.100");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "checkDrownAchievement")
		{
			// "EMPTY" stores "1". Otherwise the stored count is parsed and raised by one. A stored
			// "1" becomes 2 and is saved, while a stored "2" becomes 3, which unlocks Achie_10 and
			// leaves "2" stored. A value that does not parse only logs an error, and every path
			// still sends the finished event.
			string customDataSetEntry = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("lurchiDrown");
			if (customDataSetEntry == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("lurchiDrown", "1");
			}
			else
			{
				int result = 0;
				if (int.TryParse(customDataSetEntry, out result))
				{
					result++;
					if (result >= 3)
					{
						SeldevexContainer.GetTheSeldevex().achievementManager.UnlockAchievementWithID("Achie_10");
					}
					else
					{
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("lurchiDrown", result.ToString());
					}
				}
				else
				{
					Debug.LogError("LS10::checkDrownAchievement = ERROR! Couldn't parse the current state of drown count!");
				}
			}
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else
		{
			// Unknown codes answer with the invalid-finished event.
			SendCustomCodeInvalidFinishedEvent(gCodeID);
		}
	}
}
