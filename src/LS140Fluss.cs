/*
 * Configures a character with four idle and four special animations. A listener on
 * animHandlerAnimREnd moves the character from each special to a fixed idle, so which special ran
 * decides which idle follows it.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS140Fluss : CharacterObject
{
	public const string IDLE01 = "ANI_140.10";
	public const string IDLE02 = "ANI_140.130";
	public const string IDLE03 = "ANI_140.20";
	public const string IDLE04 = "ANI_140.30";
	public const string SPECIAL01 = "ANI_140.90";
	public const string SPECIAL02 = "ANI_140.100";
	public const string SPECIAL03 = "ANI_140.110";
	public const string SPECIAL04 = "ANI_140.120";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_140.10";
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		// The four idle keys carry the true flag and the four specials carry false; every key
		// doubles as its clip name.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.IDLE01, LS140Fluss.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.IDLE02, LS140Fluss.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.IDLE03, LS140Fluss.IDLE03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.IDLE04, LS140Fluss.IDLE04, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.SPECIAL01, LS140Fluss.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.SPECIAL02, LS140Fluss.SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.SPECIAL03, LS140Fluss.SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Fluss.SPECIAL04, LS140Fluss.SPECIAL04, false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch (e.AnimName)
		{
		case LS140Fluss.SPECIAL01:
			this.PlayAnimationWithGivenKey(LS140Fluss.IDLE03, true);
			break;
		case LS140Fluss.SPECIAL02:
		case LS140Fluss.SPECIAL04:
			this.PlayAnimationWithGivenKey(LS140Fluss.IDLE04, true);
			break;
		case LS140Fluss.SPECIAL03:
			this.PlayAnimationWithGivenKey(LS140Fluss.IDLE02, true);
			break;
		}
	}
}
