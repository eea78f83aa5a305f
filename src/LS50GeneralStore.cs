/*
 * Builds location screen 50: SetUp loads the atlas for screen 50, and AtlasLoaded passes control
 * to the base screen. InitScreen then places objects, hotspots and four serialized characters and
 * runs the base setup steps. InitCharActivation parks the characters and makes CH_00 the player. A
 * coroutine started at the very end of InitScreen changes Hack's depth two frames later. Dialog
 * lines become speech bubbles, dialog script events either end the talk with emilsBruder or start
 * the merchant-option script block, and every custom code ID is answered as invalid.
 */
using System.Collections.Generic;
using System.Collections;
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

public class LS50GeneralStore : LocationScreen, SetUpAble
{
    [SerializeField]
    private CharacterObject emilsBruder;
    [SerializeField]
    private CharacterObject wollmaus;
    [SerializeField]
    private CharacterObject robertBeimWurf;
    [SerializeField]
    private CharacterObject hackAlsDart;

    private Script myScript;

    /**
     * set's up a new screen object
     */
    public void SetUp()
    {
        //do stuff to setup screen here
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 50);
        // The listener is attached before LoadAtlas, so it is already in place whenever the loaded
        // event is dispatched.
        actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
    }

    private void AtlasLoaded(Event e)
    {
        //dispatch new event to tell engine atlas composing has finished
        Debug.Log("Send event from LS50GeneralStore::SetUp");
        OnAtlasLoaded();
    }

    /**
     * init screen is the standard init that is executed coming from other screens or the first time the start the app
     */
    override protected void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS20_70_BGM", true);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_50.10");

        actWalkContainer.SetActCharacter(actPlayer);

        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");

        //define presence for chapter 1
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);

        //Stuff in inital active!
        AddGOObject("SingleGameObjects/LS50/GO_50.30", "GO_50.30", "MG", "startState", true);
        // GO_50.30 and GO_50.40 share a z of -2002, one step from hackAlsDart at -2001 further
        // down.
        GetObjectByID("GO_50.30").z = -2002.0f;
        // Unlike its neighbours, GO_50.40 is added with its flag false, and its hotspot is also
        // switched off further down.
        AddGOObject("SingleGameObjects/LS50/GO_50.40", "GO_50.40", "MG", "startState", false);
        GetObjectByID("GO_50.40").z = -2002.0f;
        AddGOObject("SingleGameObjects/LS50/GO_50.70", "GO_50.70", "MG", "startState", true);
        GetObjectByID("GO_50.70").z = -1;
        AddGOObject("SingleGameObjects/LS50/GO_50.90", "GO_50.90", "MG", "startState", true);
        GetObjectByID("GO_50.90").z = -5;

        //Stuff in inital pInactive!
        AddGOObject("SingleGameObjects/LS50/GO_50.100", "GO_50.100", "MG", "startState", false);
        GetObjectByID("GO_50.100").z = -5;
        // GO_50.156 is added with its flag true although it sits under the inactive heading;
        // GO_50.160 is the only object here left without a z.
        AddGOObject("SingleGameObjects/LS50/GO_50.156", "GO_50.156", "MG", "startState", true);
        GetObjectByID("GO_50.156").z = -2;
        AddGOObject("SingleGameObjects/LS50/GO_50.157", "GO_50.157", "MG", "startState", false);
        GetObjectByID("GO_50.157").z = -560;
        AddGOObject("SingleGameObjects/LS50/GO_50.160", "GO_50.160", "MG", "startState", false);

        //inital inActive Hotspots
        SetActiveStateForHotspotWithIDAndCheck("GO_50.02", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_50.05", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_50.40", false, true);
        SetActiveStateForHotspotWithIDAndCheck("GO_50.100", false, true);

        AddCharObject(emilsBruder, "CH_100", "MG", "ANI_50.40", true, string.Empty, 1.0f);
        emilsBruder.z = 10;
        AddCharObject(wollmaus, "ACT_50.60", "MG", "ANI_50.60", true, string.Empty, 1.0f);
        wollmaus.z = -2;
        // robertBeimWurf and hackAlsDart are added with false as the fifth argument, unlike
        // emilsBruder and wollmaus.
        AddCharObject(robertBeimWurf, "ACT_50.10", "MG", "ANI_50.10", false, string.Empty, 1.0f);
        robertBeimWurf.z = -6f;
        AddCharObject(hackAlsDart, "ACT_50.15", "MG", "ANI_50.30", false, string.Empty, 1.0f);
        hackAlsDart.z = -2001f;

        //resize hackman
        hack.transform.localScale = new Vector2(0.85f, 0.85f);

        // These base steps run only after every object, hotspot and character above has been
        // added, and the fade-in script follows the move to the saved entry point.
        SetupTriggerAreas();

        SetIAInteractionModes();

        SetPlayerToSavedEntryPoint();

        //do stuff if previous location screen is another screen
        HandleFadeInScriptBefore(true);

        // Started last, so the coroutine's first wait begins only after all the setup above, entry
        // point included, has run.
        StartCoroutine(SetPeckPosition());
    }

    /// <summary>
    /// Pushes Hack to z -550 when Hack is not the active player, keeping its current x and y.
    /// </summary>
    IEnumerator SetPeckPosition()
    {

        // Two end-of-frame waits put the change after the first two frames of this screen have
        // finished, so it follows everything InitScreen did.
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        // When CH_20 is the active player, Hack's position is left untouched.
        if (actPlayer.objectID != "CH_20")
        {
            hack.transform.localPosition = new Vector3(hack.transform.localPosition.x, hack.transform.localPosition.y, -550f);
        }
    }

    /**
     * setup all references like scripte handler
     */
    override protected void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS50_Kramladen_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS50_Kramladen_Robert", "CH_00");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS50_Kramladen_Hack", "CH_20");
        // Robert's file, keyed CH_00, is made active; Hack's file under CH_20 is only registered.
        ActScriptHandler.SetActiveCharScripts("CH_00");

        SetInitialWalkContainer("WalkAreas/LS50/Robert/LS50_WA_Robert", robert.objectID);
        SetInitialWalkContainer("WalkAreas/LS50/Hack/LS50_WA_Hack", hack.objectID);

    }

    /// <summary>
    /// base.InitCharActivation is not called, so activation here consists only of these two steps:
    /// parking the characters, then making CH_00 the player character.
    /// </summary>
    override protected void InitCharActivation()
    {
        //Player Character
        SetAllCharsToParkPosition("CH_00", true);
        ChangePlayerCharacter("CH_00", false, true);
    }

    override public void OnRCVDHEvent(DialogHandlerEvent e)
    {
        string sentenceKey;
        // Pads single-digit IDs to two digits: ID 3 becomes S03, while 15 stays S15, giving a
        // description ending in _S03 or _S15.
        if (e.GivenSentenceId < 10)
        {
            sentenceKey = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceKey = "S" + e.GivenSentenceId;
        }
        string mySentenceDesc = tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceKey;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, mySentenceDesc);

        // Set before the checks below, so the field names the speaker of every line, not only the
        // player's.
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
        switch (e.GivenText)
        {
            case "end_EmilsBruder_Talk":
                {
                    // EndCharTalk is given emilsBruder, the character that InitScreen added under
                    // ID CH_100.
                    EndCharTalk(emilsBruder);
                    break;
                }
            case "activateMerchantOption":
                {
                    // The listener is attached before the block starts, so
                    // DialogScriptEventFinished is registered before LS50-activateMerchantOption
                    // can finish.
                    ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                    ActScriptHandler.StartScriptBlockWithID("LS50-activateMerchantOption");
                    break;
                }
            default:
                {

                    // Any other script event text is ignored.
                    break;
                }

        }
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // This screen handles no custom codes, so each ID gets an invalid-finished event straight
        // away.
        SendCustomCodeInvalidFinishedEvent(gCodeID);

    }
}
