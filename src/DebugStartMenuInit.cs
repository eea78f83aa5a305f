/*
 * Wires a debug menu of buttons to the object returned by SeldevexContainer.GetTheSeldevex. Each
 * level button starts the game through CheatGameWithGivenID with a fixed ID string, and one button
 * loads save file "1" through LoadGameWithGivenFile. The buttons are assigned in the Unity
 * Inspector through the serialized fields. All wiring happens once in Start, and the class keeps
 * no other state.
 */
using Rewired;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class DebugStartMenuInit : MonoBehaviour
{
    
    /// <summary>
    /// Inspector-assigned buttons, one per ID sent from Start; the number in each field name
    /// matches the number after "LS" in the ID its listener sends, for example ls75 sends
    /// "LS75#EN_75.01".
    /// </summary>
    [SerializeField] private Button ls00;
    [SerializeField] private Button ls10;
    [SerializeField] private Button ls20;
    [SerializeField] private Button ls30;
    [SerializeField] private Button ls40;
    [SerializeField] private Button ls50;
    [SerializeField] private Button ls60;
    [SerializeField] private Button ls70;
    [SerializeField] private Button ls75;
    [SerializeField] private Button ls80;
    [SerializeField] private Button ls90;
    [SerializeField] private Button ls100;
    [SerializeField] private Button ls110;
    [SerializeField] private Button ls120;
    [SerializeField] private Button ls130;
    [SerializeField] private Button ls140;
    [SerializeField] private Button ls150;
    [SerializeField] private Button ls160;
    [SerializeField] private Button ls170;
    [SerializeField] private Button ls175;
    [SerializeField] private Button ls180;
    [SerializeField] private Button ls190;
    [SerializeField] private Button ls195;
    [SerializeField] private Button ls200;
    [SerializeField] private Button ls205;
    [SerializeField] private Button ls210;
    [SerializeField] private Button ls220;
    [SerializeField] private Button ls230;
    [SerializeField] private Button ls240;
    /// <summary>
    /// Button whose listener loads a save file by name instead of starting from an ID.
    /// </summary>
    [SerializeField] private Button loadslot;

    /// <summary>
    /// Start runs once before the first frame, so the buttons do nothing until it has run; an
    /// unassigned field throws at its own line and leaves every later button unwired, including
    /// loadslot, which is registered last.
    /// </summary>
    private void Start()
    {
        // Each delegate calls GetTheSeldevex at click time rather than caching the result in
        // Start, so a click acts on whatever object the container returns at that moment.
        ls10.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS10#EN_10.10");}); 
        ls20.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS20#EN_20.10");});
        ls30.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS30#EN_30.10");});
        ls40.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS40#EN_40.10");});
        ls50.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS50#EN_50.10");});
        ls60.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS60#EN_60.10");});
        ls70.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS70#EN_70.10");});
        // Most IDs end in .10, but this one ends in .01 and LS140 ends in .30, so copy each string
        // exactly rather than following the pattern when adding buttons.
        ls75.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS75#EN_75.01");});
        ls80.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS80#EN_80.10");});
        ls90.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS90#EN_90.10");});
        ls100.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS100#EN_100.10");});
        ls110.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS110#EN_110.10");});
        ls120.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS120#EN_120.10");});
        ls130.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS130#EN_130.10");});
        ls140.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS140#EN_140.30");});
        ls150.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS150#EN_150.10");});
        ls160.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS160#EN_160.10");});
        ls170.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS170#EN_170.10");});
        ls175.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS175#EN_175.10");});
        ls180.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS180#EN_180.10");});
        ls190.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS190#EN_190.10");});
        ls195.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS195#EN_195.10");});
        ls200.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS200#EN_200.10");});
        ls205.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS205#EN_205.10");});
        ls210.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS210#EN_210.10");});
        ls220.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS220#EN_220.10");});
        ls230.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS230#EN_230.10");});
        // These two differ from the rest: both send "EN_220.40" after the #, and only the LS part
        // before it differs.
        ls240.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS240#EN_220.40");});
        ls00.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS00#EN_220.40");});
        // The string "1" is passed as the file argument; this click loads a file rather than using
        // a cheat ID.
        loadslot.onClick.AddListener(delegate { SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");});
    }
}
