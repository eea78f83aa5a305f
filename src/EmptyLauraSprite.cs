/*
 * Sets up a PlayerSprite that is marked empty, with id "CH_10", fixed movement speeds, both bubble
 * anchors at the origin and its own blank AnimationHandler child.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;

public class EmptyLauraSprite : PlayerSprite
{
	public EmptyLauraSprite()
	{
	}

	private void Awake()
	{
		// The base Setup runs before the override below. Any field both of them set ends with the
		// value from this class.
		base.Setup();
		this.isEmpty = true;
		this.InitContainer();
		this.Setup();
	}

	public override void Setup()
	{
		this.objectID = "CH_10";
		this.actAnimationHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);
		this.AddChild(this.actAnimationHandler.gameObject, false);
		this.charHorizSpeed = 14f;
		this.charDiagSpeed = 9f;
		this.charVertSpeed = 8f;
		this.lastTimeStandingLeft = false;
		this.charBubbleAnchorPointR = new Vector2(0f, 0f);
		this.charBubbleAnchorPointL = new Vector2(0f, 0f);
		this.ActScale = 1f;
	}
}
