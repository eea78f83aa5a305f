/*
 * Stores an item's GoID and type code with a string property map in which only the "desc" key is
 * written and read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RaltaVan.SeldevexObject
{	
	public class GameObjectData
	{
		public const int INV_ITEM = 10001;
		
		public string GoID;
		
	    private int GoType;
        private Dictionary<string, string> propertyDict;

		public GameObjectData(string gID, int gGoType)
		{
			GoType = gGoType;
            GoID = gID;
			propertyDict = new Dictionary<string, string>();
		}
        
        public void SetObjectDesc(string gString)
        {
            propertyDict["desc"] = gString;
        }
        
        public string GetDescForObj()
        {
            string lDesc = null;
            // Returns null when no description has been set.
            return propertyDict.TryGetValue("desc", out lDesc) ? lDesc : null;
        }
	}
}
