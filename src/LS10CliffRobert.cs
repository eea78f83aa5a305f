/*
 * Registers key "ANI_10.470" on clip "AAA_SEQ LS10" for actor "ACT_10.470" during Awake; no end
 * listener is added, so the end of the animation starts nothing.
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10CliffRobert : CharacterObject
{
    public const string SPECIAL = "ANI_10.470";

    private void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();
        objectID = "ACT_10.470";
        DefaultBubblePos = 2;
        ActScale = 1f;
    }
    
    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL, "AAA_SEQ LS10", false, string.Empty);
    }
}
