/*
 * Runs a three-slot save selection screen with a confirmation popup for deleting a slot. Start
 * localizes every label, loads slot data from the save handler and pushes the save-game input map
 * with its handlers. It then calls Setup, which picks a controller layout (pointer raycasts off,
 * button hints on, first slot selected) or a pointer layout. RcvDeleteEvent pushes the prompt map,
 * hides the main group and stores the slot to delete. Confirming or cancelling pops that map and
 * shows the group again. Confirming also resets the slot, deletes the file and reloads all slots.
 * CloseButton dispatches the close event, and OnDestroy removes the input handlers.
 */
namespace RaltaVan.Screen {
	using Rewired;
	using UnityEngine;
	using UnityEngine.UI;
	using RaltaVan.Events;
	using RaltaVan.Localization;
	using RaltaVan.Screen.Elements;

	public class SaveMenuContainer : SeldevexSprite {
		/// <summary>
		/// CloseButton dispatches an event of this type.
		/// </summary>
		public static string EVENT_TYPE_CLOSE_SAVESCREEN = "closeSaveScreen";

		[SerializeField]
		private Image closeButton;

		/// <summary>
		/// Indexes 0, 1 and 2 are used directly for slot IDs "1", "2" and "3", so the array must
		/// hold at least three entries in that order.
		/// </summary>
		[SerializeField]
		private SaveMenuObject[] saveObjectArray;

		[SerializeField]
		private Text saveMenuTitleTF;

		[SerializeField]
		private Text popupTextField;

		[SerializeField]
		private Symbology popupNoButton;

		[SerializeField]
		private Symbology popupYesButton;
	
		[SerializeField]
		private Text backLabel;

		[SerializeField]
		private Symbology loadSymbology;

		[SerializeField]
		private Symbology deleteSymbology;

		[SerializeField]
		private Symbology backSymbology;

		[SerializeField]
		private Symbology yesSymbology;

		[SerializeField]
		private Symbology noSymbology;

		[SerializeField]
		private GameObject backButton;

		private SeldevexSprite menuContainer;

		[SerializeField]
		private CanvasGroup popup;

		/// <summary>
		/// ID of the slot waiting for confirmation. RcvDeleteEvent sets it, and
		/// RcvDeleteCancelEvent sets it back to null.
		/// </summary>
		private string toDeleteString;

		[SerializeField]
		private CanvasGroup canvasGroup;

		private RewiredExtension.RewiredStack stack;
		/// <summary>
		/// Last slot reported through OnSaveSlotSelected, from 1 to 3. It stays 0 until a slot is
		/// reported, and a controller delete targets this slot.
		/// </summary>
		private int currentSelectedSaveSlot;

		private GraphicRaycaster graphicRaycaster;

		// Use this for initialization
		void Start () {
			// Canvas Order
			Canvas canvas = this.GetComponent<Canvas>();
			// The sorting order is raised only if a Canvas sits on this same object. An order of
			// 1001 draws it above canvases with a lower order.
			if (canvas) {
				canvas.sortingOrder = 1001;
			}

			// Cached so that Setup can turn pointer hits off in the controller layout.
			this.graphicRaycaster = this.GetComponent<GraphicRaycaster>();

			var locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;

			this.backLabel.text = locaHandler.GetLocalizedTextForMenu("save_back", false);
			this.backLabel.font = locaHandler.CurrentMenuFont;

			this.saveMenuTitleTF.text = locaHandler.GetLocalizedTextForMenu("save_choose", false);
			this.saveMenuTitleTF.font = locaHandler.CurrentMenuFont;

			this.popupTextField.text = locaHandler.GetLocalizedTextForMenu("save_delete_question", true);
			this.popupTextField.font = locaHandler.CurrentMenuFont;

			this.popupNoButton.SetText(locaHandler.GetLocalizedTextForMenu("save_no", false));
			this.popupNoButton.SetFont(locaHandler.CurrentMenuFont);
			this.popupYesButton.SetText(locaHandler.GetLocalizedTextForMenu("save_yes", false));
			this.popupYesButton.SetFont(locaHandler.CurrentMenuFont);

			this.loadSymbology.SetText(locaHandler.GetLocalizedTextForMenu("save_symbology_load", false));
			this.loadSymbology.SetFont(locaHandler.CurrentMenuFont);
			this.deleteSymbology.SetText(locaHandler.GetLocalizedTextForMenu("save_symbology_delete", false));
			this.deleteSymbology.SetFont(locaHandler.CurrentMenuFont);
			this.backSymbology.SetText(locaHandler.GetLocalizedTextForMenu("save_symbology_back", false));
			this.backSymbology.SetFont(locaHandler.CurrentMenuFont);
			this.yesSymbology.SetText(locaHandler.GetLocalizedTextForMenu("save_symbology_yes", false));
			this.yesSymbology.SetFont(locaHandler.CurrentMenuFont);
			this.noSymbology.SetText(locaHandler.GetLocalizedTextForMenu("save_symbology_no", false));
			this.noSymbology.SetFont(locaHandler.CurrentMenuFont);

			// Slot data must be loaded before Setup. SetDeleteButton checks for a screenshot
			// texture, and only SetSaveFileDoument creates one.
			this.InitSaveSlotData();
			this.SubscribeInput();
			this.Setup();
		}

		public void Setup() {
			// In the controller layout the pointer buttons are hidden and button hints are shown.
			// Deleting then goes through the bound input action instead of each slot's delete
			// button.
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				this.graphicRaycaster.enabled = false;
				this.loadSymbology.gameObject.SetActive(true);
				this.deleteSymbology.gameObject.SetActive(true);
				this.backSymbology.gameObject.SetActive(true);
				this.yesSymbology.gameObject.SetActive(true);
				this.noSymbology.gameObject.SetActive(true);
				this.popupYesButton.gameObject.SetActive(false);
				this.popupNoButton.gameObject.SetActive(false);
				this.backButton.SetActive(false);
				this.backLabel.gameObject.SetActive(false);
				foreach (SaveMenuObject saveObject in this.saveObjectArray) {
					saveObject.SetDeleteButton(false);
				}
				// Gives controller navigation a selected slot to start from.
				this.SelectFirstSaveSlot();
			} else {
				this.graphicRaycaster.enabled = true;
				this.loadSymbology.gameObject.SetActive(false);
				this.deleteSymbology.gameObject.SetActive(false);
				this.backSymbology.gameObject.SetActive(false);
				this.yesSymbology.gameObject.SetActive(false);
				this.noSymbology.gameObject.SetActive(false);
				this.popupYesButton.gameObject.SetActive(true);
				this.popupNoButton.gameObject.SetActive(true);
				this.backButton.SetActive(true);
				// SetDeleteButton still hides the button on any slot that has no screenshot
				// texture.
				foreach (SaveMenuObject saveObject in this.saveObjectArray) {
					saveObject.SetDeleteButton(true);
				}
			}
		}

		/// <summary>
		/// Each of the IDs "1" to "3" is looked up in turn. A found document marks its view as
		/// existing and loads its description and screenshot. A missing one shows the view as a new
		/// slot.
		/// </summary>
		private void InitSaveSlotData() {
			RaltaVan.SaveSystem.SaveFileDocument saveDoc1 = SeldevexContainer.GetTheSeldevex().actSaveObjectHandler.GetSaveFileWithID("1");
			if (saveDoc1 != null) {
				this.saveObjectArray[0].SetSaveFileExists(true);
				this.saveObjectArray[0].SetSaveFileDoument(saveDoc1);
			} else {
				this.saveObjectArray[0].SetSaveFileExists(false);
			}

			RaltaVan.SaveSystem.SaveFileDocument saveDoc2 = SeldevexContainer.GetTheSeldevex().actSaveObjectHandler.GetSaveFileWithID("2");
			if (saveDoc2 != null) {
				this.saveObjectArray[1].SetSaveFileExists(true);
				this.saveObjectArray[1].SetSaveFileDoument(saveDoc2);
			} else {
				this.saveObjectArray[1].SetSaveFileExists(false);
			}

			RaltaVan.SaveSystem.SaveFileDocument saveDoc3 = SeldevexContainer.GetTheSeldevex().actSaveObjectHandler.GetSaveFileWithID("3");
			if (saveDoc3 != null) {
				this.saveObjectArray[2].SetSaveFileExists(true);
				this.saveObjectArray[2].SetSaveFileDoument(saveDoc3);
			} else {
				this.saveObjectArray[2].SetSaveFileExists(false);
			}
		}

		private void SelectFirstSaveSlot() {
			SaveMenuObject saveMenuObject = this.saveObjectArray[0];
			saveMenuObject.SelectSlot();
		}

		/// <summary>
		/// The save-game map is pushed onto the shared stack, and four ButtonJustPressed handlers
		/// are registered by action ID. UnsubscribeInput must pass the same IDs and loop type to
		/// remove them.
		/// </summary>
		private void SubscribeInput() {
			this.stack = RewiredExtension.RewiredStack.GetStack();
			this.stack.Push(RewiredExtension.InputMaps.SAVEGAME_CONTROLS);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnDeleteSaveslot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 53);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnCancel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 54);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnDeleteSaveslotAccept, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 69);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnDeleteSaveslotCancel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 70);
		}

		/// <summary>
		/// Removes the top map of the stack and each handler with the arguments used to add it,
		/// then drops the stack reference.
		/// </summary>
		private void UnsubscribeInput() {
			this.stack.Pop();
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnDeleteSaveslot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 53);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnCancel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 54);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnDeleteSaveslotAccept, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 69);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnDeleteSaveslotCancel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 70);
			this.stack = null;
		}

		private void OnDeleteSaveslot(Rewired.InputActionEventData data) {
			// The slot number is turned into the string "1", "2" or "3", which
			// RcvDeleteConfirmationEvent compares against.
			this.RcvDeleteEvent(this.currentSelectedSaveSlot.ToString());
		}

		private void OnDeleteSaveslotAccept(Rewired.InputActionEventData data) {
			this.RcvDeleteConfirmationEvent();
		}

		private void OnDeleteSaveslotCancel(Rewired.InputActionEventData data) {
			this.RcvDeleteCancelEvent();
		}

		public void OnSaveSlotSelected(int id) {
			// IDs outside 1 to 3, such as 0 or 4, leave the earlier selection in place.
			if (id > 0 && id < 4) {
				this.currentSelectedSaveSlot = id;
			}
		}

		public void RcvDeleteEvent( string slotID)
		{
			// Pushing the prompt map makes the controller yes and no actions active. The main
			// group is then faded out with interaction and raycasts off, so only the popup takes
			// input.
			this.stack.Push(RewiredExtension.InputMaps.PROMPT_CONTROLS);

			this.canvasGroup.alpha = 0;
			this.canvasGroup.interactable = false;
			this.canvasGroup.blocksRaycasts = false;

			this.popup.gameObject.SetActive(true);
			this.toDeleteString = slotID;
		}

		public void RcvDeleteConfirmationEvent()
		{
			// Pops the prompt map pushed by RcvDeleteEvent, so each popup opening must be matched
			// by exactly one confirm or cancel.
			this.stack.Pop();

			this.canvasGroup.alpha = 1;
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;

			this.popup.gameObject.SetActive(false);

			if ( this.toDeleteString != null )
			{
				SaveMenuObject saveMenuObject = null;
				
				// Only "1", "2" and "3" match a view. Any other string is still passed to
				// DeleteSaveFileWithID, but no view is reset.
				if ( toDeleteString == "1" ) {
					saveMenuObject = this.saveObjectArray[0];
				} else if (toDeleteString == "2") {
					saveMenuObject = this.saveObjectArray[1];
				} else if (toDeleteString == "3") {
					saveMenuObject = this.saveObjectArray[2];
				}

				if ( saveMenuObject != null ) {
					saveMenuObject.ResetSlotData();
				}
					
				SeldevexContainer.GetTheSeldevex().actSaveObjectHandler.DeleteSaveFileWithID( toDeleteString );
			}
			// Reloading all slots makes the views match the save handler after the deletion.
			this.InitSaveSlotData();
		}

		public void DeactivateAllSaveSlots() {
			for (int i = 0, len = this.saveObjectArray.Length; i < len; i++) {
				SaveMenuObject t = this.saveObjectArray[i];
				// Makes the first Button found under each slot non-interactive.
				t.GetComponentInChildren<Button>().interactable = false;	
			}
		}

		/// <summary>
		/// Closes the popup like a confirm does, but clears the pending ID and deletes nothing.
		/// </summary>
		public void RcvDeleteCancelEvent()
		{
			this.stack.Pop();

			this.canvasGroup.alpha = 1;
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;

			this.popup.gameObject.SetActive(false);
			this.toDeleteString = null;
		}
			
		public void CloseButton()
		{
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event( EVENT_TYPE_CLOSE_SAVESCREEN, false );
  		DispatchEvent( evt );
		}

		/// <summary>
		/// The action registered with ID 54 closes the screen.
		/// </summary>
		private void OnCancel(Rewired.InputActionEventData data) {
			this.CloseButton();
		}

		void OnDestroy() {
			// Removes the input map and handlers that Start registered.
			this.UnsubscribeInput();
		}
	}
}
