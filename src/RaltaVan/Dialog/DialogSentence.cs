/*
 * One spoken line. The mood value can pack position, mouth and mood separated by dots, and the
 * constructor splits it apart.
 */
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.Dialog
{
	public class DialogSentence : DialogTopicObject
	{
		public DialogSentence(int gId, string gTalkingCharacterId, string gMood, string gText)
		{
			SentenceID = gId;

			TalkingCharacterId = gTalkingCharacterId;
			Mood = gMood;
			
			Text = gText;


			//check mood string for pos and trans.
			string[] sArray = gMood.Split('.');

			// For example, "left.open.happy" gives position "left", mouth "open" and mood "happy".
			// "open.happy" keeps the position at "default". Parts beyond the third are ignored.
			if (sArray.Length == 1)
			{
				Mood = gMood;
				Mouth = "default";
				TalkingPos = "default";

			} else if (sArray.Length == 2)
			{
				Mood = sArray[1];
				Mouth = sArray[0];
				TalkingPos = "default";

			}else
			{
				Mood = sArray[2];
				Mouth = sArray[1];
				TalkingPos = sArray[0];
			}
		}

	}
}
