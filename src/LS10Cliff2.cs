/*
 * Sets up actor "ACT_10.490" like LS10Cliff: key "ANI_10.485" maps to the same clip "SEQ LS10",
 * and with no end listener nothing plays after it.
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10Cliff2 : CharacterObject
{
	public const string SPECIAL = "ANI_10.485";

	private void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();
		objectID = "ACT_10.490";
		DefaultBubblePos = 2;
		ActScale = 1f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL, "SEQ LS10", false, string.Empty);
	}
}
