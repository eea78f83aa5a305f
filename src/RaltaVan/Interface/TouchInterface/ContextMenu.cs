/*
 * Drives a pop-up menu of up to three option circles (left, right, top) that turns the chosen
 * option into a Feedback value for either the inventory item container or the location screen.
 * SetContextMenu must run first: it caches the CanvasGroup, records whether the parent canvas is
 * world-space and the starting position, and sets ready, without which OnEnable does nothing. Each
 * enable scales the menu for mobile once, keeps it on screen, picks which circles show, and pushes
 * a controller input map with d-pad handlers; OnDisable removes them again. Each option method
 * cancels the running script and closes the menu through CancelPressed, then sends its Feedback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections;
using RewiredExtension;
using Rewired;
using RaltaVan.Interface.Inventory;
using RaltaVan.LocationScreen;

namespace RaltaVan.Interface.TouchInterface
{
	using Screen = UnityEngine.Screen;
	public class ContextMenu : SeldevexSprite
	{
		public static float CONTEXT_IDLE_ALPHA = 0.5f;
		public static float CONTEXT_HOVER_ALPHA = 0.75f;

		public static Color CONTEXT_IDLE_COLOR = Color.black;
		public static Color CONTEXT_HOVER_COLOR = new Color(0.956f,0.901f,0.752f);
		
		/// <summary>
		/// Fetched in SetContextMenu, so StartFadeIn requires SetContextMenu to have run; it is the
		/// same CanvasGroup component as canvasGroup below.
		/// </summary>
		private CanvasGroup gfxContainer;

		public string ID;
		public string description;

		private CanvasGroup canvasGroup;

		/// <summary>
		/// The actionID values of these two previews decide both the layout and the Feedback sent;
		/// a left actionID of EXIT_FEEDBACK marks an exit menu throughout the class.
		/// </summary>
		[SerializeField] private ActionFeedback leftInteractionType = null;
		[SerializeField] private ActionFeedback rightInteractionType = null;

		private SeldevexSprite bgContainer;


		[SerializeField] private Image leftCircle = null;
		[SerializeField] private Image rightCircle = null;
		[SerializeField] private Image topCircle = null;

		/// <summary>
		/// Shown in place of the left circle by SetHackContextMenu for the CH_20 player, claw for
		/// take actions and peck for use actions.
		/// </summary>
		[SerializeField] private Image hackClaw = null;
		[SerializeField] private Image hackPeck = null;
		[SerializeField] private Hotspot hotspot = null;
		[SerializeField] private TagBubble tagBubble = null;

		private ActionFeedback leftFeedback;
		private ActionFeedback rightFeedback;

		/// <summary>
		/// Selects the destination of every option (item container or location screen), the
		/// FitOnScreen bounds, and whether the parent Selectable is reselected after an option.
		/// </summary>
		public bool isInventoryCM = false;

		private bool isInWorldSpace = false;

		/// <summary>
		/// Holds localPosition for world-space canvases and anchoredPosition otherwise; FitOnScreen
		/// offsets from this stored value, so corrections do not pile up over repeated enables.
		/// </summary>
		private Vector3 originalPosition;

		/// <summary>
		/// Set only by SetContextMenu; it gates OnEnable and the reselection of the parent
		/// Selectable.
		/// </summary>
		private bool ready = false;

		private RewiredStack stack;

		/// <summary>
		/// The circle last chosen by the d-pad or FirstSelected; while null, confirm does nothing.
		/// </summary>
		private Image selectedOption;

		private bool isExit = false;
		/// <summary>
		/// Guards SetToMobileScale, which multiplies the current scale, so a second call would
		/// compound it (factor 2 gives 2, then 4).
		/// </summary>
		private bool isInitiallyScaled = false;


		private Vector3[] canvasCorners;

		/// <summary>
		/// Inventory menus also set the tag bubble's scale to the menu's old scale divided by the
		/// factor: with scale 1 and MobileUIScaling 2, the menu becomes 2 and the bubble 0.5. The
		/// method has no guard of its own, so callers check isInitiallyScaled.
		/// </summary>
		public void SetToMobileScale()
		{
			if (isInventoryCM)
			{
				var scale = transform.localScale/SeldevexContainer.GetTheSeldevex().MobileUIScaling;
				var scale2 = transform.localScale*SeldevexContainer.GetTheSeldevex().MobileUIScaling;

				transform.localScale = scale2;
				tagBubble.transform.localScale = scale;
				tagBubble.ScaleToMobile();

				isInitiallyScaled = true;
			}
			else
			{
				var scale = transform.localScale*SeldevexContainer.GetTheSeldevex().MobileUIScaling;

				transform.localScale = scale;

				isInitiallyScaled = true;
			}
		}

		/// <summary>
		/// Pushes the context-menu map onto the shared input stack and registers one handler per
		/// action id (left 10, up 11, right 12, cancel 13, confirm 14); UnsubscribeInput must
		/// remove the same five pairs.
		/// </summary>
		private void SubscribeInput()
		{
			stack = RewiredStack.GetStack();

			stack.Push(InputMaps.CONTEXT_MENU_CONTROLS);

			stack.AddInputEventDelegate(OnDpadLeft,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,10);
			stack.AddInputEventDelegate(OnDpadRight,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,12);
			stack.AddInputEventDelegate(OnDpadUp,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,11);
			stack.AddInputEventDelegate(OnCMCancel,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,13);
			stack.AddInputEventDelegate(OnCMConfirm,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,14);
		}

		/// <summary>
		/// Clearing stack makes repeat calls do nothing, so RightOptionTaken followed by OnDisable
		/// pops the map only once.
		/// </summary>
		private void UnsubscribeInput()
		{
			if (stack != null)
			{
				stack.RemoveInputEventDelegate(OnDpadLeft,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,10);
				stack.RemoveInputEventDelegate(OnDpadRight,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,12);
				stack.RemoveInputEventDelegate(OnDpadUp,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,11);
				stack.RemoveInputEventDelegate(OnCMCancel,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,13);
				stack.RemoveInputEventDelegate(OnCMConfirm,UpdateLoopType.Update,InputActionEventType.ButtonJustPressed,14);

				stack.Pop();
				stack = null;
			}
		}

		/// <summary>
		/// gTT becomes both the tag bubble text and description, and gID the ID; the menu is left
		/// at alpha 0 until StartFadeIn runs.
		/// </summary>
		public void SetContextMenu(string gTT, string gID, Feedback gInterActionType)
		{
			ID = gID;
			gfxContainer = GetComponent<CanvasGroup>();

			description = gTT;

			tagBubble.SetTagBubble(gTT);

			var locScreen = GameContainer.GetGC().ActLS;

			leftInteractionType.InitPreviewWithID(Feedback.LOOK_FEEDBACK);
			rightInteractionType.InitPreviewWithID(gInterActionType);

			// Exit menus show only the left circle, relabelled as exit.
			if (gInterActionType == Feedback.EXIT_FEEDBACK)
			{
				leftInteractionType.InitPreviewWithID(Feedback.EXIT_FEEDBACK);
				rightCircle.gameObject.SetActive(false);
				topCircle.gameObject.SetActive(false);
				isExit = true;
			}
			else
			{
				topCircle.gameObject.SetActive(true);
				isExit = false;
			}

			// EXIT_FF_FEEDBACK gets the exit hotspot but keeps its circles, since only
			// EXIT_FEEDBACK hides them above.
			if (gInterActionType == Feedback.EXIT_FEEDBACK || gInterActionType == Feedback.EXIT_FF_FEEDBACK)
			{
				hotspot.SetHotspot(Vector2.zero,3,HotspotType.EXIT);
			}
			else
			{
				hotspot.SetHotspot(Vector2.zero,3,HotspotType.NORMAL);
			}

			gfxContainer.alpha = 0;

			// Requires a Canvas among the parents; its render mode fixes how originalPosition is
			// read and how FitOnScreen applies its correction.
			isInWorldSpace = GetComponentInParent<Canvas>().renderMode == RenderMode.WorldSpace;

			originalPosition = isInWorldSpace?transform.localPosition:(Vector3)GetComponent<RectTransform>().anchoredPosition;

			ready = true;

			canvasGroup = GetComponent<CanvasGroup>();

			hackPeck.gameObject.SetActive(false);
			hackClaw.gameObject.SetActive(false);
		}

		/// <summary>
		/// Repeats SetContextMenu's circle and hotspot rules without touching ID, text, alpha or
		/// position, so a change to one must be mirrored in the other. The right circle is shown
		/// again only by OnEnable.
		/// </summary>
		public void UpdateContextMenu(Feedback gInterActionType)
		{
			leftInteractionType.InitPreviewWithID(Feedback.LOOK_FEEDBACK);
			rightInteractionType.InitPreviewWithID(gInterActionType);

			if (gInterActionType == Feedback.EXIT_FEEDBACK)
			{
				leftInteractionType.InitPreviewWithID(Feedback.EXIT_FEEDBACK);
				rightCircle.gameObject.SetActive(false);
				topCircle.gameObject.SetActive(false);
				isExit = true;
			}
			else
			{
				topCircle.gameObject.SetActive(true);
				isExit = false;
			}

			if (gInterActionType == Feedback.EXIT_FEEDBACK || gInterActionType == Feedback.EXIT_FF_FEEDBACK)
			{
				hotspot.SetHotspot(Vector2.zero,3,HotspotType.EXIT);
			}
			else
			{
				hotspot.SetHotspot(Vector2.zero,3,HotspotType.NORMAL);
			}
		}

		/// <summary>
		/// Scaling runs before FitOnScreen because fitting measures the menu's scaled world
		/// corners.
		/// </summary>
		void OnEnable()
		{
			if (ready)
			{
				if (SeldevexContainer.GetTheSeldevex().IsMobile && !isInitiallyScaled)
				{
					SetToMobileScale();
				}

				FitOnScreen();

				leftInteractionType.gameObject.SetActive(true);
				rightInteractionType.gameObject.SetActive(true);
				hackClaw.gameObject.SetActive(false);
				hackPeck.gameObject.SetActive(false);

				if (leftInteractionType.actionID != Feedback.EXIT_FEEDBACK)
				{
					rightCircle.gameObject.SetActive(true);
				}

				// Runs after the default circle setup so the hack layout overrides it.
				if ((GameContainer.GetGC().ActLS.actPlayer!=null) && (GameContainer.GetGC().ActLS.actPlayer.objectID=="CH_20"))
				{
					SetHackContextMenu();
				}

				SubscribeInput();

				// With a controller, the top circle is hidden in a close-up, the book interface or
				// location LS205, and otherwise shown unless the menu is an exit; without a
				// controller it is always hidden.
				if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
				{
					if ((GameContainer.GetGC().ActInterface.actCloseUp != null) || (GameContainer.GetGC().ActInterface.actBookInterface != null) || (GameContainer.GetGC().ActLS.lsID == "LS205"))
					{
						topCircle.gameObject.SetActive(false);
					}
					else if (!isExit)
					{
						topCircle.gameObject.SetActive(true);
					}

					StartCoroutine(FirstSelected());
				}
				else
				{
					topCircle.gameObject.SetActive(false);
				}

				// Raycasts are blocked only in the non-controller version, so touch or mouse input
				// reaches the circles there.
				canvasGroup.blocksRaycasts = SeldevexContainer.GetTheSeldevex().IsControllerVersion?false:true;
			}
		}

		/// <summary>
		/// Always hides the right circle. Inventory menus keep the left look option; otherwise a
		/// take action swaps the left circle for the claw and a use action for the peck; any other
		/// action keeps the left circle.
		/// </summary>
		void SetHackContextMenu()
		{
			rightCircle.gameObject.SetActive(false);

			if (isInventoryCM)
			{
				leftInteractionType.InitPreviewWithID(Feedback.LOOK_FEEDBACK);
			}
			else if (rightInteractionType.actionID==Feedback.TAKE_FEEDBACK)
			{
				hackClaw.gameObject.SetActive(true);
				leftInteractionType.gameObject.SetActive(false);
			}
			else if (rightInteractionType.actionID==Feedback.USE_FEEDBACK)
			{
				hackPeck.gameObject.SetActive(true);
				leftInteractionType.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Screen-space menus return to the fixed anchor (50, -50), not to originalPosition.
		/// </summary>
		void OnDisable()
		{
			if (isInWorldSpace)
			{
				transform.localPosition = originalPosition;
			}
			else
			{
				GetComponent<RectTransform>().anchoredPosition = new Vector2(50f, -50f);
			}

			UnsubscribeInput();

			// The cast requires the active location screen to be an LS205LookLook whenever its
			// lsID is LS205.
			if (GameContainer.GetGC().ActLS.lsID=="LS205")
			{
				((LS205LookLook)GameContainer.GetGC().ActLS).DisableHotspotMode();
			}
		}

		/// <summary>
		/// Restarts from fully transparent and tweens to opaque over 0.3 seconds.
		/// </summary>
		public void StartFadeIn()
		{
			gfxContainer.alpha = 0;
			gfxContainer.DOFade(1,0.3f);
		}

		/// <summary>
		/// Deactivation triggers OnDisable, which restores the position and unsubscribes input.
		/// </summary>
		public void TouchOutOfCM()
		{
			gameObject.SetActive (false);
		}


		/// <summary>
		/// Feedback mapping: an exit menu sends EXIT_FEEDBACK; for the CH_20 player, inventory
		/// menus send LOOK_FEEDBACK and others USE_FEEDBACK, matching the hack layout; everyone
		/// else sends LOOK_FEEDBACK.
		/// </summary>
		public void LeftOptionTaken()
		{
			GameContainer.GetGC().ActLS.ActScriptHandler.CancelScript();

			CancelPressed();

			Feedback thisFeedback;
			if (leftInteractionType.actionID!=Feedback.EXIT_FEEDBACK)
			{
				if ((GameContainer.GetGC().ActLS.actPlayer!=null) && (GameContainer.GetGC().ActLS.actPlayer.objectID=="CH_20"))
				{
					if (isInventoryCM)
					{
						thisFeedback = Feedback.LOOK_FEEDBACK;
					}
					else
					{
						thisFeedback = Feedback.USE_FEEDBACK;
					}
				}
				else
				{
					thisFeedback = Feedback.LOOK_FEEDBACK;
				}
			}
			else
			{
				thisFeedback = Feedback.EXIT_FEEDBACK;
			}

			if (isInventoryCM)
			{
				GameContainer.GetGC().ActInterface.actItemCont.RcvCMEvent(thisFeedback);

				if (isInventoryCM && ready)
				{
					// Needs a Selectable among the parents.
					GetComponentInParent<Selectable>().Select();
				}
			}
			else
			{
				GameContainer.GetGC().ActLS.RcvCMEvent(thisFeedback);
			}

			// Each option method ends by clearing TouchedIA on the location screen.
			GameContainer.GetGC().ActLS.TouchedIA = null;
		}

		/// <summary>
		/// Sends USE_FEEDBACK, or EXIT_FF_FEEDBACK when the left preview is an exit.
		/// </summary>
		public void RightOptionTaken()
		{
			GameContainer.GetGC().ActLS.ActScriptHandler.CancelScript();

			CancelPressed();

			Feedback thisFeedback;
			if (leftInteractionType.actionID!=Feedback.EXIT_FEEDBACK)
			{
				thisFeedback = Feedback.USE_FEEDBACK;
			}
			else
			{
				thisFeedback = Feedback.EXIT_FF_FEEDBACK; // if you walk away during exit fade, exit fade is interrupted, finish exit fade first
			}

			if (isInventoryCM)
			{
				GameContainer.GetGC().ActInterface.actItemCont.RcvCMEvent(thisFeedback);

				if (isInventoryCM && ready)
				{
					GetComponentInParent<Selectable>().Select();
					// Inventory menus drop their input map right away instead of waiting for
					// OnDisable.
					UnsubscribeInput();
				}
			}
			else
			{
				GameContainer.GetGC().ActLS.RcvCMEvent(thisFeedback);
			}

			GameContainer.GetGC().ActLS.TouchedIA = null;
		}

		/// <summary>
		/// Both branches set the combine-mode flags before sending GIVE_FEEDBACK, so the receiver
		/// sees them. Inventory menus also record the parent ItemSlot as itemA.
		/// </summary>
		public void TopOptionTaken()
		{
			GameContainer.GetGC().ActLS.ActScriptHandler.CancelScript();

			CancelPressed();

			if (isInventoryCM)
			{
				GameContainer.GetGC().ActInterface.actItemCont.itemA = GetComponentInParent<ItemSlot>();
				GameContainer.GetGC().ActInterface.actItemCont.IACombineMode = false;
				GameContainer.GetGC().ActInterface.actItemCont.ItemCombineMode = true;
				GameContainer.GetGC().ActInterface.actItemCont.RcvCMEvent(Feedback.GIVE_FEEDBACK);
			}
			else
			{
				GameContainer.GetGC().ActInterface.actItemCont.ItemCombineMode = false;
				GameContainer.GetGC().ActInterface.actItemCont.IACombineMode = true;
				GameContainer.GetGC().ActLS.RcvCMEvent(Feedback.GIVE_FEEDBACK);
			}

			GameContainer.GetGC().ActLS.TouchedIA = null;
		}

		/// <summary>
		/// Called first by every option method: clears interface selection, reselects the parent
		/// Selectable for a ready inventory menu, then asks the interface manager to remove the
		/// active menu.
		/// </summary>
		public void CancelPressed()
		{
			GameContainer.GetGC().ActInterface.DeselectAll();

			if (isInventoryCM && ready)
			{
				GetComponentInParent<Selectable>().Select();
			}

			GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActCM();
		}

		/// <summary>
		/// GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so indices 0, 2
		/// and 3 give the left, top and right edges in screen space. Inventory menus are checked
		/// against the screen with a margin. Example: a left edge at x = -10 with margin 24 gives
		/// correction.x = 34, and a right edge at 1940 on a 1920-wide screen gives -24 - 20 = -44.
		/// Other menus are checked against the canvas bounds with no margin.
		/// </summary>
		public void FitOnScreen()
		{
			//get to find out, if off-screen
			canvasCorners = new Vector3[4];
			// Requires a scene object named "Canvas" whose first child has a RectTransform; its
			// corners serve as the bounds.
			GameObject.Find("Canvas").transform.GetChild(0).GetComponent<RectTransform>().GetWorldCorners(canvasCorners);

			Vector3[] corners = new Vector3[4];
			GetComponent<RectTransform>().GetWorldCorners(corners);

			Vector3 correctionVector = Vector3.zero;

			// The margin is 24 pixels on desktop and scales on mobile, for example 36 with
			// MobileUIScaling 1.5.
			float minimumOffset = !SeldevexContainer.GetTheSeldevex().IsMobile?24f:24f*SeldevexContainer.GetTheSeldevex().MobileUIScaling;

			if (isInventoryCM)
			{
				if (Camera.main.WorldToScreenPoint(corners[0]).x<0)
				{
					correctionVector.x = -Camera.main.WorldToScreenPoint(corners[0]).x+minimumOffset;
				}
				if (Camera.main.WorldToScreenPoint(corners[3]).x>Screen.width)
				{
					correctionVector.x -= minimumOffset;
					correctionVector.x -= (Camera.main.WorldToScreenPoint(corners[3]).x-Screen.width);
				}
				if (Camera.main.WorldToScreenPoint(corners[0]).y<0)
				{
					correctionVector.y = -Camera.main.WorldToScreenPoint(corners[0]).y+minimumOffset;
				}
				if (Camera.main.WorldToScreenPoint(corners[2]).y>Screen.height)
				{
					correctionVector.y -= minimumOffset;
					correctionVector.y -= (Camera.main.WorldToScreenPoint(corners[2]).y-Screen.height);
				}
			}
			else
			{
				if ((leftInteractionType.actionID == Feedback.EXIT_FEEDBACK) && GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp)
				{
					if (Camera.main.WorldToScreenPoint(corners[0]).x<Camera.main.WorldToScreenPoint(canvasCorners[0]).x)
					{
						correctionVector.x = Camera.main.WorldToScreenPoint(canvasCorners[0]).x-Camera.main.WorldToScreenPoint(corners[0]).x;
					}
					if (Camera.main.WorldToScreenPoint(corners[3]).x>Camera.main.WorldToScreenPoint(canvasCorners[3]).x)
					{
						correctionVector.x -= (Camera.main.WorldToScreenPoint(corners[3]).x-Camera.main.WorldToScreenPoint(canvasCorners[3]).x);
					}
					if (Camera.main.WorldToScreenPoint(corners[0]).y<Camera.main.WorldToScreenPoint(canvasCorners[0]).y)
					{
						correctionVector.y = Camera.main.WorldToScreenPoint(canvasCorners[0]).y-Camera.main.WorldToScreenPoint(corners[0]).y;
					}
					if (Camera.main.WorldToScreenPoint(corners[2]).y>Camera.main.WorldToScreenPoint(canvasCorners[2]).y)
					{
						correctionVector.y -= (Camera.main.WorldToScreenPoint(corners[2]).y-Camera.main.WorldToScreenPoint(canvasCorners[2]).y);
					}
				}
				else
				{
					if (Camera.main.WorldToScreenPoint(corners[0]).x<Camera.main.WorldToScreenPoint(canvasCorners[0]).x)
					{
						correctionVector.x = Camera.main.WorldToScreenPoint(canvasCorners[0]).x-Camera.main.WorldToScreenPoint(corners[0]).x;
					}
					if (Camera.main.WorldToScreenPoint(corners[3]).x>Camera.main.WorldToScreenPoint(canvasCorners[3]).x)
					{
						correctionVector.x -= (Camera.main.WorldToScreenPoint(corners[3]).x-Camera.main.WorldToScreenPoint(canvasCorners[3]).x);
					}
					if (Camera.main.WorldToScreenPoint(corners[0]).y<Camera.main.WorldToScreenPoint(canvasCorners[0]).y)
					{
						correctionVector.y = Camera.main.WorldToScreenPoint(canvasCorners[0]).y-Camera.main.WorldToScreenPoint(corners[0]).y;
					}
					if (Camera.main.WorldToScreenPoint(corners[2]).y>Camera.main.WorldToScreenPoint(canvasCorners[2]).y)
					{
						correctionVector.y -= (Camera.main.WorldToScreenPoint(corners[2]).y-Camera.main.WorldToScreenPoint(canvasCorners[2]).y);
					}
				}
			}

			// A world-space menu gets the canvas top edge's screen y added, is converted back with
			// ScreenToWorldPoint, and is placed at originalPosition plus the result. An inventory
			// menu adds the raw correction to its anchoredPosition. A screen-space, non-inventory
			// menu is not moved.
			if (correctionVector != Vector3.zero)
			{
				if (isInWorldSpace)
				{
					correctionVector.y += Camera.main.WorldToScreenPoint(canvasCorners[2]).y;
					correctionVector = Camera.main.ScreenToWorldPoint(correctionVector);

					transform.localPosition = originalPosition+correctionVector;
				}

				if (isInventoryCM)
				{
					GetComponent<RectTransform>().anchoredPosition = originalPosition+correctionVector;
				}
			}
		}

		/// <summary>
		/// Each d-pad handler selects its circle only while that circle is active; otherwise
		/// selectedOption is left unchanged.
		/// </summary>
		private void OnDpadLeft(InputActionEventData data)
		{
			if (leftCircle.IsActive())
			{
				selectedOption = leftCircle;
				selectedOption.GetComponent<Selectable>().Select();
			}
		}

		private void OnDpadUp(InputActionEventData data)
		{
			if (topCircle.IsActive())
			{
				selectedOption = topCircle;
				selectedOption.GetComponent<Selectable>().Select();
			}
		}

		private void OnDpadRight(InputActionEventData data)
		{
			if (rightCircle.IsActive())
			{
				selectedOption = rightCircle;
				selectedOption.GetComponent<Selectable>().Select();
			}
		}

		/// <summary>
		/// Runs the option for the stored circle, so confirm acts only after a d-pad press or
		/// FirstSelected has chosen one.
		/// </summary>
		private void OnCMConfirm(InputActionEventData data)
		{
			if (selectedOption == leftCircle)
			{
				LeftOptionTaken();
			}
			else if (selectedOption == topCircle)
			{
				TopOptionTaken();
			}
			else if (selectedOption == rightCircle)
			{
				RightOptionTaken();
			}
		}

		private void OnCMCancel(InputActionEventData data)
		{
			CancelPressed();
		}

		/// <summary>
		/// Waits until the end of the current frame, then selects the first active circle in the
		/// order left, right, top, and logs a warning if none is active.
		/// </summary>
		public IEnumerator FirstSelected()
		{
			yield return new WaitForEndOfFrame();
			if (leftCircle.IsActive())
			{
				leftCircle.GetComponent<Selectable>().Select();
				selectedOption = leftCircle;
			}
			else if (rightCircle.IsActive())
			{
				rightCircle.GetComponent<Selectable>().Select();
				selectedOption = rightCircle;
			}
			else if (topCircle.IsActive())
			{
				topCircle.GetComponent<Selectable>().Select();
				selectedOption = topCircle;
			}
			else
			{
				Debug.LogWarning("No valid CM option available!");
			}
		}
	}
}
