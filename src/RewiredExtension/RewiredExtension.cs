/*
 * Keeps a stack of Rewired map groups for one player: pushing a group disables the joystick maps
 * of the previous top group and enables its own, and popping reverses that. A single shared
 * instance, created lazily by GetStack, holds the player, the stack and a skip mode. While skip
 * mode is on, the Skip maps stay enabled in place of the top group, and pushes and pops only
 * record changes. Extension methods wrap the player's delegate registration and map enabling
 * behind null and readiness checks. InputMaps supplies the map names and the ready-made groups
 * that callers push.
 */
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan;


namespace RewiredExtension
{
    public static class RewiredExtension
    {
        /// <summary>
        /// Each delegate overload forwards to the stack's player. When the stack has no player, the
        /// call does nothing, so a registration made then is dropped and not queued for later.
        /// </summary>
        public static void AddInputEventDelegate(this RewiredStack stack, Action<InputActionEventData> action, UpdateLoopType loopType)
        {
            if(stack.GetPlayer() != null)
            {
                stack.GetPlayer().AddInputEventDelegate(action, loopType);
            }
        }

        public static void AddInputEventDelegate(this RewiredStack stack, Action<InputActionEventData> action, UpdateLoopType loopType, int actionId)
        {
            if (stack.GetPlayer() != null)
            {
                stack.GetPlayer().AddInputEventDelegate(action, loopType, actionId);
            }
        }

        public static void AddInputEventDelegate(this RewiredStack stack, Action<InputActionEventData> action, UpdateLoopType loopType, InputActionEventType eventType, int actionId)
        {
            if (stack.GetPlayer() != null)
            {
                stack.GetPlayer().AddInputEventDelegate(action, loopType, eventType, actionId);
            }
        }

        /// <summary>
        /// The remove overloads mirror the add overloads one for one and use the same guard on a
        /// missing player.
        /// </summary>
        public static void RemoveInputEventDelegate(this RewiredStack stack, Action<InputActionEventData> action, UpdateLoopType loopType)
        {
            if (stack.GetPlayer() != null)
            {
                stack.GetPlayer().RemoveInputEventDelegate(action, loopType);
            }
        }

        public static void RemoveInputEventDelegate(this RewiredStack stack, Action<InputActionEventData> action, UpdateLoopType loopType, int actionId)
        {
            if (stack.GetPlayer() != null)
            {
                stack.GetPlayer().RemoveInputEventDelegate(action, loopType, actionId);
            }
        }

        public static void RemoveInputEventDelegate(this RewiredStack stack, Action<InputActionEventData> action, UpdateLoopType loopType, InputActionEventType eventType, int actionId)
        {
            if (stack.GetPlayer() != null)
            {
                stack.GetPlayer().RemoveInputEventDelegate(action, loopType, eventType, actionId);
            }
        }

        /// <summary>
        /// Enables the player's joystick maps selected by name. Nothing happens before ReInput is
        /// ready or while the player, its controller helper or its map helper is null.
        /// </summary>
        public static void ActivateJoystickMap(this Player player, string name)
        {
            if (ReInput.isReady && player != null && player.controllers != null && player.controllers.maps != null)
            {
                player.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, name);
            }
        }

        /// <summary>
        /// Same guard as above, but applies to the given controller type instead of only joysticks.
        /// </summary>
        public static void ActivateControllerMap(this Player player, ControllerType type, string name)
        {
            if (ReInput.isReady && player != null && player.controllers != null && player.controllers.maps != null)
            {
                player.controllers.maps.SetMapsEnabled(true, type, name);
            }
        }

        /// <summary>
        /// Disables the joystick maps selected by name, behind the same readiness and null guard.
        /// </summary>
        public static void DeactivateJoystickMap(this Player player, string name)
        {
            if (ReInput.isReady && player != null && player.controllers != null && player.controllers.maps != null)
            {
                player.controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, name);
            }
        }

        public static void DeactivateControllerMap(this Player player, ControllerType type, string name)
        {
            if (ReInput.isReady && player != null && player.controllers != null && player.controllers.maps != null)
            {
                player.controllers.maps.SetMapsEnabled(false, type, name);
            }
        }
    }

    /// <summary>
    /// The string constants are map names. Each element below groups the maps that are enabled
    /// together, so pushing WALK_CONTROLS turns on Walk and Hotspot in one step.
    /// </summary>
    public static class InputMaps
    {
        public const string WALK_MAP = "Walk";
        public const string HOTSPOT_MAP = "Hotspot";
        public const string CONTEXT_MENU_MAP = "ContextMenu";
        public const string INVENTORY_MAP = "Inventory";
        public const string INVENTORY_COMBINE_IN_INVENTORY_MAP = "ItemCombineInInventory";
        public const string ITEM_COMBINE_IN_SCREEN_MAP = "ItemCombineInScreen";
        public const string MECHATER_MAP = "MechaterInterface";
        public const string QUEST_MAP = "Quests";
        public const string HINTS_MAP = "Hints";
        public const string MOVIE_CHECK_SKIP_MAP = "MovieCheckSkip";
        public const string SEQ_CHECK_SKIP_MAP = "SeqSkipCheck";
        public const string SKIP_MAP = "Skip";
        public const string FLUTENOSE_MAP = "FluteNose";
        public const string CLOSEUP_MAP = "CloseUp";
        public const string BOOK_CLOSEUP_MAP = "BookCloseUp";
        public const string MENU_MAP = "Menu";
        public const string PROMPT_MAP = "Prompt";
        public const string SAVEGAME_MAP = "SaveGame";
        public const string SETTINGS_MAP = "Settings";
        public const string TUTORIAL_MAP = "Tutorial";
        public const string INGAME_TUTORIAL_MAP = "IngameTutorial";
        public const string STANDALONE_MAP = "StandAloneInputModule";
        public const string DIALOGUE_MAP = "Dialogue";
        public const string LOOKLOOK_MAP = "LookLook";

        /// <summary>
        /// These elements spell their map names as literals that match the constants above.
        /// Changing a constant does not change these elements. They are shared mutable instances,
        /// so editing an element's Maps affects every caller that pushes it.
        /// </summary>
        public static RewiredStackElement MENU_CONTROLS = new RewiredStackElement("StandAloneInputModule", "Menu");
        public static RewiredStackElement SAVEGAME_CONTROLS = new RewiredStackElement("StandAloneInputModule", "SaveGame");
        public static RewiredStackElement PROMPT_CONTROLS = new RewiredStackElement("Prompt");
        public static RewiredStackElement SETTINGS_CONTROLS = new RewiredStackElement("StandAloneInputModule", "Menu", "Settings");
        public static RewiredStackElement TUTORIAL_CONTROLS = new RewiredStackElement("Tutorial");
        public static RewiredStackElement INGAME_TUTORIAL_CONTROLS = new RewiredStackElement("IngameTutorial");
        /// <summary>
        /// CREDITS_CONTROLS and CHARACTER_SWITCH_CONTROLS hold the same single map but are separate
        /// instances. Push compares by reference, so pushing one on top of the other is not ignored
        /// as a repeat.
        /// </summary>
        public static RewiredStackElement CREDITS_CONTROLS = new RewiredStackElement("StandAloneInputModule");
        public static RewiredStackElement SKIP_CONTROLS = new RewiredStackElement("Skip");
        public static RewiredStackElement MOVIE_CHECK_SKIP_CONTROLS = new RewiredStackElement("MovieCheckSkip");
        public static RewiredStackElement SEQ_CHECK_SKIP_CONTROLS = new RewiredStackElement("SeqSkipCheck");

        public static RewiredStackElement WALK_CONTROLS = new RewiredStackElement("Walk", "Hotspot");
        public static RewiredStackElement CONTEXT_MENU_CONTROLS = new RewiredStackElement("ContextMenu");
        public static RewiredStackElement INVENTORY_CONTROLS = new RewiredStackElement("Inventory");
        public static RewiredStackElement COMBINE_ITEM_CONTROLS = new RewiredStackElement("ItemCombineInInventory");
        public static RewiredStackElement COMBINE_SCREEN_CONTROLS = new RewiredStackElement("ItemCombineInScreen", "StandAloneInputModule");
        public static RewiredStackElement MECHATER_CONTROLS = new RewiredStackElement("MechaterInterface");
        public static RewiredStackElement BOOK_CLOSEUP_CONTROLS = new RewiredStackElement("BookCloseUp", "Hotspot");
        public static RewiredStackElement CLOSEUP_CONTROLS = new RewiredStackElement("CloseUp", "Hotspot");
        public static RewiredStackElement QUESTS_CONTROLS = new RewiredStackElement("Quests", "StandAloneInputModule");
        public static RewiredStackElement HINTS_CONTROLS = new RewiredStackElement("Hints", "StandAloneInputModule");
        public static RewiredStackElement DIALOGUE_CONTROLS = new RewiredStackElement("StandAloneInputModule", "Dialogue");
        public static RewiredStackElement FLUTENOSE_CONTROLS = new RewiredStackElement("FluteNose", "StandAloneInputModule");
        public static RewiredStackElement CHARACTER_SWITCH_CONTROLS = new RewiredStackElement("StandAloneInputModule");
        public static RewiredStackElement LOOKLOOK_CONTROLS = new RewiredStackElement("LookLook", "Hotspot");
    }

    public class RewiredStack
    {
        /// <summary>
        /// The id passed to ReInput.players.GetPlayer. This stack only ever drives that one player.
        /// </summary>
        private static int userId = 0;
        private static RewiredStack _instance;

        private Player player;
        /// <summary>
        /// Outside skip mode, only the top element's maps are enabled by this class. Lower elements
        /// stay disabled until a pop exposes them.
        /// </summary>
        private Stack<RewiredStackElement> elements = new Stack<RewiredStackElement>();
        /// <summary>
        /// While true, the Skip maps replace the top element's maps, and Push and Pop change only
        /// the stack contents.
        /// </summary>
        private bool inSkipMode;
        private bool controllerDisconnected;

        /// <summary>
        /// The constructor is private, so only GetStack creates instances. It subscribes to
        /// ReInput's static controller events, and DestroyStack removes those subscriptions.
        /// </summary>
        private RewiredStack()
        {
            ReInput.ControllerConnectedEvent += OnControllerConnected;
            ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        }

        /// <summary>
        /// The first call creates the instance, fetches the player and assigns every controller
        /// ReInput currently lists to it. Later calls return that same instance until DestroyStack
        /// clears it.
        /// </summary>
        public static RewiredStack GetStack()
        {
            if (_instance == null)
            {
                _instance = new RewiredStack();
                _instance.player = ReInput.players.GetPlayer(userId);

                _instance.player = ReInput.players.GetPlayer(userId);
                foreach (Controller controller in ReInput.controllers.Controllers)
                {
                    _instance.player.controllers.AddController(controller, true);
                }
                if (_instance.player.controllers.joystickCount == 0)
                {
                    _instance.controllerDisconnected = true;
                }
            }

            return _instance;
        }

        public static bool HasInstance()
        {
            return _instance != null;
        }

        public Player GetPlayer()
        {
            return player;
        }

        /// <summary>
        /// Returns null when the stack is empty, so callers must handle an empty stack.
        /// </summary>
        public RewiredStackElement GetCurrentElement()
        {
            RewiredStackElement currentElement = null;
            if (elements.Count > 0)
            {
                currentElement = elements.Peek();
            }

            return currentElement;
        }

        public bool HasElements()
        {
            return elements.Count > 0;
        }

        /// <summary>
        /// Calling this again while already in skip mode does nothing. If WALK_CONTROLS is on top,
        /// Walk and Hotspot are disabled and Skip is enabled, and the stack itself is left as it
        /// was.
        /// </summary>
        public void ActivateSkipMode()
        {
            if (inSkipMode)
            {
                return;
            }
            inSkipMode = true;

            if (HasElements())
            {
                DeactivateMaps(player, elements.Peek());
            }
            ActivateMaps(player, InputMaps.SKIP_CONTROLS);
        }

        /// <summary>
        /// Re-enables whatever element is on top now, which may differ from the top when skip mode
        /// started, because pushes and pops are still recorded during skip mode.
        /// </summary>
        public void DeactivateSkipMode()
        {
            if (!inSkipMode)
            {
                return;
            }
            inSkipMode = false;

            DeactivateMaps(player, InputMaps.SKIP_CONTROLS);
            if (HasElements())
            {
                ActivateMaps(player, elements.Peek());
            }
        }

        public bool IsInSkipMode()
        {
            return inSkipMode;
        }

        /// <summary>
        /// When the player is null, the element is not recorded at all. In skip mode the element is
        /// stored without touching any maps, and its maps are enabled when skip mode ends.
        /// </summary>
        public void Push(RewiredStackElement newElement)
        {
            // maps same as current map
            if (GetCurrentElement() == newElement)
            {
                return;
            }

            if (player != null)
            {
                if (!inSkipMode)
                {
                    if (HasElements())
                    {
                        DeactivateMaps(player, elements.Peek());
                    }
                    ActivateMaps(player, newElement);
                }
                elements.Push(newElement);
            }

        }

        /// <summary>
        /// This is a coroutine, so it has an effect only when iterated, for example through
        /// StartCoroutine. It waits for the end of the frame and then re-enables the Skip maps or
        /// the top element's maps, undoing Deactivate.
        /// </summary>
        public IEnumerator Activate()
        {
            yield return new WaitForEndOfFrame();

            if (inSkipMode)
            {
                ActivateMaps(player, InputMaps.SKIP_CONTROLS);
            }
            else if (HasElements())
            {
                ActivateMaps(player, elements.Peek());
            }
        }

        /// <summary>
        /// Disables the current maps without changing the stack or the skip flag, so Activate can
        /// restore the same state later.
        /// </summary>
        public void Deactivate()
        {
            if (inSkipMode)
            {
                DeactivateMaps(player, InputMaps.SKIP_CONTROLS);
            }
            if (HasElements())
            {
                DeactivateMaps(player, elements.Peek());
            }
        }

        /// <summary>
        /// Each call creates a new element with no maps. That element never matches the top as a
        /// repeat, and pushing it disables the previous top's maps while enabling nothing, which
        /// blocks stack-managed input until it is popped.
        /// </summary>
        public void PushEmpty()
        {
            Push(new RewiredStackElement());
        }

        /// <summary>
        /// Outside skip mode, the popped element's maps are disabled and the new top's maps are
        /// enabled. For example, popping INVENTORY_CONTROLS off WALK_CONTROLS turns Inventory off
        /// and Walk and Hotspot on.
        /// </summary>
        public void Pop()
        {
            if (elements == null || player == null)
            {
                return;
            }

            if (HasElements() && elements.Peek().Maps.Count > 0)
            {
                Debug.Log("pop " + elements.Peek().Maps[0]);
            }

            if (player != null)
            {
                if (!inSkipMode)
                {

                    if (elements.Count > 0)
                    {
                        DeactivateMaps(player, elements.Pop());
                    }

                    if (elements.Count > 0)
                    {
                        ActivateMaps(player, elements.Peek());
                    }
                }
                else if (elements.Count > 0)
                {
                    elements.Pop();
                }
            }
        }

        /// <summary>
        /// Empties the stack through Pop. As a result, each lower element's maps are briefly
        /// enabled and then disabled by the next pop, and the stack ends with no element's maps
        /// left enabled.
        /// </summary>
        public void Reset()
        {
            if (elements == null)
            {
                return;
            }

            while (elements.Count > 0)
            {
                Pop();
            }
        }

        /// <summary>
        /// Clears the shared instance and unsubscribes from the controller events. The next
        /// GetStack call builds a fresh stack with a new player lookup and new subscriptions.
        /// </summary>
        public void DestroyStack()
        {
            elements.Clear();
            elements = null;
            _instance = null;


            ReInput.ControllerConnectedEvent -= OnControllerConnected;
            ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        }

        private void ActivateMaps(Player player, RewiredStackElement element)
        {
            // Maps are enabled only in the controller version. DeactivateMaps has no such check,
            // so in other versions the stack only ever disables maps.
            if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                return;
            }

            foreach (string map in element.Maps)
            {
                player.ActivateJoystickMap(map);
            }
        }

        private void DeactivateMaps(Player player, RewiredStackElement element)
        {
            foreach (string map in element.Maps)
            {
                player.DeactivateJoystickMap(map);
            }
        }

        /// <summary>
        /// Re-enables the top element's maps. It returns without changes when the stack is empty or
        /// in skip mode.
        /// </summary>
        private void ReapplyStack()
        {
            if (!HasInstance())
            {
                return;
            }

            if (elements == null || elements.Count <= 0 || IsInSkipMode())
            {
                return;
            }

            ActivateMaps(player, elements.Peek());
        }

        private void OnControllerConnected(ControllerStatusChangedEventArgs args)
        {
            Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);

            // Only joystick connections cause the player's controller assignment to be rebuilt.
            if (args.controllerType != ControllerType.Joystick)
            {
                return;
            }

            // Reassigns every controller from scratch and then reapplies the top element, so the
            // player's current joysticks get that element's maps enabled.
            player.controllers.ClearAllControllers();
            foreach (Controller controller in ReInput.controllers.Controllers)
            {
                player.controllers.AddController(controller, true);
            }
            ReapplyStack();
        }

        private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
        {
            Debug.Log("A controller was disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
        }

    }

    /// <summary>
    /// Holds a list of map names that the stack enables or disables together. It defines no
    /// equality, so two elements are the same only when they are the same object.
    /// </summary>
    public class RewiredStackElement
    {
        public RewiredStackElement()
        {
            Maps = new List<string>();
        }

        /// <summary>
        /// Copies the arguments in order into a new list. Duplicates are kept, and with no
        /// arguments the list is empty, just as with the parameterless constructor.
        /// </summary>
        public RewiredStackElement(params string[] list)
        {
            Maps = new List<string>();
            foreach (string map in list)
            {
                Maps.Add(map);
            }
        }

        public List<string> Maps { get; set; }

        /// <summary>
        /// Uses List.Contains, so the name must match exactly, including case.
        /// </summary>
        public bool ContainsMap(string name)
        {
            return Maps.Contains(name);
        }
    }
}
