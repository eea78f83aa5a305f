/*
 * An enum of five interface kinds, numbered 0 to 4 in order.
 */
namespace RaltaVan.Interface
{
	public enum InterfaceType { INVENTORY, FLUTE_NOSE, MECH_CTRL, CLOSE_UP, BOOK }
}
