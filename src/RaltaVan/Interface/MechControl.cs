/*
 * Drives a wheel-and-lever control panel: a four-state wheel picks a group, and a seven-slot lever
 * picks a position within it. The wheel turns by click or by the shoulder buttons, and the lever
 * moves by pointer drag or by d-pad steps. Each wheel keeps its own saved slot, which is stored
 * when the wheel turns away and restored in WheelRotated once the rotation tween finishes.
 * Whenever the combined wheel and slot state differs from oldPos, the pair goes as a "wheel_lever"
 * string to HandleMechAnim. A wheel turn locks the input path that started it until WheelRotated
 * re-enables touch and controller input.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan;
using RaltaVan.SeldevexObject;
using DG.Tweening;
using System;
using UnityEngine.UI;
using RaltaVan.Sound;
using RaltaVan.Extension;

namespace RaltaVan.Interface
{
	public class MechControl : SeldevexSprite
	{
		/// <summary>
		/// Gates the drag and wheel-click handlers and defaults to false, so pointer input does
		/// nothing until WheelRotated or another caller sets it.
		/// </summary>
		public bool TouchEnabled { get; set; }

		public MechControl()
		{
			
		}

		// Use this for initialization
		void Start()
		{
			// The canvas scale is cached for OnLeverDrag, which multiplies the pointer's world
			// position by it.
			scaleFactor = GetComponent<Canvas>().scaleFactor;
			oldPos = 0;
			// Snaps the lever to leverStat's slot; with oldPos at 0 this also starts the mech
			// animation unless the state is green at slot 0, whose packed key is also 0.
			UpdateLeverPosition();
		}

		private void Awake()
		{
			// Rewired support
			SubscribeInput();
			GameContainer.GetGC().ActLS.actPlayer.Visible = false;
			// change content based on gamepad availability
			if (GamepadManager.GetSharedGamepadManager().IsGamepadAvailable) {
				desktopButton.SetActive(false);
				controllerButton.SetActive(true);
			} else {
				desktopButton.SetActive(true);
				controllerButton.SetActive(false);
			}
		}

		// Rewired support
		#region Rewired support
		private void SubscribeInput()
		{
			stack = RewiredExtension.RewiredStack.GetStack();
			stack.Push(RewiredExtension.InputMaps.MECHATER_CONTROLS);
			// The trailing numbers are the action ids each handler is bound to, and
			// UnsubscribeInput must pass the same ids to remove them.
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, DpadLeftPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 31);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, DpadRightPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 32);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, L1Pressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 30);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, R1Pressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 29);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, CancelPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 33);
		}

		private void UnsubscribeInput()
		{
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, DpadLeftPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 31);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, DpadRightPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 32);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, L1Pressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 30);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, R1Pressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 29);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, CancelPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 33);
		}
		#endregion

		// Manual wheel setup for level loads
		public void SetupLevers(int wGreen, int wBlue, int wPink, int wOrange)
		{
			// Stores the saved slot for each wheel; leverStat takes the green value because
			// wheelStat is not touched here and its default 0 is WHEEL_GREEN.
			leverGreen = wGreen;
			leverBlue = wBlue;
			leverPink = wPink;
			leverOrange = wOrange;

			leverStat = wGreen;
			// Resetting oldPos makes the next lever update start an animation unless the packed
			// key is 0.
			oldPos = 0;
		}

		/// <summary>
		/// Highest slot the d-pad may reach on the current wheel, set in WheelRotated to 6, 4 or 3,
		/// matching the breaker x (325, 100 or -10) that caps dragging.
		/// </summary>
		private int maxLeverPosition = 6;

		public void OnLeverDrag()
		{
			if (!this.TouchEnabled)
				return;
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos *= scaleFactor; // scaling is done manual

			// ugly code to avoid 3d swap ahead of time
			pos.z = 0;
			// Keeping the lever's own y means only the pointer's x moves it.
			pos.y = ctrlLever.transform.position.y;
			ctrlLever.transform.position = pos;

			// use either the edge or the left lever edge to avoid switching the 3d sides too early
			float rightMax = breaker.transform.localPosition.x < 325 ? breaker.transform.localPosition.x : 325;

			// Clamps x between slot 0 (-344) and the smaller of the breaker x and slot 6 (325); on
			// the blue wheel the breaker sits at 100, so the lever cannot pass slot 4.
			ctrlLever.transform.localPosition = new Vector3(Mathf.Clamp(ctrlLever.transform.localPosition.x, -344, rightMax), ctrlLever.transform.localPosition.y, ctrlLever.transform.localPosition.z);
		}

		public void OnLevelEndDrag()
		{
			if (!this.TouchEnabled)
				return;

			// Snaps the released lever to a slot by x thresholds lying between slot positions;
			// e.g. x = -100 is not below -170 but is below -70, so leverStat becomes 2 and the
			// lever tweens to -120.
			if (ctrlLever.transform.localPosition.x < -280) {
				leverStat = 0;
				ctrlLever.transform.DOLocalMoveX(-344, 0.1f);
			} else if (ctrlLever.transform.localPosition.x < -170) {
				leverStat = 1;
				ctrlLever.transform.DOLocalMoveX(-230, 0.1f);
			} else if (ctrlLever.transform.localPosition.x < -70) {
				leverStat = 2;
				ctrlLever.transform.DOLocalMoveX(-120, 0.1f);
			} else if (ctrlLever.transform.localPosition.x < 40) {
				leverStat = 3;
				ctrlLever.transform.DOLocalMoveX(-10f, 0.1f);
			} else if (ctrlLever.transform.localPosition.x < 150) {
				leverStat = 4;
				ctrlLever.transform.DOLocalMoveX(100, 0.1f);
			} else if (ctrlLever.transform.localPosition.x < 250) {
				leverStat = 5;
				ctrlLever.transform.DOLocalMoveX(210, 0.1f);
			} else {
				leverStat = 6;
				ctrlLever.transform.DOLocalMoveX(325, 0.1f);
			}

			// wheelStat * 100 + leverStat packs both states into one key, unique because slots
			// stay below 100; blue (-1) at slot 2 gives -98. The animation starts only when the
			// key has changed.
			if (wheelStat * 100 + leverStat != oldPos)
			{
				StartMechAnimWithWheel(wheelStat, leverStat);
				oldPos = wheelStat * 100 + leverStat;
			}
		}

		// Not called when only using the rotate buttons
		public void OnWheelClick()
		{
			if (!this.TouchEnabled)
				return;
			
			// Blocks further clicks and drags until WheelRotated re-enables touch after the turn.
			TouchEnabled = false;

			// save last leverpos and select the next one
			switch (wheelStat) {
			case WHEEL_GREEN:
				wheelStat = WHEEL_BLUE;
				leverGreen = leverStat;
				break;
			case WHEEL_BLUE:
				wheelStat = WHEEL_PINK;
				leverBlue = leverStat;
				break;
			case WHEEL_ORANGE:
				wheelStat = WHEEL_GREEN;
				leverOrange = leverStat;
				break;
			case WHEEL_PINK:
				wheelStat = WHEEL_ORANGE;
				leverPink = leverStat;
				break;
			default:
				break;
			}

			// The 90 degree turn takes 0.6 s and WheelRotated runs only on completion, so
			// wheelStat already holds the new wheel while the tween plays.
			ctrlWheel.transform.DORotate(ctrlWheel.transform.rotation.eulerAngles + new Vector3(0, 0, 90), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(WheelRotated);
		}

		// Called on wheel drag complete and every button press
		public void WheelRotated() {
			// Restores the incoming wheel's saved slot, moves the breaker to that wheel's limit,
			// sets maxLeverPosition and tweens the lever to the restored slot. oldPos is not
			// touched and no animation starts, so the mech state changes only on the next lever
			// move.
			List<string> ids = new List<string>();
			var maxLever = 0;

			// get last saved levers
			switch (wheelStat) {
			case WHEEL_GREEN:
				leverStat = leverGreen;

				// get max lever pos
				ids = GameContainer.GetGC().ActLS.GetAsposerIDs();
				for (int i = 0; i < ids.Count; ++i)
				{
					var tempObject = (PuppetObject)GameContainer.GetGC().ActLS.GetCharacterByID(ids[i]);
					if (tempObject != null && maxLever < System.Int32.Parse(tempObject.LeverPos))
						maxLever = System.Int32.Parse(tempObject.LeverPos);
				}

				breaker.transform.DOLocalMoveX(325, 0.5f).SetEase(Ease.Linear);
				this.maxLeverPosition = 6;
				break;
			case WHEEL_BLUE:
				leverStat = leverBlue;

				ids = GameContainer.GetGC().ActLS.GetBGIDs();
				for (int i = 0; i < ids.Count; ++i)
				{
					var tempObject = (PuppetObject)GameContainer.GetGC().ActLS.GetCharacterByID(ids[i]);
					if (tempObject != null && maxLever < System.Int32.Parse(tempObject.LeverPos))
						maxLever = System.Int32.Parse(tempObject.LeverPos);
				}

				breaker.transform.DOLocalMoveX(100, 0.5f).SetEase(Ease.Linear);
				this.maxLeverPosition = 4;
				break;
			case WHEEL_ORANGE:
				leverStat = leverOrange;

				ids = GameContainer.GetGC().ActLS.GetBasylenIDs();
				for (int i = 0; i < ids.Count; ++i)
				{
					var tempObject = (PuppetObject)GameContainer.GetGC().ActLS.GetCharacterByID(ids[i]);
					if (tempObject != null && maxLever < System.Int32.Parse(tempObject.LeverPos))
						maxLever = System.Int32.Parse(tempObject.LeverPos);
				}

				breaker.transform.DOLocalMoveX(-10, 0.5f).SetEase(Ease.Linear);
				this.maxLeverPosition = 3;
				break;
			case WHEEL_PINK:
				leverStat = leverPink;

				ids = GameContainer.GetGC().ActLS.GetConroyIDs();
				for (int i = 0; i < ids.Count; ++i)
				{
					var tempObject = (PuppetObject)GameContainer.GetGC().ActLS.GetCharacterByID(ids[i]);
					if (tempObject != null && maxLever < System.Int32.Parse(tempObject.LeverPos))
						maxLever = System.Int32.Parse(tempObject.LeverPos);
				}

				breaker.transform.DOLocalMoveX(-10, 0.5f).SetEase(Ease.Linear);
				this.maxLeverPosition = 3;
				break;
			default:
				break;
			}

			// set last saved lever pos
			switch (leverStat) {
			case 0:
				ctrlLever.transform.DOLocalMoveX(-344, 0.3f).SetEase(Ease.Linear);
				break;
			case 1:
				ctrlLever.transform.DOLocalMoveX(-230, 0.3f).SetEase(Ease.Linear);
				break;
			case 2:
				ctrlLever.transform.DOLocalMoveX(-120, 0.3f).SetEase(Ease.Linear);
				break;
			case 3:
				ctrlLever.transform.DOLocalMoveX(-10, 0.3f).SetEase(Ease.Linear);
				break;
			case 4:
				ctrlLever.transform.DOLocalMoveX(100, 0.3f).SetEase(Ease.Linear);
				break;
			case 5:
				ctrlLever.transform.DOLocalMoveX(210, 0.3f).SetEase(Ease.Linear);
				break;
			case 6:
				ctrlLever.transform.DOLocalMoveX(325, 0.3f).SetEase(Ease.Linear);
				break;
			default:
				break;
			}

			// Touch and controller input are both re-enabled here, whichever path started the
			// turn.
			TouchEnabled = true;
			EnableControllerSupport();
		}

		/**
		  * Start Mecha script ressources
		  */
		public void StartMechAnimWithWheel(int Wheel, int lever)
		{
			// Wheel id, then slot: wheel -1 with slot 2 gives "-1_2".
			string ScriptToStart = Wheel + "_" + lever;
			Debug.Log(ScriptToStart);
			GameContainer.GetGC().ActLS.HandleMechAnim(ScriptToStart);
		}

		public void ExitScreen()
		{
			// Handlers are removed before the next script starts, so the panel's buttons stop
			// reacting.
			UnsubscribeInput();
			GameContainer.GetGC().ActLS.StartScriptWithID("GO_06.120");
		}


		#region controller support

		private RewiredExtension.RewiredStack stack;

		public void EnableControllerSupport() {
			// Clearing both busy flags lets the d-pad and shoulder buttons act again; a d-pad step
			// that started an animation leaves leverIsMoving set until this runs.
			stack.Push(RewiredExtension.InputMaps.MECHATER_CONTROLS);
			leverIsMoving = false;
			wheelIsRotating = false;
		}
		
		public void DisableControllerSupport() {
			stack.Reset();
		}

		private void CancelPressed(Rewired.InputActionEventData e) {
			// Exit is ignored while sequence mode is on.
			if (!SeldevexContainer.GetTheSeldevex().SeqModeON) {
				ExitScreen();
			}
		}

		private bool wheelIsRotating = false;
		private void R1Pressed(Rewired.InputActionEventData e) {
			// Repeated presses are dropped until EnableControllerSupport clears the flag after the
			// turn.
			if (wheelIsRotating) return;
			wheelIsRotating = true;
			DisableControllerSupport();

			// save last leverpos and select the next one
			switch (wheelStat) {
			case WHEEL_GREEN:
				wheelStat = WHEEL_BLUE;
				leverGreen = leverStat;
				break;
			case WHEEL_BLUE:
				wheelStat = WHEEL_PINK;
				leverBlue = leverStat;
				break;
			case WHEEL_ORANGE:
				wheelStat = WHEEL_GREEN;
				leverOrange = leverStat;
				break;
			case WHEEL_PINK:
				wheelStat = WHEEL_ORANGE;
				leverPink = leverStat;
				break;
			}

			ctrlWheel.transform.DORotate(ctrlWheel.transform.rotation.eulerAngles + new Vector3(0, 0, 90), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(WheelRotated);
		}

		private void L1Pressed(Rewired.InputActionEventData e) {
			if (wheelIsRotating) return;
			wheelIsRotating = true;
			DisableControllerSupport();

			// save last leverpos and select the next one
			switch (wheelStat) {
			// L1 turns the other way through green, orange, pink, blue, with a -90 degree
			// rotation.
			case WHEEL_GREEN:
				wheelStat = WHEEL_ORANGE;
				leverGreen = leverStat;
				break;
			case WHEEL_BLUE:
				wheelStat = WHEEL_GREEN;
				leverBlue = leverStat;
				break;
			case WHEEL_ORANGE:
				wheelStat = WHEEL_PINK;
				leverOrange = leverStat;
				break;
			case WHEEL_PINK:
				wheelStat = WHEEL_BLUE;
				leverPink = leverStat;
				break;
			}

			ctrlWheel.transform.DORotate(ctrlWheel.transform.rotation.eulerAngles - new Vector3(0, 0, 90), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(WheelRotated);
		}

		private bool leverIsMoving = false;
		private void DpadRightPressed(Rewired.InputActionEventData e) {
			if (leverIsMoving) return;
			leverIsMoving = true;
			// Steps one slot right but never past maxLeverPosition; on blue (max 4) at slot 4 the
			// slot stays 4, the key matches oldPos, and UpdateLeverPosition releases the lock
			// without animating.
			leverStat = Mathf.Min(maxLeverPosition, leverStat + 1);
			UpdateLeverPosition();
		}

		private void DpadLeftPressed(Rewired.InputActionEventData e) {
			if (leverIsMoving) return;
			leverIsMoving = true;
			// Never goes below slot 0.
			leverStat = Mathf.Max(0, leverStat - 1);
			UpdateLeverPosition();
		}

		/// <summary>
		/// Shared by Start and the d-pad handlers: tweens the lever to its slot's x in 0.1 s, then
		/// starts the animation only if the packed key differs from oldPos.
		/// </summary>
		private void UpdateLeverPosition() {
			switch (leverStat) {
			case 0:
				ctrlLever.transform.DOLocalMoveX(-344, 0.1f);
				break;
			case 1:
				ctrlLever.transform.DOLocalMoveX(-230, 0.1f);
				break;
			case 2:
				ctrlLever.transform.DOLocalMoveX(-120, 0.1f);
				break;
			case 3:
				ctrlLever.transform.DOLocalMoveX(-10f, 0.1f);
				break;
			case 4:
				ctrlLever.transform.DOLocalMoveX(100, 0.1f);
				break;
			case 5:
				ctrlLever.transform.DOLocalMoveX(210, 0.1f);
				break;
			case 6:
				ctrlLever.transform.DOLocalMoveX(325, 0.1f);
				break;
			}

			// arbeitsweg
			if (wheelStat * 100 + leverStat == oldPos) {
				leverIsMoving = false;
				return;
			}
			
			StartMechAnimWithWheel(wheelStat, leverStat);
			oldPos = wheelStat * 100 + leverStat;
		}

		#endregion
		
		/// <summary>
		/// Wheel ids feed both the packed key (id * 100 + slot) and the script key; the negative
		/// ids give keys such as -300 for pink at slot 0.
		/// </summary>
		public const int WHEEL_GREEN = 0x00;
		public const int WHEEL_PINK = -0x03;
		public const int WHEEL_ORANGE = 0x01;
		public const int WHEEL_BLUE = -0x01;

		private Sprite atlas;
		public Image ctrlWheel;

		[SerializeField] // Serialized for Prefabs
		private Image ctrlLever;
		/// <summary>
		/// Slot of the active wheel, 0..6; the four fields below hold each wheel's saved slot while
		/// that wheel is not active.
		/// </summary>
		private int leverStat;
		private int wheelStat;


		private int leverGreen;
		private int leverBlue;
		private int leverPink;
		private int leverOrange;

		[SerializeField]
		private Image breaker;
		/// <summary>
		/// Packed key of the last state sent to HandleMechAnim; it starts at 0, the key of green at
		/// slot 0.
		/// </summary>
		private int oldPos;

		public Image bgQuad;
		private float scaleFactor;

		[SerializeField]
		private GameObject desktopButton;

		[SerializeField]
		private GameObject controllerButton;
	}
}
