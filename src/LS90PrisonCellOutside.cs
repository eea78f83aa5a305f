/*
 * Sets up and runs the location screen outside the prison cell (screen number 90), using the same
 * atlas-then-base-class start-up as the inside cell. The Init overrides load this screen's scripts
 * and walk area, make "CH_10" the player, and place game objects, disabled hotspots and five
 * characters at fixed depths. Dialog handler events drive speech bubbles and player animation, and
 * dialog script events start named script blocks. The one custom code ID runs a script through a
 * separate handler and reports completion only once that script finishes, using the myScript and
 * myScriptId fields as shared state between ExecuteCustomCodeWithID and CCFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.Achievements;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.Events;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using UnityEngine.EventSystems;


public class LS90PrisonCellOutside : LocationScreen, SetUpAble
{
	/// <summary>
	/// Hold the running custom-code script and its code ID between ExecuteCustomCodeWithID and
	/// CCFinished; a second call before the first script finishes overwrites both.
	/// </summary>
	private Script myScript;
	string myScriptId;
	
	[SerializeField]
	private CharacterObject kaktuswache;
	
	[SerializeField]
	private CharacterObject ratte;

	[SerializeField]
	private CharacterObject walkingGuard;
	
	[SerializeField]
	private CharacterObject rohrbruch;

	[SerializeField]
	private CharacterObject celldoor;

    public void SetUp()
    {
        // The listener is added before LoadAtlas so a load that completes inside that call is not
        // missed.
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 90);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);
    }

	void AtlasLoaded(RaltaVan.Events.Event e)
	{
		Debug.Log("Send event from LS90PrisonCellOutside::SetUp");
		
		OnAtlasLoaded();
	}

    protected override void InitScreen() 
    {
        // Plays the same music file as screen 80, with this screen's own ambience.
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS80_100_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_90.10");

        actWalkContainer.SetActCharacter(actPlayer);

        // Widens the horizontal hotspot detection range of the interface extension to 1500 for
        // this screen.
        actInterfaceManager.InterfaceExtension.HotspotDetectionRangeX = 1500.0f;

        // set CustomDataSet for chaptering achievements
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH2");
				
        IAchievementManager achman = SeldevexContainer.GetTheSeldevex().achievementManager;
		achman.SetPresenceString(RichPresenceEnum.chapter2);

        // Depths are applied by ID right after each add; the remaining objects keep the z they
        // were added with.
        AddGOObject("SingleGameObjects/LS90/GO_90.65", "GO_90.65", "MG", "startState", false);
        GetObjectByID("GO_90.65").z = -1902.0f;
        AddGOObject("SingleGameObjects/LS90/GO_90.80", "GO_90.80", "MG", "startState", false);
        GetObjectByID("GO_90.80").z = -1900.0f;
        AddGOObject("SingleGameObjects/LS90/GO_90.90", "GO_90.90", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS90/GO_90.100", "GO_90.100", "MG", "startState", false);

		AddGOObject("SingleGameObjects/LS90/GO_90.110", "GO_90.110", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS90/GO_90.280", "GO_90.280", "MG", "startState", false);
		AddGOObject("SingleGameObjects/LS90/GO_90.310", "GO_90.310", "MG", "startState", false);

		// These hotspots start inactive.
		SetActiveStateForHotspotWithIDAndCheck("GO_90.40", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.65", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.75", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.80", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.140", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.152", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.160", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.162", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.170", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.172", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.180", false, true);
		SetActiveStateForHotspotWithIDAndCheck("GO_90.182", false, true);
		
		// Every character here is added with its starting animation and then given a fixed depth.
		AddCharObject(kaktuswache, "CH_130", "MG", "ANI_90.30", true, string.Empty, 1.0f);
		kaktuswache.z = -1905.0f;
		
		AddCharObject(walkingGuard, "CH_140", "MG", "ANI_90.100", true, string.Empty, 1.0f);
		walkingGuard.z = -1910.0f;
		
		AddCharObject(ratte, "ACT_90.30", "MG", "ANI_90.180", true, string.Empty, 1.0f);
		ratte.z = -1905.0f;
		
		AddCharObject(rohrbruch, "ACT_90.40", "MG", "ANI_90.600", true, string.Empty, 1.0f);
		rohrbruch.z = -2002.0f;	
		
		AddCharObject(celldoor, "ACT_90.10", "MG", "ANI_90.10", true, string.Empty, 1.0f);
		celldoor.z = -1900.0f;
				
		// The player is placed at the saved entry point after triggers and interaction modes
		// exist, and the fade-in runs last.
		SetupTriggerAreas();  
		SetIAInteractionModes();
		SetPlayerToSavedEntryPoint();
		   
		HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences() 
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS90_Zelle_Aussen_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS90_Zelle_Aussen_Laura", "CH_10");
		ActScriptHandler.SetActiveCharScripts("CH_10");

        // Walk areas start with the file for the inherited laura object.
        SetInitialWalkContainer("WalkAreas/LS90/Laura/LS90_WA_Laura", laura.objectID);
	}

	protected override void InitCharActivation() 
    {
        // All characters are parked before "CH_10" becomes the player.
        SetAllCharsToParkPosition(string.Empty, true);
		
        ChangePlayerCharacter("CH_10", true, true);
    }

	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		string scriptSentenceName;
        // Pads the sentence number to two digits, e.g. id 4 gives "S04", before joining it to the
        // sentence description.
        if (e.GivenSentenceId < 10)
            scriptSentenceName = "S0" + e.GivenSentenceId;
        else
            scriptSentenceName = "S" + e.GivenSentenceId;

        string givenSentenceName = tempDH.GetCurrentSentenceDescriptionString() + "_" + scriptSentenceName;
                
        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, givenSentenceName);

        talkingCharacterID = e.GivenCharacterId;
        // Unlike screen 80, the mouth animation starts for every player line, including "...".
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
            actPlayer.StartTalkingWithKey(e.GivenMouth);

        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
			actPlayer.StartMood(e.GivenMood, true);            
            actPlayer.StartTransFor(e.GivenPos);
        }
    }
    
	public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
	{
		// Unlisted event texts are ignored; each script case attaches DialogScriptEventFinished
		// before starting its block.
		switch (e.GivenText)
		{
			case "end_Wache1833_Talk":
			EndCharTalk(kaktuswache);
			break;
			
			case "activateLibrettaCactus":	
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS90-aktiviereLibrettaKaktusThema");		
			break;
			
			case "bestelleErbsen":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS90-bestelleErbsen");
			break;
			
			case "bestelleFleischsuppeMBlaubeerpudding":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS90-bestelleFleischsuppeMBlaubeerpudding");
			break;
			
			case "bestelleFleischsuppeOBlaubeerpudding":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS90-bestelleFleischsuppeOBlaubeerpudding");
			break;
			
			case "bestelleTomatengericht":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS90-bestelleTomatengericht");
			break;
			
			case "bestelleObstsalat":
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			ActScriptHandler.StartScriptBlockWithID("LS90-bestelleObstsalat");
			break;
		}
	}

	public override void ExecuteCustomCodeWithID(string gCodeID) 
	{
		if (gCodeID == "deleteExistingMeal")
		{
			// The script is looked up on ActScriptHandler but run on a freshly created handler
			// with no script file.
			ScriptHandler tempScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
			myScript = ActScriptHandler.GetScriptWithKey("LS90-entferneGerichtVorKlappe");
			// The finished event for this code ID is withheld until CCFinished is called when the
			// script finishes.
			myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);
			// The ID is stored before HandleScript so it is already set if the script finishes
			// inside that call.
			myScriptId = gCodeID;
			tempScriptHandler.HandleScript(myScript, true);
		}
		else
			SendCustomCodeInvalidFinishedEvent(gCodeID);
	}

	public void CCFinished(ScriptEvent e)
	{
		// Detaches first so a later run of the same script does not call this handler again, then
		// reports the stored code ID as finished.
		myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);

		SendCustomCodeFinishedEvent(myScriptId);
	}
}
