/*
 * An enum of tap kinds: Single is 0 and the default, Double is 1.
 */
namespace RaltaVan.Interface.TouchInterface
{
	public enum TapType { Single, Double }
}
