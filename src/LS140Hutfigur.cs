/*
 * Configures a character with three idles and one special, a bubble anchor on the right only, and
 * the root bone name "statue". After SPECIAL01 the handler switches to IDLE03.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS140Hutfigur : CharacterObject
{
	public const string IDLE01 = "ANI_140.15";
	public const string IDLE02 = "ANI_140.25";
	public const string IDLE03 = "ANI_140.35";
	public const string SPECIAL01 = "ANI_140.105";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "CH_250";
		// Only the right anchor is set here; DefaultBubblePos and the left anchor keep whatever
		// CharacterObject gives them.
		this.BubbleAnchorPointR = new Vector2(10f, 200f);
		this.rootBoneName = "statue";
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Hutfigur.IDLE01, LS140Hutfigur.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Hutfigur.IDLE02, LS140Hutfigur.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Hutfigur.IDLE03, LS140Hutfigur.IDLE03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Hutfigur.SPECIAL01, LS140Hutfigur.SPECIAL01, false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch (e.AnimName)
		{
		case LS140Hutfigur.SPECIAL01:
			this.PlayAnimationWithGivenKey(LS140Hutfigur.IDLE03, true);
			break;
		}
	}
}
