/*
 * On Start, shows the German or English logo to match the current language and fills the pause
 * label with the localized "pause" text in the menu font. All of this runs once, so a later
 * language change is not reflected.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Localization;

namespace RaltaVan.Screen
{
	public class PauseContainer : SeldevexSprite 
	{
		[SerializeField]
		private Image logoEN;

		[SerializeField]
		private Image logoDE;

		[SerializeField]
		private Text pauseText;

		void Start()
		{
			var locaHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;

			// Every language other than German shows the EN logo.
			if (locaHandler.CurrentLanguage == Language.GERMAN)
			{
				logoDE.gameObject.SetActive(true);
				logoEN.gameObject.SetActive(false);
			}
			else
			{
				logoDE.gameObject.SetActive(false);
				logoEN.gameObject.SetActive(true);
			}

			pauseText.text = locaHandler.GetLocalizedTextForMenu("pause", false);
			pauseText.font = locaHandler.CurrentMenuFont;
		}
	}
}
