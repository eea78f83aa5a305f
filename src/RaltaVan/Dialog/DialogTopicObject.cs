/*
 * Holds one serializable dialog line: who speaks, with which mood, mouth, position and script id,
 * plus its text, which SetText replaces.
 */
using UnityEngine;
namespace RaltaVan.Dialog
{
    [System.Serializable]
    public class DialogTopicObject
    {

        public int SentenceID;
        public string TalkingCharacterId;
        public string Mood;
        public string Mouth;
        public string TalkingPos;
        public string ScriptId;

        public string Text;

        public DialogTopicObject()
		{	
        }

		public void SetText(string gText)
		{	
			Text = gText;
        }

    }
}
