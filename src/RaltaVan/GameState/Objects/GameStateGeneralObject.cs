/*
 * Base for all state objects: an ID plus GsState, which starts as LS_GS_FRESH and is set to
 * LS_GS_WRITTEN by callers when they update the object.
 */
using System;

namespace RaltaVan.GameState.Objects
{
	[System.Serializable]
	public class GameStateGeneralObject
	{
		public const int LS_GS_FRESH = 4242;
		public const int LS_GS_WRITTEN = 4343;

		public String ObjectID;
		public int GsState;
		public GameStateGeneralObject (string gID = null)
	{
		ObjectID = gID;
		GsState = LS_GS_FRESH;
	}
	}
}
