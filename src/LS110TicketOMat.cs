/*
 * Configures a character component on Awake: object ID, default bubble position 2, identical left
 * and right bubble anchors, and scale 1.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS110TicketOMat : CharacterObject
{
	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.objectID = "CH_200";
		this.DefaultBubblePos = 2;
		this.BubbleAnchorPointL = new Vector2(750f, -1050f);
		this.BubbleAnchorPointR = new Vector2(750f, -1050f);
		this.ActScale = 1f;
	}
}
