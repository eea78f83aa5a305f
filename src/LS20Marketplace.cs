/*
 * Sets up and runs the LS20 location screen: SetUp loads the screen's atlas and passes the loaded
 * notice to the base screen through OnAtlasLoaded. The overrides InitScreen and InitReferences
 * then place objects, characters, hotspots, scrolling, scripts and walk areas. At run time, dialog
 * events draw speech bubbles and animate the player. Scripts call ExecuteCustomCodeWithID with
 * string IDs, and each ID either finishes at once, is rejected as invalid, or reports completion
 * later. Two of those later paths keep state between calls: the lore check holds myScript and
 * myScriptId until its script ends, and the postcard code holds the current and previous postcard
 * objects.
 */
using UnityEngine;
using DG.Tweening;
using Rewired;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.Script;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;
using RaltaVan.Sound;

public class LS20Marketplace : LocationScreen, SetUpAble
{
    /// <summary>
    /// Script chosen by the lore check, kept so CCFinished can remove its listener once it ends; a
    /// later lore check replaces it.
    /// </summary>
    private RaltaVan.Script.Script myScript;

    [SerializeField]
    private CharacterObject libretta;

    [SerializeField]
    private CharacterObject hempernickel;
    
    [SerializeField]
    private CharacterObject lore;

    [SerializeField]
    private CharacterObject robertVorDerLore;

    [SerializeField]
    private CharacterObject robertInDerLore;

    [SerializeField]
    private CharacterObject wollmaeuseInDerLore;

    [SerializeField]
    private CharacterObject wollmausAmBoden;

    [SerializeField]
    private CharacterObject wollmausAnWand;

    [SerializeField]
    private CharacterObject wache;

    [SerializeField]
    private CharacterObject schmitz;

    [SerializeField]
    private CharacterObject seqRobert;

    [SerializeField]
    private CharacterObject seqHack;

    /// <summary>
    /// Custom code ID whose completion waits on myScript; CCFinished reports it.
    /// </summary>
    private string myScriptId = string.Empty;
    /// <summary>
    /// ID of the latest postcard request, reported as finished when the slide-in ends, or at once
    /// for postcards that don't slide.
    /// </summary>
    private string currentPostcardCodeID = string.Empty;

    private Tween postcardTween;
    /// <summary>
    /// Postcard instance from the latest ShowPostcard call; HidePostcard(true) slides it out and
    /// destroys it.
    /// </summary>
    private GameObject currentShownPostcard;
    /// <summary>
    /// Set to the current postcard once it has fully appeared, so the next postcard destroys it
    /// only after sliding in over it.
    /// </summary>
    private GameObject previousPostcard;

    public void SetUp()
    {
        // Initiate Atlas
        this.actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 20);
        // The listener is attached before LoadAtlas, so a loaded event raised during that call
        // still reaches AtlasLoaded.
        this.actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        this.actAtlasMgr.LoadAtlas(false);
    }

    void AtlasLoaded(RaltaVan.Events.Event e)
    {
        // Hands the loaded notice on to the base screen's OnAtlasLoaded.
        Debug.Log("Send event from LS20Marketplace::SetUp");
        this.OnAtlasLoaded();
    }

    protected override void InitScreen()
    {
        // Initiate Sound
        SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS20_70_BGM", true);

        // Atmo
        SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_20.10");

        // Initiate Scrolling
        this.actScrollHandler.rightBorder = Mathf.RoundToInt(-563f * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
        // Border and speed both scale with the device multiplier and are rounded; with a
        // multiplier of 2 the right border above is -1126 and the speed is 16.
        this.actScrollHandler.scrollingSpeed = Mathf.Round(8f * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
        this.actScrollHandler.actScrollToPos = 0;
        // The scroll handler listens to its own scroll-to events, starting at position 0.
        this.actScrollHandler.AddEventListener<ScrollingEvent>(ScrollingEvent.EVENT_TYPE_SCROLL_TO, this.actScrollHandler.RecieveScrollEvent);

        // Set Chapter
        GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH1");

        // Together with the chapter entry above, this marks chapter 1 both in saved game data and
        // in the achievement manager's presence.
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter1);

        // GO_20.10
        this.AddGOObject("SingleGameObjects/LS20/GO_20.10", "GO_20.10", "MG", "startState", true);
        // x is added to the position the prefab comes with, while z is set outright.
        this.GetObjectByID("GO_20.10").x += 102f;
        this.GetObjectByID("GO_20.10").z = -1100f;

        // GO_20.120
        this.AddGOObject("SingleGameObjects/LS20/GO_20.120", "GO_20.120", "MG", "startState", true);
        this.GetObjectByID("GO_20.120").x += 438f;
        this.GetObjectByID("GO_20.120").z = -1200f;

        // GO_20.160 Hack Stuhl
        this.AddGOObject("SingleGameObjects/LS20/GO_20.160", "GO_20.160", "MG", "startState", true);
        this.GetObjectByID("GO_20.160").x += 165f;
        this.GetObjectByID("GO_20.160").z = -8f;

        // GO_20.210 Hack
        this.AddGOObject("SingleGameObjects/LS20/GO_20.210", "GO_20.210", "MG", "startState", true);
        this.GetObjectByID("GO_20.210").z = -5f;

        // GO_20.220 Libretta
        this.AddGOObject("SingleGameObjects/LS20/GO_20.220", "GO_20.220", "MG", "startState", false);
        this.GetObjectByID("GO_20.220").x += 404f;
        this.GetObjectByID("GO_20.220").z = -5f;

        // GO_20.242 Robert in der Lore
        this.AddGOObject("SingleGameObjects/LS20/GO_20.242", "GO_20.242", "MG", "startState", false);

        // GO_20.260 Wollmaus1 im mittleren Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.260", "GO_20.260", "MG", "startState", false);

        // GO_20.270 Wollmaus2 im mittleren Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.270", "GO_20.270", "MG", "startState", false);

        // GO_20.280 Wollmaus3 im rechten Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.280", "GO_20.280", "MG", "startState", false);

        // GO_20.290 Wollmaus4 im rechten Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.290", "GO_20.290", "MG", "startState", false);

        // GO_20.300 Wollmaus5 im mittleren Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.300", "GO_20.300", "MG", "startState", false);

        // GO_20.310 Wollmaus6 im rechten Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.310", "GO_20.310", "MG", "startState", false);

        // GO_20.320 Wollmaus7 im linken Loch
        this.AddGOObject("SingleGameObjects/LS20/GO_20.320", "GO_20.320", "MG", "startState", false);

        // GO_20.330 Schnipsel an der Wand
        this.AddGOObject("SingleGameObjects/LS20/GO_20.330", "GO_20.330", "MG", "startState", false);

        // All thirteen hotspots below get the same call with false and the check flag on;
        // GO_20.131 to GO_20.134 are also the states the lore check reads later.
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.02", false, true);  // Robert-Minigame
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.05", false, true);  // Fernglas-Minigame
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.70", false, true);  // Postkarte Minigame

        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.130", false, true);  // Schnipsel 1
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.131", false, true);  // Schnipsel 2
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.132", false, true);  // Schnipsel 3
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.133", false, true);  // Schnipsel 4
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.134", false, true);  // Schnipsel 5
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.155", false, true);  // Briefkasten
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.160", false, true);  // Henkersseil
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.220", false, true);  // Libretta
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.242", false, true);  // Robert in der Lore
        this.SetActiveStateForHotspotWithIDAndCheck("GO_20.245", false, true);  // Postkarte

        // Each character starts with the animation given here; hempernickel starts in ANI_20.180,
        // the animation checkHempWork tests for.
        this.AddCharObject(this.libretta, "CH_60", "MG", "Libretta_idle01", true, string.Empty, 1f);
        this.libretta.z = -10f;

        this.AddCharObject(this.hempernickel, "CH_50", "MG", "ANI_20.180", true, string.Empty, 1f);
        this.hempernickel.z = -10f;

        this.AddCharObject(this.lore, "ACT_20.10", "MG", "ANI_20.10", true, string.Empty, 1f);
        this.lore.z = 4f;

        this.AddCharObject(this.robertVorDerLore, "CH_00A", "MG", "ANI_20.120", false, string.Empty, 1f);
        this.robertVorDerLore.z = -1f;

        this.AddCharObject(this.robertInDerLore, "CH_00B", "MG", "ANI_20.20", false, string.Empty, 1f);
        this.robertInDerLore.z = 4.7f;

        this.AddCharObject(this.wollmaeuseInDerLore, "ACT_20.90", "MG", "ANI_20.81", false, string.Empty, 1f);
        this.wollmaeuseInDerLore.z = 4.5f;

        this.AddCharObject(this.wollmausAmBoden, "ACT_20.330", "MG", "ANI_20.330", true, string.Empty, 1f);
        // The two loose mice get z values in the same far range as the GO objects, unlike the
        // other characters.
        this.wollmausAmBoden.z = -1100;

        this.AddCharObject(this.wollmausAnWand, "ACT_20.60", "MG", "ANI_20.230", true, string.Empty, 1f);
        this.wollmausAnWand.z = -800f;

        this.AddCharObject(this.wache, "CH_80", "MG", "ANI_20.300", false, string.Empty, 1f);
        this.wache.z = -15;

        this.AddCharObject(this.schmitz, "CH_70", "MG", "ANI_20.340", false, string.Empty, 1f);
        this.schmitz.z = -15;

        this.AddCharObject(seqRobert, "CH_00C", "MG", "ANI_20.500", false, string.Empty, 1f);
        this.seqRobert.z = -15;

        this.AddCharObject(seqHack, "CH_20B", "MG", "ANI_20.510", false, string.Empty, 1f);
        this.seqHack.z = -20f;

        // Hack is scaled to 0.7 on this screen; the roof screen uses 0.8.
        this.hack.transform.localScale = new Vector2(0.7f, 0.7f);

        // These run last, once every object, hotspot and character above exists, and they end with
        // the player at the saved entry point and the fade-in script handled.
        this.SetupTriggerAreas();

        this.SetIAInteractionModes();

        this.SetPlayerToSavedEntryPoint();

        this.HandleFadeInScriptBefore(true);
    }

    protected override void InitReferences()
    {
        // Script
        this.ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(this.gameObject, "Data/Scripting/GO_LS20_Marktplatz_General");
        // Character lines come from one description file per ID, CH_00 and CH_20; CH_00 starts
        // active, the same ID whose lines drive the player in OnRCVDHEvent.
        this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS20_Marktplatz_Robert", "CH_00");
        this.ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS20_Marktplatz_Hack", "CH_20");
        this.ActScriptHandler.SetActiveCharScripts("CH_00");

        // Walk Areas
        this.SetInitialWalkContainer("WalkAreas/LS20/Robert/LS20_WA_Robert_1", this.robert.objectID);
        this.SetInitialWalkContainer("WalkAreas/LS20/Hack/LS20_WA_Hack", this.hack.objectID);
    }

    public override void OnRCVDHEvent(DialogHandlerEvent e)
    {
        // Sentence IDs are padded to two digits: 7 gives S07, 12 gives S12, and 123 stays S123.
        string sentenceIdString;
        if (e.GivenSentenceId < 10)
        {
            sentenceIdString = "S0" + e.GivenSentenceId;
        }
        else
        {
            sentenceIdString = "S" + e.GivenSentenceId;
        }

        // The storyboard key joins the current sentence description and the padded ID with an
        // underscore, so description X with sentence 7 gives X_S07.
        var stroyBoardString = this.tempDH.GetCurrentSentenceDescriptionString() + "_" + sentenceIdString;

        ShowSpeechBubbleWithGivenTextAndPos(e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, stroyBoardString);

        // Only lines spoken by CH_00 move the player's mouth, mood and transform; other speakers
        // just get the bubble, though their ID is still stored.
        talkingCharacterID = e.GivenCharacterId;
        if (talkingCharacterID == "CH_00")
        {
            actPlayer.StartTalkingWithKey(e.GivenMouth);
        }

        if (talkingCharacterID == "CH_00")
        {
            actPlayer.StartMood(e.GivenMood, true);
            actPlayer.StartTransFor(e.GivenPos);
        }
    }

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
        // Only the two talk-end events are handled; any other text is ignored.
        switch (e.GivenText)
        {
            case "end_Libretta_Talk":
                this.EndCharTalk(this.libretta);
                break;
            case "end_Hempernickel_Talk":
                this.EndCharTalk(this.hempernickel);
                break;
            default:
                break;
        }
    }

    public override void ExecuteCustomCodeWithID(string gCodeID)
    {
        // The work script is queued only while hempernickel still plays ANI_20.180; any other
        // animation reports the code as invalid.
        if (gCodeID == "checkHempWork")
        {
            if (hempernickel.GetActAnimationHandler().GetCurrentPlayingAnim() == "ANI_20.180")
            {
                // Queued with no delay, and the code counts as finished right away rather than
                // when the script ends.
                this.ActScriptHandler.EnqueueScript("LS20-hemp_work", 0.0f);
                this.SendCustomCodeFinishedEvent(gCodeID);
            }
            else
            {
                this.SendCustomCodeInvalidFinishedEvent(gCodeID);
            }
        }
        else if(gCodeID == "checkRobertLore")
        {
            // The four states are checked in order and only the first active one counts, so with
            // both GO_20.132 and GO_20.133 active the getOut_1Mouse script runs.
            if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_20.131", "LS20"))
            {
                // Each branch builds a new handler on this object to run a script taken from
                // ActScriptHandler, and completion waits for that script's scriptFinished event,
                // handled by CCFinished.
                ScriptHandler ScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
                myScript = ActScriptHandler.GetScriptWithKey("LS20-getOut_0Mice");
                myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);     
                myScriptId = gCodeID;

                ScriptHandler.HandleScript(myScript, false);
            }
            else if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_20.132", "LS20"))
            {
                ScriptHandler ScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
                myScript = ActScriptHandler.GetScriptWithKey("LS20-getOut_1Mouse");
                myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);  
                myScriptId = gCodeID;

                ScriptHandler.HandleScript(myScript, false);
            }
            else if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_20.133", "LS20"))
            {
                ScriptHandler ScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
                myScript = ActScriptHandler.GetScriptWithKey("LS20-getOut_2Mice");
                myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);    
                myScriptId = gCodeID;

                ScriptHandler.HandleScript(myScript, false);
            }
            else if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_20.134", "LS20"))
            {
                ScriptHandler ScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
                myScript = ActScriptHandler.GetScriptWithKey("LS20-getOut_3Mice");
                myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);       
                myScriptId = gCodeID;

                ScriptHandler.HandleScript(myScript, false);
            }
            else
            {
                // None of the four states is active, so the code is rejected.
                this.SendCustomCodeInvalidFinishedEvent(gCodeID);
            }
        }
        else if(gCodeID.Contains("ShowPostcard"))
        {
            // Any ID that contains ShowPostcard lands here, not just an exact match; ShowPostcard
            // reports completion itself.
            this.ShowPostcard(gCodeID);
        }
        else if(gCodeID == "HidePostcard")
        {
            this.HidePostcard(true);
            // Reported as finished straight away, while the slide-out still runs for one second.
            this.SendCustomCodeFinishedEvent(gCodeID);
        }
        else
        {
            this.SendCustomCodeInvalidFinishedEvent(gCodeID);
        }
    }

    /// <summary>
    /// Detaches itself before reporting, so each lore check's script triggers it once; myScriptId
    /// holds checkRobertLore whenever it has been set.
    /// </summary>
    public void CCFinished(ScriptEvent e)
    {
        this.myScript.RemoveListener<ScriptEvent>("scriptFinished", CCFinished);
        this.SendCustomCodeFinishedEvent(myScriptId);
    }

    private void ShowPostcard(string gCodeID)
    {
        this.currentPostcardCodeID = gCodeID;

        // The last character of the ID picks the prefab: ShowPostcard01 loads Postcard01 and
        // ShowPostcard3 loads Postcard03.
        string name = "Postcard0" + gCodeID.Substring(gCodeID.Length - 1);

        Object prefabAsset = Resources.Load("Prefabs/Postcards/" + name);

        if (prefabAsset != null)
        {
            this.currentShownPostcard = Instantiate(prefabAsset) as GameObject;
            // The canvas is tied to the main camera so the instantiated prefab renders in this
            // scene's view.
            this.currentShownPostcard.GetComponent<Canvas>().worldCamera = Camera.main;

            if(gCodeID == "ShowPostcard01")
            {
                var img = this.currentShownPostcard.GetComponentInChildren<UnityEngine.UI.Image>();
                RectTransform rect = img.GetComponent<RectTransform>();

                // Only ShowPostcard01 slides in: its image jumps 1920 units right, then tweens
                // back over one second before completion runs, while every other postcard
                // completes at once.
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + 1920f, rect.anchoredPosition.y);

                postcardTween = rect.DOAnchorPosX(rect.anchoredPosition.x - 1920f, 1f, false).OnComplete(OnPostcardTweenEnd);
            }
            else
            {
                OnPostcardTweenEnd();
            }
        }
    }

    void OnPostcardTweenEnd()
    {
        Debug.Log("tween end");

        // With no argument this destroys the earlier postcard, then the new one becomes the
        // previous, so each card stays on screen until the next one has fully appeared or
        // HidePostcard(true) slides it out.
        this.HidePostcard();

        this.previousPostcard = this.currentShownPostcard;

        this.SendCustomCodeFinishedEvent(currentPostcardCodeID);
    }

    private void HidePostcard(bool current = false)
    {
        // With current set, the shown card slides 1920 units left over one second and is destroyed
        // when the tween ends; otherwise only the previous card is destroyed, at once.
        if(current == true && this.currentShownPostcard != null)
        {
            var img = this.currentShownPostcard.GetComponentInChildren<UnityEngine.UI.Image>();

            RectTransform rect = img.GetComponent<RectTransform>();

            postcardTween = rect.DOAnchorPosX(rect.anchoredPosition.x - 1920f, 1f, false).OnComplete(delegate
            {
                Destroy(this.currentShownPostcard);
            });
        }
        else if(previousPostcard != null)
        {
            Destroy(this.previousPostcard);
        }
    }
}
