/*
 * Builds a character with two single-clip animations, wakeUp and goBackToSleep, in the same two
 * stages as PlayerJumpBuilder. BuildObject replaces the handler and atlas manager, subscribes
 * OnLoaded and starts the atlas load, and OnLoaded then calls BuildCharacter. The layer id given
 * to the atlas manager depends on the serialized atlasName.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;

public class SleepingFosfosBuilder : ObjectBuilder 
{
	private int fosfosBody;
	private int fosfosEyes;
	private int fosfosNose;

	[SerializeField]
	private string atlasName;

	public override void ResetObject()
	{
		DestroyImmediate(animHandlerGO);
		DestroyImmediate(GetComponent<LSAtlasManager>());
	}

	public override void BuildObject()
	{
		if(animHandlerGO != null)
		{
			DestroyImmediate(animHandlerGO);
		}
		
		actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
		GetComponent<SeldevexSprite>().AddChild(actAnimHandler.gameObject);
		
		if(GetComponent<LSAtlasManager>() != null)
		{
			DestroyImmediate(GetComponent<LSAtlasManager>());
		}

		int layerId = -1;
		// Maps atlasName to a layer id: LS22_GFX gives 22, LS23_GFX gives 23 and LS24_GFX gives
		// 24. Any other name leaves -1, which is still passed to CreateAndAddLSAtlasManager.
		switch(atlasName)
		{
		case "LS23_GFX":
			layerId = 23;
			break;
		case "LS22_GFX":
			layerId = 22;
			break;
		case "LS24_GFX":
			layerId = 24;
			break;
		default:
			break;
		}

		LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, layerId);
		
		LSAtlasManager atlasMgr = LSAtlasManager.GetSharedAtlasManager();
		atlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
		atlasMgr.LoadAtlas(false);
	}

	public void OnLoaded(RaltaVan.Events.Event e)
	{
		BuildCharacter();
	}

	public void BuildCharacter()
	{
		// Both animations pass false as the last argument of CreateCharAnim, and each is stored
		// under its own key.
		var animName = "wakeUp";
		var transArmL = CreateMC("C98_Fosfos_Wakeup", 12);
		var trackWakeUp = CreateCharAnim(animName, transArmL, 0, 0, false);
		actAnimHandler.AddAnimation(trackWakeUp, animName);

		animName = "goBackToSleep";
		var transArmOut = CreateMC("C98_Fosfos_Einschlaf", 12);
		trackWakeUp = CreateCharAnim(animName, transArmOut, 0, 0, false);
		actAnimHandler.AddAnimation(trackWakeUp, animName);
	}
}
