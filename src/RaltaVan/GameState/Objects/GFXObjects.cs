/*
 * Two state types: an interactive area carrying only an active flag, and a screen object adding a
 * string state to the layer, position and on-screen data of GFXObject.
 */
using System;

namespace RaltaVan.GameState.Objects
{
	[System.Serializable]
	public class InteractiveAreaObject : GameStateGeneralObject
	{
		public bool IsActive;

		public InteractiveAreaObject(string gID = null, bool gState = false) : base(gID)
		{
			IsActive = gState;
		}
	}
	
	[System.Serializable]
	public class LocScreenObjectObject : GFXObject
	{
		public String State;
		
		public LocScreenObjectObject (string gID = null, string gCurrLayer = null, bool gOS = false, string gState = null)
		: base(gID, gCurrLayer, gOS)
		{
			State = gState;
		}

		public void SetState(String gState)
		{
			State = gState;
		}
	}
}
