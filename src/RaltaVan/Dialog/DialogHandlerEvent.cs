/*
 * Carries one dialog notification: the type string says what happened. SetDataWithText fills the
 * sentence to display, while SetScriptData sets only GivenText to the script text.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.Animation;

namespace RaltaVan.Dialog
{
	public class DialogHandlerEvent : RaltaVan.Events.Event
	{
		/// <summary>
		/// These values match the literal type strings DialogHandler passes when it creates events.
		/// </summary>
		public const string DIALOG_DATA_LOADED = "dialogDataLoaded";
		public const string SHOW_TEXT = "showTextOnScreen";
		public const string DIALOG_PARSING_FINISHED = "dialogParsingFinished";
		public const string DIALOG_SCRIPT_FOUND = "dialogScriptFound";

		public string GivenCharacterId;
		public string GivenMood;
		public string GivenMouth;
		public string GivenPos;
		public string GivenText;
		public int GivenSentenceId;

		public DialogHandlerEvent (string type, bool bubbles = false) :
		base(type, bubbles)
		{	
		}

		public void SetDataWithText(string gText, string gPos, string gMouth, string gMood, string gCharacterId, int gSid)
		{
			GivenText = gText;
			GivenMood = gMood;
			GivenPos = gPos;
			GivenMouth = gMouth;
			GivenCharacterId = gCharacterId;
			GivenSentenceId = gSid;
		}

		/// <summary>
		/// Only GivenText is set. The other fields keep their defaults.
		/// </summary>
		public void SetScriptData(string gText)
		{
			GivenText = gText;
		}
	}
}
