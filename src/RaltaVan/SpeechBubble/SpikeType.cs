/*
 * An enum of three spike kinds; None is 0, so it is the default.
 */
namespace RaltaVan.SpeechBubble
{
	public enum SpikeType { None, Left, Right }
}
