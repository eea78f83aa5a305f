using System.Collections.Generic;
using RaltaVan.Events;

namespace RaltaVan.Dialog
{
    //=======================================================================================================
    /// <summary>
    /// Dialog general element. This is general class for a dialogoption
    /// All dialoparts - Options or Exits - inhert all properties that a dialog part
    /// can have like SentencesArray, ActSentence, Count, JumpToBlockID. Not all of
    /// these properties are used by each dialog part. Use with carefull.
    /// </summary>
    public class DialogGeneralElement : EventDispatcher
    {
        /// <summary>
        /// The sentences of this element.
        /// </summary>
        public List<DialogTopicObject> SentencesArray = new List<DialogTopicObject>();

        /// <summary>
        /// The UID.
        /// </summary>
        public int UID;

        /// <summary>
        /// the activate state.
        /// </summary>
        public bool Activated;

        /// <summary>
        /// The act count.
        /// </summary>
        public int ActCount;

        /// <summary>
        /// The ID of the block that is activated
        /// </summary>
        public int ActivateID;

        /// <summary>
        /// The act sentence.
        /// </summary>
        public DialogTopicObject ActSentence;

        /// <summary>
        /// The count.
        /// </summary>
        public int Count;

        /// <summary>
        /// The ID of the block to jump to.
        /// </summary>
        public int JumpToBlockID;


        /// <summary>
        /// Shows the next sentence of the dialog.
        /// </summary>
        /// <returns>The next sentence.</returns>
        public int ShowNextSentence()
        {
            // Each call moves on by one sentence. The result is 0 once every sentence has been
            // shown, 1 for a plain sentence, and 2 when the sentence has a script.
            if (ActCount < SentencesArray.Count)
            {
                ActSentence = SentencesArray[ActCount];
                // The index moves on before the event is sent, so listeners already see the next
                // position.
                ActCount++;
                // Only a sentence with a non-null ScriptId raises the event; it carries the script
                // ID as its text.
                if (ActSentence.ScriptId != null)
                {
                    var dispatchEvt = new DialogControlEvent("dialogElementScriptFound", ActSentence.ScriptId, false);
                    DispatchEvent(dispatchEvt);
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the sentence with a given id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public DialogSentence GetSentenceWithId(int id)
        {
            for (var i = 0 ; i < this.SentencesArray.Count; i ++)
            {
                DialogTopicObject sentence = this.SentencesArray[i];

                if (sentence.SentenceID == id)
                {
                    return sentence as DialogSentence;
                }
            }
            return null;
        }
    }
}
