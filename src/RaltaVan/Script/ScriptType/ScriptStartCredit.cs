/*
 * Stops music and atmosphere, requests a change to the CREDIT screen with "final", shows the
 * screen hider at full opacity and completes at once.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.LocationScreen;
    using RaltaVan.Sound;
    using RaltaVan.GameState;

    public class ScriptStartCredit : ScriptStep
    {
        private ScriptStartCredit()
        {
        }

        /// does /alpha/
        public override bool ExecuteStep()
        {
            SoundManager.GetSharedSoundManager().StopMusic();
            SoundManager.GetSharedSoundManager().StopAtmo();
            GameContainer.GetGC().ActLS.ActScriptHandler.RequestChangeScreenToID("CREDIT", "final");
            // The hider is activated and set to alpha 1, so the screen is fully covered while the
            // change is pending.
            GameContainer.GetGC().ActLS.actInterfaceManager.ScreenHider.gameObject.SetActive(true);
            GameContainer.GetGC().ActLS.actInterfaceManager.ScreenHider.alpha = 1;
            this.StepCompleted();
            return true;
        }
    }
}
