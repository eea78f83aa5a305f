/*
 * Gives a CharacterObject a random skin, a small set of looping and one-shot animations, and a
 * particle emitter whose rate follows whether it is dancing. Awake calls Setup, which registers
 * the animation keys, finds the ParticleSystem, sets its emission rate to 5 and subscribes to
 * animation-end events. Start runs after that, picks a random skin if none was set and plays IDLE.
 * Dance raises the emission rate to 15 and StopDancing brings it back to 5. The end-event handler
 * returns to IDLE after PECK finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class CHFosFos : CharacterObject
{
    public const string IDLE = "F_IDLE";
    public const string PECK = "F_PECKED";
    public const string DANCE = "F_DANCE";

    public const string SKIN_00 = "Fosfos_K1A1N1";
    public const string SKIN_01 = "Fosfos_K1A2N2";
    public const string SKIN_02 = "Fosfos_K1A3N3";
    public const string SKIN_03 = "Fosfos_K2A4N4";
    public const string SKIN_04 = "Fosfos_K2A5N5";
    public const string SKIN_05 = "Fosfos_K2A1N3";
    public const string SKIN_06 = "Fosfos_K3A2N1";
    public const string SKIN_07 = "Fosfos_K3A3N2";

    /// <summary>
    /// When this is empty, Start picks a random skin and stores its name here. If it is set before
    /// Start, the random pick is skipped, and Start does not pass the value to ChangeSkin itself.
    /// </summary>
    public string usedSkin = string.Empty;

    private List<string> availableSkins;
    private ParticleSystem particleComponent;

    public CHFosFos()
    {
    }

    private void Awake()
    {
        Setup();
    }

    private void Start()
    {
        if (usedSkin == string.Empty)
        {
            UseRandomSkin();
        }
        // Start runs after Awake, so the animation infos from Setup are already registered when
        // IDLE is requested.
        ActAnimationHandler.PlayAnimationWithKey(IDLE, false, false);
    }

    public void Setup()
    {
        SetupAnimations();

        AssignParticleSystem();
        // EmissionModule is a struct, but it writes through to its particle system, so setting
        // rateOverTime on this local copy changes the live emitter.
        var emission = particleComponent.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(5);

        objectID = string.Empty;
        ActScale = 1.0f;

        ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        // add general animation infos
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(PECK, PECK, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(DANCE, DANCE, true, string.Empty);
    }

    public void Dance(bool increaseLuminosity)
    {
        // Restarting only when DANCE is not already playing keeps a repeated Dance call from
        // resetting the looping dance.
        if (ActAnimationHandler.GetCurrentPlayingAnim() != DANCE)
        {
            ActAnimationHandler.PlayAnimationWithKey(DANCE, false, false);
        }
        var emission = particleComponent.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(15);
    }

    public void StopDancing()
    {
        ActAnimationHandler.PlayAnimationWithKey(IDLE, false, false);
        var emission = particleComponent.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(5);
    }

    /// <summary>
    /// Event Handler to handle animation end
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch (e.AnimName)
        {
            // PECK is registered as non-looping, so its end event is the point to fall back to the
            // looping IDLE.
            case PECK:
                ActAnimationHandler.PlayAnimationWithKey(IDLE, false, false);
                break;
            default:
                break;
        }
    }

    private void AssignParticleSystem()
    {
        // The search starts at the parent, so it finds a ParticleSystem on the parent, on this
        // object or on a sibling subtree. If none is found, particleComponent is left as it was.
        ParticleSystem p = this.transform.parent.GetComponentInChildren<ParticleSystem>();
        if (p != null)
        {
            particleComponent = p;
        }
    }

    private void SetupSkins()
    {
        availableSkins = new List<string>();
        availableSkins.Add(SKIN_00);
        availableSkins.Add(SKIN_01);
        availableSkins.Add(SKIN_02);
        availableSkins.Add(SKIN_03);
        availableSkins.Add(SKIN_04);
        availableSkins.Add(SKIN_05);
        availableSkins.Add(SKIN_06);
        availableSkins.Add(SKIN_07);
    }

    private void UseRandomSkin()
    {
        SetupSkins();

        // The integer overload of Random.Range excludes its upper bound, so with 8 entries i is
        // between 0 and 7.
        int i = UnityEngine.Random.Range(0, availableSkins.Count);
        ActAnimationHandler.ChangeSkin(availableSkins[i], false);
        usedSkin = availableSkins[i];
    }

}
