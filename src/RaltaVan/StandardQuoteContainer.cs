using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan
{
	public class StandardQuoteContainer : SeldevexSprite
	{

        //--------------------------------------------------------------------------
        //  REFERENCED VARIABLES
        //--------------------------------------------------------------------------
        public string STType;


        //--------------------------------------------------------------------------
        //  LONG INIT VARIABLES
        //--------------------------------------------------------------------------
        public bool VisibleAtStart;
        public string Description;


        //--------------------------------------------------------------------------
        //  SCRIPTING VARIABLES
        //--------------------------------------------------------------------------
        public int ScriptCount;
        Dictionary<string, RaltaVan.Script.ScriptElements.ScriptBlock> scriptBlocks;      


        //--------------------------------------------------------------------------
        //  INITIALISATION
        //--------------------------------------------------------------------------
        private StandardQuoteContainer(){}

        
        // Public constructor
        static public StandardQuoteContainer CreateAndAddStandardQuoteContainer( GameObject owner, string gType)
		{
			// The component is added through AddComponent, so Unity creates the object; the
			// private constructor keeps other code from using new.
			StandardQuoteContainer lNewGO = owner.AddComponent<StandardQuoteContainer>();
			lNewGO.InitContainer();
			lNewGO.STType = gType;
			lNewGO.scriptBlocks = new Dictionary<string, RaltaVan.Script.ScriptElements.ScriptBlock>();
			// The count starts at 1 with an empty dictionary, and AddScriptBlock increases it even
			// when a key is replaced. So it does not always match the number of blocks.
			lNewGO.ScriptCount = 1;                                 
			return lNewGO;
		}

        //--------------------------------------------------------------------------
        //  PUBLIC METHODS
        //--------------------------------------------------------------------------

        //=======================
        // Scriptblock methods
        //=======================
        public void AddScriptBlock(RaltaVan.Script.ScriptElements.ScriptBlock gScriptBlock, string gKey)
        {
            // Assigning by key replaces any block already stored under that key.
            scriptBlocks[gKey] = gScriptBlock;
            ScriptCount++;  
        }


        // returns a block for a specific key. returns null if key fails for the entire dictionary
        // If the given key fails, IT_XY is returned.
        // This function will be called when initializing zones in all maps
        //      that's why this mechanism is necessary. Zones don't have a default case.
        //      they need this case type. To make this system work, you need to 
        //      explicitly define an IT-XY zone  in the editor dictionary
        public RaltaVan.Script.ScriptElements.ScriptBlock GetScriptBlockForKey(string gKey)
        {
            if (gKey == null)
                return null;

            RaltaVan.Script.ScriptElements.ScriptBlock lBlock;
            if (scriptBlocks.TryGetValue(gKey, out lBlock))
                return lBlock; 
            else if (scriptBlocks.TryGetValue("IT_XY", out lBlock))
                return lBlock;           
            else
                return null;
        }

        //--------------------------------------------------------------------------
        //  CLEANING METHODS
        //--------------------------------------------------------------------------
        public void Dispose()
        {
            // Each block is disposed before the dictionary is dropped. After this, any lookup or
            // add will throw, because scriptBlocks is null.
            foreach (var lScriptBlock in scriptBlocks.Values)
                lScriptBlock.Dispose();
            scriptBlocks = null;

        }
	}

}
