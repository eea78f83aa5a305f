/*
 * Sets up the character object with id CH_420 and chains its one-off animations into idles. When
 * the handler reports ACTION01 it plays ACTION02 and then settles in IDLE02, and EMIL_PUSH01 leads
 * through EMIL_PUSH02 into IDLE03. Awake runs Setup, which fills the handler's key tables before
 * subscribing the listener, so every key the listener plays is already registered.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

/// <summary>
/// Left lance guard (CH_420) of scenes 220, 00 and 240; LS220LanzenwacheR is the right one.
/// </summary>
public class LS220LanzenwacheL : CharacterObject {

	/// <summary>
	/// The new modifier hides CharacterObject members of the same names, so inside this class,
	/// including the switch cases below, these names mean the keys given here.
	/// </summary>
	new public const string IDLE01  = "ANI_220.420";
	new public const string IDLE02  = "ANI_220.450";
	new public const string IDLE03  = "ANI_220.480";
	new public const string ACTION01 = "ANI_220.430";
	new public const string ACTION02 = "ANI_220.440";
	new public const string EMIL_PUSH01 = "ANI_220.460";
	new public const string EMIL_PUSH02 = "ANI_220.470";
	
	new public const string EYES_NORMAL_OPEN = "default_open";
	new public const string EYES_NORMAL_BLINK = "default_blink";
	
	new public const string EYES_SAD_OPEN = "sad_open";
	new public const string EYES_SAD_BLINK = "sad_blink";
	
	new public const string EYES_MAD_OPEN = "mad_open";
	new public const string EYES_MAD_BLINK = "mad_blink";
	
	/// <summary>
	/// Set by scene 220's custom code "changeGuardState".
	/// </summary>
	public bool changePosition;

	/// <summary>
	/// Unity calls Awake once when the object is created, so the keys and listener exist before any
	/// Start callback runs.
	/// </summary>
	private void Awake()
	{
		this.Setup(); 
	}
	
	/// <summary>
	/// Virtual, so a subclass override replaces this whole sequence when Awake calls it.
	/// </summary>
	public virtual void Setup()  
	{
		this.SetupAnimations();
		this.objectID = "CH_420";
		this.ActScale = 1.0f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);

	}
	public void SetupAnimations()
	{
		// The third argument is true only for the three idle keys; the four keys that
		// RcvAnimationHandlerEvent chains from all pass false.
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, IDLE03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION01, ACTION01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION02, ACTION02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(EMIL_PUSH01, EMIL_PUSH01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(EMIL_PUSH02, EMIL_PUSH02, false, string.Empty);
		
		// This class never plays the eye keys itself; callers choose them by the EYES_ constants.
		this.ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_OPEN, "guard_eyes_open_normal", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_BLINK, "guard_eyes_blink_normal", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD_OPEN, "guard_eyes_open_sad", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD_BLINK, "guard_eyes_blink_sad", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_OPEN, "guard_eyes_open_mad", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_BLINK, "guard_eyes_blink_mad", false, string.Empty);

	} 	
	

	public void  RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Trace: an ACTION01 event plays ACTION02, the ACTION02 event plays IDLE02, and IDLE02's
		// own events reach the default and change nothing.
		switch (e.AnimName)
		{
		case ACTION01:
			this.ActAnimationHandler.PlayAnimationWithKey(ACTION02, false);
			break;
			
		case ACTION02:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE02, false);
			break;
			
		case EMIL_PUSH01:
			this.ActAnimationHandler.PlayAnimationWithKey(EMIL_PUSH02, false);
			break;
			
		case EMIL_PUSH02:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE03, false);
			break;
			
		default:
			break;
		}
	}
}
