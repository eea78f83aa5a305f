/*
 * Registers an idle key with the flag true and a one-shot action with the flag false; it
 * subscribes to no handler events, so nothing follows ACTION here.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

public class LS230Lautsprecher : CharacterObject
{
	public const string IDLE = "ANI_230.20";
	public const string ACTION = "ANI_230.10";
	
	
	public LS230Lautsprecher() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "ACT_230.10";
		ActScale = 1.0f;
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(ACTION, ACTION, false, string.Empty);
	}
}
