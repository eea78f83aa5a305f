using RaltaVan.GameState;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// The values are the object type codes of GameStateLSSet.CheckStatusOfObject.
	/// </summary>
	public enum ObjectType { GFX = GameStateLSSet.LS_OBJ_GO, Char = GameStateLSSet.LS_OBJ_CHAR }
}
