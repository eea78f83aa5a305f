/*
 * Registers a single key, SPECIAL01, for the object with id ACT_220.630 and sets its bubble anchor
 * and dynamics limit; with no listener subscribed, this class plays nothing after SPECIAL01.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS240Fosfos : CharacterObject {

	new public const string           SPECIAL01   = "ANI_220.630";

	private void Awake()
	{
		this.Setup(); 
	}
	
	/// <summary>
	/// Called on destruction; dynCounterMax is set in Setup.
	/// </summary>
	private void OnDestroy()
	{
		this.RemoveDynamicsCounter();
	} 
	
	// ======= General Seldevex method =============================================
	
	public void Setup()  
	{
		this.SetupAnimations();
		
		this.objectID = "ACT_220.630";
		this.BubbleAnchorPointR = new Vector2(0, 400);
		this.ActScale = 1.0f;
		this.dynCounterMax = 4.0f;

	}
	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
	}

}
