/*
 * Builds and runs location screen 120 and answers the dialog and custom-code requests its scripts
 * send. SetUp starts loading the screen's atlas. The loaded event reaches AtlasLoaded, which hands
 * control to the base class through OnAtlasLoaded. InitScreen then sets the music, chapter data,
 * scene objects, hotspots and characters, and places the player. The fields myScript and
 * myScriptId connect ExecuteCustomCodeWithID to CCFinished, so a script started by a custom code
 * can report that code as finished once the script ends.
 */
using UnityEngine;
using RaltaVan.GameState;
using RaltaVan.Screen;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using RaltaVan.SeldevexObject;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.Script;

public class LS120Storage : LocationScreen, SetUpAble
{

	/// <summary>
	/// myScript and myScriptId hold a single pending script and its code ID, set by the
	/// "checkLauraCrate" branch and read by CCFinished; starting another one replaces both.
	/// </summary>
	private RaltaVan.Script.Script myScript = null;
	private string myScriptId = "";

	[SerializeField] private CharacterObject greifarm;
	[SerializeField] private CharacterObject bohrtiere;
	[SerializeField] private CharacterObject wollmaus;
	[SerializeField] private CharacterObject kaefig;
	[SerializeField] private CharacterObject SEQHack;
	[SerializeField] private CharacterObject SEQLaura;
	[SerializeField] private CharacterObject lueftungsschacht;

	public void SetUp(){
		// The listener is registered before LoadAtlas is called, so it is already in place
		// whenever the loaded event is sent.
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager (this.gameObject, 120);
		actAtlasMgr.AddEventListener<RaltaVan.Events.Event> (LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas (false);

	}
	
	void AtlasLoaded(RaltaVan.Events.Event e){
		Debug.Log ("Send event from LS120Storage::SetUp");
		this.OnAtlasLoaded ();
	}

	protected override void InitScreen(){

		RaltaVan.Sound.SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS110_130_BGM", true);
		
		RaltaVan.Sound.SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_120.10");
		//initialze player character
		actWalkContainer.SetActCharacter(actPlayer);

		
		// Stores chapter 3 both in the saved custom data and in the achievement manager's presence
		// string.
		RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH3");
		RaltaVan.SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter3);
		
		// Each object is registered under the ID given as its second argument, and GetObjectByID
		// then looks it up by that same ID to set its z value.
		this.AddGOObject("SingleGameObjects/LS120/GO_120.40","GO_120.40","MG", "startState", false);
		this.GetObjectByID("GO_120.40").z = -800;
			
		AddGOObject("SingleGameObjects/LS120/GO_120.100","GO_120.100","MG", "startState", true);
		this.GetObjectByID("GO_120.100").z = -5;
		
		AddGOObject("SingleGameObjects/LS120/GO_120.112","GO_120.112","MG", "startState", false);
		this.GetObjectByID("GO_120.112").z = -5;
		
		AddGOObject("SingleGameObjects/LS120/GO_120.140","GO_120.140","MG", "startState", true);
		this.GetObjectByID("GO_120.140").z = -5;
		
		AddGOObject("SingleGameObjects/LS120/GO_120.135","GO_120.135","MG", "startState", false);
					
		this.AddGOObject("SingleGameObjects/LS120/GO_120.200","GO_120.200","MG", "startState", false);
		
		this.AddGOObject("SingleGameObjects/LS120/GO_120.210","GO_120.210","MG", "startState", false);
		

        // Sets the active state of each of these hotspot IDs to false, including GO_120.40 and
        // GO_120.135, which were added as objects just above.
        SetActiveStateForHotspotWithIDAndCheck("GO_120.05", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.07", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.40", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.50", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.52", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.55", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.57", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.58", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.90", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.135", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.152", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.155", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_120.157", false, true);


        // Each character is added with its actor ID, the "MG" layer, a starting animation and a
        // flag; SEQLaura is registered under "CH_10A", not "CH_10".
        this.AddCharObject(this.greifarm, "ACT_120.40", "MG", "ANI_120.125", true, string.Empty, 1f);
        this.greifarm.z = -1950;

        this.AddCharObject(this.bohrtiere, "ACT_120.60", "MG", "ANI_120.160", true, string.Empty, 1f);
        this.bohrtiere.z = -1955;

        this.AddCharObject(this.wollmaus, "ACT_120.290", "MG", "ANI_120.290", true, string.Empty, 1f);
        this.wollmaus.z = -1;

        this.AddCharObject(this.SEQHack, "ACT_120.200", "MG", "ANI_120.200", false, string.Empty, 1f);
        this.SEQHack.z = -950;

        this.AddCharObject(this.SEQLaura, "CH_10A", "MG", "ANI_120.130", false, string.Empty, 1f);
        this.SEQLaura.z = -900;

        this.AddCharObject(kaefig, "ACT_120.205", "MG", "ANI_120.205", false, string.Empty, 1f);
        this.kaefig.z = -1;

        this.AddCharObject(this.lueftungsschacht, "ACT_120.300", "MG", "ANI_120.265", true, string.Empty, 1f);
        this.lueftungsschacht.z = -1;

		
		// Trigger areas and interaction modes are set up before the player is placed at the saved
		// entry point and the fade-in script runs.
		SetupTriggerAreas();
		
		SetIAInteractionModes();
		
		SetPlayerToSavedEntryPoint();
		
		HandleFadeInScriptBefore(true);
	}
	

	protected override void InitReferences(){
		// Loads the screen's general script plus one description file each for CH_10 and CH_20;
		// only CH_10's scripts are made active here.
		ActScriptHandler = RaltaVan.Script.ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS120_Lager_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS120_Lager_Laura", "CH_10");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS120_Lager_Hack", "CH_20");
		ActScriptHandler.SetActiveCharScripts("CH_10");
		
		this.SetInitialWalkContainer("WalkAreas/LS120/Laura/LS120_WA_Laura_1", this.laura.objectID);
		this.SetInitialWalkContainer("WalkAreas/LS120/Hack/LS120_WA_Hack", this.hack.objectID);
	}

	protected override void InitCharActivation(){
		
		
		// The string "EMPTY" means no character was recorded when the screen changed, so play
		// falls back to CH_10. CH_20 is then marked as being in LS110.
		string actChar0  = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("changedScreenWithChar");
		if (actChar0 != "EMPTY")
		{
			ChangePlayerCharacter (actChar0,true,true);
		}
		else
		{
			ChangePlayerCharacter ("CH_10",true,true);
		}
		//init Char2
		RaltaVan.GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_20").activeLS = "LS110";
	}
	
	public override void  OnRCVDHEvent (RaltaVan.Dialog.DialogHandlerEvent e){
		


		string sentenceString;
		
		// Pads sentence IDs to two digits, so 7 becomes "S07" and 12 becomes "S12"; entryKey then
		// reads like "<description>_S07".
		if (e.GivenSentenceId < 10)
		{
			sentenceString = "S0" + e.GivenSentenceId;
		}
		else
		{
			sentenceString = "S" + e.GivenSentenceId;
		}
		
		
		string entryKey = tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceString;
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood,e.GivenSentenceId, false, false, entryKey);
		
		
		// Only CH_10 drives actPlayer's mouth, mood and position animations; any other speaker
		// gets just the speech bubble.
		talkingCharacterID = e.GivenCharacterId;
		if (talkingCharacterID == "CH_10")
		{
			actPlayer.StartTalkingWithKey(e.GivenMouth);
		}
		
		
		if (e.GivenCharacterId == "CH_10")
		{
			actPlayer.StartMood(e.GivenMood, true);
			actPlayer.StartTransFor(e.GivenPos);
		}

	}
	
	
	
	public override void OnRcvDHScriptEvent (RaltaVan.Dialog.DialogHandlerEvent e){
	
	}

	
	/// <summary>
	/// Each branch ends with a finished or an invalid-finished event, except the valid
	/// checkLauraCrate path, which leaves that to CCFinished.
	/// </summary>
	public override void ExecuteCustomCodeWithID (string gCodeID){
		
		if (gCodeID == "caramelCloud")
		{

			// Records which cloud Laura chose in the custom game data.
			RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("lauraCloud", "caramel");
			this.SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "sawdustCloud")
		{

			RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("lauraCloud", "sawdust");
			this.SendCustomCodeFinishedEvent(gCodeID);
		}

		else if (gCodeID == "peckSwitchScene")
		{
			
			// Moves CH_20 into this screen and refreshes the character button.
			RaltaVan.GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_20").activeLS = "LS120";
			RaltaVan.GameContainer.GetGC().ActLS.actInterfaceManager.SetCharacterButton();
			this.SendCustomCodeFinishedEvent(gCodeID);
		}
	

		else if (gCodeID == "lauraInBox")
		{

			// Shifts CH_10's right bubble anchor while in the box.
			RaltaVan.GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_10").charBubbleAnchorPointR = new Vector2(-300, 250);

			SendCustomCodeFinishedEvent(gCodeID);
		}
		else if (gCodeID == "lauraOutOfBox")
		{

			// Mathf.Round gives 225/4 = 56.25 → 56 and 2475/4 = 618.75 → 619, so the anchor
			// becomes (56, 619).
			RaltaVan.GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_10").charBubbleAnchorPointR = new Vector2(Mathf.Round(225f / 4), Mathf.Round(2475f / 4));

			RaltaVan.GameContainer.GetGC().ActLS.actInterfaceManager.SetCharacterButton();

			SendCustomCodeFinishedEvent(gCodeID);
		}

		else if (gCodeID == "checkLauraCrate")
        {
			// The crate script runs only when hotspot GO_120.58 is active in LS120's saved state;
			// otherwise the code is reported as invalid.
			if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_120.58", "LS120"))
			{
				
				// A new handler with no script file runs the "LS120-getOutCrate" script taken from
				// ActScriptHandler.
				RaltaVan.Script.ScriptHandler curSH = RaltaVan.Script.ScriptHandler.CreateAndAddScriptHandler(this.gameObject, null);
				
				myScript = ActScriptHandler.GetScriptWithKey("LS120-getOutCrate");

				
				// The listener is attached before HandleScript so that the script's finish is
				// caught.
				myScript.AddEventListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
				
				myScriptId = gCodeID;
				
				
				curSH.HandleScript(myScript, true);
			}
			else
			{
				SendCustomCodeInvalidFinishedEvent(gCodeID);
			}
		}
		else
		{
			SendCustomCodeInvalidFinishedEvent(gCodeID);
		}	
	
	}
	
	public void CCFinished (ScriptEvent e){
		// Removes the listener first, so it fires only once, then reports the stored code ID as
		// finished.
		myScript.RemoveListener<RaltaVan.Script.ScriptEvent>("scriptFinished", CCFinished);
		SendCustomCodeFinishedEvent(myScriptId);
	}

	
	
	
	
}
