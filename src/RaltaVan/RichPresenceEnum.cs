/*
 * An enum of eight rich-presence states, running from startup through six chapters to credits.
 */
namespace RaltaVan
{
	public enum RichPresenceEnum { startup, chapter1, chapter2, chapter3, chapter4, chapter5, chapter6, credits }
}
