/*
 * Registers one animation, key "ANI_10.480" on clip "SEQ LS10", for actor "ACT_10.480"; no end
 * listener is added, so nothing plays when it ends.
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10Cliff : CharacterObject
{
	public const string SPECIAL = "ANI_10.480";

	private void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();
		objectID = "ACT_10.480";
		DefaultBubblePos = 2;
		ActScale = 1f;
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL, "SEQ LS10", false, string.Empty);
	}
}
