/*
 * Enables or disables the flute nose button and stores the choice as "YES" or "NO" in the custom
 * game-state entry fluteNoseEnabled, then completes.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.LocationScreen;
    using RaltaVan.Sound;

    public class ScriptSetFlutenose : ScriptStep
    {
        /// <summary>
        /// Defaults to enabled when the factory does not set it.
        /// </summary>
        private bool active = true;

        private ScriptSetFlutenose()
        {
        }

        public static ScriptSetFlutenose CreateAndAddScriptSetFlutenose(GameObject owner, bool gActive)
        {
            ScriptSetFlutenose newAFScript = owner.AddComponent<ScriptSetFlutenose>();
            newAFScript.active = gActive;
            return newAFScript;
        }

        /// Enable/Disable the fluteNose
        public override bool ExecuteStep()
        {
            // The stored entry and the button change together, so the saved state matches what the
            // interface shows.
            if (active)
            {
                RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fluteNoseEnabled", "YES");
                GameContainer.GetGC().ActInterface.EnableFluteNoseButton(true);
            }
            else 
            {
                RaltaVan.GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fluteNoseEnabled", "NO");
                GameContainer.GetGC().ActInterface.EnableFluteNoseButton(false);
            }
            this.StepCompleted();
            return true;
        }
    }
}
