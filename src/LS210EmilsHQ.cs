/*
 * Sets up a chapter 6 location screen: it plays its music and atmosphere, adds two game objects
 * and three characters, disables three hotspots and places the player at the saved entry point.
 * The choice between two atmosphere tracks is kept in the "AtmoHQ" game data entry. The
 * "AtmoStep2" custom code sets that entry, so later visits play the second track. Custom codes are
 * handled by id, and after a character change the item container is given back to CH_00.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;

public class LS210EmilsHQ : LocationScreen, SetUpAble
{
    private Script myScript;

    [SerializeField]
    private RaltaVan.SeldevexObject.CharacterObject emil;
    [SerializeField]
    private RaltaVan.SeldevexObject.CharacterObject bugs;
    [SerializeField]
    private RaltaVan.SeldevexObject.CharacterObject hack_seq;

    /// <summary>
    /// Creates the atlas manager for screen 210, routes its loaded event through AtlasLoaded to
    /// OnAtlasLoaded, and starts loading.
    /// </summary>
    public void SetUp()
    {
        // create atlas manager
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 210);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, this.AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);

    }

    private void AtlasLoaded(RaltaVan.Events.Event e)
    {
        Debug.Log("Send event from LS210EmilsHQ::SetUp");
        this.OnAtlasLoaded();

    }

    protected override void InitScreen()
    {
        //play music
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS210_230_BGM", true);

        //set player to the correct position
        this.actWalkContainer.SetActCharacter(this.actPlayer);

        //set current chapter
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH6");
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter6);

        // Each added object and character gets its z value right after being added.
        this.AddGOObject(@"SingleGameObjects/LS210/GO_210.60", "GO_210.60", "MG", "startState", true);
        this.GetObjectByID("GO_210.60").z = -5;

        this.AddGOObject(@"SingleGameObjects/LS210/GO_210.110", "GO_210.110", "MG", "startState", true);
        this.GetObjectByID("GO_210.110").z = -2001;

        // These three hotspots are made inactive on every entry to the screen.
        this.SetActiveStateForHotspotWithIDAndCheck("GO_210.102", false);
        this.SetActiveStateForHotspotWithIDAndCheck("GO_210.105", false);
        this.SetActiveStateForHotspotWithIDAndCheck("GO_210.130", false);

        AddCharObject(emil, "CH_30", "MG", "ANI_75.190", true);
        emil.z = -70;

        AddCharObject(bugs, "ACT_210.10", "MG", "ANI_210.40", true);
        bugs.z = -5;

        AddCharObject(hack_seq, "CH_20B", "MG", "ANI_210.90", true);
        hack_seq.z = -71;

        this.SetupTriggerAreas();
        this.SetIAInteractionModes();
        this.SetPlayerToSavedEntryPoint();
        this.HandleFadeInScriptBefore(true);
        this.InitAtmo();
    }

    /// <summary>
    /// Loads the general script file and the CH_00 character script, and gives robert and laura the
    /// same walk area file.
    /// </summary>
    protected override void InitReferences()
    {
        //script stuff
        this.ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS210_Parteizentrale_General");
        this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS210_Parteizentrale_Robert", "CH_00");
        this.ActScriptHandler.SetActiveCharScripts("CH_00");

        //walkareas
        this.SetInitialWalkContainer("WalkAreas/LS210/Robert/LS210_WA_Robert", robert.objectID);
        this.SetInitialWalkContainer("WalkAreas/LS210/Robert/LS210_WA_Robert", laura.objectID);
    }
    
    /// <summary>
    /// "EMPTY" means the entry was never set, and plays the first track. "true" plays the second
    /// track. Any other value plays no atmosphere.
    /// </summary>
    private void InitAtmo()
    {
        if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoHQ") == "EMPTY")
        {
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_210.10");
        }
        else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("AtmoHQ") == "true")
        {
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_210.20");
        }
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        //here we have got a speech
        string sentenceNumber = string.Empty;

        if (e.GivenSentenceId < 10)
        {
            sentenceNumber = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceNumber = "S" + e.GivenSentenceId;
        }

        string newSentenceId = tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceNumber;

        this.ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, newSentenceId);

        this.talkingCharacterID = e.GivenCharacterId;

        // Only CH_00 and CH_10 are animated, and only when a player sprite with that id exists.
        if (this.talkingCharacterID == "CH_00" || this.talkingCharacterID == "CH_10")
        {
            PlayerSprite sprite = GetPlayerObjectByID(this.talkingCharacterID);

            if (sprite != null)
            {
                sprite.StartTalkingWithKey(e.GivenMouth);
                sprite.StartMood(e.GivenMood, true);
                sprite.StartTransFor(e.GivenPos);
            }
        }
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
    }

    /// <summary>
    /// "StopFosfosDance" and "AtmoStep2" report completion under their own id. Any other id
    /// dispatches a plain custom-code-finished event.
    /// </summary>
    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        if (gCodeID == "StopFosfosDance")
        {
            StopFosfosDancingToSong();

            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "AtmoStep2")
        {
            // The flag is saved so that InitAtmo picks the second track on later visits.
            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("AtmoHQ", "true");
            SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_210.20");

            SendCustomCodeFinishedEvent(gCodeID);
        }
        else
        {
            RaltaVan.Events.Event e = new RaltaVan.Events.Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
            this.DispatchEvent(e);
        }
    }

    public void CCFinished(ScriptEvent e)
    {
        // Detaches from the script held in myScript, then dispatches a custom-code-finished event.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", this.CCFinished);

        RaltaVan.Events.Event eve = new RaltaVan.Events.Event(EVENT_TYPE_CUSTOM_CODE_FINISHED, true, null);
        this.DispatchEvent(eve);
    }

    protected override void OnCHChangeFinished()
    {
        // After the base handling, the item container owner is set back to CH_00.
        base.OnCHChangeFinished();

        GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
    }
}
