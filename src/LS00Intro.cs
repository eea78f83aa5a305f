/*
 * Runs an intro location screen. SetUp creates an atlas manager for screen number 240 and loads
 * it, and its loaded event reaches the base screen through AtlasLoaded and OnAtlasLoaded.
 * InitScreen sets up scrolling, chapter data and the cast, then places the player character CH_10
 * by hand. Dialog events show speech bubbles and animate the two player characters. Script
 * custom-code IDs start music parts or clear the movie hider, and each one answers with a finished
 * event or an invalid-finished event.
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

public class LS00Intro : RaltaVan.LocationScreen.LocationScreen, SetUpAble
{
	private Script myScript;

	[SerializeField]
	private LS220LanzenwacheL lanceGuardL;

	[SerializeField]
	private CharacterObject lautsprecher;

	[SerializeField]
	private CharacterObject serophius;

	[SerializeField]
	private CharacterObject asposer1;

	[SerializeField]
	private CharacterObject asposer2;

	[SerializeField]
	private CharacterObject asposer3;

	[SerializeField]
	private CharacterObject tribuehne_front;

	[SerializeField]
	private CharacterObject tribuehne_left;

	[SerializeField]
	private CharacterObject tribuehne_right;

	[SerializeField]
	private CharacterObject emil;

	[SerializeField]
	private SpriteRenderer movHider;

	public void SetUp()
	{
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(base.gameObject, 240);
		actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas();
	}

	private void AtlasLoaded(Event e)
	{
		Debug.Log("Send event from LS240Outro::SetUp");
		OnAtlasLoaded();
	}

	protected override void InitScreen()
	{
		// The border scales with the device multiplier and is then rounded, so a multiplier of 2
		// gives -1126.
		actScrollHandler.rightBorder = Mathf.RoundToInt(-563f * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		// The speed scales the same way, so a multiplier of 1.5 gives 8 × 1.5 = 12.
		actScrollHandler.scrollingSpeed = Mathf.Round(8f * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		actScrollHandler.actScrollToPos = 0;
		actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, actScrollHandler.RecieveScrollEvent);
		actWalkContainer.SetActCharacter(actPlayer);
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);
		// Each character is registered with an ID, "MG" and a start animation key, and then gets a
		// z value that orders its depth against the rest of the cast.
		AddCharObject(lanceGuardL, "CH_420", "MG", "ANI_220.420");
		lanceGuardL.z = -10f;
		AddCharObject(lautsprecher, "ACT_220.300", "MG", "ANI_220.90");
		lautsprecher.z = 10f;
		AddCharObject(serophius, "CH_480", "MG", "ANI_220.600");
		serophius.z = 1f;
		AddCharObject(asposer1, "CH_440", "MG", "ANI_220.2010");
		asposer1.z = 502f;
		AddCharObject(asposer2, "CH_450", "MG", "ANI_220.3080");
		asposer2.z = 503f;
		AddCharObject(asposer3, "CH_460", "MG", "ANI_220.5040");
		asposer3.z = 498f;
		AddCharObject(tribuehne_front, "ACT_220.670", "MG", "ANI_220.6130");
		tribuehne_front.z = -2001f;
		AddCharObject(tribuehne_left, "ACT_220.660", "MG", "ANI_220.6065");
		// tribuehne_left is the only cast member that is also moved on x.
		tribuehne_left.x = -36f;
		tribuehne_left.z = 10f;
		AddCharObject(tribuehne_right, "ACT_220.650", "MG", "ANI_220.6010");
		tribuehne_right.z = 505f;
		AddCharObject(emil, "CH_30B", "MG", "ANI_220.760");
		emil.z = 505f;
		SetupTriggerAreas();
		SetIAInteractionModes();
		// The entry point is applied first, so the fixed position and scale set for CH_10 below
		// overwrite whatever it placed.
		SetPlayerToSavedEntryPoint();
		HandleFadeInScriptBefore();
		((PCLaura)laura).InHockerState = true;
		GetPlayerObjectByID("CH_10").x = 1465f;
		GetPlayerObjectByID("CH_10").y = -581f;
		GetPlayerObjectByID("CH_10").scaleX = 0.3f;
		GetPlayerObjectByID("CH_10").scaleY = 0.3f;
	}

	protected override void InitReferences()
	{
		// Only CH_00 gets a character description file, and it is also the script set made active.
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(base.gameObject, "Data/Scripting/GO_LS00_Intro_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS00_Intro_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts("CH_00");
		SetInitialWalkContainer("WalkAreas/LS220/Robert/LS220_WA_Robert_2", robert.objectID);
	}

	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		// The sentence number is padded to two digits: 7 becomes "S07" and 12 stays "S12".
		string text = ((e.GivenSentenceId >= 10) ? ("S" + e.GivenSentenceId) : ("S0" + e.GivenSentenceId));
		// The bubble's text ID joins the current sentence description with the padded suffix.
		string s = tempDH.GetCurrentSentenceDescriptionString() + "_" + text;
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, s);
		talkingCharacterID = e.GivenCharacterId;
		// Only CH_00 and CH_10 get mouth, mood and transform animation. The lookup is
		// null-checked, so any other speaker gets only the bubble.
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
	}

	public override void ExecuteCustomCodeWithID(string gCodeID)
	{
		// Every recognised ID, including the empty one and "hideMobileInterface" (neither of which
		// does anything), sends the finished event. Any other ID sends the invalid variant.
		if (gCodeID == string.Empty)
		{
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "hideMobileInterface")
		{
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "handleMovHider")
		{
			// HandleMovHider runs one second later, but the finished event goes out at once, so
			// the script carries on before the hider turns clear.
			Invoke("HandleMovHider", 1f);
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "handleMusic1")
		{
			// The odd parts use PlayMusicWithFileName with false and the even parts use
			// PlaySpecialMusicWithFileName. Only part 1 also starts the atmosphere sound.
			SoundManager.GetSharedSoundManager().PlayMusicWithFileName("intro10b_part1", false);
			SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.10");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "handleMusic2")
		{
			SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("intro10b_part2");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "handleMusic3")
		{
			SoundManager.GetSharedSoundManager().PlayMusicWithFileName("intro10b_part3", false);
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "handleMusic4")
		{
			SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("intro10b_part4");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "handleMusic5")
		{
			SoundManager.GetSharedSoundManager().PlayMusicWithFileName("intro10b_part5", false);
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else
		{
			SendCustomCodeInvalidFinishedEvent(gCodeID);
		}
	}

	private void HandleMovHider()
	{
		Debug.Log("set movhider-alpha to zero!");
		// Alpha zero makes the sprite fully transparent while its object stays in place.
		movHider.color = new Color(0f, 0f, 0f, 0f);
	}

	public void CCFinished(ScriptEvent e)
	{
		// The handler unsubscribes itself before dispatching, so each subscription yields one
		// finished event.
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
		Event e2 = new Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true);
		DispatchEvent(e2);
	}

	protected override void OnCHChangeFinished()
	{
		base.OnCHChangeFinished();
		// After the base handling, the interface item container is handed back to CH_00.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}
}
