/*
 * An enum of two modify kinds; AddItem is 0, so it is the default.
 */
namespace RaltaVan.Script.ScriptType
{
	public enum ModifyType { AddItem, RemoveItem }
}
