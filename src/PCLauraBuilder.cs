/*
 * Builds the PCLaura character's animation set at runtime from named atlas textures. BuildObject
 * discards any earlier handler and atlas manager, creates a fresh AnimationHandler under the
 * SeldevexSprite, then starts loading the shared atlas and waits for its loaded event. OnLoaded
 * hands off to BuildCharacter, which registers walk, stand, idle, take, use and talk animations,
 * then adds talk sub-layers, mouth and eye layers and pose transitions. Finally it places the
 * handler and gives it to the PCLaura component. Each layer call names its parent animation by the
 * key string used to register it, and the code registers that animation before its layers.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Starling;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;

/// <summary>
/// The animHandlerGO and actAnimHandler fields used here are not declared in this class and come
/// from ObjectBuilder.
/// </summary>
public class PCLauraBuilder : ObjectBuilder {

	public PCLauraBuilder () {
	}

	/// <summary>
	/// Undoes BuildObject's setup by destroying the GameObject held in animHandlerGO and the
	/// LSAtlasManager component on this object. DestroyImmediate removes them at once rather than
	/// at the end of the frame, so a BuildObject later in the same frame no longer finds them.
	/// </summary>
	override public void ResetObject(){
		DestroyImmediate(animHandlerGO);
		DestroyImmediate(GetComponent<LSAtlasManager>());

	}

	override public void BuildObject(){
		// Any earlier handler object is destroyed before a new one is made.
		if (animHandlerGO != null)
		{
			DestroyImmediate(animHandlerGO);
			
		}
		
		// Creates a GameObject named AnimationHandler, adds an AnimationHandler to it and keeps
		// the result in actAnimHandler, which BuildCharacter fills later. The 12 is passed
		// straight to the factory.
		actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"),12);
		// Parents the handler under this object's SeldevexSprite. The object must carry that
		// component, or GetComponent returns null and this call throws.
		GetComponent<SeldevexSprite>().AddChild(actAnimHandler.gameObject);
	
		// Removing an existing LSAtlasManager first keeps a rebuild from adding a second one to
		// this GameObject.
		if (GetComponent<LSAtlasManager>() != null)
			DestroyImmediate(GetComponent<LSAtlasManager>());
		
		LSAtlasManager.CreateAndAddLSAtlasManager(gameObject,8);
		LSAtlasManager atlasManager = LSAtlasManager.GetSharedAtlasManager();
		// The listener is registered before LoadAtlas is called, so the loaded event is heard even
		// if loading finishes inside that call.
		atlasManager.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
		// BuildObject only requests loading. The character itself is built from OnLoaded, not
		// here.
		atlasManager.LoadAtlas();
		
	}

	/// <summary>
	/// Handler for EVENT_TYPE_ATLASMGR_LOADED, and the event argument is ignored. Building waits
	/// for this point because BuildCharacter reads textures from the shared atlas by name.
	/// </summary>
	public void OnLoaded(RaltaVan.Events.Event e){
		BuildCharacter();
	}

	/// <summary>
	/// Registers every animation on actAnimHandler in a fixed sequence, then hands the handler to
	/// PCLaura. Does nothing when actAnimHandler is null.
	/// </summary>
	void BuildCharacter(){

    if (actAnimHandler != null)
    {
      MovieClip movieClip;

      CharacterAnimation nextAnim;
      // Each of the five walk directions follows one pattern. A head clip is registered as the
      // animation itself, a body clip is added as a layer under the same key with the tag test,
      // and then the sound call follows.
      movieClip=CreateMC("C01_A03_F_head_", 12F, false);
      nextAnim=CreateCharAnim("walkFront", movieClip, 0, 0, true);
      actAnimHandler.AddAnimation(nextAnim, "walkFront");

      movieClip = CreateMC("C01_A03_F_body_", 12F, false);
      actAnimHandler.AddAnimationLayer(movieClip, "walkFront", 0, 0, "test");
	  // nextAnim still refers to walkFront here, so the sound call goes to that animation. Every
	  // walk direction gets the same sound path.
	  nextAnim.PlaySoundWithFileName("CH_01/WC_Laura_Stone_Short");

      movieClip = CreateMC("C01_A03_FQ_head_", 12F, false);
      nextAnim = CreateCharAnim("walkQuarterLowerLeft", movieClip, 0, 0, true);
      actAnimHandler.AddAnimation(nextAnim, "walkQuarterLowerLeft");

      movieClip = CreateMC("C01_A03_FQ_body_", 12F, false);
      actAnimHandler.AddAnimationLayer(movieClip, "walkQuarterLowerLeft", 0, 0, "test");
	  nextAnim.PlaySoundWithFileName("CH_01/WC_Laura_Stone_Short");

      movieClip = CreateMC("C01_A03_side_head_", 12F, false);
      nextAnim = CreateCharAnim("walkLeft", movieClip, 0, 0, true);
      actAnimHandler.AddAnimation(nextAnim, "walkLeft");

      movieClip = CreateMC("C01_A03_side_body_", 12F, false);
      actAnimHandler.AddAnimationLayer(movieClip, "walkLeft", 0, 0, "test");
	  nextAnim.PlaySoundWithFileName("CH_01/WC_Laura_Stone_Short");

      movieClip = CreateMC("C01_A03_BQ_head_", 12F, false);
      nextAnim = CreateCharAnim("walkQuarterUpperLeft", movieClip, 0, 0, true);
      actAnimHandler.AddAnimation(nextAnim, "walkQuarterUpperLeft");

      movieClip = CreateMC("C01_A03_BQ_body_", 12F, false);
      actAnimHandler.AddAnimationLayer(movieClip, "walkQuarterUpperLeft", 0, 0, "test");
	  nextAnim.PlaySoundWithFileName("CH_01/WC_Laura_Stone_Short");

	  movieClip = CreateMC("C01_A03_B_head_", 12F, false);
      nextAnim = CreateCharAnim("walkBack", movieClip, 0, 0, true);
      actAnimHandler.AddAnimation(nextAnim, "walkBack");

      movieClip = CreateMC("C01_A03_B_body_", 12F, false);
      actAnimHandler.AddAnimationLayer(movieClip, "walkBack", 0, 0, "test");
	  nextAnim.PlaySoundWithFileName("CH_01/WC_Laura_Stone_Short");

	  
	  // From here on, animations are described as lists of part clip names passed to
	  // AddAnimationWithFrames. A new list is created for each call rather than clearing the
	  // previous one.
	  List<string> partNames= new List<string>();
	  partNames.Add("C01_A01_FQ_P00_foot");
	  partNames.Add("C01_A01_FQ_P00_hood");
	  partNames.Add("C01_A01_FQ_P00_armR");
	  partNames.Add("C01_A01_FQ_P00_body");
	  partNames.Add("C01_A01_FQ_P00_armL");
	  partNames.Add("C01_A01_FQ_P00_eyes");
	  partNames.Add("C01_A01_FQ_P00_mouth");
	  // standFL and standBL pass true as the fourth argument. trans_idle_P01 and the four
	  // trans_P0x_P0y animations pass false, and the idle, take and use animations leave it at its
	  // default.
	  AddAnimationWithFrames(partNames, "standFL", false, true);

	  partNames =new List<string>();
	  partNames.Add("C01_A01_BQ_P00_armL");
	  partNames.Add("C01_A01_BQ_P00_body");
	  partNames.Add("C01_A01_BQ_P00_armR");
	  partNames.Add("C01_A01_BQ_P00_hood");
	  AddAnimationWithFrames(partNames, "standBL", false, true);

	  partNames =new List<string>();
	  partNames.Add("C01_A01_BQ_P00_armL");
	  partNames.Add("C01_A01_BQ_P00_body");
	  partNames.Add("C01_A01_BQ_P00_armR");
	  partNames.Add("C01_A01_BQ_P00_hood");
	  // idleBLaction01 uses the same four part names as standBL, and the two differ only in the
	  // arguments after the name.
	  AddAnimationWithFrames(partNames, "idleBLaction01", false);

	  partNames =new List<string>();
	  partNames.Add("C01_A01_FQ_P00_foot");
	  partNames.Add("C01_A01_FQ_P00_armR");
	  partNames.Add("C01_A01_FQ_P00_body");
	  partNames.Add("C01_A01_FQ_P00_hood");
	  partNames.Add("C01_A01_FQ_P00_armL");
	  partNames.Add("C01_A01_FQ_P01_eyes");
	  partNames.Add("C01_A01_FQ_P00_mouth");
	  // The three front idle actions share the right arm, body and hood parts. They vary the foot,
	  // left arm, eyes and mouth variants among them.
	  AddAnimationWithFrames(partNames, "idleFLaction03", false);


	  partNames =new List<string>();
	  partNames.Add("C01_A01_FQ_P02_foot");
	  partNames.Add("C01_A01_FQ_P00_armR");
	  partNames.Add("C01_A01_FQ_P00_body");
	  partNames.Add("C01_A01_FQ_P00_hood");
	  partNames.Add("C01_A01_FQ_P02_armL");
	  partNames.Add("C01_A01_FQ_P02_eyes");
	  partNames.Add("C01_A01_FQ_P02_mouth");
	  AddAnimationWithFrames(partNames, "idleFLaction01", false);


	  partNames =new List<string>();
	  partNames.Add("C01_A01_FQ_P02_foot");
	  partNames.Add("C01_A01_FQ_P00_armR");
	  partNames.Add("C01_A01_FQ_P00_body");
	  partNames.Add("C01_A01_FQ_P00_hood");
	  partNames.Add("C01_A01_FQ_P03_armL");
	  partNames.Add("C01_A01_FQ_P03_eyes");
	  partNames.Add("C01_A01_FQ_P03_mouth");
	  AddAnimationWithFrames(partNames, "idleFLaction02", false);

      partNames = new List<string>();
      partNames.Add("C01_A04_FQ_P01_foot");
      partNames.Add("C01_A04_FQ_P01_hood");
      partNames.Add("C01_A04_FQ_P01_armR");
      partNames.Add("C01_A04_FQ_P01_body");
      partNames.Add("C01_A04_FQ_P01_armL");
      partNames.Add("C01_A04_FQ_P01_eyes");
      partNames.Add("C01_A04_FQ_P01_mouth");
      // take02 is the only call in this method that passes true as the third argument.
      AddAnimationWithFrames(partNames, "take02", true);

      partNames = new List<string>();
      partNames.Add("C01_A04_FQ_P02_foot");
      partNames.Add("C01_A04_FQ_P02_hood");
      partNames.Add("C01_A04_FQ_P02_armR");
      partNames.Add("C01_A04_FQ_P02_body");
      partNames.Add("C01_A04_FQ_P02_armL");
      partNames.Add("C01_A04_FQ_P02_eyes");
      partNames.Add("C01_A04_FQ_P02_mouth");
      AddAnimationWithFrames(partNames, "take01", false);

      partNames = new List<string>();
      partNames.Add("C01_A04_FQ_P03_foot");
      partNames.Add("C01_A04_FQ_P03_hood");
      // take03 and use03 list two right-arm clips, armR_ and armRFront, one on each side of the
      // body entry.
      partNames.Add("C01_A04_FQ_P03_armR_");
      partNames.Add("C01_A04_FQ_P03_body");
      partNames.Add("C01_A04_FQ_P03_armRFront");
      partNames.Add("C01_A04_FQ_P03_armL");
      partNames.Add("C01_A04_FQ_P03_eyes");
      partNames.Add("C01_A04_FQ_P03_mouth");
      AddAnimationWithFrames(partNames, "take03", false);

      partNames = new List<string>();
      partNames.Add("C01_A06_FQ_P01_foot");
      partNames.Add("C01_A06_FQ_P01_hood");
      partNames.Add("C01_A06_FQ_P01_armR");
      partNames.Add("C01_A06_FQ_P01_body");
      partNames.Add("C01_A06_FQ_P01_armL");
      partNames.Add("C01_A06_FQ_P01_eyes");
      partNames.Add("C01_A06_FQ_P01_mouth");
      AddAnimationWithFrames(partNames, "use02", false);


      partNames = new List<string>();
      partNames.Add("C01_A06_FQ_P02_foot");
      partNames.Add("C01_A06_FQ_P02_hood");
      partNames.Add("C01_A06_FQ_P02_armR");
      partNames.Add("C01_A06_FQ_P02_body");
      partNames.Add("C01_A06_FQ_P02_armL");
      partNames.Add("C01_A06_FQ_P02_eyes");
      partNames.Add("C01_A06_FQ_P02_mouth");
      AddAnimationWithFrames(partNames, "use01", false);

      partNames = new List<string>();
      partNames.Add("C01_A06_FQ_P03_foot");
      partNames.Add("C01_A06_FQ_P03_hood");
      partNames.Add("C01_A06_FQ_P03_armR_");
      partNames.Add("C01_A06_FQ_P03_body");
      partNames.Add("C01_A06_FQ_P03_armRFront");
      partNames.Add("C01_A06_FQ_P03_armL");
      partNames.Add("C01_A06_FQ_P03_eyes");
      partNames.Add("C01_A06_FQ_P03_mouth");
      AddAnimationWithFrames(partNames, "use03", false);


      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_P00_foot");
      partNames.Add("C01_A02_FQ_P00_hood");
      partNames.Add("C01_A02_FQ_P00_armR");
      partNames.Add("C01_A02_FQ_P00_body");
      partNames.Add("C01_A02_FQ_P00_armL");
      partNames.Add("C01_A02_FQ_D01_eyes_middle");
      partNames.Add("C01_A02_FQ_D01_mouth_seriousClosed");
      // trans_idle_P01 uses the same part names as trans_P01_idle further down, and the two differ
      // only in the fourth argument.
      AddAnimationWithFrames(partNames, "trans_idle_P01", false, false);

      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_P00_foot");
      partNames.Add("C01_A02_FQ_P00_hood");
      // talk_P01_SA01 registers only foot and hood. Its arms and body come from the sub-layers
      // below, each keyed under this animation.
      AddAnimationWithFrames(partNames, "talk_P01_SA01");

      // Every sub-layer is built the same way: an armR clip goes to CreateAndAddAnimationSubLayer,
      // then body and armL clips are added as layers. SA02 differs from SA01 only in using the P01
      // right-arm clip.
      movieClip = CreateMC("C01_A02_FQ_P01_armR",12F);
      // The sub-layer's GameObject name matches the key later passed to AddSubAnimLayer, and the
      // last argument names the parent animation. The pose sub-layers pass true where the
      // transition sub-layers pass false.
      AnimationSubLayer animSubLayer=AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA02"),movieClip, 0, 0, true, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_P00_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "SA02");

      movieClip = CreateMC("C01_A02_FQ_P00_armR", 12F);
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA01"), movieClip, 0, 0, true, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_P00_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "SA01");

      movieClip = CreateMC("C01_A02_FQ_P00_armR", 12F);
      // default is built from the same clip names as SA01, each taken from a separate CreateMC
      // call.
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("default"), movieClip, 0, 0, true, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_P00_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "default");

      movieClip = CreateMC("C01_A02_FQ_P00_armR", 12F);
      // SA03 keeps the P00 right arm and swaps in the P02 left arm.
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("SA03"), movieClip, 0, 0, true, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_P02_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "SA03");

      //trans between animation SA -> SA
      movieClip = CreateMC("C01_A02_FQ_Tp00-p01_armR", 12F);
      // Transition sub-layers are keyed trans_<from>-<to>. The arm that changes uses a Tp clip,
      // and the other parts stay at P00.
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA01-P01_SA02"), movieClip, 0, 0, false, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_P00_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "trans_P01_SA01-P01_SA02");

      movieClip = CreateMC("C01_A02_FQ_Tp01-p00_armR", 12F);
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA02-P01_SA01"), movieClip, 0, 0, false, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_P00_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "trans_P01_SA02-P01_SA01");

      movieClip = CreateMC("C01_A02_FQ_P00_armR", 12F);
      // In the SA01/SA03 transitions the armR clip stays at P00, while the Tp armL clip carries
      // the change. The armR clip gets the texture C01_A02_FQ_P00_armR_0273 appended three times
      // through AddFrame.
      movieClip.AddFrame(LSAtlasManager.GetSharedAtlasManager().TextureWithName("C01_A02_FQ_P00_armR_0273"));
      movieClip.AddFrame(LSAtlasManager.GetSharedAtlasManager().TextureWithName("C01_A02_FQ_P00_armR_0273"));
      movieClip.AddFrame(LSAtlasManager.GetSharedAtlasManager().TextureWithName("C01_A02_FQ_P00_armR_0273"));
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA01-P01_SA03"), movieClip, 0, 0, false, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_Tp00-p02_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "trans_P01_SA01-P01_SA03");

      movieClip = CreateMC("C01_A02_FQ_P00_armR", 12F);
      movieClip.AddFrame(LSAtlasManager.GetSharedAtlasManager().TextureWithName("C01_A02_FQ_P00_armR_0273"));
      movieClip.AddFrame(LSAtlasManager.GetSharedAtlasManager().TextureWithName("C01_A02_FQ_P00_armR_0273"));
      movieClip.AddFrame(LSAtlasManager.GetSharedAtlasManager().TextureWithName("C01_A02_FQ_P00_armR_0273"));
      // Reverse of the transition above, from SA03 back to SA01, with the same three appended
      // right-arm frames.
      animSubLayer = AnimationSubLayer.CreateAndAddAnimationSubLayer(new GameObject("trans_P01_SA03-P01_SA01"), movieClip, 0, 0, false, "talk_P01_SA01");
      movieClip = CreateMC("C01_A02_FQ_P00_body", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      movieClip = CreateMC("C01_A02_FQ_Tp02-p00_armL", 12F);
      animSubLayer.AddAnimationLayer(movieClip);
      actAnimHandler.AddSubAnimLayer(animSubLayer, "talk_P01_SA01", "trans_P01_SA03-P01_SA01");


      // Mouth clips are created with 10F, unlike the 12F used by the other clips. CreateMouthLayer
      // pairs the talking clip with one named closed-mouth texture.
      movieClip = CreateMC("C01_A02_FQ_D01_mouth_seriousTalking", 10F);
      AnimationMouthLayer mouthLayer = CreateMouthLayer("C01_A02_FQ_D01_mouth_seriousClosed_0273", movieClip);
      actAnimHandler.AddMouthLayer(mouthLayer, "talk_P01_SA01", "default");

      movieClip = CreateMC("C01_A02_FQ_D01_mouth_seriousTalking", 10F);
      mouthLayer = CreateMouthLayer("C01_A02_FQ_D01_mouth_seriousClosed_0273", movieClip);
      // serious is built from the same names as default, and each key gets its own clip from a
      // separate CreateMC call.
      actAnimHandler.AddMouthLayer(mouthLayer, "talk_P01_SA01", "serious");

      movieClip = CreateMC("C01_A02_FQ_D01_mouth_friendlyTalking", 10F);
      mouthLayer = CreateMouthLayer("C01_A02_FQ_D01_mouth_friendlyClosed_0318", movieClip);
      // friendly swaps both the talking clip and the closed-mouth texture.
      actAnimHandler.AddMouthLayer(mouthLayer, "talk_P01_SA01", "friendly");


      // Eye layers are keyed by gaze and blink state. default and middle use the same clip names,
      // and middle, up and down each have a matching Blink key.
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_middle_", 12F);
      AnimationEyesLayer eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "default");
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_middle_", 12F);
      eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "middle");
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_middleBlink", 12F);
      eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "middleBlink");
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_up_", 12F);
      eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "up");
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_upBlink", 12F);
      eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "upBlink");
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_down_", 12F);
      eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "down");
      movieClip = CreateMC("C01_A02_FQ_D01_eyes_downBlink", 12F);
      eyesLayer = CreateEyesLayer(movieClip);
      actAnimHandler.AddEyesLayer(eyesLayer, "talk_P01_SA01", "downBlink");


      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_P00_foot");
      partNames.Add("C01_A02_FQ_P00_hood");
      partNames.Add("C01_A02_FQ_P00_armR");
      partNames.Add("C01_A02_FQ_P00_body");
      partNames.Add("C01_A02_FQ_P00_armL");
      partNames.Add("C01_A02_FQ_D01_eyes_middle");
      partNames.Add("C01_A02_FQ_D01_mouth_seriousClosed");
      AddAnimationWithFrames(partNames, "trans_P01_idle", false);


      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_P04_foot");
      partNames.Add("C01_A02_FQ_P04_hood");
      partNames.Add("C01_A02_FQ_P04_armL");
      partNames.Add("C01_A02_FQ_P04_body");
      partNames.Add("C01_A02_FQ_P04_eyes");
      // talk_P02 lists no mouth part. Its mouth comes from the default mouth layer added next
      // under the talk_P02 key.
      AddAnimationWithFrames(partNames, "talk_P02");

      movieClip = CreateMC("C01_A02_FQ_D02_mouth_talk",12F);
      mouthLayer = CreateMouthLayer("C01_A02_FQ_D02_mouth_closed_0354", movieClip);
      actAnimHandler.AddMouthLayer(mouthLayer, "talk_P02", "default");


      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_Tp04-p00_foot");
      partNames.Add("C01_A02_FQ_Tp04-p00_hood");
      partNames.Add("C01_A02_FQ_Tp04-p00_armR_");
      partNames.Add("C01_A02_FQ_Tp04-p00_armRFront");
      partNames.Add("C01_A02_FQ_Tp04-p00_body");
      partNames.Add("C01_A02_FQ_Tp04-p00_armL");
      partNames.Add("C01_A02_FQ_Tp04-p00_eyes");
      partNames.Add("C01_A02_FQ_Tp04-p00_mouth");
      // trans_P02_P01 and trans_P01_P02 use the Tp04-p00 and Tp00-p04 part sets. The P01-to-P02
      // list has no eyes entry.
      AddAnimationWithFrames(partNames, "trans_P02_P01", false, false);

      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_Tp00-p04_foot");
      partNames.Add("C01_A02_FQ_Tp00-p04_hood");
      partNames.Add("C01_A02_FQ_Tp00-p04_armR_");
      partNames.Add("C01_A02_FQ_Tp00-p04_armRFront");
      partNames.Add("C01_A02_FQ_Tp00-p04_body");
      partNames.Add("C01_A02_FQ_Tp00-p04_armL");
      partNames.Add("C01_A02_FQ_Tp00-p04_mouth");
      AddAnimationWithFrames(partNames, "trans_P01_P02", false, false);


      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_P05_foot");
      partNames.Add("C01_A02_FQ_P05_hood");
      partNames.Add("C01_A02_FQ_P05_body");
      partNames.Add("C01_A02_FQ_P05_armRFront");
      partNames.Add("C01_A02_FQ_P05_eyes");
      // talk_P03 lists no left arm and no mouth part. Its mouth comes from the default mouth layer
      // added next.
      AddAnimationWithFrames(partNames, "talk_P03");

      movieClip = CreateMC("C01_A02_FQ_D03_mouth_talking",12F);
      mouthLayer = CreateMouthLayer("C01_A02_FQ_D03_mouth_closed_0379", movieClip);
      actAnimHandler.AddMouthLayer(mouthLayer, "talk_P03", "default");


      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_Tp05-p00_foot");
      partNames.Add("C01_A02_FQ_Tp05-p00_hood");
      partNames.Add("C01_A02_FQ_Tp05-p00_armR_");
      partNames.Add("C01_A02_FQ_Tp05-p00_armRFront");
      partNames.Add("C01_A02_FQ_Tp05-p00_body");
      partNames.Add("C01_A02_FQ_Tp05-p00_armL");
      partNames.Add("C01_A02_FQ_Tp05-p00_eyes");
      partNames.Add("C01_A02_FQ_Tp05-p00_mouth");
      // The P03 transitions follow the P02 pattern with Tp05 part sets, and trans_P01_P03 again
      // has no eyes entry.
      AddAnimationWithFrames(partNames, "trans_P03_P01", false, false);

      partNames = new List<string>();
      partNames.Add("C01_A02_FQ_Tp00-p05_foot");
      partNames.Add("C01_A02_FQ_Tp00-p05_hood");
      partNames.Add("C01_A02_FQ_Tp00-p05_armR_");
      partNames.Add("C01_A02_FQ_Tp00-p05_armRFront");
      partNames.Add("C01_A02_FQ_Tp00-p05_body");
      partNames.Add("C01_A02_FQ_Tp00-p05_armL");
      partNames.Add("C01_A02_FQ_Tp00-p05_mouth");
      AddAnimationWithFrames(partNames, "trans_P01_P03", false, false);

      // Sets the handler's world position to x -310, y 750. The two-argument Vector3 constructor
      // leaves z at 0.
      actAnimHandler.transform.position = new Vector3(-310F, 750F);
      // Gives the finished handler to the PCLaura component on this GameObject. Without that
      // component, GetComponent returns null and this line throws.
      GetComponent<PCLaura>().actAnimationHandler = actAnimHandler;


    }
  }
}
