/*
 * Drives a book close-up screen with three actions: page back, page forward and exit. Each action
 * starts a location screen script chosen by a fixed ID. On Start the current location screen is
 * cached and one of two input paths is set up. With a gamepad, a close-up input map is pushed onto
 * the Rewired stack, three button callbacks are registered, the controller hints are shown and the
 * exit label is set. Without one, three on-screen buttons are shown and wired to the same
 * handlers. Exiting removes the gamepad subscriptions before the exit script starts.
 */
using RewiredExtension;
using Rewired;
using RaltaVan.Extension;
using RaltaVan.Localization;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Events;

namespace RaltaVan.Interface
{
  public class DrehbuchInterface : SeldevexSprite
  {
    private int actDevice = 0;
    private RaltaVan.LocationScreen.LocationScreen actLocScreen;
    [SerializeField]
    private InterfaceButton exitButton;
    [SerializeField]
    private InterfaceButton forwardButton;
    [SerializeField]
    private InterfaceButton backButton;
    [SerializeField]
    private GameObject controllerButtons;
    [SerializeField]
    private UnityEngine.UI.Text exitText;

    /// <summary>
    /// Set only on the gamepad path and cleared on unsubscribe; ExitScreen uses null here to know
    /// there is nothing to remove.
    /// </summary>
    private RewiredStack stack;
    private GExtensionInterfaceManager extension;

    public DrehbuchInterface()
    {
    }

    private void Start()
    {
      SetupSprite();
    }

    private void SetupSprite()
    {
      // Cached once at Start; every page and exit handler starts its script on this screen.
      actLocScreen = GameContainer.GetGC().ActLS;
      if (GamepadManager.GetSharedGamepadManager().IsGamepadAvailable)
      {
        SubscribeInput();
        controllerButtons.SetActive( true );
        exitText.text = "zurück";
        // The default label stays for every language except ENGLISH.
        if (SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage == Language.ENGLISH)
          exitText.text = "back";
      }
      else
      {
        exitButton.gameObject.SetActive( true );
        exitButton.AddEventListener<RaltaVan.Events.Event>( "buttonTriggered", ExitScreen );
        forwardButton.gameObject.SetActive( true );
        forwardButton.AddEventListener<RaltaVan.Events.Event>( "buttonTriggered", FFPage );
        forwardButton.switchable = false;
        backButton.gameObject.SetActive( true );
        backButton.AddEventListener<RaltaVan.Events.Event>( "buttonTriggered", RewindPage );
        backButton.switchable = false;
      }
    }

    private void SubscribeInput()
    {
      stack = RewiredStack.GetStack();
      extension = GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension;
      // The stack is reset before the close-up map is pushed.
      stack.Reset();
      stack.Push( InputMaps.BOOK_CLOSEUP_CONTROLS);
      // The action IDs passed here must match those in UnsubscribeInput, or the callbacks stay
      // registered.
      RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, ExitScreenCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 46 );
      RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, ForwardCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 48);
      RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, RewindCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 47);

      // Set true here and false in UnsubscribeInput, so it stays true for the whole gamepad
      // close-up.
      extension.IsInCloseUp = true;
    }

    private void UnsubscribeInput()
    {
      stack.Reset();
      RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, ExitScreenCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 46);
      RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, ForwardCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 48);
      RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, RewindCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 47);
      // Clearing the reference keeps a later ExitScreen from unsubscribing twice.
      stack = null;

      extension.IsInCloseUp = false;
    }

    /// <summary>
    /// Gamepad paging also hides all hotspots, which the on-screen buttons do not.
    /// </summary>
    private void RewindCallback( Rewired.InputActionEventData obj )
    {
      RewindPage( null );
      extension.HideAllHotspots();
    }

    private void ForwardCallback( Rewired.InputActionEventData obj )
    {
      FFPage( null );
      extension.HideAllHotspots();
    }

    private void ExitScreenCallback( Rewired.InputActionEventData obj )
    {
      // Exit is ignored while the nearest hotspots are shown.
      if(!GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.nearestHotspotsShown)
        ExitScreen( null );
    }

    private void RewindPage(RaltaVan.Events.Event gEvent)
    {
      actLocScreen.StartScriptWithID("GO_05B.120");
    }

    private void FFPage(RaltaVan.Events.Event gEvent)
    {
      actLocScreen.StartScriptWithID("GO_05B.130");
    }

    private void ExitScreen(RaltaVan.Events.Event gEvent)
    {
      // Called on both paths; in mouse mode nothing was subscribed.
      if (stack != null)
        UnsubscribeInput();
      // Runs after unsubscribing, so the exit script starts with the close-up input already
      // removed.
      actLocScreen.StartScriptWithID("GO_05B.140");
    }
  }
}
