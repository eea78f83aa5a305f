/*
 * Drives both the title menu and the pause menu from one component, chosen by isIngame. Start
 * calls Setup once: it registers controller input, picks the accept and profile symbols for the
 * platform, localizes all texts, then shows either the in-game menu, a pulsing press-start prompt
 * or the title buttons. Button clicks and input actions both end in RcvButtonEvent, which turns a
 * string key into a dispatched menu event or a direct action. For controller builds,
 * SetSelectionOrder gives the buttons explicit up/down navigation and the graphic raycaster is
 * turned off so pointer clicks are ignored. OnDestroy removes the input handlers and stops the
 * prompt tween.
 */
namespace RaltaVan.Screen {
	using System.Collections.Generic;

	using UnityEngine;
	using UnityEngine.UI;

	using RaltaVan.Events;
	using RaltaVan.Screen.Elements;
	using RaltaVan.Localization;

	using System;
	using DG.Tweening;

	using RewiredExtension;

	using Event = RaltaVan.Events.Event;

	/// <summary>
	/// Container that holds main and ingame menu.
	/// </summary>
	public class MenuContainer : SeldevexSprite {

		/// <summary>
		/// Set true if menu is displayed ingame.
		/// </summary>
		public bool isIngame;

		RectTransform logoAnim;

		#region Ingame Buttons

		/// <summary>
		/// Buttons are assigned in the inspector; options and exit are shared by both menus, and
		/// each Show method hides the buttons its mode does not use.
		/// </summary>
		[SerializeField]
		Button saveButton;
		[SerializeField]
		Button continueButton;
		[SerializeField]
		Button newGameButton;
		[SerializeField]
		Button optionsButton;
		[SerializeField]
		Button creditsButton;
		[SerializeField]
		Button exitButton;

		[SerializeField]
		Button mainMenuButton;
		[SerializeField]
		Button helpButton;
		[SerializeField]
		Button cheatButton;
		[SerializeField]
		Button DEButton;
		[SerializeField]
		Button ENButton;
		[SerializeField]
		Button gameCenterButton;

        /// <summary>
        /// True while German is the current language; SetLanguageSelectionOrder reads it to decide
        /// which language button sits next to newGameButton.
        /// </summary>
        bool isDE;

		#endregion

		#region Accept Profile and Menu Sprites

		/// <summary>
		/// The accept symbol is shown only on controller builds; every branch that sets the profile
		/// symbol hides it, though UpdateProfileName still fills its label.
		/// </summary>
		[SerializeField]
		Symbology acceptButtonImage;
		[SerializeField]
		Symbology profileSymbology;

		/// <summary>
		/// Parent of the menu buttons; hidden while the start prompt is up and moved 75 units down
		/// for the in-game layout.
		/// </summary>
		[SerializeField]
		GameObject menuGroup;
		[SerializeField]
		Symbology startText;

		#endregion

		#region Version Text
		/// <summary>
		/// Filled from the version resource, on the title menu only.
		/// </summary>
		[SerializeField]
		Text versionText;
		#endregion

		#region SpecialButtons
		MenuTextButton restartFlutenoseButton;
		#endregion

		/// <summary>
		/// SubscribeInput pushes the menu control map onto this stack; UnsubscribeInput resets the
		/// stack on the title menu and pops only that map in-game.
		/// </summary>
		RewiredStack stack;

		/// <summary>
		/// True if subscribed to input event handling.
		/// </summary>
		bool subscribedToInput;

		/// <summary>
		/// Tweener for start symbol.
		/// </summary>
		Tweener startTweener;

		/// <summary>
		/// True if start symbol is shown and waiting for any input.
		/// </summary>
		bool isStart = true;

		/// <summary>
		/// Makes Setup run once; OnEnable also checks it, because the first OnEnable comes before
		/// Start, when locaHandler is still unset.
		/// </summary>
		bool isInitialized = false;

		/// <summary>
		/// Appended directly after the localized profile label by UpdateProfileName.
		/// </summary>
		string profileName = string.Empty;

		GraphicRaycaster graphicsRaycaster;

		LocalizationHandler locaHandler;

		#region Logo Images

		/// <summary>
		/// At most one logo is active, chosen by the current language.
		/// </summary>
		[SerializeField]
		Image logoEN;
		[SerializeField]
		Image logoDE;

		#endregion

		void Awake() {

		}

		/// <summary>
		/// Re-enabling the menu, for example reopening the pause menu, re-applies texts, fonts,
		/// logo and controller focus.
		/// </summary>
		void OnEnable() {
			if (isInitialized) {
				UpdateMenuOnLanguageChange();
			}
		}

		void Start() {
			Setup();
		}

		/// <summary>
		/// Public and guarded by isInitialized, so a call before Start makes the later call from
		/// Start do nothing.
		/// </summary>
		public void Setup() {
			if (!isInitialized) {			
				isInitialized = true;
				SubscribeInput();
				// Must be set before SetButtonTextsToSelectedLanguage and the Show methods, which
				// all read locaHandler.
				locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;
				graphicsRaycaster = GetComponent<GraphicRaycaster>();
					if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
						profileSymbology.gameObject.SetActive(false);
                        acceptButtonImage.gameObject.SetActive(true);
                    }
					else {
						acceptButtonImage.gameObject.SetActive(false);
						profileSymbology.gameObject.SetActive(false);
					}

				SetButtonTextsToSelectedLanguage();

				if (isIngame) {
					ShowIngameMenu();
				}
				else {

					// The prompt appears only on console builds and only while isStart is still
					// true; every other case goes straight to the buttons.
					if (isStart && SeldevexContainer.GetTheSeldevex().IsConsoleVersion) {
						ShowStartText();
					}
					else {
						ShowMainMenu();
					}
				}

				if (!isIngame) {
					// Expects a text of at least two space-separated tokens whose second token has
					// seven or more characters; for example "1.4 a1b2c3d4e5" shows "a1b2c3d    -
					// 1.4".
					TextAsset versionTextAsset = Resources.Load("version") as TextAsset;
					if (versionTextAsset != null) {
						string[] tokenizedVersionText = versionTextAsset.text.Split(' ');
						string version = tokenizedVersionText[0];
						string commit = tokenizedVersionText[1].Substring(0,7);
                        versionText.text = commit + "    -    " + version;
					}
				}
			}
		}

		/// <summary>
		/// Shows 'Press Start' text, is called if game begins for the first time.
		/// </summary>
		void ShowStartText() {
			menuGroup.gameObject.SetActive(false);
			startText.gameObject.SetActive(true);
			// Scales the prompt to 110% over two seconds and back without end (Yoyo with -1
			// loops); OnStartPressed and OnDestroy kill this tween.
			startTweener = startText.transform.DOScale(1.1f, 2f).SetEase(Ease.InOutSine);
			startTweener.SetLoops(-1, LoopType.Yoyo);
			startTweener.Play();
			// A language other than German or English leaves both logos hidden.
			logoDE.gameObject.SetActive(locaHandler.CurrentLanguage == Language.GERMAN ? true : false);
			logoEN.gameObject.SetActive(locaHandler.CurrentLanguage == Language.ENGLISH ? true : false);
			startText.SetFont(locaHandler.CurrentMenuFont);
			// The platform string picks the prompt key; any other platform value leaves the prompt
			// text unchanged.
			if (SeldevexContainer.GetTheSeldevex().Platform == "PS") {
				startText.SetText (locaHandler.GetLocalizedTextForMenu("start_ps"));
			} else if (SeldevexContainer.GetTheSeldevex().Platform == "XBox") {
				startText.SetText (locaHandler.GetLocalizedTextForMenu("start_xbox"));
			}
		}

		void ShowMainMenu() {
			UpdateMenuOnLanguageChange();
			menuGroup.gameObject.SetActive(true);
			startText.gameObject.SetActive(false);

			saveButton.gameObject.SetActive(false);
			continueButton.gameObject.SetActive(false);
			mainMenuButton.gameObject.SetActive(false);
			helpButton.gameObject.SetActive(false);
			cheatButton.gameObject.SetActive(false);
			gameCenterButton.gameObject.SetActive(false);

			// Controller builds preselect the first button and disable pointer raycasts, so only
			// navigation drives the menu.
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				newGameButton.Select();
				graphicsRaycaster.enabled = false;
			} else {
				graphicsRaycaster.enabled = true;
			}

			// Exit is hidden on controller and mobile builds.
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				exitButton.gameObject.SetActive(false);
			} else {
				profileSymbology.gameObject.SetActive(false);
				exitButton.gameObject.SetActive(true);
			}
			if (SeldevexContainer.GetTheSeldevex().IsMobile) {
				exitButton.gameObject.SetActive(false);
			}

            // Old listeners are removed first, so repeated calls do not stack handlers that would
            // fire RcvButtonEvent more than once per click.
            newGameButton.onClick.RemoveAllListeners();
            optionsButton.onClick.RemoveAllListeners();
            creditsButton.onClick.RemoveAllListeners();
            exitButton.onClick.RemoveAllListeners();

            newGameButton.onClick.AddListener(() => RcvButtonEvent("newGameButton"));
			optionsButton.onClick.AddListener(() => RcvButtonEvent("optionsButton"));
			exitButton.onClick.AddListener(() => RcvButtonEvent("exitButton"));
			creditsButton.onClick.AddListener(() => RcvButtonEvent("creditsButton"));

			// List order is the up/down order; on console it is new game, options, credits, and
			// pressing down on credits wraps to new game.
			List<Selectable> menuButtons = new List<Selectable>();
			menuButtons.Add(newGameButton);
			menuButtons.Add(optionsButton);
			menuButtons.Add(creditsButton);
			if (!SeldevexContainer.GetTheSeldevex().IsConsoleVersion) {
				menuButtons.Add(exitButton);
			}
			SetSelectionOrder (menuButtons);

			if (SeldevexContainer.GetTheSeldevex().IsConsoleVersion || SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				newGameButton.Select ();
				// Calls the selection handler directly so the highlight shows even when the button
				// was already the selected object.
				newGameButton.OnSelect(null);
			}
		}

		void ShowIngameMenu() {
			UpdateMenuOnLanguageChange();
			profileSymbology.gameObject.SetActive(false);
			startText.gameObject.SetActive(false);
            cheatButton.gameObject.SetActive(false);
            exitButton.gameObject.SetActive(false);
			gameCenterButton.gameObject.SetActive(false);
			// Saving is made non-interactable while sequence mode or the active interface's
			// dialogue mode is on.
			if (SeldevexContainer.GetTheSeldevex().SeqModeON||GameContainer.GetGC().ActInterface.dialogeModeOn) {
				saveButton.interactable = false;
			}

            isDE = true;

            saveButton.onClick.RemoveAllListeners();
            continueButton.onClick.RemoveAllListeners();
            optionsButton.onClick.RemoveAllListeners();
            helpButton.onClick.RemoveAllListeners();
            mainMenuButton.onClick.RemoveAllListeners();
            exitButton.onClick.RemoveAllListeners();
            cheatButton.onClick.RemoveAllListeners();

            saveButton.onClick.AddListener(() => RcvButtonEvent("saveButton"));
            continueButton.onClick.AddListener(() => RcvButtonEvent("continueButton"));
            optionsButton.onClick.AddListener(() => RcvButtonEvent("optionsButton"));
            helpButton.onClick.AddListener(() => RcvButtonEvent("helpButton"));
            mainMenuButton.onClick.AddListener(() => RcvButtonEvent("mainMenuButton"));
            cheatButton.onClick.AddListener(() => RcvButtonEvent("cheatButton"));
            exitButton.onClick.AddListener(() => RcvButtonEvent("exitButton"));

            List<Selectable> menuButtons = new List<Selectable>();
            menuButtons.Add(saveButton);
			menuButtons.Add(continueButton);
			menuButtons.Add(optionsButton);
			menuButtons.Add(helpButton);
			menuButtons.Add(mainMenuButton);
			// Debug builds show the cheat button, append it to the navigation list and move it 75
			// units lower.
			if (UnityEngine.Debug.isDebugBuild) {
				cheatButton.gameObject.SetActive(true);
				menuButtons.Add(cheatButton);
				cheatButton.transform.localPosition = new Vector3(cheatButton.transform.localPosition.x, cheatButton.transform.localPosition.y - 75, 0);
			}
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				continueButton.Select();
				graphicsRaycaster.enabled = false;
			} else {
				graphicsRaycaster.enabled = true;
				// Exit was hidden above, so this check keeps it out of the navigation list.
				if (exitButton.gameObject.activeSelf) {
					menuButtons.Add(exitButton);
				}
			}
			SetSelectionOrder (menuButtons);
			// New game, credits and the language buttons belong to the title menu only.
			newGameButton.gameObject.SetActive(false);
			creditsButton.gameObject.SetActive(false);

			DEButton.gameObject.SetActive(false);
			ENButton.gameObject.SetActive(false);

			Vector3 pos = menuGroup.transform.localPosition;
			menuGroup.transform.localPosition = new Vector3(pos.x, pos.y - 75, pos.z);
		}

		/// <summary>
		/// Re-applies controller or pointer mode; controller builds focus continue in-game and new
		/// game on the title menu.
		/// </summary>
		public void UpdateMenu() {
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				acceptButtonImage.gameObject.SetActive(true);
				profileSymbology.gameObject.SetActive(false);
				graphicsRaycaster.enabled = false;
				if (isIngame) {
					continueButton.Select();
				} else {
					newGameButton.Select();
				}
			} else {
				acceptButtonImage.gameObject.SetActive(false);
				profileSymbology.gameObject.SetActive(false);
				graphicsRaycaster.enabled = true;
			}
		}

		public void UpdateMenuOnLanguageChange() {
			// Both logos are cleared first because SetButtonTextsToSelectedLanguage turns only one
			// on; otherwise a language switch would leave the old logo showing.
			logoEN.gameObject.SetActive(false);
			logoDE.gameObject.SetActive(false);
			SetButtonTextsToSelectedLanguage();
			UpdateMenu();
			UpdateProfileName();
		}

		/// <summary>
		/// Any language other than German is treated as English for the logo and isDE; only the
		/// buttons of the current mode get labels, and all get the current menu font.
		/// </summary>
		private void SetButtonTextsToSelectedLanguage () {
			if (locaHandler.CurrentLanguage == Language.GERMAN) {
				isDE = true;
				logoDE.gameObject.SetActive(true);
			} else {
				isDE = false;
				logoEN.gameObject.SetActive(true);
			}

			if (isIngame) {
				SetButtonText (saveButton, locaHandler.GetLocalizedTextForMenu(
					"save_game"));
				SetButtonText(continueButton, locaHandler.GetLocalizedTextForMenu(
					"continue"));
				SetButtonText(optionsButton, locaHandler.GetLocalizedTextForMenu(
					"settings"));
				SetButtonText(helpButton, locaHandler.GetLocalizedTextForMenu(
					"instructions"));
				SetButtonText(mainMenuButton, locaHandler.GetLocalizedTextForMenu(
					"main_menue"));
				SetButtonText(exitButton, locaHandler.GetLocalizedTextForMenu(
					"quit_game"));
			} else {
				SetButtonText(newGameButton, locaHandler.GetLocalizedTextForMenu(
					"start_game"));
				SetButtonText(optionsButton, locaHandler.GetLocalizedTextForMenu(
					"settings"));
				SetButtonText(creditsButton, locaHandler.GetLocalizedTextForMenu(
					"credits"));
				SetButtonText(exitButton, locaHandler.GetLocalizedTextForMenu(
					"quit_game"));
			}
			acceptButtonImage.SetText(locaHandler.GetLocalizedTextForMenu(
				"accept"));
			acceptButtonImage.SetFont(locaHandler.CurrentMenuFont);
		}

		/// <summary>
		/// A null button is skipped, and a null text keeps the old label while still updating the
		/// font; the Text component must sit on the button's own GameObject.
		/// </summary>
		private void SetButtonText(Button button, string text) {
			if (button != null) {
				Text buttonText = button.GetComponent<Text>();
				if (buttonText.font != locaHandler.CurrentMenuFont) {
					buttonText.font = locaHandler.CurrentMenuFont;
				}
				if (text != null) {
					buttonText.text = text;
				}
			}
		}

		/// <summary>
		/// In-game, Rewired action 52 is bound to CancelPressed; on the title menu, action 79 goes
		/// to OnStartPressed and action 80 to OnProfilePressed.
		/// </summary>
		void SubscribeInput () {
			stack = RewiredStack.GetStack();

			stack.Push (InputMaps.MENU_CONTROLS);

			if (stack == null) {
				Debug.LogError ("stack is NOT initialized");
				return;
			}

			if (isIngame) {
				stack.AddInputEventDelegate(CancelPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 52);
			} else {
				stack.AddInputEventDelegate(OnProfilePressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 80);
				stack.AddInputEventDelegate(OnStartPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 79);
			}
		}

		/// <summary>
		/// Must remove the same delegates and action ids that SubscribeInput added, so isIngame has
		/// to keep the same value between the two calls.
		/// </summary>
		void UnsubscribeInput () {
			if (isIngame) {
				stack.RemoveInputEventDelegate(CancelPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 52);
			} else {
				stack.RemoveInputEventDelegate(OnProfilePressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 80);
				stack.RemoveInputEventDelegate(OnStartPressed, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 79);
			}
			if (!isIngame)
				stack.Reset();
			else
				stack.Pop();
		}

		public void SetLanguageTo(Language language) {
			// Does nothing when the language is already current, so no refresh happens.
			if (locaHandler.CurrentLanguage != language) {
				locaHandler.ChangeLanguage(language);
				UpdateMenuOnLanguageChange();
                Debug.Log("Set Language to: " + language);
			}
		}

		public void ShowGameCenter() {
		}

		/// <summary>
		/// Keys must match those in the listener lambdas, and unknown keys do nothing. Start,
		/// options, credits and cheat events bubble; continue and main-menu events do not. Save
		/// writes an autosave and shows its animation, then closes the menu with a continue event.
		/// </summary>
		public void RcvButtonEvent (string buttonType) {
			if (buttonType == "newGameButton") {
				Event gEvent = new Event(MenuEvent.MENU_EVENT_START, true);
				DispatchEvent(gEvent);

			} else if (buttonType == "optionsButton") {
				Event gEvent = new Event(MenuEvent.MENU_EVENT_OPTIONS, true);
				DispatchEvent(gEvent);

			} else if (buttonType == "fluteButton") {
				Event gEvent = new Event(MenuEvent.MENU_EVENT_FLUTENOSEGAME, true);
				DispatchEvent(gEvent);

			} else if (buttonType == "creditsButton") {
				Event gEvent = new Event(MenuEvent.MENU_EVENT_CREDITS, true);
				DispatchEvent(gEvent);
			} else if (buttonType == "helpButton") {
				SeldevexContainer.GetTheSeldevex().actTutorialHandler.ShowExplainScreen ();

			} else if (buttonType == "exitButton") {
				Application.Quit();

			} else if (buttonType == "saveButton") {
				SeldevexContainer.GetTheSeldevex ().TriggerAutoSave ();
				SeldevexContainer.GetTheSeldevex ().ShowSaveAnim ();
				Event gEvent = new Event(MenuEvent.MENU_EVENT_CONTINUE, false);
				DispatchEvent(gEvent);
			} else if (buttonType == "continueButton") {
				Event gEvent = new Event(MenuEvent.MENU_EVENT_CONTINUE, false);
				DispatchEvent(gEvent);

			} else if (buttonType == "mainMenuButton") {
				stack.Reset();
				MenuEvent gEvent = new MenuEvent(MenuEvent.MENU_EVENT_MAINMENU, false);
				DispatchEvent(gEvent);
			} else if (buttonType == "cheatButton") {
				Event gEvent = new Event(MenuEvent.MENU_EVENT_CHEAT, true);
				DispatchEvent(gEvent);
			}
		}

		/// <summary>
		/// Links the buttons into a vertical ring. For [A,B,C]: A goes up to C and down to B, B up
		/// to A and down to C, C up to B and down to A. Needs at least two entries; with two, each
		/// points to the other both ways.
		/// </summary>
		private void SetSelectionOrder(List<Selectable> menuButtons) {
			Navigation buttonNavi;
			for (int i=1; i < menuButtons.Count-1; i++) {
				buttonNavi = new Navigation();
				buttonNavi.mode = Navigation.Mode.Explicit;
				buttonNavi.selectOnDown = menuButtons [i + 1];
				buttonNavi.selectOnUp = menuButtons [i - 1];
				menuButtons [i].navigation = buttonNavi;
			}
			buttonNavi = new Navigation();
			buttonNavi.mode = Navigation.Mode.Explicit;
			buttonNavi.selectOnDown = menuButtons [1];
			buttonNavi.selectOnUp = menuButtons [menuButtons.Count-1];
			menuButtons [0].navigation = buttonNavi;
			buttonNavi = new Navigation();
			buttonNavi.mode = Navigation.Mode.Explicit;
			buttonNavi.selectOnDown = menuButtons [0];
			buttonNavi.selectOnUp = menuButtons [menuButtons.Count-2];
			menuButtons [menuButtons.Count-1].navigation = buttonNavi;
		}

		/// <summary>
		/// Title menu only: puts the current language button between the last menu button (credits
		/// on console, exit otherwise) and new game, with left and right leading to the other
		/// language button. Navigation is a struct, so each copy is edited and then assigned back.
		/// </summary>
		private void SetLanguageSelectionOrder () {
			if (!isIngame) {
				Navigation languageButtonNaviDE;
				Navigation languageButtonNaviEN;

				// languageButtonNaviDE always holds the current language's button and
				// languageButtonNaviEN the other one, whichever language that is.
				if (isDE) {
					languageButtonNaviDE = DEButton.navigation;
					languageButtonNaviEN = ENButton.navigation;
				} else {
					languageButtonNaviDE = ENButton.navigation;
					languageButtonNaviEN = DEButton.navigation;
				}
				languageButtonNaviDE.selectOnUp = SeldevexContainer.GetTheSeldevex().IsConsoleVersion ? creditsButton : exitButton;
				languageButtonNaviDE.selectOnDown = newGameButton;
				Button pairedButton = isDE ? ENButton : DEButton;
				languageButtonNaviDE.selectOnRight = pairedButton;
				languageButtonNaviDE.selectOnLeft = pairedButton;

				languageButtonNaviEN.mode = Navigation.Mode.Explicit;
				languageButtonNaviEN.selectOnUp = SeldevexContainer.GetTheSeldevex().IsConsoleVersion ? creditsButton : exitButton;
				languageButtonNaviEN.selectOnDown = newGameButton;
				pairedButton = isDE ? DEButton : ENButton;
				languageButtonNaviEN.selectOnRight = pairedButton;
				languageButtonNaviEN.selectOnLeft = pairedButton;

				Navigation newGameButtonNavi = newGameButton.navigation;
				newGameButtonNavi.mode = Navigation.Mode.Explicit;
				newGameButtonNavi.selectOnUp = isDE ? DEButton : ENButton ;
				if (SeldevexContainer.GetTheSeldevex().IsConsoleVersion) {
					Navigation creditsButtonNavi = creditsButton.navigation;
					creditsButtonNavi.selectOnDown = isDE ? DEButton : ENButton;
					creditsButton.navigation = creditsButtonNavi;
				} else {
					Navigation exitButtonNavi = exitButton.navigation;
					exitButtonNavi.selectOnDown = isDE ? DEButton : ENButton;
					exitButton.navigation = exitButtonNavi;
				}

				DEButton.navigation = isDE ? languageButtonNaviDE : languageButtonNaviEN;
				ENButton.navigation = isDE ? languageButtonNaviEN : languageButtonNaviDE;
				newGameButton.navigation = newGameButtonNavi;
			}
		}

		private void SetButtonImages () {

			if (acceptButtonImage != null) {
			}
		}

		/// <summary>
		/// In the pause menu, any press of action 52 acts like the continue button.
		/// </summary>
		void CancelPressed (Rewired.InputActionEventData data) {
			RcvButtonEvent ("continueButton");
		}

		/// <summary>
		/// Only the first press acts: it swaps the prompt for the buttons and kills the tween, and
		/// isStart then stays false.
		/// </summary>
		void OnStartPressed (Rewired.InputActionEventData data) {
			if (isStart) {
				ShowMainMenu();
				isStart = false;
				if (startTweener != null)
					startTweener.Kill();
			}
		}

		void OnProfilePressed (Rewired.InputActionEventData data) {
			if (isStart) {
			}
		}

		/// <summary>
		/// Updates the profile name.
		/// </summary>
		public void UpdateProfileName() {
			// The label is the localized prefix joined directly to profileName with no separator,
			// so with an empty name only the prefix shows.
			string profileLabel = locaHandler.GetLocalizedTextForMenu(
				"profile_label");
			profileSymbology.textLabel.text = profileLabel + profileName;
		}

		/// <summary>
		/// Removes the handlers registered in SubscribeInput and stops any running prompt tween, so
		/// neither calls back into this component after it is destroyed.
		/// </summary>
		void OnDestroy () {
			UnsubscribeInput();
			if (startTweener != null)
				startTweener.Kill();
		}
	}
}
