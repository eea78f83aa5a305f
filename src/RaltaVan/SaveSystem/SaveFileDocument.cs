/*
 * A serializable save-slot record holding game state, a display name and description, an ID and
 * screenshot PNG bytes.
 */
using System;

namespace RaltaVan.SaveSystem
{
	[Serializable]
	public class SaveFileDocument
	{
		public GameState.GameStates Data;
		public string              SaveName;//Character name, chapter etc.
		public string              SaveDescription;
		public string              SaveID;

		public byte[] screenShotByteArray;
        
		public SaveFileDocument() { }
	}
}
