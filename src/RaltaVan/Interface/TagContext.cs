/*
 * An enum of three tag contexts, numbered 0 to 2 in order.
 */
namespace RaltaVan.Interface
{
	public enum TagContext { Scene, Inventory, ContenxtMenu }
}
