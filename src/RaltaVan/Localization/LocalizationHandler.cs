/*
 * Holds the game's current language and everything derived from it: the menu and save-slot text
 * tables and the fonts for each UI role. The constructor fills the language-to-code and
 * language-to-name tables. Init, or ChangeLanguage, which only forwards to it, sets
 * CurrentLanguage and reloads both XML tables and the fonts, so Init must run before any text
 * lookup. The language code doubles as a resource file suffix, which is how each table finds its
 * per-language file. Lookups that miss log an error and return a fixed marker string rather than
 * throwing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Xml.Linq;


namespace RaltaVan.Localization
{
    public class LocalizationHandler
    {
        private const string FONT_PATH = "Graphics/Fonts/";
        private const string MENU_LOCALIZATION_PATH = "Data/Localization/Menu";
        private const string SAVESLOT_LOCALIZATION_PATH = "Data/Localization/SlotTitles";

        /// <summary>
        /// Both text lookups return this when an ID is absent, so a missing translation shows up on
        /// screen rather than as an empty string.
        /// </summary>
        private const string NOT_FOUND = "NOT_FOUND";

        private const string DEFAULT_SUBTITLE_FONT = "MgMdLF__";
        private const string DEFAULT_SPEECH_FONT = "MgMd____";
        private const string DEFAULT_TAG_FONT = "MgMdSC__";
        private const string DEFAULT_SAVESLOT_FONT = "MottiFont-Regular";
        private const string DEFAULT_HELP_TITLE_FONT = "MottiFont-Light";
        private const string MOTTI_FONT = "motti_reg_56";
        private const string CHINESE_SIMPLE = "NotoSansSC-Regular";
        private const string CHINESE_TRAD = "NotoSansTC-Regular";
        private const string CYRILLIC = "NotoSerif-Regular";

        public LocalizationHandler()
        {
            PrepareLanguages();
        }

        public enum Fonts
        {
            LATIN,
            CHINESE_SIMPLE,
            CHINESE_TRADITIONAL,
            COUNT
        }
               
        public Language CurrentLanguage { get; private set; }
        /// <summary>
        /// Maps each language to its code, which is also the resource suffix; German maps to an
        /// empty code, so its files carry no suffix.
        /// </summary>
        private Dictionary<Language, string> languageCodes = new Dictionary<Language, string>();
        private Dictionary<Language, string> languageFullnames = new Dictionary<Language, string>();

        public Font CurrentMenuFont { get; private set; }
        public Font CurrentSpeechFont { get; private set; }
        public Font CurrentSubtitleFont { get; private set; }
        public Font CurrentTagFont { get; private set; }
        public Font CurrentSaveslotFont { get; private set; }
        public Font CurrentHelpTitleFont { get; private set; }
        public Font CurrentHelpContentFont { get; private set; }
        public Font CurrentHintTitleFont { get; private set; }
        public Font CurrentHintContentFont { get; private set; }

        /// <summary>
        /// Both tables are filled by Init from XML and stay null until then, so a text lookup
        /// before Init throws NullReferenceException.
        /// </summary>
        private Dictionary<string, string> menuLocalization;
        private Dictionary<string, string> saveslotLocalization;

        ~LocalizationHandler()
        {
            languageCodes.Clear();
            if (menuLocalization != null)
            {
                menuLocalization.Clear();
            }
            if (saveslotLocalization != null)
            {
                saveslotLocalization.Clear();
            }
        }

        public void Init(Language language)
        {
            CurrentLanguage = language;

            PrepareMenuLocalization();
            PrepareSlotLocalization();
            PrepareFont();
        }

        /// <summary>
        /// Resolves a code to a language and re-runs Init; an unknown code leaves the current
        /// language and the loaded data unchanged.
        /// </summary>
        public void Init(string languageCode)
        {
            Language newLanguage = Language.COUNT;
            // German is registered with an empty code, so the loop below could never match "DE";
            // this branch maps it directly.
            if(languageCode == "DE")  // HACK!!
            {
                newLanguage = Language.GERMAN;
            } else {
                foreach (KeyValuePair<Language, string> kvp in languageCodes)
                {
                    if (kvp.Value == languageCode)
                    {
                        newLanguage = kvp.Key;
                        break;
                    }
                }
            }
            if(newLanguage != Language.COUNT)
            {
                Init(newLanguage);
            }
        }

        private void PrepareLanguages()
        {
            // Guarded so the tables are filled once, because AddLanguage uses Dictionary.Add,
            // which throws on a second insert of the same language.
            if (languageCodes.Count == 0)
            {
                // game specific suffixes!
                AddLanguage(Language.GERMAN, string.Empty, "Deutsch");
                AddLanguage(Language.ENGLISH, "EN", "English");
                AddLanguage(Language.SPANISH, "ES", "Español");
                AddLanguage(Language.FRENCH, "FR", "Français");
                AddLanguage(Language.ITALIAN, "IT", "Italiano");
                AddLanguage(Language.RUSSIAN, "RU", "русский");
            }
        }

        private void PrepareFont()
        {
            // Simplified Chinese, traditional Chinese and Russian use a single font for every
            // role, while all other languages load a separate font per role and share some of them
            // between roles.
            Font specialFont = null; 
            if (CurrentLanguage == Language.CHINESE_SIMPLE)
            {
                specialFont = LoadFont(CHINESE_SIMPLE);
            }
            else if (CurrentLanguage == Language.CHINESE_TRAD)
            {
                specialFont = LoadFont(CHINESE_TRAD);
            }
            else if (CurrentLanguage == Language.RUSSIAN)
            {
                specialFont = LoadFont(CYRILLIC);
            }

            // If the special font fails to load, LoadFont has logged and returned null, and the
            // code falls back to the per-role default fonts.
            if (specialFont != null)
            {
                CurrentMenuFont = specialFont;
                CurrentSpeechFont = specialFont;
                CurrentSubtitleFont = specialFont;
                CurrentTagFont = specialFont;
                CurrentSaveslotFont = specialFont;
                CurrentHelpTitleFont = specialFont;
                CurrentHelpContentFont = specialFont;
                CurrentHintTitleFont = specialFont;
                CurrentHintContentFont = specialFont;
            }
            else
            {
                CurrentMenuFont = LoadFont(MOTTI_FONT);
                CurrentSpeechFont = LoadFont(DEFAULT_SPEECH_FONT);
                CurrentSubtitleFont = LoadFont(DEFAULT_SUBTITLE_FONT);
                CurrentTagFont = LoadFont(DEFAULT_TAG_FONT);
                CurrentSaveslotFont = LoadFont(DEFAULT_SAVESLOT_FONT);
                CurrentHelpTitleFont = LoadFont(DEFAULT_HELP_TITLE_FONT);
                // Help content and hint title reuse the save-slot font, and hint content reuses
                // the subtitle font, rather than loading them again.
                CurrentHelpContentFont = CurrentSaveslotFont;
                CurrentHintTitleFont = CurrentSaveslotFont;
                CurrentHintContentFont = CurrentSubtitleFont;
            }
        }

        private Font LoadFont(string fontName)
        {
            // Resources.Load returns null for a missing asset; the error is logged but null is
            // still handed back to the caller.
            Font newFont = Resources.Load<Font>(FONT_PATH + fontName);

            if(newFont == null)
            {
                Debug.LogError("LocalizationHandler: Couldn't load font " + fontName);
            }

            return newFont;
        }

        private void PrepareMenuLocalization()
        {
            // A fresh dictionary is built on each call, so switching language drops every entry
            // from the previous language.
            menuLocalization = new Dictionary<string, string>();
            // Example: English gives "Data/Localization/Menu_EN", German gives
            // "Data/Localization/Menu".
            string path = LocalizationHandler.MENU_LOCALIZATION_PATH + GetLocalizationFileSuffix();
            TextAsset asset = Resources.Load<TextAsset>(path);

            // Expects Menu elements under the root, each with TextField children carrying a textID
            // attribute and a text child element. A duplicate textID makes Dictionary.Add throw
            // and stops the parse.
            XElement menu = XElement.Parse(asset.text);
            foreach (XElement scr in menu.Elements("Menu"))
            {
                foreach (XElement t in scr.Elements("TextField"))
                {
                    string _tid = (string)t.Attribute("textID");
                    string _tMesg = t.Element("text").Value;
                    menuLocalization.Add(_tid, _tMesg);
                }
            }
            
            Debug.Log("parsed menu loca succesfully!");
        }

        private void PrepareSlotLocalization()
        {
            saveslotLocalization = new Dictionary<string, string>();
            string path = LocalizationHandler.SAVESLOT_LOCALIZATION_PATH + GetLocalizationFileSuffix();
            TextAsset asset = Resources.Load<TextAsset>(path);

            XElement menu = XElement.Parse(asset.text);
            foreach (XElement scr in menu.Elements("Saveslottitles"))
            {
                foreach (XElement t in scr.Elements("Title"))
                {
                    // Keys here come from the lsID attribute; the layout otherwise mirrors the
                    // menu file, using Saveslottitles and Title elements.
                    string _tid = (string)t.Attribute("lsID");
                    string _tMesg = t.Element("text").Value;
                    saveslotLocalization.Add(_tid, _tMesg);
                }
            }

            Debug.Log("parsed saveslot titles loca succesfully!");
        }

        private void AddLanguage(Language language, string languageCode, string languageFullName)
        {
            languageCodes.Add(language, languageCode);
            languageFullnames.Add(language, languageFullName);
        }

        public void ChangeLanguage(Language language)
        {
            Init(language);
        }

        public void ChangeLanguage(string languageCode)
        {
            Init(languageCode);
        }

        public string GetCurrentLanguageCode()
        {
            return GetLanguageCode(CurrentLanguage);
        }

        public string GetLanguageCode(Language language)
        {
            string code;
            if (!languageCodes.TryGetValue(language, out code))
            {
                Debug.LogWarning("LocalizationHandler: Couldn't find suffix for language " + language.ToString());
                code = string.Empty;
            }

            return code;
        }

        /// <summary>
        /// Looks up the code for CurrentLanguage and prefixes it with an underscore, e.g. ENGLISH →
        /// "EN" → "_EN". An empty code (German) or an unregistered language both give an empty
        /// suffix, the latter with a warning.
        /// </summary>
        public string GetLocalizationFileSuffix()
        {
            string suffix = string.Empty;
            if (!languageCodes.TryGetValue(CurrentLanguage, out suffix))
            {
                Debug.LogWarning("LocalizationHandler: Couldn't find suffix for current language");
                suffix = string.Empty;
            }
            else
            if(suffix == string.Empty)
            {
                suffix = string.Empty;
            } else
            {
                suffix = "_" + suffix;
            }
           
            return suffix;
        }

        public string GetLocalizationFileSuffixForGfx()
        {
            return GetLocalizationFileSuffix();
        }

        /// <summary>
        /// A missing ID returns NOT_FOUND; with convertLinebreaks set, that marker passes through
        /// unchanged.
        /// </summary>
        public string GetLocalizedTextForMenu(string textID, bool convertLinebreaks = false)
        {
            string text = LocalizationHandler.NOT_FOUND; 
            string value;
            if (menuLocalization.TryGetValue(textID, out value))
            {
                text = value;
            } else
            {
                Debug.LogError("No localization found for " + textID);
            }

            if (convertLinebreaks)
            {
                text = this.ConvertLinebreaks(text);
            }

            return text;
        }

        public string GetLocalizedTextForSaveslot(string textID, bool convertLinebreaks = false)
        {
            string text = LocalizationHandler.NOT_FOUND;
            string value;
            if (saveslotLocalization.TryGetValue(textID, out value))
            {
                text = value;
            }
            else
            {
                Debug.LogError("No localization found for " + textID);
            }

            if (convertLinebreaks)
            {
                text = this.ConvertLinebreaks(text);
            }

            return text;
        }

        /// <summary>
        /// Returns the internal dictionary itself, so a caller that edits it changes this handler's
        /// tables.
        /// </summary>
        public Dictionary<Language, string> GetAvailableLanguages(bool fullNames)
        {
            if (fullNames)
            {
                return languageFullnames;
            } else
            {
                return languageCodes;
            }
           
        }
        
        /// <summary>
        /// Linear search over the codes in which the first match wins and Language.COUNT signals no
        /// match. An empty string returns GERMAN, because that is German's code.
        /// </summary>
        public Language GetLanguageFromLanguageCode(string languageCode)
        {
            Language language = Language.COUNT;

            foreach(KeyValuePair<Language, string> kvp in languageCodes)
            {
                if(kvp.Value == languageCode)
                {
                    language = kvp.Key;
                    break;
                }
            }

            if(language == Language.COUNT)
            {
                Debug.LogWarning("LocalizationHandler: Couldn't find language with languageCode " + languageCode);
            }

            return language;
        }

        /// <summary>
        /// Same search over full names, e.g. "Français" gives FRENCH; no match gives
        /// Language.COUNT.
        /// </summary>
        public Language GetLanguageFromLanguageFullName(string languageName)
        {
            Language language = Language.COUNT;

            foreach (KeyValuePair<Language, string> kvp in languageFullnames)
            {
                if (kvp.Value == languageName)
                {
                    language = kvp.Key;
                    break;
                }
            }

            if (language == Language.COUNT)
            {
                Debug.LogWarning("LocalizationHandler: Couldn't find language with languageCode " + languageName);
            }

            return language;
        }

        /// <summary>
        /// Turns the two-character sequence backslash plus n, as stored in the XML text, into a
        /// real newline character.
        /// </summary>
        public string ConvertLinebreaks(string original)
        {
            string converted = original.Replace("\\n", "\n");
            return converted;
        }
    }
}
