/*
 * Runs the settings panel: three volume sliders, a subtitle checkbox, a fullscreen toggle,
 * stepping through window resolutions and languages, and controller navigation. Start calls Setup,
 * which reads the shared GlobalSettings, pushes the settings input map on the RewiredStack, builds
 * the resolution and language lists, and shows or hides rows depending on whether a game is
 * running, the build is console, or it is a controller build. Each callback writes straight into
 * GlobalSettings and applies the change at once. BackPressed commits the language, writes the
 * settings to disk, dispatches EXIT_MEMU and destroys the panel; OnDestroy then pops the input
 * map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Screen;
using Rewired;
using UnityEngine.UI;
using RaltaVan.Screen.Elements;
using RaltaVan.Localization;
using RaltaVan.Sound;
using RaltaVan.SaveSystem;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;
using RewiredExtension;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Screen
{
	public class SettingsMenuContainer : SeldevexSprite {

		/// <summary>
		/// Event type dispatched by BackPressed just before the panel destroys itself.
		/// </summary>
		public const string EXIT_MEMU = "exitMenu";

		#region Panel-UI
		private Image bgQuad;
		[SerializeField] private Text audioSettingTitle;
		[SerializeField] private Text sfxText;
		[SerializeField] private Slider sfxSlider;
		[SerializeField] private Text musicText;
		[SerializeField] private Slider musicSlider;
		[SerializeField] private Text speechText;
		[SerializeField] private Slider speechSlider;
		[SerializeField] private Text screenSettingTitle;
		[SerializeField] private Text showSpeechText;
		[SerializeField] private Image showSpeechCheck;
		[SerializeField] private Selectable showSpeechSelectable;
		[SerializeField] private Text fullscreenText;
		[SerializeField] private Image fullscreenCheck;
		[SerializeField] private Selectable fullscreenCheckSelectable;
		[SerializeField] private Text resolutionText;
		[SerializeField] private Selectable resolutionTextSelectable;
		[SerializeField] private Text languageText;
		[SerializeField] private Selectable languageTextSelectable;
		[SerializeField] private Image lowerResButton;
		[SerializeField] private Image higherResButton;
		[SerializeField] private Image prevLanguageButton;
		[SerializeField] private Image nextLanguageButton;
		[SerializeField] private Text gameManualTitle;
		[SerializeField] private Text showManualText;
		[SerializeField] private Image showManualButton;
		[SerializeField] private Button showManualButtonSelectable;
		[SerializeField] private Image backButton;
		[SerializeField] private Symbology acceptSymbology;
		[SerializeField] private Symbology backSymbology;
		#endregion

		[SerializeField] private Sprite checkboxON;
		[SerializeField] private Sprite checkboxOFF;

		private MovieClip logoAnim;
		private bool mute = false;
		private RewiredStack stack;
		/// <summary>
		/// True when a GameContainer existed at Setup; hides the screen and language rows and drops
		/// them from controller navigation.
		/// </summary>
		private bool isIngame = false;
		/// <summary>
		/// Set when Escape starts closing the panel, so later presses are ignored; reset whenever
		/// Escape could not close it.
		/// </summary>
		private bool escFlag = false;
		private LocalizationHandler locaHandler;
		/// <summary>
		/// Index into availableLanguages; UpdateLanguageButtons clamps it to 0..Count-1.
		/// </summary>
		private int currentLanguageSliderPos = 0;
		private Language currentLanguage;
		/// <summary>
		/// Candidate window sizes in ascending order, indexed by
		/// GlobalSettings.CurrentResolutionIndex.
		/// </summary>
		private List<Vector2> resolutionArray;
		/// <summary>
		/// Both colours are replaced in Setup by the audio title and sfx label colours and mark the
		/// selected row in controller builds.
		/// </summary>
		private Color selectedColor = Color.black;
		private Color unselectedColor = Color.black;
		private List<GameObject> iconArray;
		/// <summary>
		/// Full language names in the order GetAvailableLanguages returns them; a name is turned
		/// back into a Language with GetLanguageFromLanguageFullName.
		/// </summary>
		private List<string> availableLanguages = new List<string>();

		#region Controller Stuff

		/// <summary>
		/// Ids sent by the UI to OnSelectElement and OnDeselectElement; OnHandleElement maps each
		/// one to its label.
		/// </summary>
		private const string SFX_ELEMENT = "sfx";
		private const string SPEECH_ELEMENT = "speech";
		private const string MUSIC_ELEMENT = "music";
		private const string SHOWSPEECH_ELEMENT = "showSpeech";
		private const string FULLSCREEN_ELEMENT = "fullscreen";
		private const string RESOLUTION_ELEMENT = "resolution";

		#endregion

		#region Initialize
		void Start () {
			Setup ();
		}

		/// <summary>
		/// Keeps the fixed sizes whose width fits the native width. For example, with a native
		/// width of 1920 the first six entries (1024 through 1920) remain, at indices 0 to 5.
		/// Height is not compared.
		/// </summary>
		void InitResolutionArray() {
			resolutionArray = new List<Vector2>();

			Vector2 maxRes = GetMaximumAvailableResolution();
			// First Initialize all possible resolutions, then check if the system monitor is able to handle them
			string[] possibleResolutions = {"1024x576"
											, "1280x720"
											, "1366x768"
				                            , "1440x900"
											, "1600x900"
											, "1920x1080"
											, "2048x1152"
											, "2560x1440"
											, "2880x1620"
											, "3200x1800"
											, "3840x2160"
											, "4096x2304"};

			foreach(string res in possibleResolutions) {
				// Each entry holds exactly one 'x', so part 0 is the width and part 1 the height.
				int resWidth = System.Convert.ToInt32(res.Split('x')[0]);
				int resHeight = System.Convert.ToInt32(res.Split('x')[1]);

				if(resWidth <= maxRes.x) {
					resolutionArray.Add( new Vector2(resWidth, resHeight));
				}
			}

			// A saved index of -1 means no choice was stored, so the widest fitting size is used.
			if(GlobalSettings.GetSharedSettings().CurrentResolutionIndex == -1) {
				// If there was no save index... use the highest resolution
				GlobalSettings.GetSharedSettings().CurrentResolutionIndex = resolutionArray.Count - 1;
			}
		}

		/// <summary>
		/// Finds the saved language's position in the available list; if no key matches, the
		/// position keeps its current value. It needs locaHandler, which Setup assigns first. The
		/// closing UpdateLanguageButtons call also switches the handler to that language and
		/// relabels the panel.
		/// </summary>
		void InitLanguagesArray() {
			// Here we init the languages by taking all possible ones
			currentLanguage = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLanguageFromLanguageCode(GlobalSettings.GetSharedSettings().TheLanguage);
			int index = 0;
			foreach(KeyValuePair<Language, string> languageObj in locaHandler.GetAvailableLanguages(true)) {
				availableLanguages.Add(languageObj.Value);
				if(currentLanguage == languageObj.Key) {
					currentLanguageSliderPos = index;
				}
				index++;
			}

			languageText.text = availableLanguages[currentLanguageSliderPos];
			UpdateLanguageButtons();
		}

		/// <summary>
		/// The native size stored in GlobalSettings is the upper bound for the resolution list.
		/// </summary>
		private Vector2 GetMaximumAvailableResolution() {
			return new Vector2(GlobalSettings.GetSharedSettings().nativeResolutionWidth, GlobalSettings.GetSharedSettings().nativeResolutionHeight);
		}
		#endregion

		#region Input
		/// <summary>
		/// Pairs with UnsubscribeInput, which removes the Back delegate and pops the same map. Each
		/// subscribe needs exactly one unsubscribe, or the stack would be left holding extra or
		/// missing maps.
		/// </summary>
		void SubscribeInput() {
			stack = RewiredStack.GetStack();
			stack.Push(InputMaps.SETTINGS_CONTROLS);

			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnCancelButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Back);
		}

		void UnsubscribeInput() {
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnCancelButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Back);
			stack.Pop();
			stack = null;
		}

		/// <summary>
		/// The Back action closes the panel only in controller builds; keyboard Escape goes through
		/// LateUpdate.
		/// </summary>
		void OnCancelButton(InputActionEventData data) {
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				BackPressed();
			}
		}
		#endregion
		void OnDestroy() {
			UnsubscribeInput();
		}

		/// <summary>
		/// Escape closes the panel only when no tutorial screen is active and a GameContainer with
		/// an ActLS exists. In every other case the flag is cleared, so the next press is checked
		/// again.
		/// </summary>
		void LateUpdate() {
			if(!escFlag ) {
				if(!SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
					if ( Input.GetKeyDown( KeyCode.Escape ) ) {
						escFlag = true;
						if(SeldevexContainer.GetTheSeldevex().actTutorialHandler == null || !SeldevexContainer.GetTheSeldevex().actTutorialHandler.isScreenActive) {
							if(GameContainer.GetGC() != null && GameContainer.GetGC().ActLS != null) {
								BackPressed();
							}
							else
							{
								escFlag = false;
							}
						}
						else
						{
							escFlag = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Order matters here. The highlight colours are read before any recolouring, locaHandler
		/// is set before InitLanguagesArray uses it, and the resolution list is built before
		/// SetResolutionSettings clamps the index against it.
		/// </summary>
		public void Setup() {
			selectedColor = audioSettingTitle.color;
			unselectedColor = sfxText.color;
			isIngame = GameContainer.GetGC() != null;
			locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;
			SubscribeInput();
			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				backSymbology.gameObject.SetActive(true);
				acceptSymbology.gameObject.SetActive(true);
				backButton.gameObject.SetActive(false);
			} else {
				backSymbology.gameObject.SetActive(false);
				acceptSymbology.gameObject.SetActive(false);
				backButton.gameObject.SetActive(true);
			}

			InitResolutionArray();
			InitLanguagesArray();
			UpdateMenuTextfields();

			SetCheckBox(showSpeechCheck, GlobalSettings.GetSharedSettings().ShowText);

			// In a game, the resolution, language and fullscreen rows are hidden. On desktop they
			// are set up. On console, the language row moves into the resolution row's place.
			if(isIngame) {
				resolutionText.gameObject.SetActive(false);
				lowerResButton.gameObject.SetActive(false);
				higherResButton.gameObject.SetActive(false);
				languageText.gameObject.SetActive(false);
				prevLanguageButton.gameObject.SetActive(false);
				nextLanguageButton.gameObject.SetActive(false);
				fullscreenCheck.gameObject.SetActive(false);
				fullscreenText.gameObject.SetActive(false);
			}
			else if(!SeldevexContainer.GetTheSeldevex().IsConsoleVersion)
			{
				// The arrows first follow the live Screen.fullScreen flag; SetResolutionSettings
				// then sets them again from the saved IsFullscreen.
				lowerResButton.gameObject.SetActive(!UnityEngine.Screen.fullScreen);
				higherResButton.gameObject.SetActive(!UnityEngine.Screen.fullScreen);

				if(GlobalSettings.GetSharedSettings().IsFullscreen) {
					resolutionText.text = locaHandler.GetLocalizedTextForMenu("settings_no_res");
				}
				else
				{
					resolutionText.text = GlobalSettings.GetSharedSettings().savedResolutionWidth + "x" + GlobalSettings.GetSharedSettings().savedResolutionHeight;
				}

				// SetResolutionSettings below sets this colour again from IsFullscreen, so its
				// value is the one that remains.
				if(!UnityEngine.Screen.fullScreen) {
					resolutionText.color = new Color(1f, 1f, 1f, 0.2f);
				}

				SetCheckBox(fullscreenCheck, GlobalSettings.GetSharedSettings().IsFullscreen);
				SetResolutionSettings();
			}
			else
			{
				// Moves the language arrows and label to the world positions of the resolution
				// widgets.
				prevLanguageButton.transform.position = lowerResButton.transform.position;
				nextLanguageButton.transform.position = higherResButton.transform.position;
				languageText.transform.position = resolutionText.transform.position;
			}

			// Sizes the manual button image to its sprite's pixel size.
			showManualButton.GetComponent<Image>().SetNativeSize();

			sfxSlider.value = GlobalSettings.GetSharedSettings().SfxVol;
			speechSlider.value = GlobalSettings.GetSharedSettings().SpeechVol;
			musicSlider.value = GlobalSettings.GetSharedSettings().MusicVol;

			// Controller builds get explicit up/down links and start with focus on the sfx slider.
			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				SetSelectionOrder();
				sfxSlider.Select();
			}
		}

		/// <summary>
		/// Sets the controller or mouse widgets and navigation again; the tutorial return path
		/// calls it after input is restored.
		/// </summary>
		public void UpdateMenu() {
			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				SetSelectionOrder();
				sfxSlider.Select();
				backSymbology.gameObject.SetActive(true);
				acceptSymbology.gameObject.SetActive(true);
				backButton.gameObject.SetActive(false);
			} else {
				backSymbology.gameObject.SetActive(false);
				acceptSymbology.gameObject.SetActive(false);
				backButton.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Reads each label from locaHandler's current language and menu font. It runs after each
		/// language step, so the panel previews the chosen language. languageText gets only the
		/// font, because UpdateLanguageButtons sets its text.
		/// </summary>
		public void UpdateMenuTextfields () {
			audioSettingTitle.text = locaHandler.GetLocalizedTextForMenu("settings_audio_title");
			audioSettingTitle.font = locaHandler.CurrentMenuFont;

			screenSettingTitle.text = locaHandler.GetLocalizedTextForMenu("settings_screen_title");
			screenSettingTitle.font = locaHandler.CurrentMenuFont;

			gameManualTitle.text = locaHandler.GetLocalizedTextForMenu("settings_instructions", true);
			gameManualTitle.font = locaHandler.CurrentMenuFont;

			sfxText.text = locaHandler.GetLocalizedTextForMenu("settings_audio_sounds");
			sfxText.font = locaHandler.CurrentMenuFont;

			speechText.text = locaHandler.GetLocalizedTextForMenu("settings_audio_speech");
			speechText.font = locaHandler.CurrentMenuFont;

			musicText.text = locaHandler.GetLocalizedTextForMenu("settings_audio_music");
			musicText.font = locaHandler.CurrentMenuFont;

			showSpeechText.text = locaHandler.GetLocalizedTextForMenu("settings_subtitles");
			showSpeechText.font = locaHandler.CurrentMenuFont;

			fullscreenText.text = locaHandler.GetLocalizedTextForMenu("settings_fullscreen");
			fullscreenText.font = locaHandler.CurrentMenuFont;

			acceptSymbology.SetText(locaHandler.GetLocalizedTextForMenu("settings_toggle"));
			acceptSymbology.SetFont(locaHandler.CurrentMenuFont);
			backSymbology.SetText(locaHandler.GetLocalizedTextForMenu("settings_back"));
			backSymbology.SetFont(locaHandler.CurrentMenuFont);

			showManualText.text = locaHandler.GetLocalizedTextForMenu("settings_show_instructions", true);
			showManualText.font = locaHandler.CurrentMenuFont;

			languageText.font = locaHandler.CurrentMenuFont;
		}

		#region Resolution
		#region Controller Buttons
		/// <summary>
		/// Steps the index first, then lets UpdateResButtons clamp it before indexing. For example,
		/// index 0 becomes -1, is clamped back to 0, and entry 0 is shown. The new size is applied
		/// at once; it reaches disk only on Back.
		/// </summary>
		public void LowerResPressed() {
			GlobalSettings.GetSharedSettings().CurrentResolutionIndex--;
			UpdateResButtons();

			Vector2 res = resolutionArray[GlobalSettings.GetSharedSettings().CurrentResolutionIndex];
			resolutionText.text = ((int)res[0]) + "x" + ((int)res[1]);
			ApplyResolutionSettings();
		}

		/// <summary>
		/// Mirror of LowerResPressed: at the last index the increment is clamped back to Count-1.
		/// </summary>
		public void HigherResPressed() {
			GlobalSettings.GetSharedSettings().CurrentResolutionIndex++;
			UpdateResButtons();

			Vector2 res = resolutionArray[GlobalSettings.GetSharedSettings().CurrentResolutionIndex];
			resolutionText.text = ((int)res[0]) + "x" + ((int)res[1]);
			ApplyResolutionSettings();
		}

		/// <summary>
		/// Only previews the language; GlobalSettings.TheLanguage changes in ApplyLanguageSettings,
		/// which runs on Back.
		/// </summary>
		public void PrevLanguagePressed() {
			currentLanguageSliderPos--;
			UpdateLanguageButtons();
		}

		public void NextLanguagePressed() {
			currentLanguageSliderPos++;
			UpdateLanguageButtons();
		}

		/// <summary>
		/// Fullscreen hides both arrows. In a window, the index is clamped to 0..Count-1 and each
		/// arrow shows only where a step is possible. For example, with Count 6 and index 5, lower
		/// is shown and higher is hidden.
		/// </summary>
		public void UpdateResButtons() {
			if(GlobalSettings.GetSharedSettings().IsFullscreen) {
				lowerResButton.gameObject.SetActive(false);
				higherResButton.gameObject.SetActive(false);
			}
			else
			{
				// Error Prevention
				if(GlobalSettings.GetSharedSettings().CurrentResolutionIndex <= 0) {
					GlobalSettings.GetSharedSettings().CurrentResolutionIndex = 0;
					lowerResButton.gameObject.SetActive(false);
				}
				else
				{
					lowerResButton.gameObject.SetActive(true);
				}

				// Error Prevention
				if(GlobalSettings.GetSharedSettings().CurrentResolutionIndex >= resolutionArray.Count - 1) {
					if(resolutionArray.Count == 0) {
						GlobalSettings.GetSharedSettings().CurrentResolutionIndex = 0;
					}
					else
					{
						GlobalSettings.GetSharedSettings().CurrentResolutionIndex = resolutionArray.Count - 1;
					}
					higherResButton.gameObject.SetActive(false);
				}
				else
				{
					higherResButton.gameObject.SetActive(true);
				}
			}
		}
		#endregion

		/// <summary>
		/// Dims the resolution label to 20% alpha in fullscreen and makes it opaque white in a
		/// window, then refreshes the arrows.
		/// </summary>
		private void SetResolutionSettings() {
			if(GlobalSettings.GetSharedSettings().IsFullscreen) {
				resolutionText.color = new Color(1, 1, 1, 0.2f);
			}
			else
			{
				resolutionText.color = new Color(1, 1 , 1, 1);
			}

			UpdateResButtons();
		}

		/// <summary>
		/// Fullscreen uses the native size, and a window uses the selected list entry. Both record
		/// the size as savedResolution, which Setup shows next time and Back writes to disk.
		/// </summary>
		private void ApplyResolutionSettings() {
			if(GlobalSettings.GetSharedSettings().IsFullscreen) {
				UnityEngine.Screen.SetResolution(GlobalSettings.GetSharedSettings().nativeResolutionWidth, GlobalSettings.GetSharedSettings().nativeResolutionHeight, true);
				GlobalSettings.GetSharedSettings().savedResolutionWidth = GlobalSettings.GetSharedSettings().nativeResolutionWidth;
				GlobalSettings.GetSharedSettings().savedResolutionHeight = GlobalSettings.GetSharedSettings().nativeResolutionHeight;
			}
			else
			{
				Vector2 newRes = resolutionArray[GlobalSettings.GetSharedSettings().CurrentResolutionIndex];
				UnityEngine.Screen.SetResolution((int)newRes.x, (int)newRes.y, false);
				GlobalSettings.GetSharedSettings().savedResolutionWidth = (int)newRes.x;
				GlobalSettings.GetSharedSettings().savedResolutionHeight = (int)newRes.y;
			}
		}

		/// <summary>
		/// Turns the previewed name back into a Language. Only if its code differs from the saved
		/// one does it store the code, switch the handler and reset the item script handler.
		/// </summary>
		private void ApplyLanguageSettings() {
			currentLanguage = locaHandler.GetLanguageFromLanguageFullName(availableLanguages[currentLanguageSliderPos]);

			if(!GlobalSettings.GetSharedSettings().TheLanguage.Equals(locaHandler.GetLanguageCode(currentLanguage))) {
				GlobalSettings.GetSharedSettings().TheLanguage = locaHandler.GetLanguageCode(currentLanguage);
				locaHandler.ChangeLanguage (currentLanguage);

				GameObjectDataContainer.GetSharedDataInstance().ResetItemScriptHandler();

				Debug.Log("SettingsMenuContainer: Changing language to " + currentLanguage.ToString());
			}
		}

		/// <summary>
		/// Clamps the position and hides an arrow at either end. For example, with 3 languages at
		/// position 2, prev is shown and next is hidden; with a single language, both are hidden.
		/// It then shows the name, switches locaHandler to it and relabels the panel.
		/// </summary>
		private void UpdateLanguageButtons() {
			// Error Prevention
			if(currentLanguageSliderPos <= 0) {
				currentLanguageSliderPos = 0;
				prevLanguageButton.gameObject.SetActive(false);
			}
			else
			{
				prevLanguageButton.gameObject.SetActive(true);
			}

			// Error Prevention
			if(currentLanguageSliderPos >= availableLanguages.Count-1) {
				currentLanguageSliderPos = availableLanguages.Count-1;
				nextLanguageButton.gameObject.SetActive(false);
			}
			else
			{
				nextLanguageButton.gameObject.SetActive(true);
			}

			languageText.text = availableLanguages[currentLanguageSliderPos];
			currentLanguage = locaHandler.GetLanguageFromLanguageFullName(availableLanguages[currentLanguageSliderPos]);
			locaHandler.ChangeLanguage (currentLanguage);
			UpdateMenuTextfields();
		}

		#endregion

		#region Callbacks
		/// <summary>
		/// Each volume callback stores its slider value and has SoundManager apply all volumes
		/// again; they are saved to disk only on Back.
		/// </summary>
		public void MusicVolChanged() {
			GlobalSettings.GetSharedSettings().MusicVol = musicSlider.value;
			SoundManager.GetSharedSoundManager().ActualizeVolumeSettings();
		}

		public void SpeechVolChanged() {
			GlobalSettings.GetSharedSettings().SpeechVol = speechSlider.value;
			SoundManager.GetSharedSoundManager().ActualizeVolumeSettings();
		}

		public void SfxVolChanged() {
			GlobalSettings.GetSharedSettings().SfxVol = sfxSlider.value;
			SoundManager.GetSharedSoundManager().ActualizeVolumeSettings();
		}

		/// <summary>
		/// Commits the language, saves the settings, notifies listeners, then destroys the panel.
		/// Destroy takes effect at the end of the frame, and OnDestroy then removes the Back
		/// delegate and pops the input map.
		/// </summary>
		public void BackPressed() {
			ApplyLanguageSettings();
			SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());

			Event menuEvent = new Event(EXIT_MEMU, false, null);
			DispatchEvent(menuEvent);

			Destroy(gameObject);
		}

		/// <summary>
		/// Opens the tutorial explain screen and releases this panel's input map;
		/// ReturnFromTutorial restores it.
		/// </summary>
		public void WatchPressed() {
			SeldevexContainer.GetTheSeldevex().actTutorialHandler.ShowExplainScreen(new Event());
			UnsubscribeInput();
		}

		public void ReturnFromTutorial() {
			StartCoroutine(SubscribeAfterTutorial());
		}

		/// <summary>
		/// Resubscribes only after two end-of-frame yields, then UpdateMenu restores navigation and
		/// focus.
		/// </summary>
		IEnumerator SubscribeAfterTutorial() {
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			SubscribeInput();
			UpdateMenu();
		}

		/// <summary>
		/// Flips the saved subtitle flag and shows the matching checkbox sprite.
		/// </summary>
		public void ToggleBubble() {
			GlobalSettings.GetSharedSettings().ShowText = !GlobalSettings.GetSharedSettings().ShowText;
			SetCheckBox(showSpeechCheck, GlobalSettings.GetSharedSettings().ShowText);
		}

		/// <summary>
		/// Going windowed, UpdateResButtons clamps the index before resolutionArray is read. Going
		/// fullscreen, the label text depends on whether the current language is GERMAN. Both paths
		/// then set the label colour again and call Screen.SetResolution through
		/// ApplyResolutionSettings.
		/// </summary>
		public void ToggleFullscreen() {
			// Update Resolution
			if(GlobalSettings.GetSharedSettings().IsFullscreen) {
				GlobalSettings.GetSharedSettings().IsFullscreen = false;
				UnityEngine.Screen.fullScreen = false;
				SetCheckBox(fullscreenCheck, false);

				UpdateResButtons();
				Vector2 res = resolutionArray[GlobalSettings.GetSharedSettings().CurrentResolutionIndex];
				resolutionText.text = ((int)res[0]) + "x" + ((int)res[1]);
			}
			else
			{
				GlobalSettings.GetSharedSettings().IsFullscreen = true;
				UnityEngine.Screen.fullScreen = true;
				SetCheckBox(fullscreenCheck, true);
				resolutionText.text = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage == Language.GERMAN ? "Keine Auflösungen" : "No resolutions";
			}

			SetResolutionSettings();
			ApplyResolutionSettings();
		}

		private void SetCheckBox(Image img, bool state) {
			img.sprite = state ? checkboxON : checkboxOFF;
		}

		/// <summary>
		/// Lists only the visible rows, in screen order: in-game drops fullscreen, resolution and
		/// language, and console drops only fullscreen and resolution. Each row links to its
		/// neighbours and the ends wrap around. For example, in-game the list is sfx, speech,
		/// music, showSpeech, manual; sfx goes up to manual and manual goes down to sfx.
		/// </summary>
		private void SetSelectionOrder() {
			List<Selectable> selectableElements = new List<Selectable>();
			selectableElements.Add(sfxSlider);
			selectableElements.Add(speechSlider);
			selectableElements.Add(musicSlider);

			selectableElements.Add(showSpeechSelectable);
			if(!isIngame && !SeldevexContainer.GetTheSeldevex().IsConsoleVersion) {
				selectableElements.Add(fullscreenCheckSelectable);
				selectableElements.Add(resolutionTextSelectable);
			}

			if(!isIngame) {
				selectableElements.Add(languageTextSelectable);
			}

			selectableElements.Add(showManualButtonSelectable);

			// Covers only the middle rows; the first and last are linked below with wrap-around.
			for(int i = 1; i < selectableElements.Count-1; i++) {
				var nav = new Navigation();
				nav.mode = Navigation.Mode.Explicit;
				nav.selectOnDown = selectableElements[i+1];
				nav.selectOnUp = selectableElements[i-1];
				selectableElements[i].navigation = nav;
			}

			// First Item
			var navigationFirstElement = new Navigation();
			navigationFirstElement.mode = Navigation.Mode.Explicit;
			navigationFirstElement.selectOnDown = selectableElements[1];
			navigationFirstElement.selectOnUp = selectableElements[selectableElements.Count-1];
			selectableElements[0].navigation = navigationFirstElement;

			// Last Item
			var navigationLastElement = new Navigation();
			navigationLastElement.mode = Navigation.Mode.Explicit;
			navigationLastElement.selectOnDown = selectableElements[0];
			navigationLastElement.selectOnUp = selectableElements[selectableElements.Count-2];
			selectableElements[selectableElements.Count-1].navigation = navigationLastElement;
		}

		#region Selection Callbacks

		public void OnSelectElement(string elementId)
		{
			OnHandleElement(elementId, true);
		}

		public void OnDeselectElement(string elementId)
		{
			OnHandleElement(elementId, false);
		}


		/// <summary>
		/// Unknown ids, the language row among them, give no label and change nothing; labels are
		/// recoloured only in controller builds.
		/// </summary>
		private void OnHandleElement(string elementId, bool isSelect)
		{
			Text t = null;

			switch ( elementId )
			{
			case SFX_ELEMENT: t = sfxText; break;
			case SPEECH_ELEMENT: t = speechText; break;
			case MUSIC_ELEMENT: t = musicText; break;
			case SHOWSPEECH_ELEMENT: t = showSpeechText; break;
			case FULLSCREEN_ELEMENT: t = fullscreenText; break;
			case RESOLUTION_ELEMENT: t = resolutionText; break;
			default: break;
			}

			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				if(t != null) {
					t.color = isSelect ? selectedColor : unselectedColor;
				}
			}
		}

		/// <summary>
		/// The lower/higher actions step the resolution only while this row is selected;
		/// OnResolutionDeselect must remove the same delegates, or each step would fire more than
		/// once.
		/// </summary>
		public void OnResolutionSelect() {
			// Subscribe Buttons
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnControllerSelectLowerRes, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuLowerResButton);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnControllerSelectHigherRes, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuHigherResButton);
		}

		public void OnResolutionDeselect() {
			// Unsubscribe Buttons
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnControllerSelectLowerRes, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuLowerResButton);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnControllerSelectHigherRes, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuHigherResButton);
		}

		/// <summary>
		/// Uses the same two actions as the resolution row, so only the selected row reacts.
		/// </summary>
		public void OnLanguageSelect() {
			// Subscribe Buttons
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnControllerSelectPrevLanguage, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuLowerResButton);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnControllerSelectNextLanguage, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuHigherResButton);
		}

		public void OnLanguageDeselect() {
			// Unsubscribe Buttons
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnControllerSelectPrevLanguage, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuLowerResButton);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnControllerSelectNextLanguage, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.MenuHigherResButton);
		}

		/// <summary>
		/// Each controller handler acts only if its arrow is active, so the clamping and hiding in
		/// UpdateResButtons and UpdateLanguageButtons also limit controller input; in fullscreen
		/// both resolution arrows are hidden.
		/// </summary>
		void OnControllerSelectLowerRes(InputActionEventData data) {
			if (lowerResButton.gameObject.activeSelf) {
				LowerResPressed();
			}
		}

		void OnControllerSelectHigherRes(InputActionEventData data) {
			if (higherResButton.gameObject.activeSelf) {
				HigherResPressed();
			}
		}

		void OnControllerSelectPrevLanguage(InputActionEventData data) {
			if (prevLanguageButton.gameObject.activeSelf) {
				PrevLanguagePressed();
			}
		}

		void OnControllerSelectNextLanguage(InputActionEventData data) {
			if (nextLanguageButton.gameObject.activeSelf) {
				NextLanguagePressed();
			}
		}
		#endregion
		#endregion
	}
}
