/*
 * Ends the running dialogue on the active location screen and completes; with no active screen it
 * returns false and does not complete.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.LocationScreen;

    public class ScriptQuitDialogue : ScriptStep
    {
        /// <summary>
        /// Passed unchanged to QuitDialogueAndHandleExit.
        /// </summary>
        private bool handleExit;

        private ScriptQuitDialogue(bool gHandleExit)
        {
        }

        private ScriptQuitDialogue()
        {
        }


        public static ScriptQuitDialogue CreateAndAddDialogue(GameObject owner, bool gHandleExit)
        {
            ScriptQuitDialogue newAFScript = owner.AddComponent<ScriptQuitDialogue>();
            newAFScript.handleExit = gHandleExit;
            return newAFScript;
        }

        public override bool ExecuteStep()
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            if (actLS == null)
            {
                return false;
            }
            else
            {
                actLS.QuitDialogueAndHandleExit(this.handleExit);
                this.StepCompleted();
                return true;
            }
        }
    } // end of ScriptQuitDialogue
} // end of namespace
