/*
 * Builds the close-up of five wall tableaus, each of which can sit in one of five slots, and
 * checks whether they form the solved arrangement. SetUp loads the screen's atlas and, once it
 * reports loaded, hands control to the inherited screen setup, which runs InitScreen to add the
 * tableau graphics and register the hotspots. The saved active state of twenty-five slot hotspots
 * decides which slot each tableau occupies. SetTableauPositions reads that state and moves the
 * graphics, both at init and on the "setPositions" custom code. The "checkCombination" code tests
 * the diagonal hotspots, and on the first success it plays a script whose end is reported through
 * CCFinished.
 */
using UnityEngine;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Script;
using RaltaVan;
using RaltaVan.Interface;
using RaltaVan.Animation;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using Event = RaltaVan.Events.Event;


/// <summary>
/// Location screen LS195: tableaus at wall
/// </summary>
public class LS195Tableaus: LocationScreen, RaltaVan.SetUpAble {

    /// <summary>
    /// Script started on the first correct combination; CCFinished unsubscribes from it when it
    /// ends.
    /// </summary>
    Script myScript;
    [SerializeField]
    GameObject symbolParticles;
    /// <summary>
    /// Custom code ID kept while that script runs, so CCFinished can report the same ID when the
    /// script finishes.
    /// </summary>
    string myScriptId = string.Empty;

    /// <summary>
    /// Index i pairs with hotspotsTableau(i+1); SetTableauPositions moves graphic i according to
    /// that array.
    /// </summary>
    string[] tableauGraphics = { "GO_195.310", "GO_195.320", "GO_195.330", "GO_195.340", "GO_195.350" };
    /// <summary>
    /// Slot coordinates, where index j matches the j-th entry of every hotspot array. The Vector2
    /// literals convert to Vector3 with z 0, and only x and y are copied onto the graphics.
    /// </summary>
    Vector3[] tableauPositions = { new Vector2(12, -534), new Vector2(381, -53), new Vector2(818, -562), new Vector2(1176, -70), new Vector2(1555, -536) };
    /// <summary>
    /// One array per tableau, with one hotspot per slot: an active hotspot at index j puts this
    /// tableau into slot j. For example, GO_195.20 being active places GO_195.310 at (12, -534).
    /// </summary>
    string[] hotspotsTableau1 = { "GO_195.20", "GO_195.80", "GO_195.140", "GO_195.200", "GO_195.260" };
	string[] hotspotsTableau2 = { "GO_195.30", "GO_195.90", "GO_195.150", "GO_195.210", "GO_195.270" };
	string[] hotspotsTableau3 = { "GO_195.40", "GO_195.100", "GO_195.160", "GO_195.220", "GO_195.280" };
	string[] hotspotsTableau4 = { "GO_195.50", "GO_195.110", "GO_195.170", "GO_195.230", "GO_195.290" };
	string[] hotspotsTableau5 = { "GO_195.60", "GO_195.120", "GO_195.180", "GO_195.240", "GO_195.300" };

    public void SetUp()
    {
        // AtlasLoaded is registered before LoadAtlas is called, so the loaded event already has a
        // listener when it fires.
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 195);
        actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);
    }
    void AtlasLoaded(Event e)
    {
        Debug.Log("Send event from LS195Tableaus::SetUp");
        OnAtlasLoaded();
    }

    
	// virtual and inherited functions
    protected override void InitScreen()
    {
		SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS170_190_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_195.10");
		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH5");
		SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter5);

        // The screen is flagged as a close-up before the interface refresh, so the update sees the
        // new mode.
        actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
		GameContainer.GetGC().ActInterface.UpdateInterface();

        // Each tableau graphic gets z -5 right after it is added; GO_195.340 is the only one added
        // with true as the last argument.
        AddGOObject("SingleGameObjects/LS195/GO_195.310", "GO_195.310", "MG", "startState", false);
        GetObjectByID("GO_195.310").z = -5;
        AddGOObject("SingleGameObjects/LS195/GO_195.320", "GO_195.320", "MG", "startState", false);
        GetObjectByID("GO_195.320").z = -5;
        AddGOObject("SingleGameObjects/LS195/GO_195.330", "GO_195.330", "MG", "startState", false);
        GetObjectByID("GO_195.330").z = -5;
        AddGOObject("SingleGameObjects/LS195/GO_195.340", "GO_195.340", "MG", "startState", true);
        GetObjectByID("GO_195.340").z = -5;
        AddGOObject("SingleGameObjects/LS195/GO_195.350", "GO_195.350", "MG", "startState", false);
        GetObjectByID("GO_195.350").z = -5;

        AddGOObject("SingleGameObjects/LS195/GO_195.370", "GO_195.370", "MG", "startState", false);
        GetObjectByID("GO_195.370").z = -5;
        // The particles are parented to GO_195.370 so that they follow that object's transform.
        symbolParticles.transform.SetParent(GetObjectByID("GO_195.370").transform);

        // Registers GO_195.10 and most of the slot hotspots, each with the flags false and true.
        SetActiveStateForHotspotWithIDAndCheck("GO_195.10", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.20", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.30", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.40", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.60", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.80", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.90", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.100", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.110", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.120", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.140", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.150", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.160", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.170", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.180", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.200", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.210", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.220", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.230", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.240", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.260", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.270", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.280", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.290", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_195.300", false, true);
        
        // Positions are applied only after the graphics exist, because SetTableauPositions looks
        // them up by ID.
        SetTableauPositions();
        SetIAInteractionModes();
        SetPlayerToSavedEntryPoint();
        HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS195_Tafelhalterung_General");
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS195_Tafelhalterung_Robert", "CH_00");
        ActScriptHandler.SetActiveCharScripts("CH_00");
    }

    protected override void InitCharActivation()
    {
        SetAllCharsToParkPosition(string.Empty, true);
        ChangePlayerCharacter("CH_00", true, true);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        string placeHolder = "000";
        // Builds a two-digit sentence tag: 7 becomes "S07" and 12 becomes "S12". The tag is
        // appended to the current sentence description to name the bubble's log entry, for example
        // "<description>_S07".
        if (e.GivenSentenceId < 10)
        {
            placeHolder = "S0" + (e.GivenSentenceId).ToString();
        }
        else
        {
            placeHolder = "S" + (e.GivenSentenceId).ToString();
        }

        string logDescription = tempDH.GetCurrentSentenceDescriptionString() + "_" + placeHolder;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, logDescription);
		
        talkingCharacterID = e.GivenCharacterId;

        // Only CH_00 and CH_10 are animated through actPlayer; for any other speaker the method
        // returns once the bubble is shown.
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
			actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        if (talkingCharacterID != "CH_00" && talkingCharacterID != "CH_10")
            return;

		actPlayer.StartMood(e.GivenMood, true);
		actPlayer.StartTransFor(e.GivenPos);
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // Re-applies the slot positions from the current hotspot state, then reports back through
        // the invalid-finished event.
        if (gCodeID == "setPositions")
        {
            SetTableauPositions();
            SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
        else if (gCodeID == "checkCombination")
        {
            // The puzzle counts as solved when tableau n sits in slot n. GO_195.20, .90, .160,
            // .230 and .300 are the (i, i) entries of the five arrays.
            if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_195.20", "LS195") &&
                GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_195.90", "LS195") &&
                GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_195.160", "LS195") &&
                GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_195.230", "LS195") &&
                GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_195.300", "LS195"))
            {
                // Setting "tableausCorrect" to "YES" on the first success means the reward script
                // plays only once; later solved checks finish immediately.
                if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("tableausCorrect") == "EMPTY")
                {
                    GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("tableausCorrect", "YES");

                    // The script is looked up on ActScriptHandler but run on a new handler created
                    // with a null path. The listener is attached before HandleScript starts it,
                    // and the finished event is deferred to CCFinished.
                    ScriptHandler sHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, null);
                    myScript = ActScriptHandler.GetScriptWithKey("LS195-correctCombination");
                    myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);
                    myScriptId = gCodeID;
                    sHandler.HandleScript(myScript, true);
                }
                else
                {
                    SendCustomCodeFinishedEvent(gCodeID);
                }
            }
            else
            {
                // Any arrangement that is not solved is answered with the invalid-finished event.
                SendCustomCodeInvalidFinishedEvent(gCodeID);
            }
        }
        else
        {
            // Unknown code IDs are also answered with the invalid-finished event.
            SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
    }

    public void CCFinished(ScriptEvent e)
    {
        // Unsubscribes first so the handler no longer stays attached to the script, then reports
        // the stored code ID.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        SendCustomCodeFinishedEvent(myScriptId);
    }

    public void SetTableauPositions()
    {
        string[][] tableauArrays = { hotspotsTableau1, hotspotsTableau2, hotspotsTableau3, hotspotsTableau4, hotspotsTableau5 };

        // For each tableau i and slot j, an active hotspot moves graphic i to slot j. For example,
        // GO_195.150 is hotspotsTableau2[2], so GO_195.320 moves to (818, -562). If several
        // hotspots of one tableau are active, the highest j wins because it is written last. A
        // tableau with no active hotspot keeps its current position.
        for (int i = 0; i < tableauArrays.Length; i++)
        {
            // j runs up to tableauPositions.Length, so each hotspot array needs at least that many
            // entries.
            for (int j = 0; j < tableauPositions.Length; j++)
            {
                if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA(tableauArrays[i][j], "LS195"))
                {
                    GetObjectByID(tableauGraphics[i]).x = tableauPositions[j].x;
                    GetObjectByID(tableauGraphics[i]).y = tableauPositions[j].y;
                }
            }
        }
    }

    public override void ExitCloseUp()
    {
        // Leaving the close-up returns to LS190 at entry point EN_190.30.
        RequestChangeScreenToID("LS190", "EN_190.30");
    }
}
