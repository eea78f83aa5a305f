// Stand-in for Rewired (Rewired, Rewired.Integration.UnityUI), written from the project's calls; it is not the library.
// A host or test sets a player's buttons (SetButton, applied at the next UnityPlayer.EarlyUpdate) and axes (SetAxis),
// and adds or removes joysticks (ReInput.controllers.AddJoystick / RemoveJoystick). Map enable flags are only kept.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public enum UpdateLoopType { Update }
	public enum InputActionEventType { Update, ButtonJustPressed, ButtonJustReleased, ButtonPressed, ButtonJustPressedDpadOK }
	public enum ControllerType { Joystick }

	public static class ReInput
	{
		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		/// <summary>
		/// This is always true here. In Rewired it is false until its input manager has
		/// initialized.
		/// </summary>
		public static bool isReady { get { return true; } }
		public static PlayerHelper players { get; } = new PlayerHelper();
		public static ControllerHelper controllers { get; } = new ControllerHelper();

		static ReInput()
		{
			UnityPlayer.EarlyUpdate += () =>
			{
				foreach (Player player in new List<Player>(players.all.Values))
				{
					player.Tick();
				}
			};
			UnityPlayer.Resetting += () =>
			{
				controllers.joysticks.Clear();
				ControllerConnectedEvent = ControllerDisconnectedEvent = null;
				foreach (Player player in players.all.Values)
				{
					player.Clear();
				}
			};
		}

		internal static void RaiseStatusChanged(Controller gController, bool gConnected)
		{
			Action<ControllerStatusChangedEventArgs> handler = gConnected ? ControllerConnectedEvent : ControllerDisconnectedEvent;
			if (handler != null)
			{
				handler(new ControllerStatusChangedEventArgs(gController.name, gController.id, ControllerType.Joystick));
			}
		}

		public sealed class PlayerHelper
		{
			internal readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

			public Player GetPlayer(int playerId)
			{
				Player player;
				if (!all.TryGetValue(playerId, out player))
				{
					all[playerId] = player = new Player();
				}
				return player;
			}
		}

		public sealed class ControllerHelper
		{
			internal readonly List<Joystick> joysticks = new List<Joystick>();
			int nextId;

			public IEnumerable<Controller> Controllers { get { return joysticks; } }
			public IList<Joystick> Joysticks { get { return joysticks; } }
			public int joystickCount { get { return joysticks.Count; } }

			// host-facing: connects a joystick and raises ControllerConnectedEvent
			public Joystick AddJoystick(string gName)
			{
				Joystick joystick = new Joystick { name = gName, id = nextId++ };
				joysticks.Add(joystick);
				RaiseStatusChanged(joystick, true);
				return joystick;
			}

			// host-facing: disconnects a joystick from ReInput and every player and raises ControllerDisconnectedEvent
			public void RemoveJoystick(Joystick gJoystick)
			{
				joysticks.Remove(gJoystick);
				foreach (Player player in players.all.Values)
				{
					player.controllers.list.Remove(gJoystick);
				}
				RaiseStatusChanged(gJoystick, false);
			}
		}
	}

	public class Controller
	{
		public string name;
		public int id;
		bool anyButton;

		public bool GetAnyButton()
		{
			return anyButton;
		}

		// host-facing
		public void SetAnyButton(bool gPressed)
		{
			anyButton = gPressed;
		}
	}

	public class Joystick : Controller
	{
	}

	public class ControllerStatusChangedEventArgs : EventArgs
	{
		public ControllerStatusChangedEventArgs(string gName, int gControllerId, ControllerType gControllerType)
		{
			name = gName;
			controllerId = gControllerId;
			controllerType = gControllerType;
		}

		public string name { get; private set; }
		public int controllerId { get; private set; }
		public ControllerType controllerType { get; private set; }
	}

	public struct InputActionEventData
	{
		readonly Player player;
		readonly int actionId;

		internal InputActionEventData(Player gPlayer, int gActionId)
		{
			player = gPlayer;
			actionId = gActionId;
		}

		public bool GetButton()
		{
			return player.State(actionId).pressed;
		}

		public bool GetButtonDown()
		{
			Player.ActionState state = player.State(actionId);
			return state.pressed && !state.was;
		}

		public double GetButtonTimeUnpressed()
		{
			Player.ActionState state = player.State(actionId);
			return state.pressed ? 0 : Time.time - state.releaseTime;
		}

		public bool GetButtonTimedPress(float time)
		{
			Player.ActionState state = player.State(actionId);
			return state.pressed && Time.time - state.pressTime >= time;
		}
	}

	public class Player
	{
		internal class ActionState
		{
			public bool next, pressed, was;
			public float axis, pressTime, releaseTime;
		}

		readonly Dictionary<int, ActionState> actions = new Dictionary<int, ActionState>();
		readonly List<(Action<InputActionEventData> callback, UpdateLoopType loop, InputActionEventType type, int actionId)> handlers = new List<(Action<InputActionEventData>, UpdateLoopType, InputActionEventType, int)>();

		internal Player()
		{
		}

		public ControllerHelper controllers { get; } = new ControllerHelper();

		internal ActionState State(int gActionId)
		{
			ActionState state;
			if (!actions.TryGetValue(gActionId, out state))
			{
				actions[gActionId] = state = new ActionState();
			}
			return state;
		}

		// host-facing: the button state the next frame starts with
		public void SetButton(int gActionId, bool gPressed)
		{
			State(gActionId).next = gPressed;
		}

		// host-facing: the axis value, read at once
		public void SetAxis(int gActionId, float gValue)
		{
			State(gActionId).axis = gValue;
		}

		public bool GetAnyButton()
		{
			foreach (ActionState state in actions.Values)
			{
				if (state.pressed)
				{
					return true;
				}
			}
			return false;
		}

		public float GetAxis(int actionId)
		{
			return State(actionId).axis;
		}

		public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId)
		{
			return new Vector2(GetAxis(xAxisActionId), GetAxis(yAxisActionId));
		}

		public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop)
		{
			handlers.Add((callback, updateLoop, InputActionEventType.Update, -1));
		}

		public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, int actionId)
		{
			handlers.Add((callback, updateLoop, InputActionEventType.Update, actionId));
		}

		public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId)
		{
			handlers.Add((callback, updateLoop, eventType, actionId));
		}

		public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop)
		{
			handlers.Remove((callback, updateLoop, InputActionEventType.Update, -1));
		}

		public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, int actionId)
		{
			handlers.Remove((callback, updateLoop, InputActionEventType.Update, actionId));
		}

		public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId)
		{
			handlers.Remove((callback, updateLoop, eventType, actionId));
		}

		internal void Tick()
		{
			foreach (ActionState state in actions.Values)
			{
				state.was = state.pressed;
				state.pressed = state.next;
				if (state.pressed && !state.was)
				{
					state.pressTime = Time.time;
				}
				else if (state.was && !state.pressed)
				{
					state.releaseTime = Time.time;
				}
			}
			foreach (var handler in handlers.ToArray())
			{
				// A handler registered without an action id fires only for actions that already
				// have a state entry, meaning actions that were set or read before. Rewired
				// reports every action.
				foreach (int actionId in handler.actionId >= 0 ? new List<int> { handler.actionId } : new List<int>(actions.Keys))
				{
					ActionState state = State(actionId);
					bool fire;
					switch (handler.type)
					{
						case InputActionEventType.Update: fire = true; break;
						case InputActionEventType.ButtonPressed: fire = state.pressed; break;
						case InputActionEventType.ButtonJustReleased: fire = state.was && !state.pressed; break;
						default: fire = state.pressed && !state.was; break;
					}
					if (fire && handlers.Contains(handler))
					{
						handler.callback(new InputActionEventData(this, actionId));
					}
				}
			}
		}

		internal void Clear()
		{
			actions.Clear();
			handlers.Clear();
			controllers.list.Clear();
			controllers.maps.enabled.Clear();
		}

		public sealed class ControllerHelper
		{
			internal readonly List<Controller> list = new List<Controller>();

			public MapHelper maps { get; } = new MapHelper();
			public int joystickCount { get { return list.Count; } }

			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (removeFromOtherPlayers)
				{
					foreach (Player player in ReInput.players.all.Values)
					{
						player.controllers.list.Remove(controller);
					}
				}
				if (!list.Contains(controller))
				{
					list.Add(controller);
				}
			}

			public void ClearAllControllers()
			{
				list.Clear();
			}

			public sealed class MapHelper
			{
				internal readonly HashSet<string> enabled = new HashSet<string>();

				public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName)
				{
					if (state)
					{
						enabled.Add(controllerType + "/" + categoryName);
					}
					else
					{
						enabled.Remove(controllerType + "/" + categoryName);
					}
				}

				// host-facing
				public bool GetMapsEnabled(ControllerType gControllerType, string gCategoryName)
				{
					return enabled.Contains(gControllerType + "/" + gCategoryName);
				}
			}
		}
	}
}

namespace Rewired.Integration.UnityUI
{
	/// <summary>
	/// This stub only keeps the allowMouseInput flag. The Rewired class is an EventSystem input
	/// module that drives UI navigation and pointer events, and none of that happens here.
	/// </summary>
	public class RewiredStandaloneInputModule : MonoBehaviour
	{
		public bool allowMouseInput { get; set; } = true;
	}
}
