/*
 * Builds the Gorf rock location screen for chapter 5. SetUp loads the atlas for screen 170, and
 * AtlasLoaded passes on to OnAtlasLoaded. InitScreen starts the sound, widens the horizontal
 * hotspot detection range and records chapter progress. It then adds game objects, switches off
 * three hotspots and places several character objects at fixed scale, position and depth before
 * positioning the player. Only Robert (CH_00) has a script description file and walk area here.
 * Dialog script events end the schrof talk or start LS170 script blocks, and two custom code IDs
 * control the dance and the music.
 */
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.Script;
using RaltaVan.Sound;

using RaltaVan.LocationScreen;

using UnityEngine;

using RaltaVan.SeldevexObject;
using Event = RaltaVan.Events.Event;


public class LS170GorfRock : LocationScreen, SetUpAble
{
    /// <summary>
    /// Script whose scriptFinished listener CCFinished removes before dispatching its event.
    /// </summary>
    private Script myScript;
    // exported CharacterObjects
    [SerializeField]
    private CharacterObject schrof;

    [SerializeField]
    private CharacterObject theo;

    [SerializeField]
    private CharacterObject josephine;

    [SerializeField]
    private CharacterObject oedema;

    [SerializeField]
    private CharacterObject lukas;

    [SerializeField]
    private CharacterObject schweinsfliege;

    [SerializeField]
    private CharacterObject floss;

    public void SetUp()
    {
        // Screen number 170 selects the atlas; the listener is registered before LoadAtlas is
        // called.
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 170);
        actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas();
        return;
    }

    /// <summary>
    /// Runs when the atlas manager reports the atlas as loaded and passes on to OnAtlasLoaded.
    /// </summary>
    private void AtlasLoaded(Event e)
    {
        Debug.Log("Send event from LS170GorfRock::SetUp");
        OnAtlasLoaded();
        return;
    }

    protected override void InitScreen()
    {
        // INIT AUDIO
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS170_190_BGM", true);
        // Music loops (true); this track name is also played by LS175.
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_170.10");

        // adjust range, gui movement etc. for non perfect positioned items in creations files
        actInterfaceManager.InterfaceExtension.HotspotDetectionRangeX = 900;

        // init player
        actWalkContainer.SetActCharacter(actPlayer);

        // save the chapter that we are in and the chapter which we have passed and the progress.
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH5");
        // Along with the "CH5" entry above, reports chapter 4 as solved, passes 64 to
        // UpdateGameProgress and sets the presence to chapter 5.
        SeldevexContainer.GetTheSeldevex().achievementManager.UpdateChapterSolved(4);
        SeldevexContainer.GetTheSeldevex().achievementManager.UpdateGameProgress(64);
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter5);

        // init the GameObjects
        AddGOObject("SingleGameObjects/LS170/GO_170.60", "GO_170.60", "MG", "startState", true);
        // Both objects added with true get depth -5 right after registration, because
        // GetObjectByID needs the ID to exist.
        GetObjectByID("GO_170.60").z = -5f;
        AddGOObject("SingleGameObjects/LS170/GO_170.90", "GO_170.90", "MG", "startState", true);
        GetObjectByID("GO_170.90").z = -5f;

        // The eight objects from GO_170.140 to GO_170.210 are all added with false as the last
        // argument.
        AddGOObject("SingleGameObjects/LS170/GO_170.140", "GO_170.140", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.150", "GO_170.150", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.160", "GO_170.160", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.170", "GO_170.170", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.180", "GO_170.180", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.190", "GO_170.190", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.200", "GO_170.200", "MG", "startState", false);
        AddGOObject("SingleGameObjects/LS170/GO_170.210", "GO_170.210", "MG", "startState", false);

        // hotspots
        SetActiveStateForHotspotWithIDAndCheck("GO_170.100", false);
        // With GO_170.100 above, three hotspots get false as their active state.
        SetActiveStateForHotspotWithIDAndCheck("GO_170.106", false);
        SetActiveStateForHotspotWithIDAndCheck("GO_170.110", false);

        // init charObjects
        AddCharObject(schrof, "CH_360", "MG", "ANI_170.190");
        // schrof is scaled to 0.32 on both axes, placed at x 11, y -780 and given depth -100.
        schrof.scaleX = 0.32f;
        schrof.scaleY = 0.32f;
        schrof.x = 11;
        schrof.y = -780;
        schrof.z = -100f;
        // theo
        AddCharObject(theo, "CH_370", "MG", "ANI_170.112");
        // theo, josephine and oedema each get their ID, an x and y position and depth -5 written
        // after AddCharObject.
        theo.objectID = "CH_370";
        theo.x = -520;
        theo.y = 315;
        theo.z = -5f;
        // josephine
        AddCharObject(josephine, "CH_380", "MG", "ANI_170.110");
        josephine.objectID = "CH_380";
        josephine.x = -166;
        josephine.y = 247;
        josephine.z = -5f;
        // oedema
        AddCharObject(oedema, "CH_390", "MG", "ANI_170.111");
        oedema.objectID = "CH_390";
        oedema.x =  -676;
        oedema.y = 89;
        oedema.z = -5f;
        // lukas
        AddCharObject(lukas, "CH_400", "MG", "ANI_170.113", false);
        // lukas is added with false and gets only its ID and depth, with no position.
        lukas.objectID = "CH_400";
        lukas.z = -5f;
        // schweinsfliege
        AddCharObject(schweinsfliege, "ACT_170.100", "MG", "ANI_170.100");
        // Depth -2002 is far below every other value set in this screen.
        schweinsfliege.z = -2002f;
        // floss
        AddCharObject(floss, "ACT_170.40", "MG", "ANI_170.40", false);
        // floss, like lukas, is added with false and depth -5.
        floss.z = -5f;

        // setup anim areas
        SetupTriggerAreas();

        // Runs once every character object and trigger area is registered.
        SetIAInteractionModes();

        // start set pos and fadein
        SetPlayerToSavedEntryPoint();
        // The player is positioned before the fade-in script is handled.
        HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences()
    {
        // The general Schroffelsen script is attached first; only CH_00 gets a description file.
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS170_Schroffelsen_General");

        ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS170_Schroffelsen_Robert", "CH_00");
        // CH_00's scripts are active from the start; only Robert gets a walk container below.
        ActScriptHandler.SetActiveCharScripts("CH_00");
        // add specific walk containers to the global world element containers
        SetInitialWalkContainer("WalkAreas/LS170/Robert/LS170_WA_Robert", robert.objectID);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        // IDs under 10 get a zero: 3 gives "S03", 15 gives "S15".
        string eneteredTextSuffix;
        if (e.GivenSentenceId < 10)
        {
            eneteredTextSuffix = "S0" + e.GivenSentenceId.ToString();
        }
        else
        {
            eneteredTextSuffix = "S" + e.GivenSentenceId.ToString();
        }

        // The key joins the current sentence description and the suffix with "_", for example
        // "D_S03".
        string generatedKey = tempDH.GetCurrentSentenceDescriptionString() + "_" + eneteredTextSuffix;
        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId,
            false, false, generatedKey);

        // write down who is talking
        talkingCharacterID = e.GivenCharacterId;

        // handle specific talking char stuff
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
            // Talking, mood and transform are applied only when a player sprite with that ID
            // exists.
            PlayerSprite tempPlayer = GetPlayerObjectByID(talkingCharacterID);
            if (tempPlayer != null)
            {
                tempPlayer.StartTalkingWithKey(e.GivenMouth);
                tempPlayer.StartMood(e.GivenMood, true);
                tempPlayer.StartTransFor(e.GivenPos);
            }
        }
    }

	public override void OnRcvDHScriptEvent(DialogHandlerEvent e) {
        // Blocks are started after the DialogScriptEventFinished listener is added; other texts
        // are ignored.
        switch (e.GivenText) {
            case "end_Schrof_Talk":
                // Unlike the other cases, ending the schrof talk starts no script block.
                EndCharTalk(schrof);
                break;

            case "activateGorfOptions":
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS170-activateGorfOptions");
                break;

            case "gorfsSing":
                // Music fades out before the singing block starts; the "fadeMusicIn" custom code
                // can bring it back.
                SoundManager.GetSharedSoundManager().FadeOutMusic();
                ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
                ActScriptHandler.StartScriptBlockWithID("LS170-gorfsSing");
                break;

            default:
                break;
        }
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // Each known ID runs its action, then calls SendCustomCodeFinishedEvent with that ID.
        if (gCodeID == "StopFosfosDance")
        {
            StopFosfosDancingToSong();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "fadeMusicIn")
        {
            // This screen uses the ID "fadeMusicIn"; LS160 uses "fadeInMusic", so a script needs
            // the spelling that matches the screen or it lands in the generic branch.
            SoundManager.GetSharedSoundManager().FadeInMusic();
            SendCustomCodeFinishedEvent(gCodeID);
        }
        else
        {
            // Unknown IDs still dispatch a plain finished event so the waiting side continues.
            Event e1 = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED);
            DispatchEvent(e1);
            return;
        }

        return;
    }

    // Called after a script is finished
    // Send a event over to tell the actInteractionController that the custom code was executed
    public void CCFinished(ScriptEvent e)
    {
        // The listener is removed before dispatching, so it runs once for each registration.
        myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        Event e1 = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED);
        DispatchEvent(e1);
        return;
    }

    protected override void OnCHChangeFinished()
    {
        // method that is called after all chars have acted

        // inventory owner is ch_00 afterwards in all situations
        base.OnCHChangeFinished();
        // Set after the base call, so CH_00 owns the inventory whatever the base method set.
        GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
    }
}
