/*
 * Registers a single looping idle clip, using its key as the clip name too, and sets the object ID
 * and scale on Awake.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS50Wollmaus : CharacterObject 
{
	public const string IDLE = "ANI_50.60";

	private void Awake()
	{
		Setup();
	}	

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_50.60";

		this.ActScale = 1f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true);
	}

}
