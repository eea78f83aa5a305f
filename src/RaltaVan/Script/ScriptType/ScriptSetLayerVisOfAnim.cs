/*
 * Shows or hides one named layer in one animation of a character, both on the live animation
 * handler and in the saved state of the active location screen, and completes at once. The saved
 * state keeps only a list of hidden layer names per character and animation, so showing a layer
 * removes its name and hiding adds it. Both updates use objID, animName and layerName unchanged.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.Animation;
    using RaltaVan.GameState;
    using RaltaVan.LocationScreen;
    using RaltaVan.SeldevexObject;

    /// <summary>
    /// AFScriptSetLayerVisOfAnim.
    /// sets the visibility of a certain layer in a certain
    /// animation of a certain object
    /// </summary>
    public class ScriptSetLayerVisOfAnim : ScriptStep
    {
        private bool newVisibleStatus;
        private string objID;
        private string animName;
        private string layerName;

        private ScriptSetLayerVisOfAnim(string gOID,
                                        string gAN,
                                        string gLN,
                                        bool gVisible)
        {
        }

        private ScriptSetLayerVisOfAnim()
        {
        }

        public static ScriptSetLayerVisOfAnim CreateAndAddScriptSetLayerVisOfAnim(
                                                GameObject owner,
                                                string gOID,
                                                string gAN,
                                                string gLN,
                                                bool gVisible)
        {
            ScriptSetLayerVisOfAnim newAFScript = owner.AddComponent<ScriptSetLayerVisOfAnim>();
            newAFScript.newVisibleStatus = gVisible;
            newAFScript.objID = gOID;
            newAFScript.animName = gAN;
            newAFScript.layerName = gLN;
            return newAFScript;
        }

        /// Sets the Layers Visibility.
        /// In the GameState and on SceneObject animationHandler.
        public override bool ExecuteStep()
        {
            // objID is expected to name a character on the active location screen.
            CharacterObject obj = GameContainer.GetGC().ActLS.GetCharacterByID(this.objID);

            AnimationHandler aHandler = obj.GetActAnimationHandler();

            // The live handler and the stored hidden-layer list are updated in the same step so
            // they agree.
            aHandler.SetLayerOfAnim(this.animName, this.layerName, this.newVisibleStatus);

            if (this.newVisibleStatus == true)
            {
                // Showing removes the layer from the hidden list for this animation in the current
                // screen's character data.
                GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).
                    GetCharObjectWithID(objID).GetLayerPropForAnimID(animName).RemoveHiddenLayerName(layerName);
            }
            else
            {
                // Hiding adds the layer name to that same list.
                RaltaVan.GameState.GameStates.GetSharedGameDataInstance().
                    GetLSSetForID(RaltaVan.GameContainer.GetGC().ActLS.lsID).
                        GetCharObjectWithID(objID).GetLayerPropForAnimID(animName).AddHiddenLayerName(layerName);
            }

            this.StepCompleted();
            return true;
        }

        /// Not implemented
        public override void CancelStep()
        {
        }
    } // end AFScriptSetLayerVisOfAnim

} // end namespace
