/*
 * Drives location screen 110, a station scene. SetUp loads the screen's atlas, and the loaded
 * event feeds into the base screen's OnAtlasLoaded; InitReferences and InitScreen then register
 * scripts, walk areas, scene objects, characters and particle effects. At runtime the dialog
 * handler calls OnRCVDHEvent and OnRcvDHScriptEvent, and scripts call ExecuteCustomCodeWithID.
 * Each custom code must end in a finished or invalid-finished event, either at once or later
 * through CCFinished. Kettle and cloud effects are saved in the shared game data set, so
 * InitParticles can restore them when the screen is re-entered.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.Linq;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.Script;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;
using RaltaVan.Sound;

public class LS110Station : LocationScreen, SetUpAble
{
	/// <summary>
	/// Tracks whether flipRobert has turned Robert's animation upside down; each call toggles it.
	/// </summary>
	private bool isRobertFlipped = false;
	
	/// <summary>
	/// Custom code ID reported by CCFinished once the script stored in myScript ends. Only one such
	/// pending script is tracked; a second one started before the first ends overwrites both
	/// fields.
	/// </summary>
	private string myScriptId = string.Empty;
	
	private Script myScript;
	
	[SerializeField]
	private CharacterObject foggo;
	[SerializeField]
	private CharacterObject kontrolleur;
	[SerializeField]
	private CharacterObject kuschel;
	[SerializeField]
	private CharacterObject herrklein;
	[SerializeField]
	private CharacterObject vogel;
	[SerializeField]
	private CharacterObject ticketomat;
	
	[SerializeField]
	private CharacterObject hamstilator;
	[SerializeField]
	private CharacterObject wollmaus;
	
	private GameObject emptyLaura;

	[SerializeField]
	private ParticleSystem[] lemonCloud;
	[SerializeField]
	private ParticleSystem[] lemonHerbCloud;
	[SerializeField]
	private ParticleSystem caramelCloud;
	[SerializeField]
	private ParticleSystem sawdustCloud;
	
	[SerializeField]
	private ParticleSystem lemonVentilation;
	[SerializeField]
	private ParticleSystem lemonHerbVentilation;
	
	/// <summary>
	/// Robert's speech bubble anchors as captured in InitReferences, kept so flipRobert can detect
	/// and restore the unflipped positions.
	/// </summary>
	private Vector2 normalBubblePosRobertL = Vector2.zero;
	private Vector2 normalBubblePosRobertR = Vector2.zero;
	
	/// <summary>
	/// Creates the atlas manager for screen 110 and subscribes before calling LoadAtlas, so the
	/// loaded event cannot be missed. AtlasLoaded then continues the base screen start-up.
	/// </summary>
	public void SetUp()
	{
		this.actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 110);
		this.actAtlasMgr.AddEventListener<global::RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		this.actAtlasMgr.LoadAtlas(false);
	}

	private void AtlasLoaded(global::RaltaVan.Events.Event e)
	{
		Debug.Log("Send event from LS110Station::SetUp");
		this.OnAtlasLoaded();
	}
	
	protected override void InitScreen()
	{
		// Speed scales with the device, rounded to a whole number: a multiplier of 1.5 gives
		// round(15) = 15, and 1.26 gives round(12.6) = 13.
		this.actScrollHandler.scrollingSpeed = Mathf.Round(10 * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
		this.actScrollHandler.scrollType = ScrollHandler.ScrollType.SCROLL_VERTICAL;
		
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS110_130_BGM", true);
		SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_110.10");
		
		this.actWalkContainer.SetActCharacter(this.actPlayer);
		emptyLaura = GameObject.Find("EmptyLauraSprite");
		
		// The chapter entry goes into the saved custom data set, so it persists beyond this
		// screen.
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter",
			"CH3");

		global::RaltaVan.SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter3);
		global::RaltaVan.SeldevexContainer.GetTheSeldevex().achievementManager.UpdateChapterSolved(2);
		global::RaltaVan.SeldevexContainer.GetTheSeldevex().achievementManager.UpdateGameProgress(32);

		// read single game objects
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.37", "GO_110.37", "MG",
			"startState", false);
		
		// GetObjectByID finds the object registered by the AddGOObject call just above, so each z
		// assignment must follow its add. The same pairing repeats below; objects added without a
		// following line keep whatever z they load with.
		this.GetObjectByID ("GO_110.37").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.40", "GO_110.40", "MG",
			"startState", true);
		this.GetObjectByID ("GO_110.40").z = -2;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.70", "GO_110.70", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.70").z = -30;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.100", "GO_110.100", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.100").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.105", "GO_110.105", "MG",
			"startState", false);
		
		this.GetObjectByID ("GO_110.105").z = -2;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.162", "GO_110.162", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.162").z = -2;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.165", "GO_110.165", "MG",
			"startState", false);
		
		this.GetObjectByID ("GO_110.165").z = -2;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.170", "GO_110.170", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.170").z = -1996;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.177", "GO_110.177", "MG",
			"startState", false);
		
		this.GetObjectByID ("GO_110.177").z = -1;

		this.AddGOObject ("SingleGameObjects/LS110/GO_110.210", "GO_110.210", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.210").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.215", "GO_110.215", "MG",
			"startState", false);
		
		this.GetObjectByID ("GO_110.215").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.220", "GO_110.220", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.220").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.225", "GO_110.225", "MG",
			"startState", false);
		
		this.GetObjectByID ("GO_110.225").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.240", "GO_110.240", "MG",
			"startState", true);
		
		this.GetObjectByID ("GO_110.240").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.245", "GO_110.245", "MG",
			"startState", false);
		
		this.GetObjectByID ("GO_110.245").z = -1;
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.270", "GO_110.270", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.275", "GO_110.275", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.280", "GO_110.280", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.285", "GO_110.285", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.300", "GO_110.300", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.310", "GO_110.310", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.320", "GO_110.320", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.380", "GO_110.380", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.390", "GO_110.390", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.400", "GO_110.400", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.410", "GO_110.410", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.420", "GO_110.420", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.500", "GO_110.500", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.510", "GO_110.510", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.520", "GO_110.520", "MG",
			"startState", false);
		
		this.AddGOObject ("SingleGameObjects/LS110/GO_110.530", "GO_110.530", "MG",
			"startState", false);

		//init ia states
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.02", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.03", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.05", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.20", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.32", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.35", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.75", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.90", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.105", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.115", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.165", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.177", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.185", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.215", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.225", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.235", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.245", false, true);
		this.SetActiveStateForHotspotWithIDAndCheck ("GO_110.265", false, true);
		
		// read character objects
		this.AddCharObject (this.foggo, "CH_150", "MG", "ANI_110.10", true, string.Empty);
		this.foggo.z = -5;

		this.AddCharObject (this.kontrolleur, "CH_160", "MG", "ANI_110.192", true, string.Empty);
		this.kontrolleur.x = 1920;
		this.kontrolleur.y = -2160;
		this.kontrolleur.z = -1970;
		// Negating both scale factors mirrors the character on both axes. The same pair of lines
		// is applied to kuschel and hamstilator.
		this.kontrolleur.scaleX *= -1;
		this.kontrolleur.scaleY *= -1;
		
		this.AddCharObject (this.kuschel, "CH_170", "MG", "ANI_110.200", true, string.Empty);
		this.kuschel.x = 1920;
		this.kuschel.y = -2160;
		this.kuschel.z = -5;
		this.kuschel.scaleX *= -1;
		this.kuschel.scaleY *= -1;
		
		this.AddCharObject (this.herrklein, "CH_180", "MG", "ANI_110.80", true, string.Empty);
		this.herrklein.z = -5;
		
		this.AddCharObject (this.vogel, "CH_190", "MG", "ANI_110.100", true, string.Empty);
		this.vogel.z = -2;
		
		// Registered with a null animation, unlike the other characters, which each get a start
		// animation ID.
		this.AddCharObject (this.ticketomat, "CH_200", "MG", null, true, string.Empty);
		
		this.AddCharObject (this.hamstilator, "ACT_110.160", "MG", "ANI_110.160", true, string.Empty);
		this.hamstilator.z = 5;
		this.hamstilator.scaleX *= -1;
		this.hamstilator.scaleY *= -1;
		
		// The only character added with false for this flag; all others pass true.
		this.AddCharObject (this.wollmaus, "ACT_110.220", "MG", "ANI_110.220", false, string.Empty);
		this.wollmaus.z = -1991;
		
		// These steps run after every object and character exists, because trigger areas,
		// interaction modes and the player's entry point can refer to them. The particles are
		// restored only after the fade-in setup.
		this.SetupTriggerAreas ();
		this.SetIAInteractionModes ();
		this.SetPlayerToSavedEntryPoint ();
		this.HandleFadeInScriptBefore (true);
		
		InitParticles ();
		
		StartCoroutine(SetPeckPosition());
	}
	
	/// <summary>
	/// Waits two end-of-frame points so that placement done during screen start-up has already run
	/// before the positions here are overridden.
	/// </summary>
	private IEnumerator SetPeckPosition()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// Runs only when the active player is not CH_20. Hack's z is then set to -1, and the
		// player's z is set from its own y, clamped to at least -1999: y = -2100 gives z = -1999,
		// and y = -500 gives z = -500.
		if(actPlayer.objectID != "CH_20")
		{
			hack.transform.localPosition = new Vector3(hack.transform.localPosition.x, hack.transform.localPosition.y, -1);
			actPlayer.transform.localPosition = new Vector3(
				actPlayer.transform.localPosition.x, 
				actPlayer.transform.localPosition.y, 
				Mathf.Max(actPlayer.transform.localPosition.y, -1999) );
		}
		
		// The sprite is looked up by name in InitScreen and may be absent, so the move is skipped
		// when it was not found.
		if(emptyLaura != null)
		{
			emptyLaura.transform.localPosition = new Vector3(
			800,
			-1080,
			0);
		}
	}

	/// <summary>
	/// Rebuilds the cloud effects from the saved entries that ExecuteCustomCodeWithID writes. Only
	/// the second element of each lemon array is replayed, with its start delay cleared so it shows
	/// immediately, so both arrays need at least two elements when their entry is set.
	/// </summary>
	private void InitParticles()
	{

		if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("kettleCloud") == "lemon")
		{
			lemonCloud[1].startDelay = 0;
			lemonCloud[1].Play();
			
			
		}
		if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("kettleCloud") == "lemonHerb")
		{
			lemonHerbCloud[1].startDelay = 0;
			lemonHerbCloud[1].Play();
		}

		if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("lauraCloud") == "caramel")
		{
			caramelCloud.Play();
		}

		// The sawdust state also plays the caramel cloud, so both clouds show for "sawdust" and
		// only caramel shows for "caramel".
		if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("lauraCloud") == "sawdust")
		{
			caramelCloud.Play();
			sawdustCloud.Play();
		}

	}
	
	protected override void InitReferences()
	{
		// Loads the general script file, then adds per-character description files for Robert
		// (CH_00) and Hack (CH_20), with Robert's scripts active first.
		this.ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS110_Station_General");
		this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS110_Station_Robert", "CH_00");
		this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS110_Station_Hack", "CH_20");
		this.ActScriptHandler.SetActiveCharScripts("CH_00");

			this.SetInitialWalkContainer(
				"WalkAreas/LS110/Robert/LS110_WA_Robert_1",
				this.robert.objectID);

		this.SetInitialWalkContainer(
			"WalkAreas/LS110/Hack/LS110_WA_Hack",
			this.hack.objectID);
		// Captured after the setup above, these anchors are the reference flipRobert compares
		// against and restores.
		normalBubblePosRobertL = this.robert.charBubbleAnchorPointL;
		normalBubblePosRobertR = this.robert.charBubbleAnchorPointR;
	}
	
	/// <summary>
	/// Formats the sentence ID with a zero pad to two digits, for example 7 becomes "S07" and 12
	/// stays "S12". It then builds the topic node ID from the current sentence description plus "_"
	/// plus that string, and shows the bubble.
	/// </summary>
	override public void OnRCVDHEvent(DialogHandlerEvent e)
	{
		string sentenceString = string.Empty;
		if(e.GivenSentenceId < 10)
		{
			sentenceString = "S0" + e.GivenSentenceId;
		}
		else
		{
			sentenceString = "S" + e.GivenSentenceId;
		}

		string thisTopicNodeID = this.tempDH.GetCurrentSentenceDescriptionString()
			+ "_" + sentenceString;

		this.ShowSpeechBubbleWithGivenTextAndPos(
			e.GivenText, 
			e.GivenCharacterId,
			e.GivenPos,
			e.GivenMouth,
			e.GivenMood,
			e.GivenSentenceId,
            false,
            false,
			thisTopicNodeID);
		
		// Stored on the screen so later code knows who is speaking. Mouth, mood and transform
		// animation are driven on the active player only when the speaker is CH_00 or CH_10; other
		// speakers just get the bubble.
		this.talkingCharacterID = e.GivenCharacterId;
		
		if(talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			this.actPlayer.StartTalkingWithKey(e.GivenMouth);
		}
		
		if(talkingCharacterID != "CH_00" && talkingCharacterID != "CH_10")
			return;
		
		this.actPlayer.StartMood(e.GivenMood, true);
		this.actPlayer.StartTransFor(e.GivenPos);
	}
	
	/// <summary>
	/// Maps dialog script events to actions: "end_..." events close the matching character's talk,
	/// and the others start a script block after subscribing DialogScriptEventFinished. Unknown
	/// event texts are ignored.
	/// </summary>
	override public void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		switch(e.GivenText)
		{
		case "end_Foggo_Talk":
			EndCharTalk(foggo);
			break;
		case "end_Wache7353_Talk":
			EndCharTalk(kontrolleur);
			break;
		case "end_Kuschel_Talk":
			EndCharTalk(kuschel);
			break;
		case "end_Herrklein_Talk":
			EndCharTalk(herrklein);
			break;
		case "aktiviereHerrkleinThemen":
			ActScriptHandler.AddEventListener <ScriptEvent> ("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS110-aktiviereHerrkleinThemen");
			break;
		case "aktiviereKontrolleurThemen":
			ActScriptHandler.AddEventListener <ScriptEvent> ("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS110-aktiviereKontrolleurThemen");
			break;
		// The event name is English but the block it starts is "LS110-aktiviereKuschelThemen".
		case "activateKuschelTopics":
			ActScriptHandler.AddEventListener <ScriptEvent> ("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS110-aktiviereKuschelThemen");
			break;
		case "erneuteKontrolleAusgeloest":
			ActScriptHandler.AddEventListener <ScriptEvent> ("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS110-erneuteKontrolleAusgeloest");
			break;
		}
	}
	
	
	
	/// <summary>
	/// Dispatches on the custom code ID. Direct branches report completion at once; the script
	/// branches store the script and ID, run it on a fresh ScriptHandler, and report through
	/// CCFinished when it ends. Unmatched IDs and failed checks send the invalid-finished event.
	/// </summary>
	override public void ExecuteCustomCodeWithID(string gCodeID)
	{
		if(gCodeID == "lemonVentilation")
		{
			lemonVentilation.Play();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "lemonHerbVentilation")
		{
			lemonHerbVentilation.Play();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "stopKettleHard")
		{
			lemonVentilation.Stop();
			lemonHerbVentilation.Stop();
			SoundManager.GetSharedSoundManager().StopSoundEffecWithName("SFX_ANI_110.50");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "kettleLemon")
		{
			foreach(ParticleSystem ps in lemonCloud)
			{
				ps.Play();
			}
			
			// Saving the cloud type lets InitParticles replay it when the screen is next set up.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("kettleCloud",
			"lemon");
			
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "kettleLemonHerb")
		{
			foreach(ParticleSystem ps in lemonHerbCloud)
			{
				ps.Play();
			}
			// Lemon clouds are stopped when the herb version starts, and the saved entry is
			// overwritten, so only one kettle cloud type is restored later.
			foreach(ParticleSystem ps in lemonCloud)
			{
				ps.Stop();
			}
			
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("kettleCloud",
			"lemonHerb");
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "peckSwitchScene")
		{
			// Moves CH_20's current screen to LS120 without a scene change here, then refreshes
			// the character button to match.
			GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_20").activeLS = "LS120";
			GameContainer.GetGC().ActLS.actInterfaceManager.SetCharacterButton();
			SendCustomCodeFinishedEvent(gCodeID);
		}
		
			else if(gCodeID == "camLocked")
		{
			GameContainer.GetGC().ActLS.ignoreOrientation = true;
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "camUnlocked")
		{
			GameContainer.GetGC().ActLS.CameraFreeAndReset(true, 0);
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "flipRobert")
		{
			// Negates only the Y scale of Robert's animation transform, so two calls return it to
			// the original orientation; the flag and the PCRobert.isFlipped static follow each
			// toggle.
			this.robert.actAnimationHandler.transform.localScale = new Vector3(
			this.robert.actAnimationHandler.transform.localScale.x,
			this.robert.actAnimationHandler.transform.localScale.y * -1,
			this.robert.actAnimationHandler.transform.localScale.z);
			isRobertFlipped = !isRobertFlipped;

			if(isRobertFlipped)
			{
				PCRobert.isFlipped = true;
			}
			else
			{
				PCRobert.isFlipped = false;
			}
			
			
				// While the left anchor still equals its saved value, both anchors are scaled by
				// (1, 0), which keeps x and sets y to 0, so (40, 120) becomes (40, 0). Once they
				// differ, both saved values are restored.
				if(normalBubblePosRobertL == this.robert.charBubbleAnchorPointL)
				{
				robert.charBubbleAnchorPointR.Scale(new Vector2(1, 0));
				robert.charBubbleAnchorPointL.Scale(new Vector2(1, 0));
				} 
			else
			{
				robert.charBubbleAnchorPointL = normalBubblePosRobertL;
				robert.charBubbleAnchorPointR = normalBubblePosRobertR;
				}
			
			
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "checkRobertUpstairs")
		{
			// Robert may go downstairs only while hotspot GO_110.20 is active in LS110. The
			// checkRobertDownstairs branch mirrors this with GO_110.10 and the upstairs script.
			if(GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_110.20", "LS110"))
			{
				ScriptHandler tmpScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, null);
				myScript = this.ActScriptHandler.GetScriptWithKey("LS110-robertGoDownstairs");
				myScript.AddEventListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
				myScriptId = gCodeID;
				tmpScriptHandler.HandleScript(myScript, true);
			}
			else
			{
				SendCustomCodeInvalidFinishedEvent(gCodeID);
			}
		}
		else if(gCodeID == "checkRobertDownstairs")
		{
			if(GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_110.10", "LS110"))
			{
				ScriptHandler tmpScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, null);
				myScript = this.ActScriptHandler.GetScriptWithKey("LS110-robertGoUpstairs");
				myScript.AddEventListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
				myScriptId = gCodeID;
				tmpScriptHandler.HandleScript(myScript, true);
			}
			else
			{
				SendCustomCodeInvalidFinishedEvent(gCodeID);
			}
		}
		else if(gCodeID == "checkGuardThrowsBonbon")
		{
			// Succeeds only while the guard's currently playing animation is ANI_110.190; any
			// other animation reports invalid.
			if(kontrolleur.ActAnimationHandler.GetCurrentPlayingAnim() == "ANI_110.190")
			{
				SendCustomCodeFinishedEvent(gCodeID);
			} else {
				SendCustomCodeInvalidFinishedEvent(gCodeID);
			}
		}
		else if(gCodeID == "checkHerrklein")
		{
			// Unlike the stair checks, this branch and checkThirdTopic always run their script,
			// and the result comes through CCFinished.
			var tmpScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, null);
			myScript = this.ActScriptHandler.GetScriptWithKey("LS110-checkHerrklein");
			myScript.AddEventListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
			myScriptId = gCodeID;
			tmpScriptHandler.HandleScript(myScript, true);
		}
		else if(gCodeID == "hackIA")
		{
			// Clears the acting interaction before reporting completion.
			ActingIA = null;
			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if(gCodeID == "checkThirdTopic")
		{
			var tmpScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, null);
			myScript = this.ActScriptHandler.GetScriptWithKey("LS110-checkThirdTopic");
			myScript.AddEventListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
			myScriptId = gCodeID;
			tmpScriptHandler.HandleScript(myScript, true);
		}
		else
		{
			SendCustomCodeInvalidFinishedEvent(gCodeID);
		}
	}
	
	/// <summary>
	/// Unsubscribes first so the same script cannot report twice, then reports completion under the
	/// ID stored when the script was started.
	/// </summary>
	public void CCFinished(ScriptEvent e)
	{
		myScript.RemoveListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
		SendCustomCodeFinishedEvent(myScriptId);
	}
}
