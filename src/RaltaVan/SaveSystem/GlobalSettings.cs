/*
 * Holds the player's audio, display, text and language preferences as one serializable object,
 * with a lazily created shared instance. The constructor fills in defaults: fullscreen comes from
 * the current screen, and the language code comes from the system language. GetSharedSettings
 * creates the defaults on first use. InitFromLoadedGS installs a loaded object only while no
 * shared instance exists, so it has to run before the first GetSharedSettings call.
 */
using System;
using UnityEngine;

namespace RaltaVan.SaveSystem
{
	[Serializable]
	public class GlobalSettings
	{
	    [NonSerialized]
	    private static GlobalSettings sharedSettings;

		public float MusicVol;
		public bool MusicMute;

		public float SfxVol;
		public bool SfxMute;

		public float SpeechVol;
		public bool SpeechMute;

	    public string CurrentSaveSlot; //stays in scenes over game session

	    public bool IsFullscreen;
	    public int CurrentResolutionIndex;
        public int nativeResolutionWidth;
	    public int nativeResolutionHeight;
	    public int savedResolutionWidth;
	    public int savedResolutionHeight;

		public bool ShowText;

		public string TheLanguage;

		public GlobalSettings()
		{
			MusicVol = 0.5f;
			MusicMute = false;

			SfxVol = 0.630957f;
			SfxMute = false;

			SpeechVol = 1.0f;
			SpeechMute = false;

		    CurrentSaveSlot = "1"; //Default

		    IsFullscreen = UnityEngine.Screen.fullScreen;
		    // -1 lies outside any valid list index, and every resolution size starts at 0.
		    CurrentResolutionIndex = -1;
		    nativeResolutionWidth = 0;
		    nativeResolutionHeight = 0;
		    savedResolutionWidth = 0;
		    savedResolutionHeight = 0;

			ShowText = true;

			//default Language English

			switch(Application.systemLanguage)
			{
			// Only German, Spanish, French, Italian and Russian get their own codes; both Chinese
			// variants, Unknown and every unlisted language fall back to "EN".
			case SystemLanguage.Chinese :
				TheLanguage = "EN";
				break;
			case SystemLanguage.German :
				TheLanguage = "DE";
				break;
			case SystemLanguage.English :
				TheLanguage ="EN";
				break;
			
			case SystemLanguage.Spanish :
					TheLanguage ="ES";
				break;
			case SystemLanguage.French :
				TheLanguage = "FR";
				break;
			case SystemLanguage.Italian :
				TheLanguage = "IT";
				break;
			case SystemLanguage.Russian :
				TheLanguage = "RU";
				break;
			case SystemLanguage.ChineseSimplified :
				TheLanguage = "EN";
				break;
			case SystemLanguage.ChineseTraditional :
				TheLanguage = "EN";
				break;
			case SystemLanguage.Unknown :
				TheLanguage = "EN";
				break;
			default:
				TheLanguage = "EN";
				break;
			}
		}


	    public static GlobalSettings GetSharedSettings()
	    {
	        return sharedSettings ?? (sharedSettings = new GlobalSettings());
	    }

	    /// <summary>
	    /// If a shared instance already exists, gGS is ignored and the existing instance is
	    /// returned, so settings loaded after a GetSharedSettings call do not take effect.
	    /// </summary>
	    public static GlobalSettings InitFromLoadedGS(GlobalSettings gGS)
	    {
	        return sharedSettings ?? (sharedSettings = gGS);
	    }
	}
}
