/*
 * Holds one item's inventory counters, owner and held flag; counters start at zero and
 * CurrentInInventory starts false.
 */
using System;

namespace RaltaVan.GameState
{
	[System.Serializable]
	public class GameStateInventorySet
	{
		public string ItemID;
		public int GotCount;
		public int SpentCount;
		public int UsedCount;
		public int LookedCount;
		public bool CurrentInInventory;
		public String owner;

		public GameStateInventorySet(string gItemID = null)
		{
			ItemID = gItemID;
			CurrentInInventory = false;
		}
	}
}
