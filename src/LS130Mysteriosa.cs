/*
 * Sets the object ID, a right bubble anchor of (350, -550) and scale 1, and registers no
 * animations.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS130Mysteriosa : CharacterObject
{
	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.objectID = "CH_210";
		this.BubbleAnchorPointR = new Vector2(350f, -550f);
		this.BubbleAnchorPointR = new Vector2(350f, -550f);
		this.ActScale = 1f;
	}
}
