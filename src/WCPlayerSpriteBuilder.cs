/*
 * Builds a layered, animated character sprite in two phases. BuildObject clears any earlier
 * animation handler and atlas manager, creates a fresh AnimationHandler parented under this
 * object's SeldevexSprite, attaches a new LSAtlasManager, and starts an atlas load. No animation
 * is added at that point. The handler is filled only when the shared atlas manager raises its
 * loaded event, which runs OnLoaded and then BuildCharacter. BuildCharacter stores every clip,
 * layer and sound on actAnimHandler under string keys, and those keys are what later lookups must
 * use. ResetObject destroys animHandlerGO and the LSAtlasManager component, the same two things
 * BuildObject clears before rebuilding.
 */
using UnityEngine;
using RaltaVan;
using Events = RaltaVan.Events;
using System.Collections.Generic;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;
using RaltaVan.Starling;

/// <summary>
/// Neither animHandlerGO nor actAnimHandler is declared in this class, so both are inherited
/// fields. The class also needs a SeldevexSprite on the same GameObject for BuildObject to parent
/// the handler.
/// </summary>
public class WCPlayerSpriteBuilder : ObjectBuilder
{
    public WCPlayerSpriteBuilder()
    {
    }

    /// <summary>
    /// DestroyImmediate removes the object and component before this method returns rather than at
    /// the end of the frame. A rebuild in the same frame therefore does not see the old ones.
    /// </summary>
    public override void ResetObject()
    {
        DestroyImmediate(animHandlerGO);
        DestroyImmediate(GetComponent<LSAtlasManager>());
    }

    /// <summary>
    /// Returns before any animation exists, because the animations are built only when the loaded
    /// event reaches OnLoaded. Code that reads actAnimHandler right after this call may find the
    /// handler empty.
    /// </summary>
    public override void BuildObject()
    {
        // Clears a handler object left by an earlier build before a new one is created.
        if (animHandlerGO != null)
        {
            DestroyImmediate(animHandlerGO);
        }

        // Stores the new handler in actAnimHandler. BuildCharacter checks this field for null and
        // adds nothing if it is unset.
        this.actAnimHandler = RaltaVan.Animation.AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
        // The handler is parented under this object's SeldevexSprite, so a SeldevexSprite must
        // already be on this GameObject or GetComponent returns null here.
        GetComponent<SeldevexSprite>().AddChild(this.actAnimHandler.gameObject, false);

        // Removes an atlas manager left by an earlier build, so that the create call below starts
        // on a GameObject without one.
        if (GetComponent<LSAtlasManager>() != null)
        {
            DestroyImmediate(GetComponent<LSAtlasManager>());
        }

        // Adds a new atlas manager component to this GameObject.
        LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 1);
        // The listener and the load go to the manager returned by GetSharedAtlasManager, not to a
        // reference kept from the line above.
        LSAtlasManager sharedAtlasManager = LSAtlasManager.GetSharedAtlasManager();
        // The listener is registered before LoadAtlas is called. A loaded event raised during that
        // call therefore still reaches OnLoaded.
        sharedAtlasManager.AddEventListener<Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
        sharedAtlasManager.LoadAtlas(false);
    }

    /// <summary>
    /// Handles the atlas-loaded event. The event object is ignored, and the whole character is
    /// built in one call.
    /// </summary>
    public void OnLoaded(Events.Event e)
    {
        BuildCharacter();
    }

    /// <summary>
    /// Runs only from OnLoaded, after the atlas has loaded, because every CreateMC call below names
    /// atlas symbols. Returns without doing anything if actAnimHandler was never created.
    /// </summary>
    void BuildCharacter()
    {
        if (this.actAnimHandler != null)
        {
            // Each walking direction follows the same pattern. The head clip becomes the base
            // CharacterAnimation stored under the direction key. The body clip is then added, by
            // that same key, as a layer named "test", and a sound file is attached. Because
            // AddAnimationLayer finds its target by key, it must run after AddAnimation for that
            // key.
            MovieClip movieClip = this.CreateMC("C00_A03_F_head_", 12f, false);
            CharacterAnimation newAnimation = this.CreateCharAnim("walkFront", movieClip, 0, 0, false);
            this.actAnimHandler.AddAnimation(newAnimation, "walkFront");
            movieClip = this.CreateMC("C00_A03_F_body_", 12f, false);
            this.actAnimHandler.AddAnimationLayer(movieClip, "walkFront", 0, 0, "test");
            // All five walk directions attach the same sound file with the same second argument,
            // 1.
            newAnimation.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short", 1);

            // Symbol infixes map to keys as follows: F to walkFront, FQ to walkQuarterLowerLeft, S
            // to walkLeft, BQ to walkQuarterUpperLeft, and B to walkBack.
            movieClip = this.CreateMC("C00_A03_FQ_head_", 12f, false);
            newAnimation = this.CreateCharAnim("walkQuarterLowerLeft", movieClip, 0, 0, false);
            this.actAnimHandler.AddAnimation(newAnimation, "walkQuarterLowerLeft");
            movieClip = this.CreateMC("C00_A03_FQ_body_", 12f, false);
            this.actAnimHandler.AddAnimationLayer(movieClip, "walkQuarterLowerLeft", 0, 0, "test");
            newAnimation.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short", 1);

            movieClip = this.CreateMC("C00_A03_S_head_", 12f, false);
            newAnimation = this.CreateCharAnim("walkLeft", movieClip, 0, 0, false);
            this.actAnimHandler.AddAnimation(newAnimation, "walkLeft");
            movieClip = this.CreateMC("C00_A03_S_body_", 12f, false);
            // From this direction on, the sound is attached before the body layer is added, the
            // reverse of the first two directions. Both orders occur in this method.
            newAnimation.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short", 1);
            this.actAnimHandler.AddAnimationLayer(movieClip, "walkLeft", 0, 0, "test");
            
            movieClip = this.CreateMC("C00_A03_BQ_head_", 12f, false);
            newAnimation = this.CreateCharAnim("walkQuarterUpperLeft", movieClip, 0, 0, false);
            this.actAnimHandler.AddAnimation(newAnimation, "walkQuarterUpperLeft");
            movieClip = this.CreateMC("C00_A03_BQ_body_", 12f, false);
            newAnimation.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short", 1);
            this.actAnimHandler.AddAnimationLayer(movieClip, "walkQuarterUpperLeft", 0, 0, "test");

            movieClip = this.CreateMC("C00_A03_B_head_", 12f, false);
            newAnimation = this.CreateCharAnim("walkBack", movieClip, 0, 0, false);
            this.actAnimHandler.AddAnimation(newAnimation, "walkBack");
            movieClip = this.CreateMC("C00_A03_B_body_", 12f, false);
            newAnimation.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short", 1);
            this.actAnimHandler.AddAnimationLayer(movieClip, "walkBack", 0, 0, "test");

            // From here on, most animations are built from six-entry symbol lists passed to
            // AddAnimationWithFrameBases. Front-quarter (FQ) lists hold a symbol at positions 0,
            // 2, 3, 4 and 5, with "XXX" at position 1. The third argument is false in every call.
            // The fourth is true only for standFL, standBL and talk_P01.
            List<string> keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            AddAnimationWithFrameBases(keyframeSymbols, "standFL", false, true);

            // Back-quarter (BQ) lists use a different layout: symbols only at positions 0 and 4,
            // with "XXX" at 1, 2, 3 and 5.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A01_BQ_SA00");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A01_BQ_SA00");
            keyframeSymbols.Add("XXX");
            AddAnimationWithFrameBases(keyframeSymbols, "standBL", false, true);

            // Same layout as standBL, except that position 4 holds SA01 while position 0 holds
            // SA00.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A01_BQ_SA00");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A01_BQ_SA01");
            keyframeSymbols.Add("XXX");
            AddAnimationWithFrameBases(keyframeSymbols, "idleBLaction01", false, false);
            // Looks the animation up by the key just passed to AddAnimationWithFrameBases, so the
            // two strings must stay identical. The sound is attached to the stored animation, not
            // to the symbol list. Its file name does not repeat the symbol names in the list.
            this.actAnimHandler.GetAnimByKey("idleBLaction01").PlaySoundWithFileName("CH_00/C00_A01_BQ_P01_SD", 1);

            // Position 3 holds SA03, and every other symbol position holds SA00.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("C00_A01_FQ_SA03");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            keyframeSymbols.Add("C00_A01_FQ_SA00");
            AddAnimationWithFrameBases(keyframeSymbols, "idleFLaction03", false, false);

            // Repeats SA01 in every symbol position. Like idleFLaction03, it is added without a
            // sound.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A01_FQ_SA01");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A01_FQ_SA01");
            keyframeSymbols.Add("C00_A01_FQ_SA01");
            keyframeSymbols.Add("C00_A01_FQ_SA01");
            keyframeSymbols.Add("C00_A01_FQ_SA01");
            AddAnimationWithFrameBases(keyframeSymbols, "idleFLaction01", false, false);

            // Repeats SA02 in every symbol position. Its sound follows below, with a file name
            // built on the same SA02 symbol.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A01_FQ_SA02");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A01_FQ_SA02");
            keyframeSymbols.Add("C00_A01_FQ_SA02");
            keyframeSymbols.Add("C00_A01_FQ_SA02");
            keyframeSymbols.Add("C00_A01_FQ_SA02");
            AddAnimationWithFrameBases(keyframeSymbols, "idleFLaction02", false, false);
            this.actAnimHandler.GetAnimByKey("idleFLaction02").PlaySoundWithFileName("CH_00/C00_A01_FQ_SA02_SD_V01", 1);

            // Each take and use animation repeats a single pose symbol in the front-quarter
            // layout. Each sound file is that symbol plus "_SD", in the CH_00 folder. For example,
            // C00_A04_FQ_P01 pairs with CH_00/C00_A04_FQ_P01_SD.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A04_FQ_P01");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A04_FQ_P01");
            keyframeSymbols.Add("C00_A04_FQ_P01");
            keyframeSymbols.Add("C00_A04_FQ_P01");
            keyframeSymbols.Add("C00_A04_FQ_P01");
            AddAnimationWithFrameBases(keyframeSymbols, "take01", false, false);
            this.actAnimHandler.GetAnimByKey("take01").PlaySoundWithFileName("CH_00/C00_A04_FQ_P01_SD", 1);

            // Second take pose, built the same way with the P02 symbol and its matching sound.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A04_FQ_P02");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A04_FQ_P02");
            keyframeSymbols.Add("C00_A04_FQ_P02");
            keyframeSymbols.Add("C00_A04_FQ_P02");
            keyframeSymbols.Add("C00_A04_FQ_P02");
            AddAnimationWithFrameBases(keyframeSymbols, "take02", false, false);
            this.actAnimHandler.GetAnimByKey("take02").PlaySoundWithFileName("CH_00/C00_A04_FQ_P02_SD", 1);

            // Third take pose, built the same way with the P03 symbol.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A04_FQ_P03");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A04_FQ_P03");
            keyframeSymbols.Add("C00_A04_FQ_P03");
            keyframeSymbols.Add("C00_A04_FQ_P03");
            keyframeSymbols.Add("C00_A04_FQ_P03");
            AddAnimationWithFrameBases(keyframeSymbols, "take03", false, false);
            this.actAnimHandler.GetAnimByKey("take03").PlaySoundWithFileName("CH_00/C00_A04_FQ_P03_SD", 1);

            // The use poses repeat the take pattern with A06 symbols in place of A04.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A06_FQ_P01");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A06_FQ_P01");
            keyframeSymbols.Add("C00_A06_FQ_P01");
            keyframeSymbols.Add("C00_A06_FQ_P01");
            keyframeSymbols.Add("C00_A06_FQ_P01");
            AddAnimationWithFrameBases(keyframeSymbols, "use01", false, false);
            this.actAnimHandler.GetAnimByKey("use01").PlaySoundWithFileName("CH_00/C00_A06_FQ_P01_SD", 1);

            // Second use pose, built the same way with the P02 symbol.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A06_FQ_P02");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A06_FQ_P02");
            keyframeSymbols.Add("C00_A06_FQ_P02");
            keyframeSymbols.Add("C00_A06_FQ_P02");
            keyframeSymbols.Add("C00_A06_FQ_P02");
            AddAnimationWithFrameBases(keyframeSymbols, "use02", false, false);
            this.actAnimHandler.GetAnimByKey("use02").PlaySoundWithFileName("CH_00/C00_A06_FQ_P02_SD", 1);

            // Third use pose, built the same way with the P03 symbol.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A06_FQ_P03");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A06_FQ_P03");
            keyframeSymbols.Add("C00_A06_FQ_P03");
            keyframeSymbols.Add("C00_A06_FQ_P03");
            keyframeSymbols.Add("C00_A06_FQ_P03");
            AddAnimationWithFrameBases(keyframeSymbols, "use03", false, false);
            this.actAnimHandler.GetAnimByKey("use03").PlaySoundWithFileName("CH_00/C00_A06_FQ_P03_SD", 1);

            // Built from the Ti-p1 symbol with no sound. trans_P01_idle, further down, is built
            // from the Tp1-i symbol instead.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Ti-p1");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Ti-p1");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Ti-p1");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Ti-p1");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Ti-p1");
            AddAnimationWithFrameBases(keyframeSymbols, "trans_idle_P01", false, false);

            // Uses the back-quarter layout. Its front counterpart, give_front, uses the
            // front-quarter layout, and each has a sound with its own suffix.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A05_BQ");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A05_BQ");
            keyframeSymbols.Add("XXX");
            AddAnimationWithFrameBases(keyframeSymbols, "give_back", false, false);
            this.actAnimHandler.GetAnimByKey("give_back").PlaySoundWithFileName("CH_00/C00_A05_BQ_SD_V03", 1);

            // Same A05 symbol family as give_back, built from the FQ variant.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A05_FQ");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A05_FQ");
            keyframeSymbols.Add("C00_A05_FQ");
            keyframeSymbols.Add("C00_A05_FQ");
            keyframeSymbols.Add("C00_A05_FQ");
            AddAnimationWithFrameBases(keyframeSymbols, "give_front", false, false);
            this.actAnimHandler.GetAnimByKey("give_front").PlaySoundWithFileName("CH_00/C00_A05_FQ_SD_V02", 1);

            // Only position 0 holds a symbol, and the other five are "XXX". Every mouth, eye and
            // arm layer below is attached to this animation through the key talk_P01, so it must
            // be added first.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("XXX");
            AddAnimationWithFrameBases(keyframeSymbols, "talk_P01", false, true);

            // Each mouth layer pairs a talking clip with a second symbol, given as the first
            // argument to CreateMouthLayer, and is stored on talk_P01 under a mood key. Mouth
            // clips are created with 10f, while every other CreateMC call in this method passes
            // 12f.
            movieClip = this.CreateMC("C00_A02_FQ_D01_mouth_happyTalking", 10f, false);
            AnimationMouthLayer am = this.CreateMouthLayer("C00_A02_FQ_D01_mouth_happyClosed_0291", movieClip, 0, 0);
            this.actAnimHandler.AddMouthLayer(am, "talk_P01", "happyTalking");

            // "default" repeats the happyTalking symbols, but with a new MovieClip and a new layer
            // object rather than reusing the ones already stored.
            movieClip = this.CreateMC("C00_A02_FQ_D01_mouth_happyTalking", 10f, false);
            am = this.CreateMouthLayer("C00_A02_FQ_D01_mouth_happyClosed_0291", movieClip, 0, 0);
            this.actAnimHandler.AddMouthLayer(am, "talk_P01", "default");

            // Serious mouth, stored under the key seriousTalking.
            movieClip = this.CreateMC("C00_A02_FQ_D01_mouth_seriousTalking", 10f, false);
            am = this.CreateMouthLayer("C00_A02_FQ_D01_mouth_seriousClosed_0302", movieClip, 0, 0);
            this.actAnimHandler.AddMouthLayer(am, "talk_P01", "seriousTalking");

            // The surprised, whispering and small moods follow the same pairing, each with its own
            // symbols.
            movieClip = this.CreateMC("C00_A02_FQ_D01_mouth_surprised", 10f, false);
            am = this.CreateMouthLayer("C00_A02_FQ_D01_mouth_surprised_0312", movieClip, 0, 0);
            this.actAnimHandler.AddMouthLayer(am, "talk_P01", "surprised");

            movieClip = this.CreateMC("C00_A02_FQ_D01_mouth_whisper", 10f, false);
            am = this.CreateMouthLayer("C00_A02_FQ_D01_mouth_whisperClosed_0327", movieClip, 0, 0);
            this.actAnimHandler.AddMouthLayer(am, "talk_P01", "whispering");

            movieClip = this.CreateMC("C00_A02_FQ_D01_mouth_small", 10f, false);
            am = this.CreateMouthLayer("C00_A02_FQ_D01_mouth_small_0332", movieClip, 0, 0);
            this.actAnimHandler.AddMouthLayer(am, "talk_P01", "small");

            // Eye layers are stored on talk_P01 under state keys, each with its own newly created
            // clip. Most states have a Blink partner key, for example up and upBlink.
            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_up_0326", 12f, false);
            AnimationEyesLayer ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "default");

            // "up" uses the same symbol as default, again as a separate clip and layer.
            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_up_0326", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "up");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_upBlink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "upBlink");

            // middle, down and toCam each get a Blink partner built the same way.
            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_middle_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "middle");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_middleBlink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "middleBlink");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_down_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "down");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_downBlink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "downBlink");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_toCam_0338", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "toCam");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_toCamBlink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "toCamBlink");

            // Emotion keys map to numbered symbols: Emo1 to happy, Emo2 to suspicious, Emo3 to
            // mad, Emo4 to questioning, Emo5 to shocked, Emo6 to aside, Emo7 to sad, and Emo8 to
            // upaside. Of these, only happy is stored without a Blink partner, as is default.
            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo1", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "happy");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo2_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "suspicious");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo2Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "suspiciousBlink");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo3_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "mad");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo3Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "madBlink");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo4_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "questioning");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo4Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "questioningBlink");
            
            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo5_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "shocked");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo5Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "shockedBlink");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo6_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "aside");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo6Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "asideBlink");
            
            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo7_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "sad");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo7Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "sadBlink");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo8_", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "upaside");

            movieClip = this.CreateMC("C00_A02_FQ_D01_eyes_Emo8Blink", 12f, false);
            ae = this.CreateEyesLayer(movieClip, 0, 0);
            this.actAnimHandler.AddEyesLayer(ae, "talk_P01", "upasideBlink");

            // Each arm sub layer sits on its own new GameObject, named the same as the key it is
            // stored under. The armL clip is its first layer, and armR is added as a second.
            // talk_P01 is passed both when the sub layer is created and when it is added to the
            // handler.
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA01_armL", 12f, false);
            AnimationSubLayer asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA01"), movieClip, 0, 0, true, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA01_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "SA01");

            // "default" and SA00 use the same armL and armR symbols but get separate GameObjects
            // and clips.
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA00_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("default"), movieClip, 0, 0, true, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA00_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "default");

            movieClip = this.CreateMC("C00_A02_FQ_P01_SA00_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA00"), movieClip, 0, 0, true, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA00_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "SA00");

            // SA02 completes the set of pose sub layers, all of which pass true as the fifth
            // argument.
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA02_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA02"), movieClip, 0, 0, true, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA02_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "SA02");


            // Transition sub layers pass false where the pose sub layers pass true. The T digits
            // in each symbol map to the key: T0-1 is stored as SA00 to SA01, T1-0 as SA01 to SA00,
            // T2-0 as SA02 to SA00, and T0-2 as SA00 to SA02. No transition goes directly between
            // SA01 and SA02.
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA01_T0-1_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA00-P01_SA01"), movieClip, 0, 0, false, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA01_T0-1_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "trans_P01_SA00-P01_SA01");

            movieClip = this.CreateMC("C00_A02_FQ_P01_SA01_T1-0_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA01-P01_SA00"), movieClip, 0, 0, false, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA01_T1-0_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "trans_P01_SA01-P01_SA00");

            movieClip = this.CreateMC("C00_A02_FQ_P01_SA02_T2-0_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA02-P01_SA00"), movieClip, 0, 0, false, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA02_T2-0_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "trans_P01_SA02-P01_SA00");

            movieClip = this.CreateMC("C00_A02_FQ_P01_SA02_T0-2_armL", 12f, false);
            asl = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA00-P01_SA02"), movieClip, 0, 0, false, "talk_P01");
            movieClip = this.CreateMC("C00_A02_FQ_P01_SA02_T0-2_armR", 12f, false);
            asl.AddAnimationLayer(movieClip, 0, 0);
            this.actAnimHandler.AddSubAnimLayer(asl, "talk_P01", "trans_P01_SA00-P01_SA02");

            // Built from the Tp1-i symbol in the front-quarter layout, with no sound attached.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Tp1-i");
            keyframeSymbols.Add("XXX");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Tp1-i");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Tp1-i");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Tp1-i");
            keyframeSymbols.Add("C00_A02_FQ_P01_SA00_Tp1-i");
            AddAnimationWithFrameBases(keyframeSymbols, "trans_P01_idle", false, false);

            // Uses AddAnimationWithFrames instead of AddAnimationWithFrameBases. The list has five
            // entries, no "XXX", and a different symbol in each position, in the order armR, body,
            // armL, eyes, mouth.
            keyframeSymbols = new List<string>();
            keyframeSymbols.Add("C00_FQ_A07_P01_armR");
            keyframeSymbols.Add("C00_FQ_A07_P01_body");
            keyframeSymbols.Add("C00_FQ_A07_P01_armL");
            keyframeSymbols.Add("C00_FQ_A07_P01_eyes");
            keyframeSymbols.Add("C00_FQ_A07_P01_mouth");
            AddAnimationWithFrames(keyframeSymbols, "pressPuppet", false, false);
            // The sound is attached by the same key, after the animation has been added.
            this.actAnimHandler.GetAnimByKey("pressPuppet").PlaySoundWithFileName("CH_00/C00_A07_FQ_SD", 1);
        }
    }
}
