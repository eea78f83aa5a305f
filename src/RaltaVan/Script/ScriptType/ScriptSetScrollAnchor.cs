/*
 * Sets the scroll anchor of the active location screen to an x and y position and completes
 * immediately; with no active screen it logs an error and returns false without completing.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.LocationScreen;
    using RaltaVan.Sound;

    public class ScriptSetScrollAnchor : ScriptStep
    {
        private int xPos;
        private int yPos;

        private ScriptSetScrollAnchor(int gXPos, int gYPos)
        {
        }

        private ScriptSetScrollAnchor()
        {
        }

        public static ScriptSetScrollAnchor CreateAndAddScriptSetScrollAnchor(GameObject owner, int gXPos, int gYPos)
        {
            ScriptSetScrollAnchor newAFScript = owner.AddComponent<ScriptSetScrollAnchor>();
            newAFScript.xPos = gXPos;
            newAFScript.yPos = gYPos;
            return newAFScript;
        }

        /// Sets the scrollAnchorPoint to the position xPos
        public override bool ExecuteStep()
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            if (actLS == null)
            {
                Debug.LogError("Error on AFScriptScrollTo: Could not find LS!");
                return false;
            }
            
            // Both coordinates are passed as given.
            actLS.SetScrollAnchorToXPos(xPos, yPos);
            Debug.LogWarning("AFScriptScrollTo: !WARNING!: Animated Scrolling NOT YET implemented!");
            this.StepCompleted();
            return true;
        }

        /// <summary>
        /// Only calls StepCompleted; it registers and removes no listener itself.
        /// </summary>
        public void ScrollCompleted(RaltaVan.Events.Event gEvent)
		{
            this.StepCompleted();
        }
    }
}
