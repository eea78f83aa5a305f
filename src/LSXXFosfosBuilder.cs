/*
 * Builds the Fosfos character in two phases. BuildObject replaces the animation handler and the
 * atlas manager, then starts loading the atlas. When the loaded event fires, BuildCharacter adds
 * the Fosfos clip as the idle animation and stacks eight named layers on it. ResetObject removes
 * the same two pieces.
 */
using UnityEngine;

using RaltaVan.Starling;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;
using RaltaVan.Events;
using RaltaVan;

public class LSXXFosfosBuilder : ObjectBuilder
{
	public override void ResetObject ()
	{
		DestroyImmediate (animHandlerGO);

		DestroyImmediate (this.GetComponent<LSAtlasManager> ());
	}

	public override void BuildObject ()
	{
		// Destroying the old handler object first keeps a rebuild from leaving a second
		// AnimationHandler child behind.
		if (animHandlerGO != null) {
			DestroyImmediate (animHandlerGO);
		}
		this.actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler (new GameObject ("AnimationHandler"), 12);
		this.GetComponent<SeldevexSprite> ().AddChild (this.actAnimHandler.gameObject, false);

		if (this.GetComponent<LSAtlasManager> () != null) {
			DestroyImmediate (this.GetComponent<LSAtlasManager> ());
		}
		LSAtlasManager.CreateAndAddLSAtlasManager (this.gameObject, 8);
		// The listener goes on the manager returned by GetSharedAtlasManager; the return value of
		// the create call is not kept.
		LSAtlasManager m_AtlasMgr = LSAtlasManager.GetSharedAtlasManager ();
		m_AtlasMgr.AddEventListener<RaltaVan.Events.Event> (LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
		m_AtlasMgr.LoadAtlas (false);
	}

	public void OnLoaded (RaltaVan.Events.Event e)
	{
		this.BuildCharacter ();
	}

	private void BuildCharacter ()
	{
		MovieClip mc;
		CharacterAnimation chAnim;

		mc = this.CreateMC ("Fosfos", 12, false);
		// The idle animation has to exist before the layers, because each AddAnimationLayer call
		// targets the idle key; the layer names match the ones LSXXFosfos shows and hides in
		// Setup.
		chAnim = this.CreateCharAnim ("idle", mc, 0, 0, true);
		this.actAnimHandler.AddAnimation (chAnim, "idle");

		mc = this.CreateMC ("Z1_glatt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z1_glatt");

		mc = this.CreateMC ("Z1_verzottelt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z1_verzottelt");

		mc = this.CreateMC ("Z2_glatt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z2_glatt");

		mc = this.CreateMC ("Z2_verzottelt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z2_verzottelt");

		mc = this.CreateMC ("Z3_glatt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z3_glatt");

		mc = this.CreateMC ("Z3_verzottelt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z3_verzottelt");

		mc = this.CreateMC ("Z4_glatt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z4_glatt");

		mc = this.CreateMC ("Z4_verzottelt", 12, false);
		this.actAnimHandler.AddAnimationLayer (mc, "idle", 0, 0, "Z4_verzottelt");
	}
}
