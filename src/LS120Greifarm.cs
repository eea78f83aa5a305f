/*
 * Drives a character with ten animations and a small follow-up chain. When the handler raises
 * animHandlerAnimREnd for a scan or box-taken key, it falls back to IDLE_EMPTY; after
 * BOX_SOMERSAULT it falls back to IDLE. Playing BOX_TAKEN also moves the object to z 100 and,
 * through a coroutine 0.1 seconds later, to z -1950. That coroutine is stopped if the object is
 * destroyed first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120Greifarm : CharacterObject
{
	public const string IDLE_EMPTY = "ANI_120.125";
	public const string IDLE02 = "ANI_120.122";
	public const string IDLE = "ANI_120.90";
	public const string IDLE_LABEL = "ANI_120.100";
	public const string IDLE_HOLES = "ANI_120.110";
	public const string IDLE_LABEL_AND_HOLES = "ANI_120.120";
	public const string GRIPPER_SCAN_EMPTY = "ANI_120.70";
	public const string BOX_TAKEN_FINAL = "ANI_120.80";
	public const string BOX_SOMERSAULT = "ANI_120.60";
	public const string BOX_TAKEN = "ANI_120.40";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_120.40";
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.IDLE_EMPTY, "ANI_120.125_keine_kiste_rad", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.IDLE02, LS120Greifarm.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.IDLE, "ANI_120.90_idle_kiste", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.IDLE_LABEL, "ANI_120.100_idle_kiste_aufkleber", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.IDLE_HOLES, "ANI_120.110_idle_kiste_loecher", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.IDLE_LABEL_AND_HOLES, "ANI_120.120_idle_kiste_loecher_aufkleber", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.GRIPPER_SCAN_EMPTY, "ANI_120.70_greifarm_scannt_leere", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.BOX_TAKEN_FINAL, "ANI_120.80_final_kiste_taken", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.BOX_SOMERSAULT, "ANI_120.60_kiste_salto", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Greifarm.BOX_TAKEN, "ANI_120.40_kiste_taken", false, string.Empty);
	}

    public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
	{
		// Only BOX_TAKEN touches the position. It keeps x and y, sets z to 100 now and lets
		// ShowDelayed set it to -1950 later, while the base call below starts the animation in
		// this same frame.
		if (gKey == LS120Greifarm.BOX_TAKEN)
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 100f);
			base.StartCoroutine(this.ShowDelayed());
		}
		base.PlayAnimationWithGivenKey(gKey, followUp);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Other keys, including every idle key, get no follow-up. The calls here go back through
		// the override above, which leaves the position alone because neither IDLE_EMPTY nor IDLE
		// equals BOX_TAKEN.
		switch (e.AnimName)
		{
		case LS120Greifarm.GRIPPER_SCAN_EMPTY:
		case LS120Greifarm.BOX_TAKEN_FINAL:
		case LS120Greifarm.BOX_TAKEN:
			this.PlayAnimationWithGivenKey(LS120Greifarm.IDLE_EMPTY, true);
			break;
		case LS120Greifarm.BOX_SOMERSAULT:
			this.PlayAnimationWithGivenKey(LS120Greifarm.IDLE, true);
			break;
		}
	}

	private IEnumerator ShowDelayed()
	{
		// WaitForSeconds runs on scaled time, so this 0.1 second wait grows if Time.timeScale is
		// lowered and does not end while it is 0.
		yield return new WaitForSeconds(0.1f);
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -1950f);
		yield break;
	}

	private void OnDestroy()
	{
		// Ends a ShowDelayed that is still waiting, so it does not set the position after the
		// object is gone.
		base.StopAllCoroutines();
	}
}
