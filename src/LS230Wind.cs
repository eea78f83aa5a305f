/*
 * Registers a single one-shot ACTION key with the flag false and sets the object ID and scale; no
 * listener is added, so nothing follows the action.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

public class LS230Wind : CharacterObject
{
	public const string ACTION = "ANI_230.80";
	
	
	public LS230Wind() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "ACT_230.80";
		ActScale = 1.0f;
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(ACTION, ACTION, false, string.Empty);
	}
}
