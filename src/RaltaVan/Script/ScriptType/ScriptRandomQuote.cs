namespace RaltaVan.Script.ScriptType
{
    using System;
    using UnityEngine;
    using RaltaVan.LocationScreen;
    using RaltaVan.Script.ScriptElements;
    using RaltaVan.Events;

    /** ScriptRandomQuote handles the running of a standard quote  */
    public class ScriptRandomQuote : ScriptStep
	{
		private string characterId = string.Empty;
		private RQType quoteType = RQType.LSLook;
		private string quoteId = string.Empty;
        private ScriptStep quoteScriptStep;

        /// <summary>
        /// This is the nested handler running the quote's script. It stays non-null only while that
        /// script runs.
        /// </summary>
        private ScriptHandler tempHandler;

        private ScriptRandomQuote()
        {
        }

        /// Create and add a ScriptRandomQuote to given Gameobject.
        /// CharacterId should be the ID of the Character, quoteType the type and quoteId should be the id of the quote.
        /// <returns>The create and add script random quote.</returns>
        public static ScriptRandomQuote CreateAndAddScriptRandomQuote(GameObject owner, string characterId, string quoteType, string quoteId)
        {
            ScriptRandomQuote newAFScript = owner.AddComponent<ScriptRandomQuote>();
            newAFScript.characterId = characterId;
            newAFScript.quoteType = newAFScript.ConvertToRQType(quoteType);
            newAFScript.quoteId = quoteId;
            return newAFScript;
        }

        /// Converts to RQType the typename as string given by xml to the correct RQType.
        /// <returns>The RQT ype with correct RQ-Type-Name</returns>
        /// <param name="typeName">The typename as string.</param>
        private RQType ConvertToRQType(string typeName)
        {
            // Names are matched exactly. Any unknown string, including "LS-Look" itself, falls
            // back to LSLook.
            switch (typeName)
            {
                case "LS-Interact":
                    return RQType.LSInteract;
                case "IT-Look":
                    return RQType.ITLook;
                case "IT-Interact":
                    return RQType.ITInteract;
                case "IT-Combine":
                    return RQType.ITCombine;
                case "Custom":
                    return RQType.Custom;
                default:
                    return RQType.LSLook;
            }
        }

        public override bool ExecuteStep()
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            if (actLS == null)
            {
                return false;
            }
            // The player turns toward CheckOrientation only outside dialogue, so a running
            // conversation keeps its facing.
            if (!actLS.CheckIfDialogueIsRunning())
            {
                actLS.actPlayer.SetOrientationTo(actLS.CheckOrientation());
            }
            ScriptBlock block = GameContainer.GetGC().ActStandardQuoteHandler.GetScriptBlockForType(this.quoteType, this.quoteId, this.characterId);
            Script script = block.GetScript();

            // The quote is run by a child ScriptHandler on this same GameObject, and this step
            // completes only when that handler raises "scriptFinished".
            this.tempHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
            this.tempHandler.HandleScript(script, false);
            this.tempHandler.AddEventListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);
        
            return true;
        }

        /// Called when quote script was completed (event delegate).
        public void ScriptReachedEnd(ScriptEvent gEvent)
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            this.tempHandler.RemoveListener<ScriptEvent>("scriptFinished", this.ScriptReachedEnd);
            this.tempHandler.Dispose();
            // Skipping is switched off again once the quote has ended.
            GameContainer.GetGC().ActInterface.AllowSkip = false;
            this.tempHandler = null;
            this.StepCompleted();
        }

        /// InstantComplete the Step.
        public override void SkipStep()
		{
            // Skip forwards to the running step of the nested quote script. When no quote is
            // running it does nothing.
            if (this.tempHandler != null)
			{
                this.tempHandler.SkipScriptStep();
			}
        }

        public void OnDestroy()
		{
            // Destroying the step also disposes a handler that is still running, so its script
            // does not outlive the step.
            if (this.tempHandler != null)
			{
                this.tempHandler.Dispose();
                this.tempHandler = null;
			}
		}
		
	} // end of ScriptRandomQuote	
} // end of namespace
