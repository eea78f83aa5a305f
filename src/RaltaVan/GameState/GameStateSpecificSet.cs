/*
 * Stores arbitrary per-LS data in DataSet and a list of graphic IDs; AddGFXID skips IDs already
 * present, so each appears once, and RemoveGFXID removes its match.
 */
using System;
using System.Collections.Generic;

namespace RaltaVan.GameState
{
	[System.Serializable]
	public class GameStateSpecificSet
	{
		public String LSID;
		public Dictionary<String, System.Object> DataSet;
		public List<String> ContainingGfxIds;

		public GameStateSpecificSet (String gID = null)
		{
			LSID = gID;
			ContainingGfxIds = new List<String> ();
			DataSet = new Dictionary<String, System.Object> ();
		}

		public void AddGFXID(String gString)
		{
			if (ContainingGfxIds.Contains(gString))
			{
				return;
			}
			ContainingGfxIds.Add (gString);
		}
		
		public void RemoveGFXID(String gString)
		{
			ContainingGfxIds.Remove (gString);
		}
		
		public bool ContainsGFXID(String gGFXID)
		{
			return ContainingGfxIds.Contains (gGFXID);
		}
	}
}
