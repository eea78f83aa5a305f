/*
 * An enum of six request kinds, numbered 0 to 5 in declaration order.
 */
namespace RaltaVan
{
	public enum RQType { LSLook, LSInteract, ITLook, ITInteract, ITCombine, Custom }
}
