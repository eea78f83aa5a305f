/*
 * Runs the outro location. SetUp creates the atlas manager for screen 240 and starts loading it,
 * and AtlasLoaded passes the loaded event on to the base screen. InitScreen sets up scrolling, the
 * opening music and ambience, the chapter 6 state and presence, and every scene object and
 * character with its depth, then starts the entry fade-in. InitReferences loads the location
 * script and the first walk area. During playback the script calls ExecuteCustomCodeWithID to
 * switch music parts, move characters and check achievements, and dialog events become speech
 * bubbles with talking player sprites.
 */
using Galaxy.Api;
using System;
using UnityEngine;
using RaltaVan;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Script;
using RaltaVan.Sound;
using Event = RaltaVan.Events.Event;
using SeldevexObject = RaltaVan.SeldevexObject;

public class LS240Outro : LocationScreen, SetUpAble
{
    /// <summary>
    /// Only read in CCFinished, where its scriptFinished listener is removed.
    /// </summary>
    private Script myScript;
    /// <summary>
    /// Scene characters are assigned in the Inspector; InitScreen registers each one with an ID,
    /// the MG layer and a start animation, then sets its depth.
    /// </summary>
    [SerializeField]
    private SeldevexObject.CharacterObject kamera;

    [SerializeField]
    private SeldevexObject.CharacterObject hypnoserad;

    /// <summary>
    /// Uses its own class type rather than the generic character object, but InitScreen registers
    /// it in the same way as the others.
    /// </summary>
    [SerializeField]
    private LS220LanzenwacheL lanceGuardL;

    [SerializeField]
    private SeldevexObject.CharacterObject lautsprecher;

    [SerializeField]
    private SeldevexObject.CharacterObject serophius;

    [SerializeField]
    private SeldevexObject.CharacterObject seq_laura;

    [SerializeField]
    private SeldevexObject.CharacterObject asposer1;

    [SerializeField]
    private SeldevexObject.CharacterObject asposer2;

    [SerializeField]
    private SeldevexObject.CharacterObject asposer3;

    [SerializeField]
    private SeldevexObject.CharacterObject libretta;

    [SerializeField]
    private SeldevexObject.CharacterObject kuschel;

    [SerializeField]
    private SeldevexObject.CharacterObject floetennasen;

    [SerializeField]
    private SeldevexObject.CharacterObject tribuehne_front;

    [SerializeField]
    private SeldevexObject.CharacterObject tribuehne_left;

    [SerializeField]
    private SeldevexObject.CharacterObject tribuehne_right;

    [SerializeField]
    private SeldevexObject.CharacterObject noseCover;

    [SerializeField]
    private SeldevexObject.CharacterObject fosfos;

    [SerializeField]
    private SeldevexObject.CharacterObject wind;

    [SerializeField]
    private SeldevexObject.CharacterObject emil;

    [SerializeField]
    private SeldevexObject.CharacterObject konfusius;

    [SerializeField]
    private SeldevexObject.CharacterObject mamaDolaHead;

    [SerializeField]
    private SeldevexObject.CharacterObject mamaDolaBg;

    public LS240Outro()
    {
    }

    /// <summary>
    /// The SetUpAble entry point only starts the asynchronous part; the rest of set-up continues in
    /// AtlasLoaded when the manager dispatches its loaded event.
    /// </summary>
    public void SetUp()
    {
        // Init Atlas Manager
        this.actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(base.gameObject, 240);
        // The listener is registered before LoadAtlas, so the loaded event is not missed even if
        // the load finishes inside that call.
        this.actAtlasMgr.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, new EventDispatcher.EventDelegate<RaltaVan.Events.Event>(this.AtlasLoaded));
        this.actAtlasMgr.LoadAtlas(false);
    }

    private void AtlasLoaded(Event e)
    {
        Debug.Log("Send event from LS240Outro::SetUp");
        // Hands control to the base screen's atlas-loaded handling.
        this.OnAtlasLoaded();
    }

    // Inits all members
    protected override void InitScreen()
    {
        // The border and speed scale with the device multiplier and are rounded to whole values,
        // e.g. a multiplier of 2 gives a right border of -1126 and a speed of 16.
        this.actScrollHandler.rightBorder = Mathf.RoundToInt(-563f * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
        this.actScrollHandler.scrollingSpeed = Mathf.Round(8f * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
        this.actScrollHandler.actScrollToPos = 0;
        // The scroll handler receives its own scroll-to events, so dispatching one on it moves the
        // view.
        this.actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, new EventDispatcher.EventDelegate<ScrollingEvent>(this.actScrollHandler.RecieveScrollEvent));
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part1", false);
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_220.10");
        this.actWalkContainer.SetActCharacter(this.actPlayer);


        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH6");

        // for Rich Presence
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter6);

        // Each object gets an ID, the MG layer and a start animation, and the z value set after
        // each call fixes its depth relative to the other objects.
        this.AddGOObject("SingleGameObjects/LS220/GO_220.10", "GO_220.10", "MG", "startState", true);
        this.GetObjectByID("GO_220.10").z = -5f;
        this.AddCharObject(kamera, "ACT_220.10", "MG", "ANI_220.30", true);
        kamera.z = -5f;

        this.AddCharObject(hypnoserad, "ACT_220.30", "MG", "ANI_220.40", true);
        hypnoserad.z = -5f;

        this.AddCharObject(lanceGuardL, "CH_420", "MG", "ANI_220.450", true);
        lanceGuardL.z = -800f;

        this.AddCharObject(lautsprecher, "ACT_220.300", "MG", "ANI_220.110", true);
        lautsprecher.z = 2f;

        this.AddCharObject(serophius, "CH_480", "MG", "ANI_220.670", true);
        serophius.z = 515f;

        // Added with an empty animation name, so it has no start animation.
        this.AddCharObject(seq_laura, "CH_10B", "MG", string.Empty, false);
        seq_laura.z = 501f;

        this.AddCharObject(asposer1, "CH_440", "MG", "ANI_220.2010", true);
        asposer1.z = 502f;

        this.AddCharObject(asposer2, "CH_450", "MG", "ANI_220.3080", true);
        asposer2.z = 502f;

        this.AddCharObject(asposer3, "CH_460", "MG", "ANI_220.5040", true);
        asposer3.z = 510f;

        this.AddCharObject(libretta, "CH_60B", "MG", "ANI_220.640", true);
        libretta.z = -2f;

        this.AddCharObject(kuschel, "CH_170B", "MG", "ANI_220.6120", true);
        kuschel.z = 2f;

        this.AddCharObject(floetennasen, "ACT_220.680", "MG", "ANI_220.6080", true);
        floetennasen.z = 515f;

        this.AddCharObject(tribuehne_front, "ACT_220.670", "MG", "ANI_220.6130", true);
        tribuehne_front.z = -2000f;

        this.AddCharObject(tribuehne_left, "ACT_220.660", "MG", "ANI_220.6065", true);
        // Unlike the other objects, this one also gets an x offset of 20.
        tribuehne_left.x = 20f;
        tribuehne_left.z = 10f;

        this.AddCharObject(tribuehne_right, "ACT_220.650", "MG", "ANI_220.6010", true);
        tribuehne_right.z = 503f;

        this.AddCharObject(noseCover, "ACT_240.10", "MG", "ANI_240.10", false);
        noseCover.z = 1f;

        this.AddCharObject(fosfos, "ACT_220.630", "MG", string.Empty, false);
        fosfos.z = 0f;

        this.AddCharObject(emil, "CH_30B", "MG", "ANI_220.760", true);
        emil.z = 510f;

        this.AddCharObject(konfusius, "CH_260", "MG", "ANI_220.300", true);
        konfusius.z = 495f;

        this.AddCharObject(wind, "ACT_230.80", "MG", string.Empty, false);
        wind.z = 1f;

        this.AddCharObject(mamaDolaHead, "CH_40", "MG", "SEQ_20.30", false);
        // Negating scaleX mirrors the head horizontally.
        mamaDolaHead.scaleX = mamaDolaHead.scaleX * -1f;
        mamaDolaHead.x = 1615f;
        mamaDolaHead.y = -206f;
        mamaDolaHead.z = 503f;

        // The background copies the head's mirroring, position, depth and animation so that the
        // two stay aligned.
        this.AddCharObject(mamaDolaBg, "CH_40.10", "MG", "SEQ_20.30", false);
        mamaDolaBg.scaleX = mamaDolaBg.scaleX * -1f;
        mamaDolaBg.x = 1615f;
        mamaDolaBg.y = -206f;
        mamaDolaBg.z = 503f;

        // This runs only after every object has been added; the player is then placed at the saved
        // entry point before the fade-in script starts.
        this.SetupTriggerAreas();
        
        base.SetIAInteractionModes();
        this.SetPlayerToSavedEntryPoint();
        this.HandleFadeInScriptBefore(true);
    }

    /// <summary>
    /// Loads this location's script data and chooses the starting walk area, keyed to the robert
    /// object's ID.
    /// </summary>
    protected override void InitReferences()
    {
        // Load script
        this.ActScriptHandler = RaltaVan.Script.ScriptHandler.CreateAndAddScriptHandler(base.gameObject, "Data/Scripting/GO_LS240_Outro_General");
        // Inits the current walkareaContainer

        this.SetInitialWalkContainer("WalkAreas/LS220/Robert/LS220_WA_Robert_2", this.robert.objectID);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        string nr;
        // Pads the sentence number to two digits, e.g. sentence 7 of description X gives the
        // bubble ID X_S07, and sentence 12 gives X_S12.
        if (e.GivenSentenceId < 10)
        {
            nr = "S0" + e.GivenSentenceId.ToString();
        } else
        {
            nr = "S" + e.GivenSentenceId.ToString();
        }

        String actSpeechBubbleID = tempDH.GetCurrentSentenceDescriptionString() + "_"  + nr;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, actSpeechBubbleID);
        this.talkingCharacterID = e.GivenCharacterId;
        // Only CH_00 and CH_10 are looked up as player sprites that animate mouth, mood and
        // transform; any other speaker just gets the bubble.
        if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
        {
            PlayerSprite playerSpriteWithID = this.GetPlayerObjectByID(this.talkingCharacterID);
            if (playerSpriteWithID != null)
            {
                playerSpriteWithID.StartTalkingWithKey(e.GivenMouth);
                playerSpriteWithID.StartMood(e.GivenMood, true);
                playerSpriteWithID.StartTransFor(e.GivenPos);
            }
        }
    }

    /// <summary>
    /// Dialog script events are ignored on this screen.
    /// </summary>
    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
    }

    // executes scripted Code ("CC") - will be called from "Script" of location
    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // Every recognised code ends with SendCustomCodeFinishedEvent, and an unknown code falls
        // through to the invalid-finished event, so each call sends exactly one reply to the
        // script.
        if (gCodeID == "librettaEmilFront")
        {
            // Shrinks libretta and emil to 75% and moves them to fixed local positions;
            // librettaBack restores only libretta, so emil keeps this scale and position.
            libretta.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            libretta.transform.localPosition = new Vector3(425f, -80f, 0f);
            emil.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            emil.transform.localPosition = new Vector3(515f, -130f, 0f);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "librettaBack")
        {
            libretta.transform.localScale = Vector3.one;
            // The reset puts libretta at a local z of -10, not 0.
            libretta.transform.localPosition = new Vector3(0f, 0f, -10f);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part2")
        {
            // Music parts alternate: even parts use PlaySpecialMusicWithFileName and odd parts use
            // PlayMusicWithFileName with false, and part 1 is already started in InitScreen.
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part2");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part3")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part3", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part4")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part4");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part5")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part5", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part6")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part6");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part7")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part7", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part8")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part8");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part9")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part9", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part10")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part10");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part11")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part11", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part12")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part12");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part13")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part13", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part14")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part14");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part15")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part15", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part16")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part16");
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part17")
        {
            SoundManager.GetSharedSoundManager().PlayMusicWithFileName("outro_bgm_part17", false);
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "outro_part18")
        {
            SoundManager.GetSharedSoundManager().PlaySpecialMusicWithFileName("outro_bgm_part18");
            this.SendCustomCodeFinishedEvent(gCodeID);
        } 
 
        // Achievements
        else if (gCodeID == "CheckAchie07")
        {

            // 22 dialogue IDs, D_20 through D_230 in steps of 10; Achie_07 needs every one of them
            // to have recorded data.
            string[] speedDialBtns = { "D_20", "D_30", "D_40", "D_50", "D_60", "D_70", "D_80", "D_90", "D_100", "D_110", "D_120", "D_130", "D_140", "D_150", "D_160", "D_170", "D_180", "D_190", "D_200", "D_210",  "D_220", "D_230" };
            bool allDialoguesGotTalkedTo = true;

            for (int i = 0; i < speedDialBtns.Length; i++)
            {
                bool talkedTo = true;
                string currentDialCheck = speedDialBtns[i];

                // A result of 999 counts as not talked to, and any other value counts as talked
                // to. The loop does not stop at a miss, so every entry is logged.
                int res = GameStates.GetSharedGameDataInstance().CheckForDialogueDataAvailible(currentDialCheck);
                if (res == 999)
                {
                    talkedTo = false;
                }
                
                Debug.Log("Check Dialogue Stat:" + currentDialCheck + " result:" + res + " talkedTo:" + talkedTo);
                if (!talkedTo)
                {
                    allDialoguesGotTalkedTo = false;
                }
            }
            
            if (allDialoguesGotTalkedTo == true)
            {
                Debug.Log("talked to everyone - unlock achie_07");
                SeldevexContainer.GetTheSeldevex().achievementManager.UnlockAchievementWithID("Achie_07");
            }
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else if (gCodeID == "CheckAchie08")
        {

            // Achie_08 unlocks unless the HSWasUsed entry is exactly YES; any other returned
            // value, including null, unlocks it.
            if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("HSWasUsed") != "YES")
            {
                SeldevexContainer.GetTheSeldevex().achievementManager.UnlockAchievementWithID("Achie_08");
            }
            this.SendCustomCodeFinishedEvent(gCodeID);
        } else
        {
            this.SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
    }

    /// <summary>
    /// Removes its own scriptFinished listener before it dispatches the custom-code-finished event
    /// from this screen.
    /// </summary>
    public void CCFinished(ScriptEvent e)
    {
        this.myScript.RemoveListener<ScriptEvent>("scriptFinished", new EventDispatcher.EventDelegate<ScriptEvent>(this.CCFinished));
        Event e2 = new Event(LocationScreen.EVENT_TYPE_CUSTOM_CODE_FINISHED, true);
        base.DispatchEvent(e2);
    }

    protected override void OnCHChangeFinished()
    {
        base.OnCHChangeFinished();
        // After a character change, the interface's item container is handed back to CH_00.
        GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
    }
}
