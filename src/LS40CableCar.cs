/*
 * Builds location screen 40: SetUp starts loading the screen's atlas, and when the atlas manager
 * reports it loaded, control passes to the base screen through OnAtlasLoaded. InitScreen then
 * starts sound, records chapter one in the shared game data, and places game objects, hotspots and
 * four serialized characters. It then hands over to the base steps for triggers, interaction
 * modes, the entry point and the fade-in script. Dialog lines become speech bubbles, and the one
 * custom code handled, checkRobertBarrier, runs a script and reports back only when that script
 * finishes, with the two script fields as state shared by ExecuteCustomCodeWithID and CCFinished.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.Script;
using RaltaVan.GameState;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using RaltaVan.Localization;
using Event = RaltaVan.Events.Event;

public class LS40CableCar : LocationScreen, SetUpAble
{

    /// <summary>
    /// Script started by checkRobertBarrier, kept so CCFinished can remove its listener from the
    /// same object it was added to.
    /// </summary>
    private Script myScript;
    /// <summary>
    /// Code ID that CCFinished reports back; it stays empty until checkRobertBarrier first starts
    /// the barrier script.
    /// </summary>
    private string myScriptId = string.Empty;

    [SerializeField]
    private CharacterObject windmesser;
    [SerializeField]
    private CharacterObject vogel;
    [SerializeField]
    private CharacterObject gondel;
    [SerializeField]
    private CharacterObject schranke;

    /**
     * set's up a new screen object
     */
    public void SetUp()
    {
        //do stuff to setup screen here
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 40);
        // The listener is attached before LoadAtlas, so it is already in place whenever the loaded
        // event is dispatched.
        actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
    }

    private void AtlasLoaded(Event e)
    {
        //dispatch new event to tell engine atlas composing has finished
        Debug.Log("Send event from LS40CableCar::SetUp");
        OnAtlasLoaded();
    }

    /**
     * init screen is the standard init that is executed coming from other screens or the first time the start the app
     */
    override protected void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS20_70_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_40.10");
        
        actWalkContainer.SetActCharacter(actPlayer);

        // Written on every entry to this screen, so the shared data names chapter one whenever the
        // player is here.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");

        //define presence for chapter 1
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);

        //Stuff in inital active!
        AddGOObject("SingleGameObjects/LS40/GO_40.100", "GO_40.100", "MG", "startState", true);
        // The lookup relies on the AddGOObject call just before it having registered this ID, so
        // each z is set only after its object is added.
        GetObjectByID("GO_40.100").z = -2.0f;
        AddGOObject("SingleGameObjects/LS40/GO_40.170", "GO_40.170", "MG", "startState", true);
        GetObjectByID("GO_40.170").z = -5.0f;

        //Stuff in inital pInactive!
        AddGOObject("SingleGameObjects/LS40/GO_40.210", "GO_40.210", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS40/GO_40.220", "GO_40.220", "MG", "startState", false);


        //inital inActive Hotspots
        SetActiveStateForHotspotWithIDAndCheck("GO_40.02", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.05", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.20", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.40", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.50", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.60", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.70", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.90", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.120", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.125", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.170", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_40.180", false, true);

        // Each character is added first and its z assigned afterwards; the four values differ
        // widely, from -920 for schranke to 1 for gondel.
        AddCharObject(windmesser, "ACT_40.10", "MG", "ANI_40.25", true, string.Empty, 1.0f);
        windmesser.z = -5;
        AddCharObject(vogel, "ACT_40.30", "MG", "ANI_40.90", true, string.Empty, 1.0f);
        vogel.z = -8;
        AddCharObject(gondel, "ACT_40.20", "MG", "ANI_40.30", true, string.Empty, 1.0f);
        gondel.z = 1;
        AddCharObject(schranke, "ACT_40.40", "MG", "ANI_40.150", true, string.Empty, 1.0f);
        schranke.z = -920;

        //resize hackman
        hack.transform.localScale = new Vector2(0.82f, 0.82f);

        // These base steps run only after every object, hotspot and character above has been
        // added, and the fade-in script comes last, once the player stands at the saved entry
        // point.
        SetupTriggerAreas();

        SetIAInteractionModes();

        SetPlayerToSavedEntryPoint();

        //do stuff if previous location screen is another screen
        HandleFadeInScriptBefore(true);
    }

    /**
     * setup all references like scripte handler
     */
    override protected void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS40_Seilbahn_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS40_Seilbahn_Robert", "CH_00");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS40_Seilbahn_Hack", "CH_20");
        // Only Robert's file, keyed CH_00, is made active here; Hack's file under CH_20 is
        // registered but not activated.
        ActScriptHandler.SetActiveCharScripts("CH_00");

        SetInitialWalkContainer("WalkAreas/LS40/Robert/LS40_WA_Robert_2", robert.objectID);
        SetInitialWalkContainer("WalkAreas/LS40/Hack/LS40_WA_Hack", hack.objectID);
    }

    override public void OnRCVDHEvent(DialogHandlerEvent e)
    {
        string sentenceKey;
        // Pads single-digit IDs to two digits: ID 7 becomes S07, while 12 stays S12 and 100
        // becomes S100.
        if (e.GivenSentenceId < 10)
        {
            sentenceKey = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceKey = "S" + e.GivenSentenceId;
        }
        // The key is appended with an underscore, so ID 7 yields the current sentence description
        // followed by _S07.
        string mySentenceDesc = tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceKey;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, mySentenceDesc);

        // Set before the checks below, so the field names the speaker of every line, including
        // lines by other characters.
        talkingCharacterID = e.GivenCharacterId;

        if (talkingCharacterID == "CH_00")
        {
            actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        //do other things ...
        if (e.GivenCharacterId != "CH_00")
        {
            // Lines by anyone other than CH_00 end here, so mood and position changes are applied
            // to the player alone.
            return;
        }

        actPlayer.StartMood(e.GivenMood, true);
        actPlayer.StartTransFor(e.GivenPos);
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
        //nothing to do here now
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {

        if (gCodeID == "checkRobertBarrier")
        {
            // The barrier script runs only while the shared game state reports IA GO_40.10 in LS40
            // as active; otherwise the code is answered as invalid at once.
            if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_40.10", "LS40"))
            {
                //overwrite handler cause we have to wait until script has finished
                ScriptHandler myHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject);
                //get the script we want from our default handler
                myScript = ActScriptHandler.GetScriptWithKey("LS40-robertOpenBarrier");
                // A separate handler runs the script, which is fetched from ActScriptHandler. The
                // finished listener is attached before HandleScript starts it, so the finished
                // event for this code comes from CCFinished, not from here.
                myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);
                // Stored before the script starts, so CCFinished has the ID even if the script
                // finishes during HandleScript.
                myScriptId = gCodeID;
                myHandler.HandleScript(myScript);
            }
            else
            {
                SendCustomCodeInvalidFinishedEvent(gCodeID);
            }
        }
        else {
            // Any other code ID is answered as invalid immediately.
            SendCustomCodeInvalidFinishedEvent(gCodeID);
        }

    }

    public void CCFinished(ScriptEvent e) {
        // Removing the listener first means a later scriptFinished from the same script object
        // does not send a second finished event for this code.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        SendCustomCodeFinishedEvent(myScriptId);
    }
}
