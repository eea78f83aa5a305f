namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.LocationScreen;
    using RaltaVan.SeldevexObject;

    /// <summary>
    /// AFScriptSetZPosition.
    /// This handles the Setting of the Z-Position of a DisplayObject in the Hierarchy. So it will be drawn above/behind other DisplayObjects
    /// Usefull for characters that are "half" behind stuff
    /// </summary>
    public class ScriptSetZPosition : ScriptStep
    {

        public int z;
        public string charID;

        public ScriptSetZPosition()
        {
        }

        /// Create a AFScriptSetZPosition as static method 
        public static ScriptSetZPosition Create(GameObject owner, int gZ, string gCharID)
        {
            ScriptSetZPosition newAFScript = owner.AddComponent<ScriptSetZPosition>();
            newAFScript.z = gZ;
            newAFScript.charID = gCharID;
            return newAFScript;
        }

        /// Sets the deepness of the character to the z
        public override bool ExecuteStep()
        {
            SeldevexSprite sprite;
            // The three playable character IDs are resolved as player objects, and all other IDs
            // as NPCs. An unknown ID leaves sprite null.
            if (this.charID == "CH_00" || this.charID == "CH_10" || this.charID == "CH_20")
            {
                sprite = GameContainer.GetGC().ActLS.GetPlayerObjectByID(this.charID);
            }
            else
            {
                sprite = GameContainer.GetGC().ActLS.GetCharacterByID(this.charID);
            }
            // z is the child index within the hierarchy, which sets draw order. It is not a world
            // coordinate.
            sprite.SetChildIndex(sprite.gameObject, this.z);
            this.StepCompleted();
            return true;
        }
    }
}
