/*
 * Sets up the talking character with id CH_10B, whose three special animations each settle into a
 * matching IDLE_TALK loop when the handler reports them. StartTalk and StopTalk play no body
 * animation. They only change InTalkingPos, and on start they dispatch EVENT_TYPE_READY_TO_TALK.
 * Awake runs Setup, and OnDestroy calls RemoveDynamicsCounter.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

using Event = RaltaVan.Events.Event;

public class LS240Laura : CharacterObject {

	new public const string IDLE_TALK01      = "ANI_220.580";
	new public const string IDLE_TALK02      = "ANI_220.600";
	new public const string IDLE_TALK03      = "ANI_220.620";
	new public const string SPECIAL01        = "ANI_220.570";
	new public const string SPECIAL02        = "ANI_220.590";
	new public const string SPECIAL03        = "ANI_220.610";
	
	new public const string MOUTH_CLOSED_HAPPY   = "default_closed";
	new public const string MOUTH_TALK_HAPPY     = "default_talk";
	new public const string MOUTH_CLOSED_SERIOUS = "serious_closed";
	new public const string MOUTH_TALK_SERIOUS   = "serious_talk";

	private void Awake()
	{
		this.Setup(); 
	}
	
	private void OnDestroy()
	{
		this.RemoveDynamicsCounter();
	} 
	
	// ======= General Seldevex method =============================================
	
	public void Setup()  
	{
		this.SetupAnimations();
		
		this.objectID = "CH_10B";
		this.BubbleAnchorPointR = new Vector2(0, 400);
		this.ActScale = 1.0f;
		this.dynCounterMax = 4.0f;
		
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
		
	}
	public void  SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_TALK01, IDLE_TALK01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_TALK02, IDLE_TALK02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_TALK03, IDLE_TALK03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
		// Only for this key do the two name arguments differ: SPECIAL02 is the key and "590" is
		// the second argument.
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "590", false, string.Empty);
		// SPECIAL03 alone passes "NOSOUND" as the fourth argument instead of an empty string.
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, "NOSOUND");

		// Each mood has a closed and a talk mouth key; only the talk keys pass true and use the
		// *_loop names.
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "Laura_Talk_Mouth_happy", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "Laura_Talk_mouth_happy_loop", true, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SERIOUS, "Laura_Talk_Mouth_serious", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SERIOUS, "Laura_Talk_Mouth_serious_loop", true, string.Empty);
	}
	
	public         override  void      StartTalk()
	{
		// Both branches dispatch READY_TO_TALK, so a caller always gets its reply; unlike the
		// pose-based talkers, no TALK01 is played in either case.
		if (this.InTalkingPos == false)
		{
			
			this.InTalkingPos = true;
			Event eventToSend = new Event(EVENT_TYPE_READY_TO_TALK, true);
			this.DispatchEvent(eventToSend);
		}
		else
		{
			Event eventToSend = new Event(EVENT_TYPE_READY_TO_TALK, true);
			this.DispatchEvent(eventToSend);
		}
	}		
	public override  void      StopTalk()
	{
		// Only clears the flag; whatever animation is running keeps playing.
		this.InTalkingPos = false;

	}
	
	public void  RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Specials map to idles by number: SPECIAL01 to IDLE_TALK01, SPECIAL02 to IDLE_TALK02
		// through PlayAnimationWithGivenKey with true, and SPECIAL03 to IDLE_TALK03. The idle keys
		// themselves reach the default and change nothing.
		switch (e.AnimName)
		{
		case SPECIAL01:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK01, false);
			break;
			
		case SPECIAL02:
			this.PlayAnimationWithGivenKey(IDLE_TALK02, true);
			break;
			
		case SPECIAL03:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK03, false);
			break;
			
		default:
			break;
		}
	}
}
