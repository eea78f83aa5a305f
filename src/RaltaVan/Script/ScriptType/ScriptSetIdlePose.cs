/*
 * Sets the idle pose mouth and eyes of CH_00 or CH_10 on the active location screen; any other ID
 * changes nothing, but the step still completes.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Animation;
    using RaltaVan.Events;
    using RaltaVan.SeldevexObject;
    using RaltaVan.LocationScreen;

    public class ScriptSetIdlePose : ScriptStep
    {
        private string charID;
        /// <summary>
        /// Both mouth and eyes default to "default" when not given.
        /// </summary>
        private string mouth = "default";
        private string eyes = "default";

        public ScriptSetIdlePose()
        {
        }

        public static ScriptSetIdlePose CreateAnddAddScriptSetIdlePose(GameObject owner, string gCHID, 
            string gMouth = "default", string gEyes = "default")
        {
            ScriptSetIdlePose newAFScript = owner.AddComponent<ScriptSetIdlePose>();
            // Every step made here is flagged as the last one.
            newAFScript.isLastOne = true;
            newAFScript.charID = gCHID;
            newAFScript.mouth = gMouth;
            newAFScript.eyes = gEyes;
            return newAFScript;
        }

        public override bool ExecuteStep()
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            if (actLS == null)
            {
                return false;
            }
            Debug.Log("set idle " + this.charID + this.mouth + this.eyes);
            // The IDs map directly to the screen's robert and laura fields rather than to a lookup
            // by ID.
            if (this.charID == "CH_00")
            {
                actLS.robert.SetIdlePose(this.mouth, this.eyes);
            }
            if (this.charID == "CH_10")
            {
                actLS.laura.SetIdlePose(this.mouth, this.eyes);
            }
            this.StepCompleted();
            return true;
        }
    }
    
}
