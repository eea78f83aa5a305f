/*
 * Event for custom code, with type constants for a finished step and a finished script, an
 * invalid-id constant, and a settable CodeId.
 */
using RaltaVan.Events;

namespace RaltaVan.Script
{
	/// <summary>
	/// Script event.
	/// </summary>
	public class CustomCodeEvent : Event
	{
		public const string EVENT_TYPE_CC_STEP_FINISHED = "cc_stepFinished";
		public const string EVENT_TYPE_CC_FINISHED = "cc_scriptFinished";

		public const string INVALID_CODE_ID = "cc_invalid";

		public CustomCodeEvent(string gType, bool bubbles) : base (gType, bubbles)
		{
		}

		public string CodeId { get; set; }
	}
}
