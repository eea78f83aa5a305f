/*
 * Gives a prop one looping idle and four one-shot specials, and sets a right bubble anchor and a
 * dynamics counter limit that OnDestroy releases. There is no animation-end listener, so the class
 * itself never brings a finished special back to the idle.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class LS240Wind : CharacterObject
{
	public const string IDLE01 = "ANI_230.90";
	public const string SPECIAL02 = "ANI_230.100";
	public const string SPECIAL03 = "ANI_230.110";
	public const string SPECIAL04 = "ANI_230.120";
	public const string SPECIAL05 = "ANI_230.130";

	public LS240Wind()
	{
	}

	private void Awake()
	{
		this.Setup();
	}

	private void OnDestroy()
	{
		base.RemoveDynamicsCounter();
	}

	public void Setup()
	{
		this.SetupAnimations();
		base.objectID = "ACT_230.80";
		base.BubbleAnchorPointR = new Vector2(0f, 400f);
		base.ActScale = 1f;
		base.dynCounterMax = 4f;
	}

	public void SetupAnimations()
	{
		// Only ANI_230.90 loops. The other four keys are one-shot, and the caller has to start the
		// idle again after them.
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_230.90", "ANI_230.90", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_230.100", "ANI_230.100", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_230.110", "ANI_230.110", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_230.120", "ANI_230.120", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_230.130", "ANI_230.130", false, string.Empty);
	}
}
