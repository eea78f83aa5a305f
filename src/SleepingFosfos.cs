/*
 * Sets the character up in Awake. It assigns the ID CH_95, places the animation handler at x -85
 * and y 135, and subscribes to the handler's animHandlerAnimREnd event (empty receiver) and to a
 * scene-wide EnterFrameEvent.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class SleepingFosfos : CharacterObject 
{
	public float flightAmplitude;
	public float flightFrequency;
	public float currentTime;

	int eyePosY = 0, nosePosY = 0;
	
	private void Awake()
	{
		Setup();
	}

	private void Setup()
	{
		objectID = "CH_95";
		ActAnimationHandler.x = -85f;
		ActAnimationHandler.y = 135f;
	

		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		// This needs an object tagged EnterFrameDispatcher that carries DispatchEnterFrame;
		// otherwise the chained lookup throws during Awake.
		GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += OnEnterFrameHandler;
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
	}
}
