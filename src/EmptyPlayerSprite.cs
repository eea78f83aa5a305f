/*
 * Sets up a PlayerSprite that is marked empty, with id "CH_00", the same speeds and scale as the
 * other empty sprite, and separate bubble anchors for each side.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;

public class EmptyPlayerSprite : PlayerSprite
{
	public EmptyPlayerSprite()
	{
	}

	private void Awake()
	{
		base.Setup();
		this.isEmpty = true;
		this.InitContainer();
		this.Setup();
	}

	public override void Setup()
	{
		this.objectID = "CH_00";
		this.actAnimationHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
		this.AddChild(this.actAnimationHandler.gameObject, false);
		this.charHorizSpeed = 14f;
		this.charDiagSpeed = 9f;
		this.charVertSpeed = 8f;
		this.lastTimeStandingLeft = false;
		// After rounding, the right anchor is (169, -619) and the left anchor is (-150, -619). The
		// two sides share a height and differ only in x.
		this.charBubbleAnchorPointR = new Vector2(Mathf.Round(168.75f), -Mathf.Round(618.75f));
		this.charBubbleAnchorPointL = new Vector2(Mathf.Round(-150f), -Mathf.Round(618.75f));
		this.ActScale = 1f;
	}
}
