/*
 * Handles leaving a close-up view. Awake records the current location screen, pushes the close-up
 * input map onto the shared Rewired stack, binds the A button and marks the interface extension as
 * in close-up. It then shows either a controller hint with a localized label or a clickable exit
 * button. Both exit paths reach ExitScreen, which unbinds input, clears the flag and calls
 * ExitCloseUp on the recorded screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using RaltaVan;
using RaltaVan.Interface;
using RewiredExtension;
using RaltaVan.Localization;
using Rewired;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Interface
{
    public class CloseUpInterface : SeldevexSprite
    {
        // private variables
        private int actDevice;
        private LocationScreen.LocationScreen actLocScreen;
        // public variables
        public InterfaceButton exitButton;
        public GameObject controllerExitButton;
        public Text exitText;

        // Rewired Input
        private RewiredStack stack;

        private void Awake()
        {
            SetupSprite();
        }

        private void SetupSprite()
        {
            actLocScreen = GameContainer.GetGC().ActLS;
            actDevice = SeldevexContainer.GetTheSeldevex().actDevice;
            SubscribeInput();
            // The controller version shows only a hint; the click button is shown and listened to
            // only otherwise.
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                controllerExitButton.SetActive(true);
                exitText.text = "zurück";
                // The default label is kept for every language except English.
                if (SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage == Language.ENGLISH)
                {
                    exitText.text = "back";
                }
            }
            else
            {
                exitButton.gameObject.SetActive(true);
                exitButton.AddEventListener<Event>("buttonTriggered", ExitScreen);
            }
        }

        private void SubscribeInput()
        {
            // Rewired Input
            stack = RewiredStack.GetStack();
            stack.Reset();
            stack.Push(InputMaps.CLOSEUP_CONTROLS);
            RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, ExitScreenCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.A);
            GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
        }

        private void UnsubscribeInput()
        {
            stack.Reset();
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, ExitScreenCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.A);
            stack = null;
            GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp = false;
        }

        private void ExitScreenCallback(InputActionEventData obj)
        {
            // A presses are ignored while the nearest hotspots are shown.
            if (!GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.nearestHotspotsShown)
            {
                ExitScreen(null);
            }
        }

        /// <summary>
        /// Both the click and the controller paths end here; the screen leaves the close-up.
        /// </summary>
        private void ExitScreen(Event gEvent)
        {
            // UnsubscribeInput sets stack to null, so a second trigger returns here instead of
            // calling ExitCloseUp twice.
            if (stack == null) return;
            UnsubscribeInput();
            actLocScreen.ExitCloseUp();
        }

        private void OnDestroy()
        {
            // Fetches the stack again, because the field is null after an exit.
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(RewiredStack.GetStack(), ExitScreenCallback, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.A);
        }
    }
}
