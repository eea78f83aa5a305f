/*
 * Builds the animation set of a flute-playing character on this GameObject once its sprite atlas
 * has loaded. BuildObject first removes any earlier handler object and atlas manager. It then
 * creates a fresh AnimationHandler under the SeldevexSprite, starts an atlas load and waits for
 * the loaded event. OnLoaded then runs BuildCharacter, which registers walk, stand, idle, take,
 * use, give, transition, talk and flute animations on actAnimHandler under string keys, along with
 * their mouth, eyes, sub-animation and finger layers. ResetObject undoes the setup by destroying
 * the handler object and the atlas manager component.
 */
using UnityEngine;
using System.Collections.Generic;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Starling;
using RaltaVan.LocationScreen;

/// <summary>
/// animHandlerGO and actAnimHandler are not declared in this class, so they come from
/// ObjectBuilder. BuildObject assigns actAnimHandler, and BuildCharacter fills it.
/// </summary>
public class PlayerFluteBuilder : ObjectBuilder {
	
	public PlayerFluteBuilder ()
	{
	}

	/// <summary>
	/// Removes the handler object and this object's LSAtlasManager with DestroyImmediate rather
	/// than at frame end, so a BuildObject in the same frame starts with neither of them. Unlike
	/// BuildObject, it does not check for null first.
	/// </summary>
	public override void ResetObject ()
	{
		Object.DestroyImmediate (animHandlerGO);
		Object.DestroyImmediate (GetComponent<LSAtlasManager> ());
	}

	//=========================== PlayerBuilder ==================

	public override void BuildObject ()
	{
		//make sure the orginal went away
		if (animHandlerGO != null) {
			// BuildObject starts here by dropping the handler object from an earlier build, so a
			// rebuild does not stack a second handler next to the old one.
			Object.DestroyImmediate (animHandlerGO);
		}

			
		//create a animationHandler for the staement
		actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler (new GameObject ("AnimationHandler"), 12);
		// The new handler's GameObject becomes a child of this object's SeldevexSprite.
		// GetComponent returns null when that component is absent, so this line throws unless the
		// sprite component is already on the GameObject.
		GetComponent<SeldevexSprite> ().AddChild (actAnimHandler.gameObject);

		// An LSAtlasManager left from an earlier build is removed before the new one is added, so
		// this object carries a single manager.
		if (GetComponent<LSAtlasManager> () != null) {
			Object.DestroyImmediate (GetComponent<LSAtlasManager> ());
		}

		LSAtlasManager.CreateAndAddLSAtlasManager (this.gameObject, 15);
		// The listener and the load both go through the shared manager returned here, not through
		// a reference from the create call above.
		LSAtlasManager atlasMng = LSAtlasManager.GetSharedAtlasManager ();
		// OnLoaded is subscribed before LoadAtlas is called, so a loaded event raised during the
		// load call itself still reaches it.
		atlasMng.AddEventListener<global::RaltaVan.Events.Event> (LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
		// BuildObject itself adds no animations to the handler. They appear only when the loaded
		// event runs OnLoaded, which may happen during this call or after it.
		atlasMng.LoadAtlas (false);
	}

	/// <summary>
	/// Handles EVENT_TYPE_ATLASMGR_LOADED. The event argument is ignored, so the clips are created
	/// only after the atlas manager reports that it has loaded.
	/// </summary>
	public void OnLoaded (global::RaltaVan.Events.Event e)
	{
		BuildCharacter ();
	}
		
	/// <summary>
	/// Everything here relies on actAnimHandler, which BuildObject created. Each base animation is
	/// registered first with AddAnimation or AddAnimationWithFrameBases. Layers, sounds and the
	/// mouth, eyes and sub layers are then attached by the same string key, so each of those calls
	/// must follow the registration of its key and spell it the same way.
	/// </summary>
	public void BuildCharacter ()
	{

		//= =========================== WALK ======================

		MovieClip mc;
		// mc and anim are reused by every block below and overwritten each time, so anything
		// attached through anim must be done before the next CreateCharAnim call.
		CharacterAnimation anim;

		//ROBERT WALKS TO FRONT
		mc = CreateMC ("C00_A03_F_head_", 12f);
		anim = CreateCharAnim ("walkFront", mc, 0, 0, true);		
		actAnimHandler.AddAnimation (anim, "walkFront");

		mc = CreateMC ("C00_A03_F_body_", 12f);
		// Each walk direction uses the head clip as the base animation and stacks the body clip on
		// it as a layer. All five walk directions name their body layer "test".
		actAnimHandler.AddAnimationLayer (mc, "walkFront", 0, 0, "test");

		// The walk sound is attached to the object held in anim after it has been added to the
		// handler. The other four walk blocks repeat this with the same file and the same second
		// argument.
		anim.PlaySoundWithFileName ("CH_00/WC_Robert_Stone_Short", 1);

		//ROBERT IS WALKING TO FRONT AND SLIGTHLY LOOKING AT HIS LEFT
		mc = CreateMC ("C00_A03_FQ_head_", 12f);
		anim = CreateCharAnim ("walkQuarterLowerLeft", mc, 0, 0, true);		
		actAnimHandler.AddAnimation (anim, "walkQuarterLowerLeft");

		mc = CreateMC ("C00_A03_FQ_body_", 12f);
		actAnimHandler.AddAnimationLayer (mc, "walkQuarterLowerLeft", 0, 0, "test");
		
		anim.PlaySoundWithFileName ("CH_00/WC_Robert_Stone_Short", 1);

		//ROBERT WALKS TO HIS LEFT
		mc = CreateMC ("C00_A03_S_head_", 12f);
		anim = CreateCharAnim ("walkLeft", mc, 0, 0, true);		
		actAnimHandler.AddAnimation (anim, "walkLeft");

		mc = CreateMC ("C00_A03_S_body_", 12f);
		actAnimHandler.AddAnimationLayer (mc, "walkLeft", 0, 0, "test");
		
		anim.PlaySoundWithFileName ("CH_00/WC_Robert_Stone_Short", 1);

		//ROBERT IS WALKING BACK AND SLIGHTLY LOOKING AT HIS LEFT
		mc = CreateMC ("C00_A03_BQ_head_", 12f);
		anim = CreateCharAnim ("walkQuarterUpperLeft", mc, 0, 0, true);		
		actAnimHandler.AddAnimation (anim, "walkQuarterUpperLeft");

		mc = CreateMC ("C00_A03_BQ_body_", 12f);
		actAnimHandler.AddAnimationLayer (mc, "walkQuarterUpperLeft", 0, 0, "test");
		
		anim.PlaySoundWithFileName ("CH_00/WC_Robert_Stone_Short", 1);
	
		//ROBERT WALKS TO HIS BACK
		mc = CreateMC ("C00_A03_B_head_", 12f);
		anim = CreateCharAnim ("walkBack", mc, 0, 0, true);		
		actAnimHandler.AddAnimation (anim, "walkBack");

		mc = CreateMC ("C00_A03_B_body_", 12f);
		actAnimHandler.AddAnimationLayer (mc, "walkBack", 0, 0, "test");
		
		anim.PlaySoundWithFileName ("CH_00/WC_Robert_Stone_Short", 1);
		
		//= =========================== STAND ======================
	
		//ROBERT STANDS TO FRONT AND SLIGHTLY LOOKS TO HIS LEFT
		List<string> bases = new List<string>();
		// Every frame-base list in this method holds six entries in a fixed order, with "XXX" at
		// some positions. standFL, for example, has a name at positions 0 and 2 to 5 and "XXX"
		// only at position 1. A new list should keep six entries in the same layout as its
		// neighbours.
		bases = new List<string>();
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("XXX");
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("C00_A01_FQ_SA00");
		// The last argument is true only for standFL, standBL and talk_P01. Every idle, take, use,
		// give and transition list passes false.
		AddAnimationWithFrameBases (bases, "standFL", false, true);
		
		//ROBERT STANDS TO HIS BACK AND SLIGHTLY LOOKS TO HIS LEFT
		bases = new List<string>();
		// Back-facing lists (standBL, idleBLaction01 and give_back) fill only positions 0 and 4
		// and put "XXX" at positions 1, 2, 3 and 5.
		bases.Add ("C00_A01_BQ_SA00");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("C00_A01_BQ_SA00");
		bases.Add ("XXX");
		AddAnimationWithFrameBases (bases, "standBL", false, true);
		
		//= =========================== IDLE ACTIONS ======================
		
		//ROBERT LAUGHS TO HIS BACK AND SLIGHTLY LOOKS TO HIS LEFT
		bases = new List<string>();
		bases.Add ("C00_A01_BQ_SA00");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("C00_A01_BQ_SA01");
		bases.Add ("XXX");
		// idleBLaction01 differs from standBL only at position 4, which holds SA01 instead of
		// SA00.
		AddAnimationWithFrameBases (bases, "idleBLaction01", false, false);
		// The result of AddAnimationWithFrameBases isn't kept, so the sound is attached by
		// fetching the animation back with GetAnimByKey. The key must match the one registered on
		// the line above, and this line must stay after it.
		actAnimHandler.GetAnimByKey("idleBLaction01").PlaySoundWithFileName  ("CH_00/C00_A01_BQ_P01_SD", 1);
		
		//ROBERT STANDS TO FRONT AND BLINKS, BEFORE THAT HE PUTS THE HAND (WITH FLUTE) IN FRONT OF HIS MOUTH
		bases = new List<string>();
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("XXX");
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("C00_A01_FQ_SA03");
		bases.Add ("C00_A01_FQ_SA00");
		bases.Add ("C00_A01_FQ_SA00");
		// idleFLaction03 matches standFL except at position 3, which holds SA03.
		AddAnimationWithFrameBases (bases, "idleFLaction03", false, false);
		
		//ROBERT IS SLIGHTLY LOOKING TO HIS BACK AND BLINKS
		bases = new List<string>();
		bases.Add ("C00_A01_FQ_SA01");
		bases.Add ("XXX");
		bases.Add ("C00_A01_FQ_SA01");
		bases.Add ("C00_A01_FQ_SA01");
		bases.Add ("C00_A01_FQ_SA01");
		bases.Add ("C00_A01_FQ_SA01");
		// idleFLaction01 and idleFLaction03 get no sound in this method, unlike idleFLaction02
		// below.
		AddAnimationWithFrameBases (bases, "idleFLaction01", false, false);
		
		//ROBERT IS SLIGHTLY LOOKING TO FRONT AND LOOKS DOWNWARDS
		bases = new List<string>();
		bases.Add ("C00_A01_FQ_SA02");
		bases.Add ("XXX");
		bases.Add ("C00_A01_FQ_SA02");
		bases.Add ("C00_A01_FQ_SA02");
		bases.Add ("C00_A01_FQ_SA02");
		bases.Add ("C00_A01_FQ_SA02");
		AddAnimationWithFrameBases (bases, "idleFLaction02", false, false);
		actAnimHandler.GetAnimByKey("idleFLaction02").PlaySoundWithFileName ("CH_00/C00_A01_FQ_SA02_SD_V01", 1);
		
		//TAKE THE FLUTE && TAKE THE FLUTE BACK
		//ROBERT TAKES THE FLUTE FROM HIS SPACE BACK FRONT HIS MOUTH
		bases = new List<string>();
		bases.Add ("C00_A04_FQ_P01");
		bases.Add ("XXX");
		bases.Add ("C00_A04_FQ_P01");
		bases.Add ("C00_A04_FQ_P01");
		bases.Add ("C00_A04_FQ_P01");
		bases.Add ("C00_A04_FQ_P01");
		// Each take and use block repeats a single base name at every non-"XXX" position and
		// attaches a sound named after that base with _SD added, e.g. C00_A04_FQ_P01 and
		// C00_A04_FQ_P01_SD.
		AddAnimationWithFrameBases (bases, "take01", false, false);
		actAnimHandler.GetAnimByKey("take01").PlaySoundWithFileName ("CH_00/C00_A04_FQ_P01_SD", 1);
		
		//ROBERT TAKES THE FLUTE FROM HIS LEFT
		bases = new List<string>();
		bases.Add ("C00_A04_FQ_P02");
		bases.Add ("XXX");
		bases.Add ("C00_A04_FQ_P02");
		bases.Add ("C00_A04_FQ_P02");
		bases.Add ("C00_A04_FQ_P02");
		bases.Add ("C00_A04_FQ_P02");
		AddAnimationWithFrameBases (bases, "take02", false, false);
		actAnimHandler.GetAnimByKey("take02").PlaySoundWithFileName ("CH_00/C00_A04_FQ_P02_SD", 1);
		
		//ROBERT PUTS THE FLUTE BACK INTO HIS SPACE
		bases = new List<string>();
		bases.Add ("C00_A04_FQ_P03");
		bases.Add ("XXX");
		bases.Add ("C00_A04_FQ_P03");
		bases.Add ("C00_A04_FQ_P03");
		bases.Add ("C00_A04_FQ_P03");
		bases.Add ("C00_A04_FQ_P03");
		AddAnimationWithFrameBases (bases, "take03", false, false);
		actAnimHandler.GetAnimByKey("take03").PlaySoundWithFileName ("CH_00/C00_A04_FQ_P03_SD", 1);
		
		//USE THE FLUTE
		//ROBERT PUTS THE FLUTE IN FRONT OF HIS MOUTH
		bases = new List<string>();
		bases.Add ("C00_A06_FQ_P01");
		bases.Add ("XXX");
		bases.Add ("C00_A06_FQ_P01");
		bases.Add ("C00_A06_FQ_P01");
		bases.Add ("C00_A06_FQ_P01");
		bases.Add ("C00_A06_FQ_P01");
		AddAnimationWithFrameBases (bases, "use01", false, false);
		actAnimHandler.GetAnimByKey("use01").PlaySoundWithFileName ("CH_00/C00_A06_FQ_P01_SD", 1);
		//ROBERT PUTS THE FLUTE ON HIS LEFT
		bases = new List<string>();
		bases.Add ("C00_A06_FQ_P02");
		bases.Add ("XXX");
		bases.Add ("C00_A06_FQ_P02");
		bases.Add ("C00_A06_FQ_P02");
		bases.Add ("C00_A06_FQ_P02");
		bases.Add ("C00_A06_FQ_P02");
		AddAnimationWithFrameBases (bases, "use02", false, false);
		actAnimHandler.GetAnimByKey("use02").PlaySoundWithFileName ("CH_00/C00_A06_FQ_P02_SD", 1);
		
		//ROBERT IS PLAYING WITH HIS FLUTE CLOSE TO HIS EAR
		bases = new List<string>();
		bases.Add ("C00_A06_FQ_P03");
		bases.Add ("XXX");
		bases.Add ("C00_A06_FQ_P03");
		bases.Add ("C00_A06_FQ_P03");
		bases.Add ("C00_A06_FQ_P03");
		bases.Add ("C00_A06_FQ_P03");
		AddAnimationWithFrameBases (bases, "use03", false, false);
		actAnimHandler.GetAnimByKey("use03").PlaySoundWithFileName ("CH_00/C00_A06_FQ_P03_SD", 1);
		
		//TRANSITIONS
		//ROBERT TRANSITS FROM EYES_right TO HAPPY
		bases = new List<string>();
		bases.Add ("C00_A02_FQ_P01_SA00_Ti-p1");
		bases.Add ("XXX");
		bases.Add ("C00_A02_FQ_P01_SA00_Ti-p1");
		bases.Add ("C00_A02_FQ_P01_SA00_Ti-p1");
		bases.Add ("C00_A02_FQ_P01_SA00_Ti-p1");
		bases.Add ("C00_A02_FQ_P01_SA00_Ti-p1");
		// trans_idle_P01 gets no sound. The transition in the other direction, trans_P01_idle, is
		// built at the end of the talk section.
		AddAnimationWithFrameBases (bases, "trans_idle_P01", false, false);
		
		//ROBERT GIVES THE FLUTE BACK TO BAGGY.
		bases = new List<string>();
		bases.Add ("C00_A05_BQ");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("C00_A05_BQ");
		bases.Add ("XXX");
		AddAnimationWithFrameBases (bases, "give_back", false, false);
		actAnimHandler.GetAnimByKey("give_back").PlaySoundWithFileName  ("CH_00/C00_A05_BQ_SD_V03", 1);
		
		//ROBERT GIVES THE FLUTE TO BAGGY (SENT TO ROBERT)
		bases = new List<string>();
		bases.Add ("C00_A05_FQ");
		bases.Add ("XXX");
		bases.Add ("C00_A05_FQ");
		bases.Add ("C00_A05_FQ");
		bases.Add ("C00_A05_FQ");
		bases.Add ("C00_A05_FQ");
		// give_front uses the front-quarter layout of standFL, while give_back above uses the
		// back-quarter layout of standBL.
		AddAnimationWithFrameBases (bases, "give_front", false, false);
		actAnimHandler.GetAnimByKey("give_front").PlaySoundWithFileName  ("CH_00/C00_A05_FQ_SD_V02", 1);
		
		//==================== TALK =========================
		
		bases = new List<string>();
		bases.Add ("C00_A02_FQ_P01_SA00");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("XXX");
		bases.Add ("XXX");
		// Every mouth, eyes and sub layer below is attached to the talk_P01 key, so talk_P01 has
		// to be registered before them. Its list fills only position 0.
		AddAnimationWithFrameBases (bases, "talk_P01", false, true);
		
		//MOUTHLAYERS
		MovieClip mcMouth;
		// Each mouth layer pairs a talking clip (mcMouth) with a separate closed-mouth name given
		// as the first argument, and is filed under talk_P01 by a mood key such as "happyTalking".
		AnimationMouthLayer mouth;
		
		//HAPPY
		mcMouth = CreateMC ("C00_A02_FQ_D01_mouth_happyTalking", 10f);
		// Mouth clips are created with 10f. The walk, eyes and sub layer clips in this method use
		// 12f, and the flute clips use the CreateMC call without that argument.
		mouth = CreateMouthLayer ("C00_A02_FQ_D01_mouth_happyClosed_0291", mcMouth, 0, 0);
		
		actAnimHandler.AddMouthLayer (mouth, "talk_P01", "happyTalking");
		
		//DEFAULT
		mcMouth = CreateMC ("C00_A02_FQ_D01_mouth_happyTalking", 10f);
		mouth = CreateMouthLayer ("C00_A02_FQ_D01_mouth_happyClosed_0291", mcMouth, 0, 0);
		
		// The "default" mouth repeats the happy clip and closed-mouth name with its own CreateMC
		// and CreateMouthLayer calls, rather than reusing the objects registered as
		// "happyTalking".
		actAnimHandler.AddMouthLayer (mouth, "talk_P01", "default");
		
		//SERIOUS
		mcMouth = CreateMC ("C00_A02_FQ_D01_mouth_seriousTalking", 10f);
		mouth = CreateMouthLayer ("C00_A02_FQ_D01_mouth_seriousClosed_0302", mcMouth, 0, 0);
		
		actAnimHandler.AddMouthLayer (mouth, "talk_P01", "seriousTalking");
		
		//SURPRISED
		mcMouth = CreateMC ("C00_A02_FQ_D01_mouth_surprised", 10f);
		mouth = CreateMouthLayer ("C00_A02_FQ_D01_mouth_surprised_0312", mcMouth, 0, 0);
		
		actAnimHandler.AddMouthLayer (mouth, "talk_P01", "surprised");
		
		//WHISPER
		mcMouth = CreateMC ("C00_A02_FQ_D01_mouth_whisper", 10f);
		mouth = CreateMouthLayer ("C00_A02_FQ_D01_mouth_whisperClosed_0327", mcMouth, 0, 0);
		
		actAnimHandler.AddMouthLayer (mouth, "talk_P01", "whispering");
		
		//SMALL
		mcMouth = CreateMC ("C00_A02_FQ_D01_mouth_small", 10f);
		mouth = CreateMouthLayer ("C00_A02_FQ_D01_mouth_small_0332", mcMouth, 0, 0);
		
		actAnimHandler.AddMouthLayer (mouth, "talk_P01", "small");
		
		//EYESLAYERS
		
		MovieClip mcEyes;
		// Eye layers are keyed under talk_P01 by gaze or mood. Every state except "default" and
		// "happy" also has a "Blink" key built from a Blink clip, e.g. "mad" from Emo3_ and
		// "madBlink" from Emo3Blink.
		AnimationEyesLayer eyes;
		
		//DEFAULT
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_up_0326", 12f);
		// As with the mouth, "default" and "up" get separate layer objects built from the same
		// clip name.
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "default");
		
		//UP
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_up_0326", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "up");
		
		//UPBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_upBlink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "upBlink");
		
		//MIDDLE
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_middle_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "middle");
		
		//MIDDLEBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_middleBlink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "middleBlink");
		
		//DOWN
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_down_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "down");
		
		//DOWNBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_downBlink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "downBlink");
		
		//TOCAM
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_toCam_0338", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "toCam");
		
		//TOCAMBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_toCamBlink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "toCamBlink");
		
		//HAPPY
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo1", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "happy");
		
		//SUSPICIOUS
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo2_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "suspicious");
		
		//SUSPICIOUSBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo2Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "suspiciousBlink");
		
		//MAD
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo3_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "mad");
		
		//MADBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo3Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "madBlink");
		
		//QUESTIONING
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo4_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "questioning");
		
		//QUESTIONINGBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo4Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "questioningBlink");
		
		//SHOCKED
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo5_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "shocked");
		
		//SHOCKEDBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo5Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "shockedBlink");
		
		//ASIDE
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo6_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "aside");
		
		//ASIDEBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo6Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "asideBlink");
		
		//SAD
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo7_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "sad");
		

		//SADBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo7Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "sadBlink");
		

		//UPASIDE
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo8_", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "upaside");
		
		//UPASIDEBLINK
		mcEyes = CreateMC ("C00_A02_FQ_D01_eyes_Emo8Blink", 12f);
		eyes = CreateEyesLayer (mcEyes, 0, 0);
		actAnimHandler.AddEyesLayer (eyes, "talk_P01", "upasideBlink");
		
		//SUBANIMLAYER 
		
		AnimationSubLayer subLayer;
		
		//SA01
		mc = CreateMC ("C00_A02_FQ_P01_SA01_armL", 12f);
		// Each sub layer is its own GameObject, with the left-arm clip as its first layer and the
		// right-arm clip added next. It is tied to talk_P01 when it is created and then registered
		// with AddSubAnimLayer under the key passed there.
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("SA01"), mc, 0, 0, true, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA01_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "SA01");
		
		//SA00
		mc = CreateMC ("C00_A02_FQ_P01_SA00_armL", 12f);
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("SA00"), mc, 0, 0, true, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA00_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "SA00");

		//DEFAULT
		mc = CreateMC ("C00_A02_FQ_P01_SA00_armL", 12f);
		// "default" repeats the SA00 arm clips in a new sub layer object, just as the mouth and
		// eyes defaults repeat their clips.
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("default"), mc, 0, 0, true, "talk_P01");
		
		mc = CreateMC ("C00_A02_FQ_P01_SA00_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "default");


		//SA02
		mc = CreateMC ("C00_A02_FQ_P01_SA02_armL", 12f);
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("SA02"), mc, 0, 0, true, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA02_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "SA02");

		//subLay: trans_P01_SA00-P01_SA01
		mc = CreateMC ("C00_A02_FQ_P01_SA01_T0-1_armL", 12f);
		// The transition sub layers pass false where SA00, SA01, SA02 and "default" pass true.
		// They are keyed by their start and end state, e.g. trans_P01_SA00-P01_SA01 and the
		// reverse trans_P01_SA01-P01_SA00.
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("trans_P01_SA00-P01_SA01"), mc, 0, 0, false, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA01_T0-1_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "trans_P01_SA00-P01_SA01");
		
		//subLay: trans_P01_SA01-P01_SA00
		mc = CreateMC ("C00_A02_FQ_P01_SA01_T1-0_armL", 12f);
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("trans_P01_SA01-P01_SA00"), mc, 0, 0, false, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA01_T1-0_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "trans_P01_SA01-P01_SA00");
		
		mc = CreateMC ("C00_A02_FQ_P01_SA02_T0-2_armL", 12f);
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("trans_P01_SA00-P01_SA02"), mc, 0, 0, false, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA02_T0-2_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "trans_P01_SA00-P01_SA02");
		
		mc = CreateMC ("C00_A02_FQ_P01_SA02_T2-0_armL", 12f);
		subLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer (new GameObject ("trans_P01_SA00-P01_SA00"), mc, 0, 0, false, "talk_P01");

		mc = CreateMC ("C00_A02_FQ_P01_SA02_T2-0_armR", 12f);
		subLayer.AddAnimationLayer (mc, 0, 0);
		
		actAnimHandler.AddSubAnimLayer (subLayer, "talk_P01", "trans_P01_SA02-P01_SA00");

		//trans_idle_P01
		bases = new List<string>();
		bases.Add ("C00_A02_FQ_P01_SA00_Tp1-i");
		bases.Add ("XXX");
		bases.Add ("C00_A02_FQ_P01_SA00_Tp1-i");
		bases.Add ("C00_A02_FQ_P01_SA00_Tp1-i");
		bases.Add ("C00_A02_FQ_P01_SA00_Tp1-i");
		bases.Add ("C00_A02_FQ_P01_SA00_Tp1-i");
		// trans_P01_idle uses the Tp1-i base, where trans_idle_P01 uses Ti-p1. Both pass false,
		// false and get no sound.
		AddAnimationWithFrameBases (bases, "trans_P01_idle", false, false);

		//#################################### FLUTE ANIMAEATIONS ########################################################

		mc = CreateMC ("C00_A07_FluteStart");
		// StartFlute and StopFlute pass false as the last CreateCharAnim argument. PlayFlute
		// passes true, as the walk animations do.
		anim = CreateCharAnim ("StartFlute", mc, 0, 0, false);		
		actAnimHandler.AddAnimation (anim, "StartFlute");

		mc = CreateMC ("C00_A07_FlutePlay_Body_");
		// PlayFlute's base is the body clip. Eight finger layers are stacked on it, one "on" and
		// one "off" layer per finger.
		anim = CreateCharAnim ("PlayFlute", mc, 0, 0, true);		
		actAnimHandler.AddAnimation (anim, "PlayFlute");

		mc = CreateMC ("C00_A07_FlutePlay_Finger1_on");
		// Finger layer keys run in reverse of the clip numbers: Finger1 is stored as "4on"/"4off",
		// Finger2 as "3", Finger3 as "2" and Finger4 as "1". Code that toggles a finger by key
		// must use these names; for example, "1on" is the Finger4_on clip.
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "4on");

		mc = CreateMC ("C00_A07_FlutePlay_Finger2_on");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "3on");

		mc = CreateMC ("C00_A07_FlutePlay_Finger3_on");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "2on");

		mc = CreateMC ("C00_A07_FlutePlay_Finger4_on");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "1on");

		mc = CreateMC ("C00_A07_FlutePlay_Finger1_off");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "4off");

		mc = CreateMC ("C00_A07_FlutePlay_Finger2_off");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "3off");

		mc = CreateMC ("C00_A07_FlutePlay_Finger3_off");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "2off");

		mc = CreateMC ("C00_A07_FlutePlay_Finger4_off");
		actAnimHandler.AddAnimationLayer (mc, "PlayFlute", 0, 0, "1off");

		// setting all "on" finger layers to visible=false 
		actAnimHandler.SetLayerOfAnim ("PlayFlute", "1on", false);
		// Only the four "on" layers are changed here and the "off" layers are left as added. The
		// keys must match the ones given to AddAnimationLayer above.
		actAnimHandler.SetLayerOfAnim ("PlayFlute", "2on", false);
		actAnimHandler.SetLayerOfAnim ("PlayFlute", "3on", false);
		actAnimHandler.SetLayerOfAnim ("PlayFlute", "4on", false);

		mc = CreateMC ("C00_A07_FluteEnd");
		// StopFlute is registered as a standalone animation. This method adds no link between
		// StartFlute, PlayFlute and StopFlute.
		anim = CreateCharAnim ("StopFlute", mc, 0, 0, false);		
		actAnimHandler.AddAnimation (anim, "StopFlute");

	}


}
