/*
 * Dispatches a changeSeqMode event carrying the sequence mode from this step, for the step's
 * listeners to act on, and completes immediately.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.Sound;
    using RaltaVan.Script.ScriptElements;

    public class ScriptSeqModeChange : ScriptStep
    {
        public string seqMode;

        private ScriptSeqModeChange(string gMode)
        {
        }

        private ScriptSeqModeChange()
        {
        }

        public static ScriptSeqModeChange CreateAndAddScriptSeqModeChange(GameObject owner, string gMode)
        {
            ScriptSeqModeChange newAFScript = owner.AddComponent<ScriptSeqModeChange>();
            newAFScript.seqMode = gMode;
            return newAFScript;
        }

        /// Forwards the SequenceMode change to the LSSoundManager
        public override bool ExecuteStep()
        {
            ScriptSeqModeEvent seqEvent = new ScriptSeqModeEvent("changeSeqMode", seqMode, true);
            // The event is dispatched before StepCompleted, so listeners receive it before the
            // step reports completion.
            this.DispatchEvent(seqEvent);
            this.StepCompleted();
            return true;
        }
    }
}
