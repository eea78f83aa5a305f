/*
 * Keeps a slot name and game states in memory. The constructor stores gStates only when it is
 * non-null and does not store gName.
 */
using RaltaVan.GameState;

namespace RaltaVan.SaveSystem
{
	public class SaveFileObject
	{
		public string        SaveSlotName;
	    public GameStates SavedStates;
		public SaveState     CurrentState;

		public SaveFileObject(string gName, GameStates gStates = null)
		{
			if (gStates != null) SavedStates = gStates;
		}

	    public void UpdateSaveSlotName(string gString)
	    {
	        SaveSlotName = gString;
	    }

        public void SaveStates(GameStates gSM)
	    {
	        SavedStates = gSM;
	    }
	}
}
