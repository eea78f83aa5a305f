/*
 * Builds location screen 60: SetUp loads the atlas for screen 60, and AtlasLoaded passes control
 * to the base screen. InitScreen then places objects, hotspots and four serialized characters
 * before running the base setup steps. After the base activation, InitCharActivation sets the
 * activeLS value on Robert's player object (CH_00) to LS20, and only the custom code robertActive
 * moves it to LS60 and refreshes the character button. Dialog lines become speech bubbles, but the
 * player gets no mouth animation for lines that are just an ellipsis, and two dialog script events
 * either end the talk with molly or start the Hebbie options block.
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

public class LS60Scissory : LocationScreen, SetUpAble
{

    private Script myScript;
    [SerializeField]
    private CharacterObject molly;
    [SerializeField]
    private CharacterObject loreBackground;
    [SerializeField]
    private CharacterObject seqRobert;
    [SerializeField]
    private CharacterObject conveyourBelt;

    /**
     * set's up a new screen object
     */
    public void SetUp()
    {
        //do stuff to setup screen here
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 60);
        // The listener is attached before LoadAtlas, so it is already in place whenever the loaded
        // event is dispatched.
        actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
    }

    private void AtlasLoaded(Event e)
    {
        //dispatch new event to tell engine atlas composing has finished
        Debug.Log("Send event from LS60Scissory::SetUp");
        OnAtlasLoaded();
    }

    /**
     * init screen is the standard init that is executed coming from other screens or the first time the start the app
     */
    override protected void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS20_70_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_60.10");

        actWalkContainer.SetActCharacter(actPlayer);

        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");

        //define presence for chapter 1
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);

        // All three objects get z -5. GO_60.25 and GO_60.55 start with the flag false and have
        // their hotspots switched off below, while GO_60.50 starts true.
        AddGOObject("SingleGameObjects/LS60/GO_60.25", "GO_60.25", "MG", "startState", false);
        GetObjectByID("GO_60.25").z = -5.0f;
        AddGOObject("SingleGameObjects/LS60/GO_60.50", "GO_60.50", "MG", "startState", true);
        GetObjectByID("GO_60.50").z = -5.0f;
        AddGOObject("SingleGameObjects/LS60/GO_60.55", "GO_60.55", "MG", "startState", false);
        GetObjectByID("GO_60.55").z = -5.0f;



        //Stuff in inital pInactive!
        AddGOObject("SingleGameObjects/LS60/GO_60.140", "GO_60.140", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS60/GO_60.150", "GO_60.150", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS60/GO_60.160", "GO_60.160", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS60/GO_60.170", "GO_60.170", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS60/GO_60.500", "GO_60.500", "MG", "startState", false);

        //inital inActive Hotspots
        SetActiveStateForHotspotWithIDAndCheck("GO_60.02", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_60.05", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_60.25", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_60.55", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_60.75", false, true);

        AddCharObject(molly, "CH_110", "MG", "ANI_60.10", true, string.Empty, 1.0f);
        molly.z = -10;
        AddCharObject(loreBackground, "ACT_60.1000", "MG", "ANI_60.1005", true, string.Empty, 1.0f);
        loreBackground.z = 5;
        // seqRobert is registered as CH_00B and, unlike the other three characters, added with
        // false as the fifth argument.
        AddCharObject(seqRobert, "CH_00B", "MG", "ANI_60.55", false, string.Empty, 1.0f);
        seqRobert.z = 8f;
        AddCharObject(conveyourBelt, "ACT_60.1005", "MG", "ANI_60.1000", true, string.Empty, 1.0f);
        conveyourBelt.z = 100f;

        //resize hackman
        hack.transform.localScale = new Vector2(0.68f, 0.68f);

        // These base steps run only after every object, hotspot and character above has been
        // added, and the fade-in script follows the move to the saved entry point.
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
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS60_Schererei_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS60_Schererei_Robert", "CH_00");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS60_Schererei_Hack", "CH_20");
        // Robert's file, keyed CH_00, is made active; Hack's file under CH_20 is only registered.
        ActScriptHandler.SetActiveCharScripts("CH_00");

        SetInitialWalkContainer("WalkAreas/LS60/Robert/LS60_WA_Robert", robert.objectID);
        SetInitialWalkContainer("WalkAreas/LS60/Hack/LS60_WA_Hack", hack.objectID);

    }

    override protected void InitCharActivation()
    {
        // The assignment after the base activation leaves CH_00's activeLS at LS20 on every entry,
        // until robertActive sets it to LS60.
        base.InitCharActivation();
        GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_00").activeLS = "LS20";
    }

    override public void OnRCVDHEvent(DialogHandlerEvent e)
    {
        string sentenceKey;
        if (e.GivenSentenceId < 10)
        {
            // Pads single-digit IDs to two digits: ID 4 becomes S04, while 21 stays S21.
            sentenceKey = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceKey = "S" + e.GivenSentenceId;
        }
        string mySentenceDesc = tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceKey;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, mySentenceDesc);

        talkingCharacterID = e.GivenCharacterId;

        // A CH_00 line whose text is exactly ... gets no mouth animation, but the mood and
        // position changes below still apply to it.
        if (talkingCharacterID == "CH_00" && e.GivenText != "...")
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
        // The switch has no default branch, so texts other than these two cases are ignored.
        switch (e.GivenText)
        {
            case "end_Molly_Talk":
                {
                    // EndCharTalk is given molly, the character that InitScreen added under ID
                    // CH_110.
                    EndCharTalk(molly);
                    break;
                }
            case "switch_hebbie_options":
                {
                    // The listener is attached before the block starts, so
                    // DialogScriptEventFinished is registered before LS60-switchHebbieOptions can
                    // finish.
                    ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                    ActScriptHandler.StartScriptBlockWithID("LS60-switchHebbieOptions");
                    break;
                }
        }
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        if (gCodeID == "robertActive")
        {
            // Moves CH_00's activeLS from the LS20 set in InitCharActivation to LS60. It then has
            // the interface manager set the character button and reports the code finished at
            // once.
            GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_00").activeLS = "LS60";
            GameContainer.GetGC().ActLS.actInterfaceManager.SetCharacterButton();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else
        {
            // Any other code ID is answered as invalid immediately.
            SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
    }
}
