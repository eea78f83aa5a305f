/*
 * Builds the main or in-game menu and keeps its labels in the current language. On the first Setup
 * it takes the localization handler, shows the logo for the current language and sets each
 * button's text and font. The main menu also shows a version line read from the "version" text
 * resource. Enabling the menu again after setup refreshes the labels. UI buttons pass a name to
 * RcvButtonEvent, which either dispatches a menu event or calls the achievement or tutorial
 * handler directly. Setup must run before UpdateMenuOnLanguageChange or SetLanguageTo, because
 * both use the handler that Setup stores.
 */
namespace RaltaVan.Screen
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using RaltaVan.Events;
	using RaltaVan.Localization;
	using RaltaVan.Screen.Elements;
	using Rewired;

	public class MobileMenuContainer : SeldevexSprite
	{
		/// <summary>
		/// UI buttons pass these names to RcvButtonEvent, and the switch there compares them
		/// exactly.
		/// </summary>
		public const string PLAY = "PLAY";
		public const string GAMECENTER = "GAMECENTER";
		public const string OPTIONS = "OPTIONS";
		public const string CREDITS = "CREDITS";
		public const string MANUAL = "MANUAL";
		public const string PREQUEL = "PREQUEL";
		/// <summary>
		/// Localization keys passed to GetLocalizedTextForMenu for each button label.
		/// </summary>
		private const string PLAY_BUTTON_TEXT = "start_game";
		private const string OPTION_BUTTON_TEXT = "settings";
		private const string GOOGLE_PLAY_BUTTON_TEXT = "google_play";
		private const string APPLE_GAMECENTER_BUTTON_TEXT = "apple_gamecenter";
		private const string CREDITS_BUTTON_TEXT = "credits";
		private const string MANUAL_BUTTON_TEXT = "instructions";
		private const string PREQUEL_BUTTON_TEXT = "prequel";

		// Play
		[SerializeField]
		private Symbology playButton;

		[SerializeField]
		private Symbology optionsButton;

		[SerializeField]
		private Symbology creditsButton;

		[SerializeField]
		private Symbology manualButton;

		[SerializeField]
		private Symbology gameCenterButton;

		[SerializeField]
		private Symbology playPrequelButton;

		[SerializeField]
		private UnityEngine.Sprite googlePlaySprite;

		[SerializeField]
		private UnityEngine.Sprite gamecenterSprite;

		[SerializeField]
		private Text versionText;

		/// <summary>
		/// When true, button titles are left as they are and no version line is written.
		/// </summary>
		public bool isIngame;
		/// <summary>
		/// Holds whether German was the language at the last label refresh.
		/// </summary>
		private bool isDE;

		private RewiredExtension.RewiredStack stack;

		private bool subscribedToInput;

		private bool isInitialized;

		private LocalizationHandler locaHandler;

		[SerializeField]
		private Image logoEN;

		[SerializeField]
		private Image logoDE;

		private bool isStart = true;

		void Awake()
		{
		}

		/// <summary>
		/// Setup is guarded by isInitialized, so if other code already called Setup, this call does
		/// nothing.
		/// </summary>
		void Start()
		{
			Setup();
		}

		/// <summary>
		/// Unity calls OnEnable before Start, so on the first enable the handler is still unset and
		/// the refresh is skipped. Later enables pick up a language change made while the menu was
		/// hidden.
		/// </summary>
		private void OnEnable()
		{
			if (isInitialized)
			{
				UpdateMenuOnLanguageChange();
			}
		}

		public void Setup()
		{
			if (!isInitialized)
			{
				// The flag is set first, so any later Setup call returns at once.
				isInitialized = true;
				locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;

				SetButtonTextsToSelectedLanguage();
				// Both branches end in UpdateMenuOnLanguageChange, which hides both logos and
				// applies the labels again.
				if (isIngame)
				{
					ShowIngameMenu();
				}
				else
				{
					ShowMainMenu();
				}

				if (!isIngame)
				{
					// The text must contain a space, and the part after it must have at least
					// seven characters. For example, "1.2.0 abcdef12345" is shown as "abcdef1    -
					// 1.2.0".
					TextAsset versionTextAsset = Resources.Load("version") as TextAsset;
					if (versionTextAsset != null)
					{
						string[] versionInfoSplit = versionTextAsset.text.Split(' ');
						string version = versionInfoSplit[0];
						string commitHash = versionInfoSplit[1].Substring(0, 7);
						versionText.text = commitHash + "    -    " + version;
					}
				}

				Image img = this.gameCenterButton.image;
			}
		}

		private void ShowMainMenu()
		{
			UpdateMenuOnLanguageChange();
		}

		private void ShowIngameMenu()
		{
			UpdateMenuOnLanguageChange();
		}

		// Called on language change
		public void UpdateMenuOnLanguageChange()
		{
			// Both logos are hidden first because the next step turns on only one of them, which
			// leaves exactly one visible.
			logoDE.gameObject.SetActive(false);
			logoEN.gameObject.SetActive(false);
			SetButtonTextsToSelectedLanguage();
		}

		private void SetButtonTextsToSelectedLanguage()
		{
			// German gets the DE logo, and every other language falls back to the EN logo.
			if (locaHandler.CurrentLanguage == Language.GERMAN)
			{
				isDE = true;
				logoDE.gameObject.SetActive(true);
			}
			else
			{
				isDE = false;
				logoEN.gameObject.SetActive(true);
			}

			// BUTTON TITLES
			if (isIngame)
			{
			}
			else
			{
				// INIT MENU
				SetButtonText(playButton, PLAY_BUTTON_TEXT);
				SetButtonText(optionsButton, OPTION_BUTTON_TEXT);
				SetButtonText(creditsButton, CREDITS_BUTTON_TEXT);
				SetButtonText(manualButton, MANUAL_BUTTON_TEXT);
				SetButtonText(playPrequelButton, PREQUEL_BUTTON_TEXT);
			}
		}

		/// <summary>
		/// A button that is not assigned is skipped, so a layout can leave some buttons out. Each
		/// assigned button gets its localized text and the handler's current menu font.
		/// </summary>
		private void SetButtonText(Symbology button, string textId)
		{
			if (button != null)
			{
				// BUTTON TITLES
				button.SetText(locaHandler.GetLocalizedTextForMenu(textId, true));

				// TEXT FONT
				button.SetFont(locaHandler.CurrentMenuFont);

				Text buttonText = button.GetComponentInChildren<Text>();
			}
		}

		public void SetLanguageTo(Language language)
		{
			// The language is changed only when it differs, and the handler switches before the
			// refresh, so the refresh reads the new language.
			if (locaHandler.CurrentLanguage != language)
			{
				locaHandler.ChangeLanguage(language);
				UpdateMenuOnLanguageChange();
				Debug.Log("Set Language to: " + language);
			}

		}

		/// <summary>
		/// Does the same as the GAMECENTER case in RcvButtonEvent.
		/// </summary>
		public void ShowGameCenter()
		{
			SeldevexContainer.GetTheSeldevex().achievementManager.ShowAchievementsUI();
		}

		/// <summary>
		/// PLAY, OPTIONS and CREDITS create an event that is dispatched after the switch.
		/// GAMECENTER and MANUAL call their handlers directly and leave evt null. PREQUEL and
		/// unknown names do nothing.
		/// </summary>
		public void RcvButtonEvent( string eventName )
		{
			RaltaVan.Events.Event evt = null;

			switch ( eventName )
			{
			case PLAY:
				evt = new RaltaVan.Events.Event( MenuEvent.MENU_EVENT_START, true );
				break;
			case OPTIONS:
				evt = new RaltaVan.Events.Event( MenuEvent.MENU_EVENT_OPTIONS, true );
				break;
			case GAMECENTER:
				SeldevexContainer.GetTheSeldevex().achievementManager.ShowAchievementsUI();
				break;
			case CREDITS:
				evt = new RaltaVan.Events.Event( MenuEvent.MENU_EVENT_CREDITS, true );
				break;
			case MANUAL:
				SeldevexContainer.GetTheSeldevex().actTutorialHandler.ShowExplainScreen(null);
				break;
			case PREQUEL:
				break;
			default:
				break;
			}

			if ( evt != null )
				DispatchEvent( evt );
		}
	}
}
