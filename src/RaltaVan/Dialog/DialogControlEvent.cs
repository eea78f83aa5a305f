/*
 * Event that carries one string in Text. ShowNextSentence raises it with the script-found type,
 * the sentence's ScriptId as Text, and no bubbling.
 */
using System;
using UnityEngine;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Dialog
{
    public class DialogControlEvent : Event
    {
        public const string DIALOGEVENT_TYPE_ELEMENT_REACHED_END = "dialogElementReachedEnd";
        /// <summary>
        /// ShowNextSentence writes this string as a literal, so renaming this constant alone does
        /// not change what it dispatches.
        /// </summary>
        public const string DIALOGEVENT_TYPE_SCRIPTFOUND = "dialogElementScriptFound";

        /// <summary>
        /// The text.
        /// </summary>
        public String Text;
        String mood;
        int uID;

        public DialogControlEvent(string type, String gText, bool bubbles) : base(type, bubbles, null) 
        {
            this.Text = gText;
        }

    }
}
