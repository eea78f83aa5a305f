/*
 * Event subclass whose constructor makes events bubble unless told otherwise, plus string
 * constants naming lip-sync and conversation event types.
 */
using RaltaVan.Events;

namespace RaltaVan.LocationScreen
{
	public class LipSyncEvent : Event
	{
		public LipSyncEvent(string type, bool gBubbles = true) : base(type, gBubbles, null)
		{
		}

		public static string STOP_LIPSYNC = "stopLipsyncTimer";

		public static string STOP_TALKING = "stopLipSyncEvent";

		public static string START_TALKING = "startLipSyncEvent";

		public static string START_CONVERSATION = "startConversation";
	}
}
