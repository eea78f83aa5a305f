/*
 * Declares the dialogue interface component, a SeldevexSprite with layout constants, event type
 * names and fields for options, buttons and animation state. Every method body here only writes an
 * error message to the Unity log. The two methods with a return value give back a constant: null
 * from the touch lookup and false from the freshness check. No field is read or written by any
 * method, so calling any of them in any order changes no state.
 */
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.Interface.Inventory;
using RaltaVan.Localization;
using RaltaVan.Script;
using UnityEngine;
using UnityEngine.UI;

namespace RaltaVan.Interface
{
  public class DialogInterface : SeldevexSprite
  {
    public const float OPTION_FADEOUT_TIME = 0.15f;
    public const float OPTION_FADEOUT_ALPHA = 0.3f;
    /// <summary>
    /// Event type names, exposed as public constants so listeners can match on the same strings.
    /// </summary>
    public const string EVENT_TYPE_OPTIONS_IN_ANIM_ENDED = "optionsInAnimEnd";
    public const string EVENT_TYPE_OPTIONS_OUT_ANIM_ENDED = "optionsOutAnimEnd";
    private DialogHandler actDialogHandler;
    public SeldevexSprite dialogElementContainer;
    private Image advanceButton;
    private bool advanceActivated;
    private Image dialogOptionsTouchArea;
    private DialogExitButton actExitButton;
    private DialogGoUpButton actGoUpButton;
    public bool exitPressedFlag;
    private int dialogOptionsGap;
    private DialogInterfaceElement savedOptionButtton;
    private DialogOption[] currOptionsRef;
    private DialogOption newOptionsRef;
    private bool freshAnimFlag;
    private int freshTopicCount;
    private int freshTopicPos;
    private InterfaceElementTransAnim[] pinholeArray;
    private DialogInterfaceElement[] optionButtonArray;
    private int actPinholeStep;
    private bool firstRunFlag;
    private bool switchBlockFlag;
    private int actBlock;
    private bool animating;

    /// <summary>
    /// A constructor on a Unity component; the handler argument is not stored and only an error is
    /// logged.
    /// </summary>
    public DialogInterface(DialogHandler gDialogHandler)
    {
      Debug.LogError( "to be implemented" );
    }

    public void ForceExit()
    {
      Debug.LogError( "to be implemented" );
    }

    public void HandleGreetings()
    {
      Debug.LogError( "to be implemented" );
    }

    public void BubbleFinished(ScriptEvent gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    /// <summary>
    /// Takes a RaltaVan.Events.Event, unlike CloseDialogAfterHide, SelectedAnimComplete,
    /// ShowOptionsAfterHide and PinholeCloseReachedEnd, whose parameter is Unity's own
    /// UnityEngine.Event type.
    /// </summary>
    private void ExitButtonTouched(RaltaVan.Events.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    private void ExitDialog()
    {
      Debug.LogError( "to be implemented" );
    }

    private void GoUpButtonTouched(RaltaVan.Events.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    private void AdvanceDialogueTouched(RaltaVan.Events.Event gEven)
    {
      Debug.LogError( "to be implemented" );
    }

    public void HandleAdvanceDialogue()
    {
      Debug.LogError( "to be implemented" );
    }

    private void CloseDialogAfterHide(global::UnityEngine.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    private void OnTouch(RaltaVan.Events.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    /// <summary>
    /// Returns null for every position, so callers get no element whatever they pass.
    /// </summary>
    private DialogInterfaceElement GetDialogInterfaceElementByTouchPos(Vector2 gPos)
    {
      Debug.LogError( "to be implemented" );
      return null;
    }

    private void SelectedAnimComplete(global::UnityEngine.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    private void FadeOutCurrentOptionIcons()
    {
      Debug.LogError( "to be implemented" );
    }

    private void FadeOutCurrentOptionIconsAnimated(bool gAnimated)
    {
      Debug.LogError( "to be implemented" );
    }

    private void FadeInCurrentOptionIcons()
    {
      Debug.LogError( "to be implemented" );
    }

    private void FadeInCurrentOptionIconsAnimated(bool gAnimated)
    {
      Debug.LogError( "to be implemented" );
    }

    /// <summary>
    /// Returns false for every topic.
    /// </summary>
    private bool CheckIfGivenTopicIsFresh(DialogOption gTopic)
    {
      Debug.LogError( "to be implemented" );
      return false;
    }

    private void ShowOptionsAfterHide(global::UnityEngine.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    private void ShowOptionsWithGivenArray(DialogOption[] gArray, bool gAnimated)
    {
      Debug.LogError( "to be implemented" );
    }

    private void MoveDialogElementContainerReachedEnd()
    {
      Debug.LogError( "to be implemented" );
    }

    /// <summary>
    /// PinholeReachedEnd and OnOptionTaken take the DialogInterfaceEvent type, which carries an
    /// option ID.
    /// </summary>
    private void PinholeReachedEnd(DialogInterfaceEvent gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    public void HideCurrentOptionsAnimated(bool gAnimated)
    {
      Debug.LogError( "to be implemented" );
    }

    private void PinholeCloseReachedEnd(global::UnityEngine.Event gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

    private void CleanUpAfterOutAnim()
    {
      Debug.LogError( "to be implemented" );
    }

    private void OnOptionTaken(DialogInterfaceEvent gEvent)
    {
      Debug.LogError( "to be implemented" );
    }

  }
}
