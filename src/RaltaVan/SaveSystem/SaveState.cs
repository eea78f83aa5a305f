/*
 * Declares SaveState as an enum type in the save-system namespace.
 */
namespace RaltaVan.SaveSystem
{
	public enum SaveState { }
}
