/*
 * Event of the given type that carries one chosen Feedback value; EVENT_TYPE_CM_CLOSE supplies one
 * type string.
 */
using RaltaVan.LocationScreen;
using RaltaVan.Events;

namespace RaltaVan.Interface.TouchInterface
{
	public class ContextMenuEvent : Event
	{
		public Feedback ChosenInteraction;

		public const string EVENT_TYPE_CM_CLOSE = "cmCloseEvent";

		public ContextMenuEvent(string type, Feedback gInteraction) : base(type, false, null)
		{
			this.ChosenInteraction = gInteraction;
		}
	}
}
