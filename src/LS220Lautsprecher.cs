/*
 * Configures a scene object with two idle keys and a one-shot transition between them, and moves
 * on to the second idle once the animation handler reports the transition by name.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

public class LS220Lautsprecher : CharacterObject
{
	public const string IDLE01 = "ANI_220.90";
	public const string IDLE02 = "ANI_220.110";
	
	public const string TRANS_IDLE01_IDLE02 = "ANI_220.100";
	
	public LS220Lautsprecher() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "ACT_220.300";
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		
		// The transition is the only key registered with the flag false, and
		// RcvAnimationHandlerEvent takes over from it.
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE01_IDLE02, TRANS_IDLE01_IDLE02, false, string.Empty);
	}
	
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Only the transition name is acted on; events naming IDLE01 or IDLE02 fall through with
		// no effect.
		switch(e.AnimName)
		{
		case TRANS_IDLE01_IDLE02 :
			PlayAnimationWithGivenKey(IDLE02, true);
			break;
		}
	}
}
