using System;
using System.Linq;
using DG.Tweening;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Sound;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.GameState;
using RaltaVan.Dialog;



using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Emil's headquarters, a walkable room. It has four serialized character objects and a set of
/// dialogue choices, each handled by its own script block.
/// </summary>
public class LS75EmilsHQ : LocationScreen, SetUpAble
{
    private Script myScript;
    [SerializeField]
    private LS75Regal regal;

    [SerializeField]
    private LS75Conroypuppe conroypuppe;

    [SerializeField]
    private LS75Emil emil;

    [SerializeField]
    private LS75Wache wache;

    private string myScriptId = System.String.Empty;

    public LS75EmilsHQ()
        : base()
    {
    }

    #region SetUpAble implement
    public void SetUp()
    {
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 75);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
    }

    private void AtlasLoaded(RaltaVan.Events.Event e)
    {
        Debug.Log("Send event from LS75EmilsHQ::SetUp");
        OnAtlasLoaded();
    }
    #endregion

    protected override void InitScreen()
    {
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS75_BGM");
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_75.10");

        // Reaching this room reports chapter 1 as solved and sets progress to 16. This happens
        // again on every entry, not only the first.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH2");

        // Signal achievement manager the client solved CH1 and is now playing CH2
        SeldevexContainer.GetTheSeldevex().achievementManager.UpdateChapterSolved(1);
        SeldevexContainer.GetTheSeldevex().achievementManager.UpdateGameProgress(16f);

        // Set RichPresence to CH2
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter2);

        // Widens the hotspot detection range along x to 1500 for this room.
        actInterfaceManager.InterfaceExtension.HotspotDetectionRangeX = 1500f;

        // Generate all HS dynamically
        AddGOObject("SingleGameObjects/LS75/GO_75.170", "GO_75.170", "MG", "startState", true);
        AddGOObject("SingleGameObjects/LS75/GO_75.180", "GO_75.180", "MG", "startState", true);
        AddGOObject("SingleGameObjects/LS75/GO_75.190", "GO_75.190", "MG", "startState", true);
        AddGOObject("SingleGameObjects/LS75/GO_75.200", "GO_75.200", "MG", "startState", true);

        // These hotspots are hidden here but not added here, so they must already exist in the
        // scene.
        SetActiveStateForHotspotWithIDAndCheck("GO_75.30", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_75.40", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_75.50", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_75.60", false);

        SetActiveStateForHotspotWithIDAndCheck("GO_75.140", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_75.150", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_75.160", false);

        // The last argument is false only for wache, who is added but not shown. The negative z
        // values layer the characters, with wache and conroypuppe at -160 behind emil at -100.
        AddCharObject(regal, "ACT_75.05", "MG", "ANI_75.430", true);
        regal.z = -150;

        AddCharObject(conroypuppe, "ACT_75.10", "MG", "ANI_75.20", true);
        conroypuppe.z = -160;

        AddCharObject(emil, "CH_30", "MG", "ANI_75.190", true);
        emil.z = -100;

        AddCharObject(wache, "CH_80", "MG", "ANI_210.120", false);
        wache.z = -160;

        ((PCLaura)laura).InHockerState = true;

        SetIAInteractionModes();
        SetPlayerToSavedEntryPoint();
        HandleFadeInScriptBefore(true);
    }

    #region basic init references
    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS75_Parteizentrale_General");
        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS75_Parteizentrale_Laura", "CH_10");
        ActScriptHandler.SetActiveCharScripts("CH_10");

        // The walk area is tied to laura's objectID, so laura must already be set by this point.
        SetInitialWalkContainer("WalkAreas/LS75/Laura/LS75_WA_Laura", laura.objectID);
    }

    protected override void InitCharActivation()
    {
        ChangePlayerCharacter("CH_10", true);
    }
    #endregion

    #region DH events
    public override void OnRCVDHEvent(RaltaVan.Dialog.DialogHandlerEvent e)
    {

        #region speech bubble text
        string tSentencePrefix;
        if (e.GivenSentenceId < 10)
            tSentencePrefix = "S0" + e.GivenSentenceId;
        else
            tSentencePrefix = "S" + e.GivenSentenceId;
        string designationString = tempDH.GetCurrentSentenceDescriptionString() + "_" + tSentencePrefix;
        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, designationString);
        #endregion

        talkingCharacterID = e.GivenCharacterId;

        // Dont forget! Set mouth start and give the right destinationpos to indicate the walk direction
        if (talkingCharacterID == "CH_10")
        {
            actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        if (talkingCharacterID != "CH_10")
            return;

        actPlayer.StartMood(e.GivenMood, true);
        actPlayer.StartTransFor(e.GivenPos);
    }
    #endregion

    #region DH script events

    public override void OnRcvDHScriptEvent(RaltaVan.Dialog.DialogHandlerEvent e)
    {
        switch (e.GivenText)
        {
            // Each choice starts a script block with the matching "LS75-" key. Every case adds
            // another DialogScriptEventFinished listener to ActScriptHandler, so if the handler
            // does not remove it, repeated choices stack listeners.
            case "end_Emil_Talk":
                // The talk with Emil is ended before its closing block starts, so Emil stops his
                // talk state first.
                EndCharTalk(emil);
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-endEmilDialogue");
                break;
            case "chooseBasyl":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-chooseBasyl");
                break;
            case "chooseConroy":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-chooseConroy");
                break;
            case "chooseFlutenoses":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-chooseFlutenoses");
                break;
            case "provokeEmil":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-provokeEmil");
                break;
            case "pacifyEmil":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-pacifyEmil");
                break;
            case "pressPuppet":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-pressPuppet");
                break;
            case "firstSentenceStationA":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-firstSentenceStationA");
                break;
            case "secondSentenceStationA":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-secondSentenceStationA");
                break;
            case "thirdSentenceStationA":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-thirdSentenceStationA");
                break;
            case "firstSentenceStationB":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-firstSentenceStationB");
                break;
            case "secondSentenceStationB":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-secondSentenceStationB");
                break;
            case "thirdSentenceStationB":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-thirdSentenceStationB");
                break;
            case "firstSentenceStationC":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-firstSentenceStationC");
                break;
            case "secondSentenceStationC":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-secondSentenceStationC");
                break;
            case "thirdSentenceStationC":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS75-thirdSentenceStationC");
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// No custom codes exist here, so every ID is reported as invalid.
    /// </summary>
    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        SendCustomCodeInvalidFinishedEvent(gCodeID);
    }

    /// <summary>
    /// myScript and myScriptId are never set in this class, so this handler needs myScript to be
    /// assigned before it runs.
    /// </summary>
    public void CCFinished(ScriptEvent e)
    {
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        SendCustomCodeFinishedEvent(myScriptId);
    }
}
