/*
 * Turns Rewired player actions into hotspot navigation and interface shortcuts for a location
 * screen. SubscribeInput pushes the walk control map onto the shared Rewired stack, EnableInput
 * then binds one handler per action, and UnsubscribeInput resets the stack and unbinds them.
 * Holding the show-hotspots button with the stick at rest shows all hotspots. A short press, or
 * the next and previous buttons, instead shows the activated hotspots around the player and moves
 * a selection through them. Every visible effect goes out through the assignable callbacks, and
 * the hotspot list comes in through GetHotspotsFromInterfaceManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Interface;
using RaltaVan.LocationScreen;
using RewiredExtension;

namespace RaltaVan.Extension
{
    public class GExtensionInterfaceManager
    {
        /// <summary>
        /// While true, IsPositionInEllipse accepts every position, so the nearby list holds every
        /// activated hotspot.
        /// </summary>
        public bool IsInCloseUp;
        /// <summary>
        /// True while the nearby list is shown; it blocks showing all hotspots, and a further show
        /// request then advances the selection instead.
        /// </summary>
        public bool nearestHotspotsShown = false;

        /// <summary>
        /// Radii of the detection ellipse around the player; left at zero, no hotspot passes
        /// outside close-up, because the division gives infinity or NaN and neither compares as at
        /// most 1.
        /// </summary>
        public float HotspotDetectionRangeX { get; set; }
        public float HotspotDetectionRangeY { get; set; }

        /// <summary>
        /// Each callback property below is invoked without a null check, except
        /// GetHotspotsFromInterfaceManager, which ShowNearestHotspots tests; assign each one before
        /// the input that reaches it.
        /// </summary>
        Action<Hotspot> _OnSelectHotspot;
        public Action<Hotspot> OnSelectHotspot
        {
            get { return _OnSelectHotspot; }
            set { _OnSelectHotspot = value; }
        }

        Action<Hotspot> _OnDeselectHotspot;
        public Action<Hotspot> OnDeselectHotspot
        {
            get { return _OnDeselectHotspot; }
            set { _OnDeselectHotspot = value; }
        }

        Action<Hotspot> _OnActivateHotspot;
        public Action<Hotspot> OnActivateHotspot
        {
            get { return _OnActivateHotspot; }
            set { _OnActivateHotspot = value; }
        }

        Action<Hotspot> _OnDeactivateHotspot;
        public Action<Hotspot> OnDeactivateHotspot
        {
            get { return _OnDeactivateHotspot; }
            set { _OnDeactivateHotspot = value; }
        }

        Action _OnShowAllHotspots;
        public Action OnShowAllHotspots
        {
            get { return _OnShowAllHotspots; }
            set { _OnShowAllHotspots = value; }
        }

        Action _OnHideAllHotspots;
        public Action OnHideAllHotspots
        {
            get { return _OnHideAllHotspots; }
            set { _OnHideAllHotspots = value; }
        }

        Action<List<Hotspot>> _OnShowProvidedHotspots;
        public Action<List<Hotspot>> OnShowProvidedHotspots
        {
            get { return _OnShowProvidedHotspots; }
            set { _OnShowProvidedHotspots = value; }
        }

        Func<List<Hotspot>> _GetHotspotsFromInterfaceManager;
        public Func<List<Hotspot>> GetHotspotsFromInterfaceManager
        {
            get { return _GetHotspotsFromInterfaceManager; }
            set { _GetHotspotsFromInterfaceManager = value; }
        }

        Action _OnChangeCharacter;
        public Action OnChangeCharacter
        {
            get { return _OnChangeCharacter; }
            set { _OnChangeCharacter = value; }
        }

        GameContainer gameContainer;
        Vector2 oldPlayerPosition = new Vector2(-1, 1);
        PlayerSprite playerSprite;
        /// <summary>
        /// Snapshot taken by ShowNearestHotspots; it is not refreshed as the player moves until the
        /// hotspots are hidden and shown again.
        /// </summary>
        List<Hotspot> nearestHotspots = new List<Hotspot>();
        /// <summary>
        /// Null until SubscribeInput fetches it and again after UnsubscribeInput; the enable,
        /// select and deselect paths use it without a null check.
        /// </summary>
        RewiredExtension.RewiredStack stack;
        Hotspot selectedHotspot;
        /// <summary>
        /// -1 means nothing is selected; SelectNearestHotspot sets 0 and the next and previous
        /// methods wrap it around the list.
        /// </summary>
        int selectedHotspotIndex = -1;

        bool allHotspotsShown = false;
        /// <summary>
        /// Set when all hotspots were shown by a held button (slow) or by the instant action
        /// (fast); while either is set, a moved stick clears its flag instead of hiding the
        /// hotspots.
        /// </summary>
        bool slowShowAllHS = false;
        bool fastShowAllHS = false;
        /// <summary>
        /// Set the first time cancel exits a close-up and never cleared in this class, so later
        /// cancels with nothing shown do nothing.
        /// </summary>
        bool hasClosedCloseUp = false;

        /// <summary>
        /// Seconds the show-hotspots button must be held, with the stick at rest, before all
        /// hotspots appear.
        /// </summary>
        float hotspotButtonShowAllTime = 1.0f;

        private GExtensionInterfaceManager()
        {
        }

        public GExtensionInterfaceManager(GameContainer container)
        {
            gameContainer = container;
        }

        /// <summary>
        /// In close-up it returns before fetching the stack, so stack is left as it was and
        /// EnableInput must not follow while it is null.
        /// </summary>
        public void SubscribeInput()
        {
            if (gameContainer.ActInterface.actCloseUp != null) // no hotspots in closeup mode
                return;
            stack = RewiredStack.GetStack();
            stack.Push(InputMaps.WALK_CONTROLS);
        }

        public void EnableInput()
        {
            stack.AddInputEventDelegate(OnShowHotspotsCheckInstant, UpdateLoopType.Update, (int)RInput.PlayerAction.ShowHotspotsInstant);
            // Bound with no event-type filter, unlike the others; it shares its action with the
            // release handler below, which treats a short press as a nearby-hotspot request.
            stack.AddInputEventDelegate(OnShowHotspotsCheck, UpdateLoopType.Update, (int)RInput.PlayerAction.ShowHotspots);
            stack.AddInputEventDelegate(OnHotspotButtonRelease, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, (int)RInput.PlayerAction.ShowHotspots);
            stack.AddInputEventDelegate(OnShowInventory, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ShowInventory);
            stack.AddInputEventDelegate(OnShowMenu, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ShowMenu);
            stack.AddInputEventDelegate(OnShowHints, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ShowHints);
            stack.AddInputEventDelegate(OnSelectNextHotspot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.NextHotspot);
            stack.AddInputEventDelegate(OnSelectPreviousHotspot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.PrevHotspot);
            stack.AddInputEventDelegate(OnCancelShowHotspots, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.CancelButton);
            stack.AddInputEventDelegate(OnChangeChar, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ChangeCharacter);
        }

        public void UnsubscribeInput()
        {
            if (stack == null)
                return;

            // Reset runs before the removals, and stack is then set to null, so a second call
            // returns at once.
            stack.Reset();

            stack.RemoveInputEventDelegate(OnShowHotspotsCheckInstant, UpdateLoopType.Update, (int)RInput.PlayerAction.ShowHotspotsInstant);
            stack.RemoveInputEventDelegate(OnShowHotspotsCheck, UpdateLoopType.Update, (int)RInput.PlayerAction.ShowHotspots);
            stack.RemoveInputEventDelegate(OnHotspotButtonRelease, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, (int)RInput.PlayerAction.ShowHotspots);
            stack.RemoveInputEventDelegate(OnShowInventory, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ShowInventory);
            stack.RemoveInputEventDelegate(OnShowMenu, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ShowMenu);
            stack.RemoveInputEventDelegate(OnShowHints, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ShowHints);
            stack.RemoveInputEventDelegate(OnSelectNextHotspot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.NextHotspot);
            stack.RemoveInputEventDelegate(OnSelectPreviousHotspot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.PrevHotspot);
            stack.RemoveInputEventDelegate(OnCancelShowHotspots, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.CancelButton);
            stack.RemoveInputEventDelegate(OnChangeChar, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ChangeCharacter);


            stack = null;
        }

        public List<Hotspot> GetNearbyHotspots(List<Hotspot> allHotspots)
        {
            playerSprite = gameContainer.ActLS.actPlayer;

            List<Hotspot> nearbyList = new List<Hotspot>();
            // 140 is added to the sprite's y before testing, so a sprite at (500, 300) is tested
            // from (500, 440).
            Vector2 playerPosition = new Vector2(playerSprite.x, playerSprite.y + 140);

            for (int i = 0; i < allHotspots.Count; i++)
            {
                Hotspot hotspot = allHotspots[i];
                // Inactive hotspots are skipped; an empty input gives an empty list.
                if (hotspot.activated && IsPositionInEllipse(hotspot.poi, playerPosition))
                {
                    nearbyList.Add(hotspot);
                }
            }

            // Ordered by IsFartherAwayFrom relative to the test point; SelectNearestHotspot then
            // picks index 0.
            nearbyList.Sort(((hotspot1, hotspot2) => hotspot1.IsFartherAwayFrom(hotspot2, playerPosition)));
            return nearbyList;
        }

        bool IsPositionInEllipse(Vector2 position, Vector2 ellipseCenter)
        {
            if (IsInCloseUp) // always check for hotspots in close-up mode
                return true;

            bool isInside = false;
            // Ellipse test (dx/rx)^2 + (dy/ry)^2 <= 1, boundary included. With rx 200 and ry 100,
            // a hotspot 100 and 50 away gives 0.25 + 0.25 = 0.5, inside; one 200 and 50 away gives
            // 1 + 0.25 = 1.25, outside.
            float squareX = (position.x - ellipseCenter.x) * (position.x - ellipseCenter.x);
            float squareY = (position.y - ellipseCenter.y) * (position.y - ellipseCenter.y);

            float xOverSquareEllipseWith = squareX / (HotspotDetectionRangeX * HotspotDetectionRangeX);
            float yOverSquareEllipseHeight = squareY / (HotspotDetectionRangeY * HotspotDetectionRangeY);

            if (xOverSquareEllipseWith + yOverSquareEllipseHeight <= 1)
            {
                isInside = true;
            }
            return isInside;
        }

        void HandleShowingAllHotspots(Rewired.InputActionEventData data)
        {
            Rewired.Player player = stack.GetPlayer();
            Vector2 analogStickInput = new Vector2(player.GetAxis(0), player.GetAxis(1));

            // Only a stick exactly at rest counts; any axis value other than 0 takes the moving
            // branch.
            if (analogStickInput.sqrMagnitude == 0)
            {
                // Needs the timed hold and no nearby list; it then shows all hotspots and marks
                // them as shown by holding.
                if (data.GetButtonTimedPress(hotspotButtonShowAllTime) && !nearestHotspotsShown)
                {
                    ShowAllHotspots();
                    slowShowAllHS = true;
                }
            }
            else
            {
                if (!fastShowAllHS && !slowShowAllHS)
                {
                    HideAllHotspots();
                }
                // A moved stick always clears the held flag, so a further moving call with
                // fastShowAllHS clear hides the hotspots.
                slowShowAllHS = false;
            }
        }

        void HandleShowingAllHotspotsInstant(Rewired.InputActionEventData data)
        {
            Rewired.Player player = stack.GetPlayer();
            Vector2 analogStickInput = new Vector2(player.GetAxis(0), player.GetAxis(1));
            if (analogStickInput.sqrMagnitude == 0)
            {
                // Holding the instant action shows all hotspots and sets fastShowAllHS.
                if (data.GetButton() && !nearestHotspotsShown)
                {
                    fastShowAllHS = true;
                    ShowAllHotspots();
                }
                else if (!nearestHotspotsShown)
                {
                    // On the first call after the action is let go, fastShowAllHS still blocks the
                    // hide and is only cleared, so the hide comes on a later call unless
                    // slowShowAllHS is set.
                    if (!fastShowAllHS && !slowShowAllHS)
                    {
                        HideAllHotspots();
                    }
                    fastShowAllHS = false;
                }
            }
            else
            {
                if (!slowShowAllHS && !fastShowAllHS)
                {
                    HideAllHotspots();
                }
                fastShowAllHS = false;
            }
        }

        public void HandleShowNearHotspots()
        {
            // Nothing happens while all hotspots are shown; otherwise the first call shows the
            // nearby list and later calls advance the selection.
            if (!allHotspotsShown)
            {
                if (nearestHotspotsShown)
                {
                    SelectNextHotspot();
                }
                else
                {
                    ShowNearestHotspots();
                }
            }
        }

        public void ShowNearestHotspots()
        {
            if (GameContainer.GetGC().ActInterface.interfaceJustOpened) // no hotspots show cancels
                return;

            GameContainer.GetGC().ActInterface.DisableOpenInterfaces();
            if (!nearestHotspotsShown && GetHotspotsFromInterfaceManager != null)
            {
                nearestHotspotsShown = true;
                nearestHotspots = GetNearbyHotspots(GetHotspotsFromInterfaceManager());
                OnShowProvidedHotspots(nearestHotspots);
                SelectNearestHotspot();
            }

        }

        public void SelectNearestHotspot()
        {
            // With no nearby hotspots nothing is selected and the action button is not bound;
            // otherwise it stays bound until DeselectHotspot removes it.
            if (nearestHotspots.Count > 0)
            {
                stack.AddInputEventDelegate(OnActivateSelectedHotspot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ActionButton);

                selectedHotspotIndex = 0;
                selectedHotspot = nearestHotspots[selectedHotspotIndex];
                OnSelectHotspot(selectedHotspot);
            }
        }

        public void SelectNextHotspot()
        {
            if (nearestHotspots.Count > 1)
            {
                // Wraps forward: with three hotspots, index 2 goes to 0. A single hotspot is
                // already selected, so nothing changes then.
                selectedHotspotIndex = (selectedHotspotIndex + 1 >= nearestHotspots.Count) ? 0 : selectedHotspotIndex + 1;
                selectedHotspot = nearestHotspots[selectedHotspotIndex];
                OnSelectHotspot(selectedHotspot);

            }
        }

        public void SelectPreviousHotspot()
        {
            if (nearestHotspots.Count > 1)
            {
                // Wraps backward: index 0 goes to Count - 1, so 2 with three hotspots.
                selectedHotspotIndex = (selectedHotspotIndex - 1 < 0) ? nearestHotspots.Count - 1 : selectedHotspotIndex - 1;
                selectedHotspot = nearestHotspots[selectedHotspotIndex];
                OnSelectHotspot(selectedHotspot);

            }
        }

        public void DeselectHotspot()
        {
            if (selectedHotspot != null)
            {
                // The deselect callback fires only for a real selection, but the unbind and reset
                // below always run.
                OnDeselectHotspot(selectedHotspot);
            }

            stack.RemoveInputEventDelegate(OnActivateSelectedHotspot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.ActionButton);
            selectedHotspot = null;
            selectedHotspotIndex = -1;
        }

        public void ActivateHotspot()
        {
            if (selectedHotspot != null)
            {
                OnActivateHotspot(selectedHotspot);
                // Hiding afterwards also deselects and unbinds the action button, as long as a
                // list is shown.
                HideAllHotspots();
            }
        }

        public void DeactivateHotspot()
        {
            if (selectedHotspot != null)
            {
                OnDeactivateHotspot(selectedHotspot);
            }
        }

        public void ShowAllHotspots()
        {
            if (!allHotspotsShown)
            {
                allHotspotsShown = true;
                OnShowAllHotspots();
            }
        }

        public void HideAllHotspots()
        {
            if (allHotspotsShown || nearestHotspotsShown)
            {
                // Both modes are cleared together, so from either state the next show request
                // starts from scratch.
                allHotspotsShown = nearestHotspotsShown = false;
                DeselectHotspot();
                OnHideAllHotspots();
            }
        }

        void OnShowHotspotsCheck(Rewired.InputActionEventData data)
        {
            HandleShowingAllHotspots(data);
        }

        void OnShowHotspotsCheckInstant(Rewired.InputActionEventData data)
        {
            HandleShowingAllHotspotsInstant(data);
        }

        void OnHotspotButtonRelease(Rewired.InputActionEventData data)
        {
            // A release while all hotspots are shown hides them; any other release counts as a
            // short press.
            if (allHotspotsShown)
            {
                HideAllHotspots();
            }
            else
            {
                HandleShowNearHotspots();
            }
        }

        void OnShowInventory(Rewired.InputActionEventData data)
        {
            // Ignored while IsCharacterMoving reports true or in the frame an interface was
            // opened; otherwise the item container is reset and hotspots hidden before the
            // inventory opens.
            if (GameContainer.GetGC().ActLS.actWalkContainer && GameContainer.GetGC().ActLS.actWalkContainer.IsCharacterMoving(string.Empty))
                return;

            if (GameContainer.GetGC().ActInterface.interfaceJustOpened) // no inventory cancels
                return;

            GameContainer.GetGC().ActInterface.DisableOpenInterfaces();
            gameContainer.ActInterface.actItemCont.ResetContainer();
            HideAllHotspots();
            gameContainer.ActInterface.ShowInventory(null);
        }

        void OnShowMenu(Rewired.InputActionEventData data)
        {
            HideAllHotspots();
            gameContainer.ActInterface.TriggerShowSettings();
        }

        void OnSelectNextHotspot(Rewired.InputActionEventData data)
        {
            // Ignored while the player walks to a location; if no nearby list is up, the first
            // press shows it rather than moving the selection.
            if (GameContainer.GetGC().ActLS.isWalkingToLocation) return;

            if (!nearestHotspotsShown)
            {
                HandleShowNearHotspots();
            }
            else
            {
                SelectNextHotspot();
            }
        }

        void OnSelectPreviousHotspot(Rewired.InputActionEventData data)
        {
            if (GameContainer.GetGC().ActLS.isWalkingToLocation) return;

            if (!nearestHotspotsShown)
            {
                HandleShowNearHotspots();
            }
            else
            {
                SelectPreviousHotspot();
            }
        }

        void OnCancelShowHotspots(Rewired.InputActionEventData data)
        {
            // Cancel hides shown hotspots first; only with nothing shown does it exit the
            // close-up, and only once per instance.
            if (allHotspotsShown || nearestHotspotsShown)
            {
                HideAllHotspots();
            }
            else if (!hasClosedCloseUp)
            {
                hasClosedCloseUp = true;
                GameContainer.GetGC().ActLS.ExitCloseUp();
            }
        }

        void OnActivateSelectedHotspot(Rewired.InputActionEventData data)
        {
            ActivateHotspot();
        }

        void OnShowHints(Rewired.InputActionEventData data)
        {
            gameContainer.ActInterface.ShowHelpScreen(default(Rewired.InputActionEventData));
        }

        void OnChangeChar(Rewired.InputActionEventData data)
        {
            OnChangeCharacter();
        }
    }
}
