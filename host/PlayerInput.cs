// The host's part of the player: input lines (README) applied at the start of a frame, and the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;
using RewiredExtension;
using Object = UnityEngine.Object;

namespace Seldevex
{
	public static class PlayerInput
	{
		static readonly List<Action> afterFrame = new List<Action>();

		/// <summary>
		/// Applies one input line before the frame it acts in (what happens inside the frame is sent from its
		/// EarlyUpdate, where the EventSystem sends pointer events); returns the frames to wait after that frame.
		/// </summary>
		public static int Apply(string gLine, TextWriter gOut)
		{
			string[] words = gLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return 0;
			}
			string arg = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "click":
					GameObject target = Find(arg, words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 1);
					if (target == null)
					{
						gOut.WriteLine("Nothing to click named " + arg);
						return 0;
					}
					PressMouse();
					InFrame(() => Click(target));
					return 0;
				case "drag":
					GameObject dragged = Find(arg);
					if (dragged == null || words.Length < 4)
					{
						gOut.WriteLine("Nothing to drag named " + arg);
						return 0;
					}
					Vector2 dropAt = Point(words[2], words[3]);
					PressMouse();
					InFrame(() =>
					{
						Input.mousePosition = dragged.transform.position;
						Send(dragged, EventTriggerType.PointerDown, EventTriggerType.BeginDrag);
						Input.mousePosition = LocationScene.Screen.gfxContainer.transform.TransformPoint(dropAt);
					});
					afterFrame.Add(() => InFrame(() =>
					{
						GameObject drop = Triggers().FirstOrDefault(t => t.gameObject != dragged && t.name != "TouchCatcher" && Has(t, EventTriggerType.Drop) && Contains(t.transform, Input.mousePosition))?.gameObject;
						Send(dragged, EventTriggerType.PointerUp);
						Send(drop ?? LocationScene.TouchCatcher.gameObject, EventTriggerType.Drop);
						Send(dragged, EventTriggerType.EndDrag);
					}));
					return 1;
				case "point":
				case "tap":
					Vector2 point = Point(arg, words.Length > 2 ? words[2] : "0");
					Input.mousePosition = LocationScene.Screen.gfxContainer.transform.TransformPoint(point);
					if (words[0] == "tap")
					{
						afterFrame.Add(() =>
						{
							PressMouse();
							InFrame(() => Send(LocationScene.TouchCatcher.gameObject, EventTriggerType.PointerDown, EventTriggerType.PointerUp));
						});
						return 1;
					}
					return 0;
				case "key":
					KeyCode key = Enum.Parse<KeyCode>(arg, true);
					Input.PressKey(key);
					afterFrame.Add(() => Input.ReleaseKey(key));
					return 0;
				case "action":
					Player player = ReInput.players.GetPlayer(0);
					int id = int.TryParse(arg, out int number) ? number : (int)Enum.Parse<RInput.PlayerAction>(arg, true);
					if (ReInput.controllers.joystickCount == 0)
					{
						ReInput.controllers.AddJoystick("Gamepad");
					}
					Joystick pad = ReInput.controllers.Joysticks[0];
					player.SetButton(id, true);
					pad.SetAnyButton(true);
					if (id == (int)RInput.PlayerAction.UISubmit && UIModuleOn(player))
					{
						InFrame(Submit);
					}
					afterFrame.Add(() =>
					{
						player.SetButton(id, false);
						pad.SetAnyButton(false);
					});
					return 0;
				case "stick":
					Vector2 tilt = Point(arg, words.Length > 2 ? words[2] : "0");
					ReInput.players.GetPlayer(0).SetAxis(0, tilt.x);
					ReInput.players.GetPlayer(0).SetAxis(1, tilt.y);
					if (Mathf.Max(Mathf.Abs(tilt.x), Mathf.Abs(tilt.y)) > 0.5f && UIModuleOn(ReInput.players.GetPlayer(0)))
					{
						InFrame(() => Move(tilt));
					}
					return 0;
				case "slide":
					Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.isActiveAndEnabled && s.name == arg);
					if (slider == null || words.Length < 3)
					{
						gOut.WriteLine("Nothing to slide named " + arg);
						return 0;
					}
					float value = float.Parse(words[2], CultureInfo.InvariantCulture);
					PressMouse();
					InFrame(() => slider.value = value);
					return 0;
				case "wait":
					return Math.Max(0, int.Parse(arg, CultureInfo.InvariantCulture) - 1);
				case "look":
					Look(gOut);
					return 0;
				default:
					gOut.WriteLine("Unknown input: " + gLine);
					return 0;
			}
		}

		/// <summary>
		/// What the host does after each frame: releases what a line pressed for one frame.
		/// </summary>
		public static void EndFrame()
		{
			Action[] actions = afterFrame.ToArray();
			afterFrame.Clear();
			foreach (Action action in actions)
			{
				action();
			}
		}

		/// <summary>
		/// Plays one line as the host does: applies it, runs its frame and the frames it waits.
		/// </summary>
		public static void Run(string gLine, TextWriter gOut = null)
		{
			int wait = Apply(gLine, gOut ?? Console.Out);
			for (int i = 0; i <= wait || afterFrame.Count > 0; i++)
			{
				UnityPlayer.RunFrame();
				EndFrame();
			}
		}

		/// <summary>
		/// A mouse click on an object, as the EventSystem sends it inside a frame: the mouse moves onto it, then its
		/// event trigger gets pointer enter, down, up and click, and its button its click.
		/// </summary>
		public static void Click(GameObject gTarget)
		{
			Input.mousePosition = gTarget.transform.position;
			Send(gTarget, EventTriggerType.PointerEnter, EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick);
			Button button = gTarget.GetComponent<Button>();
			if (button != null)
			{
				button.OnPointerClick(new BaseEventData(EventSystem.current));
			}
		}

		/// <summary>
		/// Whether the UI input module's map is on for the player's pad (the module then submits and moves).
		/// </summary>
		static bool UIModuleOn(Player gPlayer) => gPlayer.controllers.maps.GetMapsEnabled(ControllerType.Joystick, InputMaps.STANDALONE_MAP);

		/// <summary>
		/// The selected object's component of the type given, as the UI input module reads it (null when none).
		/// </summary>
		static T Selected<T>() where T : Component
		{
			GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
			return selected == null ? null : selected.GetComponent<T>();
		}

		/// <summary>
		/// What the UI input module does on the pad's submit while its map is on: the selected button is pressed.
		/// </summary>
		static void Submit()
		{
			Button button = Selected<Button>();
			if (button != null)
			{
				button.OnPointerClick(new BaseEventData(EventSystem.current));
			}
		}

		/// <summary>
		/// What the UI input module does on the pad's move while its map is on: the selection goes to the selected
		/// object's neighbour on the side the stick is pushed to.
		/// </summary>
		static void Move(Vector2 gTilt)
		{
			Selectable from = Selected<Selectable>();
			if (from == null)
			{
				return;
			}
			Selectable to = Mathf.Abs(gTilt.x) >= Mathf.Abs(gTilt.y) ? (gTilt.x < 0 ? from.FindSelectableOnLeft() : from.FindSelectableOnRight())
				: (gTilt.y > 0 ? from.FindSelectableOnUp() : from.FindSelectableOnDown());
			if (to != null)
			{
				to.Select();
			}
		}

		/// <summary>
		/// What the screen shows: each active, non-empty text with its object's name, then the active buttons (a button
		/// whose image is switched off, as a character button of a hero who can't be chosen, shows nothing) and
		/// the event triggers a pointer reaches.
		/// </summary>
		public static void Look(TextWriter gOut)
		{
			foreach (Text text in Object.FindObjectsOfType<Text>())
			{
				if (text.isActiveAndEnabled && text.text.Trim() != "" && Shown(text.transform))
				{
					gOut.WriteLine(text.name + ": " + text.text.Trim().Replace("\n", " / "));
				}
			}
			IEnumerable<string> buttons = Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled && b.interactable && b.GetComponent<Image>()?.enabled != false).Select(b => b.gameObject)
				.Concat(Triggers().Select(t => t.gameObject)).Distinct().Where(go => Shown(go.transform)).Select(go => "[" + go.name + "]");
			gOut.WriteLine("buttons: " + string.Join(" ", buttons));
		}

		/// <summary>
		/// False when the object or one above it is scaled to nothing or faded out.
		/// </summary>
		static bool Shown(Transform gTransform)
		{
			for (Transform t = gTransform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (t.localScale.x == 0 || t.localScale.y == 0 || (group != null && group.alpha == 0))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs an action once, inside the next frame (from its EarlyUpdate), as the EventSystem sends a click.
		/// </summary>
		public static void InFrame(Action gAction)
		{
			Action once = null;
			once = () =>
			{
				UnityPlayer.EarlyUpdate -= once;
				gAction();
			};
			UnityPlayer.EarlyUpdate += once;
		}

		static void PressMouse()
		{
			Input.PressMouseButton(0);
			afterFrame.Add(() => Input.ReleaseMouseButton(0));
		}

		static Vector2 Point(string gX, string gY)
		{
			return new Vector2(float.Parse(gX, CultureInfo.InvariantCulture), float.Parse(gY, CultureInfo.InvariantCulture));
		}

		static IEnumerable<EventTrigger> Triggers()
		{
			return Object.FindObjectsOfType<EventTrigger>().Where(t => t.isActiveAndEnabled && t.triggers.Any(e => e.eventID != EventTriggerType.Select && e.eventID != EventTriggerType.Deselect));
		}

		static bool Has(EventTrigger gTrigger, EventTriggerType gType)
		{
			return gTrigger.triggers.Any(e => e.eventID == gType);
		}

		static bool Contains(Transform gTransform, Vector3 gPoint)
		{
			if (!(gTransform is RectTransform rect))
			{
				return false;
			}
			Vector3[] corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			return gPoint.x >= corners[0].x && gPoint.x <= corners[2].x && gPoint.y >= corners[0].y && gPoint.y <= corners[2].y;
		}

		static void Send(GameObject gTarget, params EventTriggerType[] gTypes)
		{
			EventTrigger trigger = gTarget == null ? null : gTarget.GetComponent<EventTrigger>();
			foreach (EventTriggerType type in gTypes)
			{
				if (trigger != null)
				{
					trigger.Send(type);
				}
			}
		}

		/// <summary>
		/// The N-th (from 1) active button or event trigger whose object has the name given, in the order look lists them.
		/// </summary>
		static GameObject Find(string gName, int gNumber = 1)
		{
			return Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled).Select(b => b.gameObject)
				.Concat(Triggers().Select(t => t.gameObject)).Distinct().Where(go => go.name == gName).Skip(gNumber - 1).FirstOrDefault();
		}
	}
}
