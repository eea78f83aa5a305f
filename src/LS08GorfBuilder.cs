/*
 * Builds the animation set for one character. BuildObject creates an AnimationHandler child under
 * the object's SeldevexSprite and an LSAtlasManager, subscribes OnLoaded to the atlas-loaded event
 * and starts the load. Only when that event arrives does BuildCharacter create the movie clips and
 * register every idle, eat, talk and transition state on actAnimHandler. BuildObject must
 * therefore run first, because all registrations go through the handler it creates. ResetObject
 * destroys animHandlerGO and the LSAtlasManager component that BuildObject added.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;
using RaltaVan.Events;
using RaltaVan.Starling;

public class LS08GorfBuilder : ObjectBuilder {
	
	/// <summary>
	/// Holds the manager returned by GetSharedAtlasManager right after this object's own manager is
	/// created; its loaded event is what triggers BuildCharacter.
	/// </summary>
	LSAtlasManager _atlasmgr;
	
	public LS08GorfBuilder():base(){}
	
	/// <summary>
	/// Removes the handler GameObject and this GameObject's LSAtlasManager. DestroyImmediate
	/// removes them at once rather than at the end of the frame, so a
	/// GetComponent&lt;LSAtlasManager&gt; in the same frame no longer finds the old component.
	/// </summary>
	public override void ResetObject ()
	{
	    Object.DestroyImmediate(animHandlerGO);
		Object.DestroyImmediate(GetComponent<LSAtlasManager>());
	}
	
	/// <summary>
	/// Only starts loading. The character is built later in OnLoaded, so right after this returns
	/// the handler may still have no animations registered.
	/// </summary>
	public override void BuildObject ()
	{
		// The handler gets its own new GameObject; the 12 here matches the value passed for every
		// body clip in BuildCharacter.
		actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"),12);
		// Requires a SeldevexSprite on this GameObject, since the handler's GameObject is attached
		// as its child.
		GetComponent<SeldevexSprite>().AddChild(actAnimHandler.gameObject, false);
		
		// This is the component that ResetObject later destroys.
		LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject,8);
		_atlasmgr = LSAtlasManager.GetSharedAtlasManager();
		// The listener is attached before LoadAtlas so that a loaded event raised during that call
		// still reaches OnLoaded.
		_atlasmgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
		
		_atlasmgr.LoadAtlas(false);
	}
	
	/// <summary>
	/// Within this class, this is the only caller of BuildCharacter, so every clip is created after
	/// the loaded event; the event argument itself is not read.
	/// </summary>
	public void OnLoaded(RaltaVan.Events.Event e)
	{
		BuildCharacter();
	}
	
	/// <summary>
	/// Every state is registered the same way: the first clip becomes the base CharacterAnimation
	/// under a string key, and each later clip is stacked onto that key with AddAnimationLayer or
	/// AddMouthLayer. The key string is the only link between a layer and its state, so a copied
	/// block must change it on every call. gorfmc, gorfCA and gorfML are reused across blocks;
	/// gorfCA always holds the most recent base, which is why each PlaySoundWithFileName call sits
	/// inside its own block.
	/// </summary>
	public void BuildCharacter()
	{
		// Body clips use 12, the same value the handler was created with; only the talking mouth
		// clips further down use 10.
		MovieClip gorfmc = CreateMC("C14_A01_P01_tail_",12,false);
		// The final argument is true for the idle_, talk_ and talk_puppet keys and false for every
		// eat_ and trans_ key.
		CharacterAnimation gorfCA = CreateCharAnim("idle_P01",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"idle_P01");
		gorfmc = CreateMC("C14_A01_P01_footR_",12,false);
		bool gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P01");
		gorfmc = CreateMC("C14_A01_P01_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P01");
		gorfmc = CreateMC("C14_A01_P01_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P01");
		gorfmc = CreateMC("C14_A01_P01_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P01");
		gorfmc = CreateMC("C14_A01_P01_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P01");
		
		gorfmc = CreateMC("C14_A01_P02_tail_",12,false);
		gorfCA = CreateCharAnim("idle_P02",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		// idle_P02 adds two front-foot layers after the belly, plus tounge and honey layers that
		// idle_P01 lacks.
		gorfmc = CreateMC("C14_A01_P02_footLFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_footRFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_tounge_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02");
		gorfmc = CreateMC("C14_A01_P02_honey_",12,false);
		// gorfCA is still the idle_P02 base created above. This is the only sound call with a
		// second argument, and it runs before the honey layer is added, whereas the eat blocks
		// attach their sound after all layers.
		gorfCA.PlaySoundWithFileName("CH_14/C14_A01_P02_SD", 1);
		// The honey layer uses the longer overload with 0, 0 and the tag honey. The same tag is
		// used on the honey layers of the P03 and idle-P02 transitions, but not on any eat_ honey
		// layer.
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"idle_P02",0,0,"honey");
		
		gorfmc = CreateMC("C14_A01_P03_SA01_tail_",12,false);
		// eat_resisting and eat_middle have no tounge layer, and eat_resisting is the only eat
		// state with no sound call.
		gorfCA = CreateCharAnim("eat_resisting",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"eat_resisting");
		gorfmc = CreateMC("C14_A01_P03_SA01_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_resisting");
		gorfmc = CreateMC("C14_A01_P03_SA01_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_resisting");
		gorfmc = CreateMC("C14_A01_P03_SA01_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_resisting");
		gorfmc = CreateMC("C14_A01_P03_SA01_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_resisting");
		gorfmc = CreateMC("C14_A01_P03_SA01_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_resisting");
		gorfmc = CreateMC("C14_A01_P03_SA01_honey_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_resisting");
		
		gorfmc = CreateMC("C14_A01_P03_SA02_tail_",12,false);
		gorfCA = CreateCharAnim("eat_left",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_tounge_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		gorfmc = CreateMC("C14_A01_P03_SA02_honey_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_left");
		// Each eat block attaches a sound whose name carries the same SA number as that block's
		// clips.
		gorfCA.PlaySoundWithFileName("CH_14/C14_A01_P03_SA02_SD");
		
		gorfmc = CreateMC("C14_A01_P03_SA03_tail_",12,false);
		gorfCA = CreateCharAnim("eat_middle",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"eat_middle");
		gorfmc = CreateMC("C14_A01_P03_SA03_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_middle");
		gorfmc = CreateMC("C14_A01_P03_SA03_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_middle");
		gorfmc = CreateMC("C14_A01_P03_SA03_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_middle");
		gorfmc = CreateMC("C14_A01_P03_SA03_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_middle");
		gorfmc = CreateMC("C14_A01_P03_SA03_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_middle");
		gorfmc = CreateMC("C14_A01_P03_SA03_honey_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_middle");
		gorfCA.PlaySoundWithFileName("CH_14/C14_A01_P03_SA03_SD");
		
		gorfmc = CreateMC("C14_A01_P03_SA04_tail_",12,false);
		gorfCA = CreateCharAnim("eat_right",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_tounge_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfmc = CreateMC("C14_A01_P03_SA04_honey_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"eat_right");
		gorfCA.PlaySoundWithFileName("CH_14/C14_A01_P03_SA04_SD");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		// talk_P00 to talk_P02 share the P00 tail, right-foot and belly clips and differ only in
		// the left-foot clip. talk_P03 keeps the P00 tail but uses its own foot and belly clips.
		gorfCA = CreateCharAnim("talk_P00",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"talk_P00");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P00");
		gorfmc = CreateMC("C14_A02_P00_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P00");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P00");
		gorfmc = CreateMC("C14_D01_talking_",10,false);
		// A mouth layer pairs a talking clip, created with 10, with a single still-frame name.
		// Each talk state registers two of them through AddMouthLayer, under the variant names
		// default and talkingWithHoney.
		AnimationMouthLayer gorfML = CreateMouthLayer("C14_D01_still_0001", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P00", "default");
		gorfmc = CreateMC("C14_D02_talking_",10,false);
		gorfML = CreateMouthLayer("C14_D02_still_0001", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P00", "talkingWithHoney");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("talk_P01",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"talk_P01");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P01");
		gorfmc = CreateMC("C14_A02_P01_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P01");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P01");
		gorfmc = CreateMC("C14_D01_talking_",10,false);
		gorfML = CreateMouthLayer("C14_D01_still_0001", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P01", "default");
		gorfmc = CreateMC("C14_D02_talking_",10,false);
		gorfML = CreateMouthLayer("C14_D02_still_0001", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P01", "talkingWithHoney");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("talk_P02",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"talk_P02");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P02");
		gorfmc = CreateMC("C14_A02_P02_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P02");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P02");
		gorfmc = CreateMC("C14_D01_talking_",10,false);
		gorfML = CreateMouthLayer("C14_D01_still_0001", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P02", "default");
		gorfmc = CreateMC("C14_D02_talking_",10,false);
		gorfML = CreateMouthLayer("C14_D02_still_0001", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P02", "talkingWithHoney");

		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("talk_P03",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"talk_P03");
		gorfmc = CreateMC("C14_A02_P03_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P03");
		gorfmc = CreateMC("C14_A02_P03_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P03");
		gorfmc = CreateMC("C14_A02_P03_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_P03");
		gorfmc = CreateMC("C14_D03_talking_",10,false);
		// talk_P03 uses the D03 and D04 clips with still frames ending in 0085, instead of the D01
		// and D02 pair ending in 0001.
		gorfML = CreateMouthLayer("C14_D03_still_0085", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P03", "default");
		gorfmc = CreateMC("C14_D04_talking_",10,false);
		gorfML = CreateMouthLayer("C14_D04_still_0085", gorfmc);
		gorfLayer = actAnimHandler.AddMouthLayer(gorfML,"talk_P03", "talkingWithHoney");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		// Transition states register no mouth layers. The same two still frames are created
		// through CreateMC and added as ordinary animation layers instead.
		gorfCA = CreateCharAnim("trans_talkP00_talkP01",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP00_talkP01");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP01");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP01");
		// This transition has only a footLFront clip for the left foot, while its reverse and both
		// P02 transitions register both footL and footLFront.
		gorfmc = CreateMC("C14_A02_Ttp00-tp01_footLFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP01");
		gorfmc = CreateMC("C14_D01_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP01");
		gorfmc = CreateMC("C14_D02_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP01");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("trans_talkP01_talkP00",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP01_talkP00");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP01_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp01-tp00_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP01_talkP00");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP01_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp01-tp00_footLFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP01_talkP00");
		gorfmc = CreateMC("C14_D01_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP01_talkP00");
		gorfmc = CreateMC("C14_D02_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP01_talkP00");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("trans_talkP00_talkP02",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP00_talkP02");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP02");
		gorfmc = CreateMC("C14_A02_Ttp00-tp02_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP02");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP02");
		gorfmc = CreateMC("C14_A02_Ttp00-tp02_footLFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP02");
		gorfmc = CreateMC("C14_D01_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP02");
		gorfmc = CreateMC("C14_D02_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP02");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("trans_talkP02_talkP00",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP02_talkP00");
		gorfmc = CreateMC("C14_A02_P00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP02_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp02-tp00_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP02_talkP00");
		gorfmc = CreateMC("C14_A02_P00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP02_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp02-tp00_footLFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP02_talkP00");
		gorfmc = CreateMC("C14_D01_still_0001",12,false);
		// These two mouth layers are registered under the trans_talkP02_talkP00 key, so they
		// stack onto that state.
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP02_talkP00");
		gorfmc = CreateMC("C14_D02_still_0001",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP02_talkP00");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("trans_talkP00_talkP03",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP00_talkP03");
		// Apart from the shared P00 tail, the P03 transitions take every layer from their own Ttp
		// clips. They use headWithEyes and headWithEyesAndHoney clips in place of separate head,
		// eyes and still-frame layers, and only the P00-to-P03 direction has a footLFront layer.
		gorfmc = CreateMC("C14_A02_Ttp00-tp03_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP03");
		gorfmc = CreateMC("C14_A02_Ttp00-tp03_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP03");
		gorfmc = CreateMC("C14_A02_Ttp00-tp03_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP03");
		gorfmc = CreateMC("C14_A02_Ttp00-tp03_footLFront_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP03");
		gorfmc = CreateMC("C14_A02_Ttp00-tp03_headWithEyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP03");
		gorfmc = CreateMC("C14_A02_Ttp00-tp03_headWithEyesAndHoney_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_talkP03",0,0,"honey");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		gorfCA = CreateCharAnim("trans_talkP03_talkP00",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP03_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp03-tp00_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP03_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp03-tp00_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP03_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp03-tp00_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP03_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp03-tp00_headWithEyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP03_talkP00");
		gorfmc = CreateMC("C14_A02_Ttp03-tp00_headWithEyesAndHoney_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP03_talkP00",0,0,"honey");
		
		gorfmc = CreateMC("C14_A01_P02_tail_0103",12,false);
		// Both idle-P02 transitions register clips with identical names, each ending in 0103, in
		// the same order; the two keys differ only in name. The puppet transitions below do the
		// same with 0494.
		gorfCA = CreateCharAnim("trans_idleP02_talkP00",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_idleP02_talkP00");
		gorfmc = CreateMC("C14_A01_P02_footR_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP02_talkP00");
		gorfmc = CreateMC("C14_A01_P02_footL_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP02_talkP00");
		gorfmc = CreateMC("C14_A01_P02_belly_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP02_talkP00");
		gorfmc = CreateMC("C14_A01_P02_head_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP02_talkP00");
		gorfmc = CreateMC("C14_A01_P02_eyes_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP02_talkP00");
		gorfmc = CreateMC("C14_A01_P02_honey_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP02_talkP00",0,0,"honey");
		
		gorfmc = CreateMC("C14_A01_P02_tail_0103",12,false);
		gorfCA = CreateCharAnim("trans_talkP00_idleP02",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talkP00_idleP02");
		gorfmc = CreateMC("C14_A01_P02_footR_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_idleP02");
		gorfmc = CreateMC("C14_A01_P02_footL_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_idleP02");
		gorfmc = CreateMC("C14_A01_P02_belly_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_idleP02");
		gorfmc = CreateMC("C14_A01_P02_head_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_idleP02");
		gorfmc = CreateMC("C14_A01_P02_eyes_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_idleP02");
		gorfmc = CreateMC("C14_A01_P02_honey_0103",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talkP00_idleP02",0,0,"honey");
		
		gorfmc = CreateMC("C14_A01_P01_tail_0494",12,false);
		// These puppet transitions have the same six-layer set as idle_P01, with no tounge or
		// honey layer.
		gorfCA = CreateCharAnim("trans_idleP01_talk_puppet",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_idleP01_talk_puppet");
		gorfmc = CreateMC("C14_A01_P01_footR_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP01_talk_puppet");
		gorfmc = CreateMC("C14_A01_P01_footL_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP01_talk_puppet");
		gorfmc = CreateMC("C14_A01_P01_belly_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP01_talk_puppet");
		gorfmc = CreateMC("C14_A01_P01_head_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP01_talk_puppet");
		gorfmc = CreateMC("C14_A01_P01_eyes_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_idleP01_talk_puppet");
		
		gorfmc = CreateMC("C14_A01_P01_tail_0494",12,false);
		gorfCA = CreateCharAnim("trans_talk_puppet_idleP01",gorfmc,0,0,false);
		actAnimHandler.AddAnimation(gorfCA,"trans_talk_puppet_idleP01");
		gorfmc = CreateMC("C14_A01_P01_footR_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talk_puppet_idleP01");
		gorfmc = CreateMC("C14_A01_P01_footL_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talk_puppet_idleP01");
		gorfmc = CreateMC("C14_A01_P01_belly_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talk_puppet_idleP01");
		gorfmc = CreateMC("C14_A01_P01_head_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talk_puppet_idleP01");
		gorfmc = CreateMC("C14_A01_P01_eyes_0494",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"trans_talk_puppet_idleP01");
		
		gorfmc = CreateMC("C14_A02_P00_tail_",12,false);
		// talk_puppet takes its base tail from the A02 P00 clip, while its other layers come from
		// A07 P01 clips. It inserts a puppet layer between head and eyes and registers no mouth
		// layer.
		gorfCA = CreateCharAnim("talk_puppet",gorfmc,0,0,true);
		actAnimHandler.AddAnimation(gorfCA,"talk_puppet");
		gorfmc = CreateMC("C14_A07_P01_footR_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_puppet");
		gorfmc = CreateMC("C14_A07_P01_footL_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_puppet");
		gorfmc = CreateMC("C14_A07_P01_belly_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_puppet");
		gorfmc = CreateMC("C14_A07_P01_head_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_puppet");
		gorfmc = CreateMC("C14_A07_P01_puppet_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_puppet");
		gorfmc = CreateMC("C14_A07_P01_eyes_",12,false);
		gorfLayer = actAnimHandler.AddAnimationLayer(gorfmc,"talk_puppet");
	}
}
