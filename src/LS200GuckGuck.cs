/*
 * Registers three body clips for a character when it wakes, and when the handler reports that
 * WAKING_UP has ended it moves on to AWAKE through the base class. This class itself starts
 * neither SLEEP nor WAKING_UP.
 */
using UnityEngine;
using Rewired;
 
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

/* -------------------------------------------------- */
public class LS200GuckGuck : CharacterObject 
{
    /* Animations */
    public const string SLEEP = "ANI_200.50";
    public const string WAKING_UP = "ANI_200.55";
    public const string AWAKE = "ANI_200.60";

    void Awake ()
    {
        Setup();
    }

    /* -------------------------------------------------- */
    public void Setup ()
    {
        SetupAnimations();

        base.objectID = "ACT_200.50";
        base.ActScale = 1f;

		// Without this listener the WAKING_UP to AWAKE step in RcvAnimationHandlerEvent would
		// never run.
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    /* -------------------------------------------------- */
    public void SetupAnimations ()
    {
        // SLEEP and AWAKE get the true flag; WAKING_UP, whose end is handled, does not.
        ActAnimationHandler.AddGeneralAnimationInfo(SLEEP, SLEEP, true);
        ActAnimationHandler.AddGeneralAnimationInfo(WAKING_UP, WAKING_UP);
        ActAnimationHandler.AddGeneralAnimationInfo(AWAKE, AWAKE, true);
    }

    /* -------------------------------------------------- */
    public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
	{
		switch (e.AnimName) 
		{
			case WAKING_UP:
				base.PlayAnimationWithGivenKey(AWAKE, true);
				break;
		}
	}
}
