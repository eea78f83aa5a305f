/*
 * Moves the speech bubble anchor of one character on the active location screen to a given
 * position and completes at once; with no active screen it logs an error and returns false without
 * completing.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.LocationScreen;
    using RaltaVan.Sound;

    public class ScriptSetBubbleAnchorPoint : ScriptStep
    {
        /// <summary>
        /// Character ID forwarded with the position to SetBubbleAnchorPointOfChar.
        /// </summary>
        private string charID;
        private int xPos;
        private int yPos;

        private ScriptSetBubbleAnchorPoint(string gCharID, int gXPos, int gYPos)
        {
        }

        private ScriptSetBubbleAnchorPoint()
        {
        }

        /// Constructor for AFScriptSetBubbleAnchorPoint with characterId as string gCharID and position gXPos and gYPos
        public static ScriptSetBubbleAnchorPoint CreateAndAddScriptSetBubbleAnchorPoint(GameObject owner, string gCharID, int gXPos, int gYPos)
        {
            ScriptSetBubbleAnchorPoint newAFScript = owner.AddComponent<ScriptSetBubbleAnchorPoint>();
            newAFScript.charID = gCharID;
            newAFScript.yPos = gYPos;
            newAFScript.xPos = gXPos;
            return newAFScript;
        }

        /// Sets the BubbleAnchorPoint to the asked character in the xml file (charId, posX and posY)
        public override bool ExecuteStep()
        {
            LocationScreen actLS = GameContainer.GetGC().ActLS;
            if (actLS == null)
            {
                Debug.LogError("Error on AFScriptScrollTo: Could not find LS!");
                return false;
            }
            
            // The x and y values are passed as given, with no checks here.
            actLS.SetBubbleAnchorPointOfChar(this.charID, this.xPos, this.yPos);
            this.StepCompleted();
            return true;
        }
    }
}
