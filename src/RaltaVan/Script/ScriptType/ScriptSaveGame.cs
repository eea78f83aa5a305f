/*
 * Requests an autosave, shows the save animation and completes the step right away, without
 * waiting on any save signal.
 */
namespace RaltaVan.Script.ScriptType
{
    using LocationScreen;
    using GameState;
    using UnityEngine;

    public class ScriptSaveGame : ScriptStep
    {
        private ScriptSaveGame()
        {
        }

        /// SafeGame Now i.e. renew safegame with new data /alpha/
        public override bool ExecuteStep()
        {
            PlayerSprite pl = GameContainer.GetGC().ActLS.actPlayer;
			SeldevexContainer.GetTheSeldevex().TriggerAutoSave();
			SeldevexContainer.GetTheSeldevex().ShowSaveAnim();
            this.StepCompleted();
            return true;
        }
    }
}
