/*
 * Builds a layered character on this object in two stages. BuildObject replaces any earlier
 * animation handler and atlas manager, attaches the new handler as a child of this object's
 * SeldevexSprite, subscribes OnLoaded to the shared atlas manager's loaded event and starts the
 * atlas load. When that event arrives, OnLoaded calls BuildCharacter, which registers every
 * animation on actAnimHandler under a string key. Other calls in BuildCharacter then refer to
 * those keys to add layers, mouths, eyes, arm sublayers and sounds. ResetObject destroys the
 * handler object and the atlas manager so that neither survives into the next build.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.LocationScreen;

public class PlayerJumpBuilder : ObjectBuilder
{	
	/// <summary>
	/// Removes both pieces that BuildObject creates. DestroyImmediate removes them at once instead
	/// of at the end of the frame, which matters when BuildObject is called right after this.
	/// </summary>
	public override void ResetObject()
	{
		DestroyImmediate(animHandlerGO);
		DestroyImmediate(GetComponent<LSAtlasManager>());
	}

	/// <summary>
	/// Runs in a fixed order: drop the old handler, create and parent a new one, replace the atlas
	/// manager, then start loading. The character is not built here; BuildCharacter runs only after
	/// the loaded event, so actAnimHandler must already exist by the time that event fires.
	/// </summary>
	public override void BuildObject()
	{
		// Without this check, a rebuild would leave the object from the earlier build in place
		// next to the new handler.
		if(animHandlerGO != null)
		{
			DestroyImmediate(animHandlerGO);
		}

		// The handler gets a fresh GameObject named AnimationHandler. If this object has no
		// SeldevexSprite, GetComponent returns null and the AddChild call throws.
		actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
		GetComponent<SeldevexSprite>().AddChild(actAnimHandler.gameObject);

		// Any existing LSAtlasManager component is destroyed first, so that
		// CreateAndAddLSAtlasManager starts from an object without one.
		if(GetComponent<LSAtlasManager>() != null)
		{
			DestroyImmediate(GetComponent<LSAtlasManager>());
		}

		LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 12);
		// The listener is attached to the instance returned by GetSharedAtlasManager. It is
		// registered before LoadAtlas, so a loaded event raised during that call is not missed.
		LSAtlasManager atlasMgr = LSAtlasManager.GetSharedAtlasManager();
		atlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
		atlasMgr.LoadAtlas(false);
	}

	/// <summary>
	/// The event argument is not used; the whole character is built in one pass.
	/// </summary>
	public void OnLoaded(RaltaVan.Events.Event e)
	{
		BuildCharacter();
	}

	/// <summary>
	/// Later calls in this method (AddAnimationLayer, GetAnimByKey, AddMouthLayer, AddEyesLayer,
	/// AddSubAnimLayer, SetLayerOfAnim) name animations by keys added earlier in the same method.
	/// Each animation's block must therefore stay ahead of any call that uses its key.
	/// </summary>
	public void BuildCharacter()
	{
         // Each walk direction follows the same steps. The head clip becomes the base animation
         // under animName, the body clip is added to it as a layer named test, and
         // PlaySoundWithFileName is called on the base animation. All five directions use one
         // shared sound file.
         var animName = "walkFront";
         var animHead = CreateMC("C00_A03_F_head_", 12);
         // The final true is passed for the five walk clips and for PlayFlute; StartFlute,
         // StopFlute and ROLLINGPIN_ACTION pass false.
         var headSpastica = CreateCharAnim(animName, animHead, 0, 0, true);

         
         actAnimHandler.AddAnimation(headSpastica, animName);
 
         var animBody = CreateMC("C00_A03_F_body_", 12);
         // This call refers to the animation through animName, so it has to follow the
         // AddAnimation call for the head.
         actAnimHandler.AddAnimationLayer(animBody, animName, 0, 0, "test");
 
         headSpastica.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short");
 
         // Same steps as walkFront; only the key and the frame-name prefixes change.
         animName = "walkQuarterLowerLeft";
         animHead = CreateMC("C00_A03_FQ_head_", 12);
         headSpastica = CreateCharAnim(animName, animHead, 0, 0, true);

         
         actAnimHandler.AddAnimation(headSpastica, animName);
 
         animBody = CreateMC("C00_A03_FQ_body_", 12);
         actAnimHandler.AddAnimationLayer(animBody, animName, 0, 0, "test");
 
         headSpastica.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short");

         animName = "walkLeft";
         animHead = CreateMC("C00_A03_S_head_", 12);
         headSpastica = CreateCharAnim(animName, animHead, 0, 0, true);

         actAnimHandler.AddAnimation(headSpastica, animName);
 
         animBody = CreateMC("C00_A03_S_body_", 12);
         actAnimHandler.AddAnimationLayer(animBody, animName, 0, 0, "test");
 
         headSpastica.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short");

         animName = "walkQuarterUpperLeft";
         animHead = CreateMC("C00_A03_BQ_head_", 12);
         headSpastica = CreateCharAnim(animName, animHead, 0, 0, true);

         actAnimHandler.AddAnimation(headSpastica, animName);
 
         animBody = CreateMC("C00_A03_BQ_body_", 12);
         actAnimHandler.AddAnimationLayer(animBody, animName, 0, 0, "test");
 
         headSpastica.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short");

         animName = "walkBack";
         animHead = CreateMC("C00_A03_B_head_", 12);
         headSpastica = CreateCharAnim(animName, animHead, 0, 0, true);

         actAnimHandler.AddAnimation(headSpastica, animName);
 
         animBody = CreateMC("C00_A03_B_body_", 12);
         actAnimHandler.AddAnimationLayer(animBody, animName, 0, 0, "test");
 
         headSpastica.PlaySoundWithFileName("CH_00/WC_Robert_Stone_Short");

         List<string> frameBases = new List<string>();

         // Every frame-base animation starts from a new list of six entries. If the old list were
         // reused, Add would append to it, and the second call would receive twelve entries
         // instead of six.
         frameBases = new List<string>();
         // The list order is the order passed to AddAnimationWithFrameBases. Most lists here hold
         // XXX only in slot 1. The lists for standBL, idleBLaction01 and give_back have frame
         // names only in slots 0 and 4, and talk_P01 has one only in slot 0.
         frameBases.Add("C00_A01_FQ_SA00");
         frameBases.Add("XXX");
         frameBases.Add("C00_A01_FQ_SA00");
         frameBases.Add("C00_A01_FQ_SA00");
         frameBases.Add("C00_A01_FQ_SA00");
         frameBases.Add("C00_A01_FQ_SA00");
          // The fourth argument is true for standFL, standBL and talk_P01. It is false for the
          // idle, take, use, give and trans_ animations.
          AddAnimationWithFrameBases(frameBases,"standFL", false, true);
          
         frameBases = new List<string>();
         frameBases.Add("C00_A01_BQ_SA00");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("C00_A01_BQ_SA00");
         frameBases.Add("XXX");
          AddAnimationWithFrameBases(frameBases,"standBL", false, true);

         frameBases = new List<string>();
         frameBases.Add("C00_A01_BQ_SA00");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         // Slots 0 and 4 hold different frame names here (SA00, then SA01), while standBL uses
         // SA00 in both.
         frameBases.Add("C00_A01_BQ_SA01");
         frameBases.Add("XXX");
          AddAnimationWithFrameBases(frameBases,"idleBLaction01", false, false);
         // The sound is attached by looking the animation up with the key just passed to
         // AddAnimationWithFrameBases. The two key strings must match exactly, and the lookup must
         // come after the add.
         actAnimHandler.GetAnimByKey("idleBLaction01").PlaySoundWithFileName("CH_00/C00_A01_BQ_P01_SD");

         frameBases = new List<string>();
         frameBases.Add("C00_A01_FQ_SA00");
         frameBases.Add("XXX");
         frameBases.Add("C00_A01_FQ_SA00");
         // This list differs from the standFL list only in slot 3.
         frameBases.Add("C00_A01_FQ_SA03");
         frameBases.Add("C00_A01_FQ_SA00");
         frameBases.Add("C00_A01_FQ_SA00");
          AddAnimationWithFrameBases(frameBases,"idleFLaction03", false, false);

         frameBases = new List<string>();
         frameBases.Add("C00_A01_FQ_SA01");
         frameBases.Add("XXX");
         frameBases.Add("C00_A01_FQ_SA01");
         frameBases.Add("C00_A01_FQ_SA01");
         frameBases.Add("C00_A01_FQ_SA01");
         frameBases.Add("C00_A01_FQ_SA01");
          AddAnimationWithFrameBases(frameBases,"idleFLaction01", false, false);

         frameBases = new List<string>();
         frameBases.Add("C00_A01_FQ_SA02");
         frameBases.Add("XXX");
         frameBases.Add("C00_A01_FQ_SA02");
         frameBases.Add("C00_A01_FQ_SA02");
         frameBases.Add("C00_A01_FQ_SA02");
         frameBases.Add("C00_A01_FQ_SA02");
          AddAnimationWithFrameBases(frameBases,"idleFLaction02", false, false);
         actAnimHandler.GetAnimByKey("idleFLaction02").PlaySoundWithFileName("CH_00/C00_A01_FQ_SA02_SD_V01");
         


         frameBases = new List<string>();
         // take01 to take03 and use01 to use03 each repeat one frame name in all five named slots.
         // Each one gets its own sound through GetAnimByKey right after it is added.
         frameBases.Add("C00_A04_FQ_P01");
         frameBases.Add("XXX");
         frameBases.Add("C00_A04_FQ_P01");
         frameBases.Add("C00_A04_FQ_P01");
         frameBases.Add("C00_A04_FQ_P01");
         frameBases.Add("C00_A04_FQ_P01");
          AddAnimationWithFrameBases(frameBases,"take01", false, false);
         actAnimHandler.GetAnimByKey("take01").PlaySoundWithFileName("CH_00/C00_A04_FQ_P01_SD");
         
         frameBases = new List<string>();
         frameBases.Add("C00_A04_FQ_P02");
         frameBases.Add("XXX");
         frameBases.Add("C00_A04_FQ_P02");
         frameBases.Add("C00_A04_FQ_P02");
         frameBases.Add("C00_A04_FQ_P02");
         frameBases.Add("C00_A04_FQ_P02");
          AddAnimationWithFrameBases(frameBases,"take02", false, false);
         actAnimHandler.GetAnimByKey("take02").PlaySoundWithFileName("CH_00/C00_A04_FQ_P02_SD");
         
         frameBases = new List<string>();
         frameBases.Add("C00_A04_FQ_P03");
         frameBases.Add("XXX");
         frameBases.Add("C00_A04_FQ_P03");
         frameBases.Add("C00_A04_FQ_P03");
         frameBases.Add("C00_A04_FQ_P03");
         frameBases.Add("C00_A04_FQ_P03");
          AddAnimationWithFrameBases(frameBases,"take03", false, false);
         actAnimHandler.GetAnimByKey("take03").PlaySoundWithFileName("CH_00/C00_A04_FQ_P03_SD");

         frameBases = new List<string>();
         frameBases.Add("C00_A06_FQ_P01");
         frameBases.Add("XXX");
         frameBases.Add("C00_A06_FQ_P01");
         frameBases.Add("C00_A06_FQ_P01");
         frameBases.Add("C00_A06_FQ_P01");
         frameBases.Add("C00_A06_FQ_P01");
          AddAnimationWithFrameBases(frameBases,"use01", false, false);
         actAnimHandler.GetAnimByKey("use01").PlaySoundWithFileName("CH_00/C00_A06_FQ_P01_SD");
         
         frameBases = new List<string>();
         frameBases.Add("C00_A06_FQ_P02");
         frameBases.Add("XXX");
         frameBases.Add("C00_A06_FQ_P02");
         frameBases.Add("C00_A06_FQ_P02");
         frameBases.Add("C00_A06_FQ_P02");
         frameBases.Add("C00_A06_FQ_P02");
          AddAnimationWithFrameBases(frameBases,"use02", false, false);
         actAnimHandler.GetAnimByKey("use02").PlaySoundWithFileName("CH_00/C00_A06_FQ_P02_SD");

         frameBases = new List<string>();
         frameBases.Add("C00_A06_FQ_P03");
         frameBases.Add("XXX");
         frameBases.Add("C00_A06_FQ_P03");
         frameBases.Add("C00_A06_FQ_P03");
         frameBases.Add("C00_A06_FQ_P03");
         frameBases.Add("C00_A06_FQ_P03");
          AddAnimationWithFrameBases(frameBases,"use03", false, false);
         actAnimHandler.GetAnimByKey("use03").PlaySoundWithFileName("CH_00/C00_A06_FQ_P03_SD");
         
         frameBases = new List<string>();
         // trans_idle_P01 and trans_P01_idle (added after the talk layers) are plain frame-base
         // animations with the fourth argument false. They carry no sound and no extra layers.
         frameBases.Add("C00_A02_FQ_P01_SA00_Ti-p1");
         frameBases.Add("XXX");
         frameBases.Add("C00_A02_FQ_P01_SA00_Ti-p1");
         frameBases.Add("C00_A02_FQ_P01_SA00_Ti-p1");
         frameBases.Add("C00_A02_FQ_P01_SA00_Ti-p1");
         frameBases.Add("C00_A02_FQ_P01_SA00_Ti-p1");
          AddAnimationWithFrameBases(frameBases,"trans_idle_P01", false, false);

         frameBases = new List<string>();
         frameBases.Add("C00_A05_BQ");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("C00_A05_BQ");
         frameBases.Add("XXX");
          AddAnimationWithFrameBases(frameBases,"give_back", false, false);
         actAnimHandler.GetAnimByKey("give_back").PlaySoundWithFileName("CH_00/C00_A05_BQ_SD_V03");

         frameBases = new List<string>();
         frameBases.Add("C00_A05_FQ");
         frameBases.Add("XXX");
         frameBases.Add("C00_A05_FQ");
         frameBases.Add("C00_A05_FQ");
         frameBases.Add("C00_A05_FQ");
         frameBases.Add("C00_A05_FQ");
          AddAnimationWithFrameBases(frameBases,"give_front", false, false);
         actAnimHandler.GetAnimByKey("give_front").PlaySoundWithFileName("CH_00/C00_A05_FQ_SD_V02");

         frameBases = new List<string>();
         // talk_P01 is the base for every mouth, eye and arm layer below. Each of those calls
         // names talk_P01 by key, so this add must come first.
         frameBases.Add("C00_A02_FQ_P01_SA00");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
         frameBases.Add("XXX");
          AddAnimationWithFrameBases(frameBases,"talk_P01", false, true);
          // Each mouth layer pairs a talking clip, created with 10 instead of the 12 used
          // elsewhere, with a single closed-mouth frame name, and stores it under an expression
          // key. happyTalking and default use the same two names, so the default mouth looks like
          // happyTalking.
          var MC = CreateMC("C00_A02_FQ_D01_mouth_happyTalking", 10);
		  var mouth = CreateMouthLayer("C00_A02_FQ_D01_mouth_happyClosed_0291",MC,0 ,0);	
		  actAnimHandler.AddMouthLayer(mouth, "talk_P01", "happyTalking");

          MC = CreateMC("C00_A02_FQ_D01_mouth_happyTalking", 10);
          mouth = CreateMouthLayer("C00_A02_FQ_D01_mouth_happyClosed_0291",MC,0 ,0);	
          actAnimHandler.AddMouthLayer(mouth, "talk_P01", "default");
 
          MC = CreateMC("C00_A02_FQ_D01_mouth_seriousTalking", 10);
          mouth = CreateMouthLayer("C00_A02_FQ_D01_mouth_seriousClosed_0302",MC,0 ,0);	
          actAnimHandler.AddMouthLayer(mouth, "talk_P01", "seriousTalking");
 
          MC = CreateMC("C00_A02_FQ_D01_mouth_surprised", 10);
          mouth = CreateMouthLayer("C00_A02_FQ_D01_mouth_surprised_0312",MC,0 ,0);	
          actAnimHandler.AddMouthLayer(mouth, "talk_P01", "surprised");
 
          MC = CreateMC("C00_A02_FQ_D01_mouth_whisper", 10);
          mouth = CreateMouthLayer("C00_A02_FQ_D01_mouth_whisperClosed_0327",MC,0 ,0);	
          actAnimHandler.AddMouthLayer(mouth, "talk_P01", "whispering");

          MC = CreateMC("C00_A02_FQ_D01_mouth_small", 10);
          mouth = CreateMouthLayer("C00_A02_FQ_D01_mouth_small_0332",MC,0 ,0);	
          actAnimHandler.AddMouthLayer(mouth, "talk_P01", "small");

        // Eye layers are keyed by gaze or mood. default and up use the same clip name. Every key
        // except default and happy has a matching key ending in Blink, built from its own clip.
        var eyes = CreateMC("C00_A02_FQ_D01_eyes_up_0326", 12);
        var eyesPUp = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPUp, "talk_P01", "default");
        
        eyes = CreateMC("C00_A02_FQ_D01_eyes_up_0326", 12);
        eyesPUp = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPUp, "talk_P01", "up");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_upBlink", 12);
        eyesPUp = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPUp, "talk_P01", "upBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_middle_", 12);
        var eyesPMiddle = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPMiddle, "talk_P01", "middle");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_middleBlink", 12);
        eyesPMiddle = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPMiddle, "talk_P01", "middleBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_down_", 12);
        var eyesPDown = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPDown, "talk_P01", "down");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_downBlink", 12);
        eyesPDown = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesPDown, "talk_P01", "downBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_toCam_0338", 12);
        var eyesCam = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesCam, "talk_P01", "toCam");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_toCamBlink", 12);
        eyesCam = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesCam, "talk_P01", "toCamBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo1", 12);
        var eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "happy");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo2_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "suspicious");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo2Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "suspiciousBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo3_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "mad");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo3Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "madBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo4_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "questioning");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo4Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "questioningBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo5_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "shocked");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo5Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "shockedBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo6_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "aside");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo6Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "asideBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo7_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "sad");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo7Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "sadBlink");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo8_", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "upaside");

        eyes = CreateMC("C00_A02_FQ_D01_eyes_Emo8Blink", 12);
        eyesGLTest = CreateEyesLayer(eyes, 0, 0);
        actAnimHandler.AddEyesLayer(eyesGLTest, "talk_P01", "upasideBlink");

        // Each arm sublayer is a new GameObject whose base is the left-arm clip, with the
        // right-arm clip added as a second layer. It is registered on talk_P01 under a pose key.
        // SA01, SA00, default and SA02 pass true as the fifth argument; the four trans_ sublayers
        // pass false.
        var armLeftMC = CreateMC("C00_A02_FQ_P01_SA01_armL", 12);
        var sa01 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA01"), armLeftMC, 0, 0, true, "talk_P01");
        var armRightMC = CreateMC("C00_A02_FQ_P01_SA01_armR", 12);
        sa01.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(sa01, "talk_P01", "SA01");
        
        armLeftMC = CreateMC("C00_A02_FQ_P01_SA00_armL", 12);
        var sa00 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA00"), armLeftMC, 0, 0, true, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA00_armR", 12);
        sa00.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(sa00, "talk_P01", "SA00");
        
        // default is built from the same SA00 arm clip names, so the default arm pose matches
        // SA00.
        armLeftMC = CreateMC("C00_A02_FQ_P01_SA00_armL", 12);
        var default2 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("default"), armLeftMC, 0, 0, true, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA00_armR", 12);
        default2.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(default2, "talk_P01", "default");

        armLeftMC = CreateMC("C00_A02_FQ_P01_SA02_armL", 12);
        var sa02 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA02"), armLeftMC, 0, 0, true, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA02_armR", 12);
        sa02.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(sa02, "talk_P01", "SA02");

        // A transition key names its two poses. For example, trans_P01_SA00-P01_SA01 uses the SA01
        // T0-1 clips, and trans_P01_SA01-P01_SA00 uses the T1-0 clips.
        armLeftMC = CreateMC("C00_A02_FQ_P01_SA01_T0-1_armL", 12);
        var trans201 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA00-P01_SA01"), armLeftMC, 0, 0, false, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA01_T0-1_armR", 12);
        trans201.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(trans201, "talk_P01", "trans_P01_SA00-P01_SA01");

        armLeftMC = CreateMC("C00_A02_FQ_P01_SA01_T1-0_armL", 12);
        var trans210 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA01-P01_SA00"), armLeftMC, 0, 0, false, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA01_T1-0_armR", 12);
        trans210.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(trans210, "talk_P01", "trans_P01_SA01-P01_SA00");

        armLeftMC = CreateMC("C00_A02_FQ_P01_SA02_T0-2_armL", 12);
        var trans202 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA00-P01_SA02"), armLeftMC, 0, 0, false, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA02_T0-2_armR", 12);
        trans202.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(trans202, "talk_P01", "trans_P01_SA00-P01_SA02");

        armLeftMC = CreateMC("C00_A02_FQ_P01_SA02_T2-0_armL", 12);
        var trans220 = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA00-P01_SA00"), armLeftMC, 0, 0, false, "talk_P01");
        armRightMC = CreateMC("C00_A02_FQ_P01_SA02_T2-0_armR", 12);
        trans220.AddAnimationLayer(armRightMC, 0, 0);
        actAnimHandler.AddSubAnimLayer(trans220, "talk_P01", "trans_P01_SA02-P01_SA00");

        frameBases = new List<string>();
        frameBases.Add("C00_A02_FQ_P01_SA00_Tp1-i");
        frameBases.Add("XXX");
        frameBases.Add("C00_A02_FQ_P01_SA00_Tp1-i");
        frameBases.Add("C00_A02_FQ_P01_SA00_Tp1-i");
        frameBases.Add("C00_A02_FQ_P01_SA00_Tp1-i");
        frameBases.Add("C00_A02_FQ_P01_SA00_Tp1-i");
         AddAnimationWithFrameBases(frameBases,"trans_P01_idle", false, false);

         //start flute
          animName = "StartFlute";
          // StartFlute, PlayFlute and StopFlute are three separate keys. Only PlayFlute passes
          // true and carries finger layers.
          var flute = CreateMC("C00_A07_FluteStart", 12);
          var fluteAnim = CreateCharAnim(animName, flute, 0, 0, false);
          actAnimHandler.AddAnimation(fluteAnim, animName);
         
         //playPart
         animName = "PlayFlute";
         var flutePlay = CreateMC("C00_A07_FlutePlay_Body_", 12);
         fluteAnim = CreateCharAnim(animName, flutePlay, 0, 0, true);
         actAnimHandler.AddAnimation(fluteAnim, animName);

         // Finger layer keys count down as the finger number goes up. Finger1_on is stored as 4on
         // and Finger4_on as 1on, and the off clips follow the same scheme (Finger1_off is 4off).
         var flutePlay1On = CreateMC("C00_A07_FlutePlay_Finger1_on", 12);
         actAnimHandler.AddAnimationLayer(flutePlay1On, "PlayFlute", 0, 0, "4on");

         var flutePlay2On = CreateMC("C00_A07_FlutePlay_Finger2_on", 12);
         actAnimHandler.AddAnimationLayer(flutePlay2On, "PlayFlute", 0, 0, "3on");

         var flutePlay3On = CreateMC("C00_A07_FlutePlay_Finger3_on", 12);
         actAnimHandler.AddAnimationLayer(flutePlay3On, "PlayFlute", 0, 0, "2on");

         var flutePlay4On = CreateMC("C00_A07_FlutePlay_Finger4_on", 12);
         actAnimHandler.AddAnimationLayer(flutePlay4On, "PlayFlute", 0, 0, "1on");
         

         var flutePlay1Off = CreateMC("C00_A07_FlutePlay_Finger1_off", 12);
         actAnimHandler.AddAnimationLayer(flutePlay1Off, "PlayFlute", 0, 0, "4off");

         var flutePlay2Off = CreateMC("C00_A07_FlutePlay_Finger2_off", 12);
         actAnimHandler.AddAnimationLayer(flutePlay2Off, "PlayFlute", 0, 0, "3off");

         var flutePlay3Off = CreateMC("C00_A07_FlutePlay_Finger3_off", 12);
         actAnimHandler.AddAnimationLayer(flutePlay3Off, "PlayFlute", 0, 0, "2off");

         var flutePlay4Off = CreateMC("C00_A07_FlutePlay_Finger4_off", 12);
         actAnimHandler.AddAnimationLayer(flutePlay4Off, "PlayFlute", 0, 0, "1off");

         // SetLayerOfAnim is called with false for the four on keys only after all eight finger
         // layers exist; the off layers are left as added. Because of the reversed naming, the
         // call for 1on reaches the Finger4_on clip.
         actAnimHandler.SetLayerOfAnim("PlayFlute", "1on", false);
         actAnimHandler.SetLayerOfAnim("PlayFlute", "2on", false);
         actAnimHandler.SetLayerOfAnim("PlayFlute", "3on", false);
         actAnimHandler.SetLayerOfAnim("PlayFlute", "4on", false);

         //stop flute
         animName = "StopFlute";
         var endFlute = CreateMC("C00_A07_FluteEnd", 12);
         fluteAnim = CreateCharAnim(animName, endFlute, 0, 0, false);
         actAnimHandler.AddAnimation(fluteAnim, animName);
   
        // ROLLINGPIN_ACTION passes -166 and 0 for the base and for all three layers, so the layers
        // share the base's offset. The first two layers are added under 4on and the third under
        // test.
        animName = "ROLLINGPIN_ACTION";
        var rollPinAct = CreateMC("C00_A07_P01_Stein_Rauch_", 12);
        var rPin = CreateCharAnim(animName, rollPinAct, -166, 0, false);
        actAnimHandler.AddAnimation(rPin, animName);

        var impactMC = CreateMC("C00_A07_P01_impact_", 12);
        actAnimHandler.AddAnimationLayer(impactMC, animName, -166, 0, "4on");

        var actionMC = CreateMC("C00_A07_P01_Robert_schlagen_", 12);
        actAnimHandler.AddAnimationLayer(actionMC, animName, -166, 0, "4on");

        var irritationMC = CreateMC("C00_A07_P01_Robert_arme_", 12);
        actAnimHandler.AddAnimationLayer(irritationMC, animName, -166, 0, "test");

        // As with the walk clips, the sound is set through the base animation object returned by
        // CreateCharAnim.
        rPin.PlaySoundWithFileName("CH_00/C00_A07_RollingPinAction");
	}
}
