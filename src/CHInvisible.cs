/*
 * Gives a character with no animation keys of its own an empty AnimationHandler child, plus a way
 * to set both speech-bubble anchors from one point.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class CHInvisible : CharacterObject
{
	public CHInvisible()
	{
	}

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.ActAnimationHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
		this.AddChild(this.ActAnimationHandler.gameObject, false);
	}

	public void SetBubbleAnchorPoint(Vector2 gBubbleAnchorPoint)
	{
		// Both sides get the same point, scaled by 1.875 and rounded. For example, (80, -320)
		// becomes (150, -600).
		this.BubbleAnchorPointR = new Vector2(Mathf.Round(gBubbleAnchorPoint.x * 1.875f), Mathf.Round(gBubbleAnchorPoint.y * 1.875f));
		this.BubbleAnchorPointL = new Vector2(Mathf.Round(gBubbleAnchorPoint.x * 1.875f), Mathf.Round(gBubbleAnchorPoint.y * 1.875f));
	}
}
