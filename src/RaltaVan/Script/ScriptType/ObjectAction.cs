/*
 * An enum of two object actions; Add is 0, so it is the default.
 */
namespace RaltaVan.Script.ScriptType
{
	public enum ObjectAction { Add, Remove }
}
