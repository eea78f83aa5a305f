/*
 * One save slot view. It shows either the slot title or a "new" label, plus the description and
 * the screenshot decoded from a save document. SaveMenuContainer drives it through
 * SetSaveFileExists, SetSaveFileDoument, SetDeleteButton, ResetSlotData and SelectSlot. A touch
 * stores the slot as the current save slot and dispatches a SaveMenuEvent. The delete button
 * dispatches a plain "delete" event.
 */
namespace RaltaVan.Screen {
	using System;
	using Rewired;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using RaltaVan.Events;
	using RaltaVan.Localization;
	using RaltaVan.SaveSystem;

	public class SaveMenuObject : SeldevexSprite {
		private const string SAVESLOT_TITLE = "saveslot_title";
		private const string SAVESLOT_NEW = "saveslot_new";

		/// <summary>
		/// The ID is added straight after the localized slot title and is stored as the current
		/// save slot when the slot is started.
		/// </summary>
		public string saveSlotID;

		[SerializeField]
		private Image screenShotBG;

		[SerializeField]
		private RawImage screenShot;

		[SerializeField]
		public Image deleteButton;

		private string saveFileName;

		[SerializeField]
		private Text saveFileNameTF;

		[SerializeField]
		private Text saveFileDesc;

		private bool isGamepadUsed;

		private SaveFileDocument actSaveFile;

		public void Start() {
			LocalizationHandler locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;

			this.saveFileNameTF.font = locaHandler.CurrentMenuFont;
			this.saveFileDesc.font = locaHandler.CurrentSubtitleFont;

			// Simplified Chinese uses a fixed name size of 50.
			if (locaHandler.CurrentLanguage == Language.CHINESE_SIMPLE)
			{
				this.saveFileNameTF.fontSize = 50;
			}

		}

		/// <summary>
		/// An existing file tints the screenshot white, shows the delete button and writes the
		/// title plus the ID. Otherwise the tint becomes fully transparent, which hides the image,
		/// the delete button is hidden and the "new" label is shown.
		/// </summary>
		public void SetSaveFileExists(bool gState) {
			LocalizationHandler locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;

			if (gState) {
				this.screenShot.color = Color.white;
				this.deleteButton.gameObject.SetActive(true);
				this.SetSaveName(locaHandler.GetLocalizedTextForMenu(SAVESLOT_TITLE, false) + this.saveSlotID);
			} else {
				this.screenShot.color = new Color(0,0,0,0);
				this.deleteButton.gameObject.SetActive(false);
				this.SetSaveName(locaHandler.GetLocalizedTextForMenu(SAVESLOT_NEW, false));
			}
		}

		public void SetDeleteButton(bool state) {
			// Whatever state is passed in, the button stays hidden when the slot has no screenshot
			// texture.
			if (this.screenShot.texture != null) {
				this.deleteButton.gameObject.SetActive(state);
			} else {
				this.deleteButton.gameObject.SetActive(false);
			}
		}

		public void SetSaveFileDoument(SaveFileDocument gDoc) {
			this.actSaveFile = gDoc;
			this.saveFileDesc.text = SeldevexContainer.GetTheSeldevex().actSaveObjectHandler.GetLSDescription(this.actSaveFile.SaveDescription);

			// Only a non-empty byte array is decoded. LoadImage resizes the texture from 362x203
			// to the size of the decoded image. A null or empty array leaves any earlier texture
			// in place.
			if ((this.actSaveFile.screenShotByteArray != null) && (this.actSaveFile.screenShotByteArray.Length > 0)) {
				Texture2D newTex = new Texture2D(362, 203);
				newTex.LoadImage(this.actSaveFile.screenShotByteArray);
				this.screenShot.texture = newTex;
			}
		}

		public void ResetSlotData() {
			if (this.screenShot != null) {
				// Destroys the decoded screenshot texture and sets the labels back to the new-slot
				// state.
				UnityEngine.Object.Destroy(this.screenShot.texture);
				this.saveFileDesc.text = string.Empty;
				this.SetSaveName(SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu(SAVESLOT_NEW, false));
			}
		}

		public void RcvDeleteButtonEvent()
		{
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event("delete", false);
			DispatchEvent( evt );
		}

		public void StartGameOnTouch(){
			// In controller builds, player 0's Menu and SaveGame joystick maps are turned off and
			// the Default map is turned on before leaving the menu.
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				Player gamePlayer = ReInput.players.GetPlayer(0);
				RewiredExtension.RewiredExtension.DeactivateJoystickMap(gamePlayer, "Menu");
				RewiredExtension.RewiredExtension.DeactivateJoystickMap(gamePlayer, "SaveGame");
				RewiredExtension.RewiredExtension.ActivateJoystickMap(gamePlayer, "Default");
			}

			RaltaVan.SaveSystem.GlobalSettings.GetSharedSettings().CurrentSaveSlot = this.saveSlotID;
			// This test uses whether the screenshot object is active, not whether a texture
			// exists. An inactive object sends "-1" in place of the slot ID.
			if (this.screenShot.gameObject.activeSelf == false) {
				SaveMenuEvent evt = new SaveMenuEvent("-1");
				DispatchEvent(evt);
			} else {
				SaveMenuEvent evt = new SaveMenuEvent(this.saveSlotID);
				DispatchEvent(evt);
			}
		}
			
		private void SetSaveName(string gSaveName) {
			this.saveFileName = gSaveName;
			this.saveFileNameTF.text = this.saveFileName;
		}

		/// <summary>
		/// Selects a Selectable on the screenshot object, if there is one, which gives controller
		/// navigation its focus.
		/// </summary>
		public void SelectSlot() {
			if (this.screenShot != null) {
				Selectable selectable = this.screenShot.GetComponent<Selectable>();
				if (selectable != null) {
					selectable.Select();
				}
			}
		}

		public override void Dispose()
		{
			Debug.LogError("Method Not Implemented Yet!");
		}
	}
}
