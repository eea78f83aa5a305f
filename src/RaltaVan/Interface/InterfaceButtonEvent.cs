/*
 * Defines the event InterfaceButton dispatches, with its type strings. The constructor passes the
 * type and bubbling flag to Event, and null as the third argument.
 */
namespace RaltaVan.Interface
{
    using RaltaVan.Events;

    public class InterfaceButtonEvent : Event
    {
        public const string INTERFACE_BUTTON_TRIGGER = "buttonTriggered";
        public const string INTERFACE_MOVE_NOSE_FINISHED = "moveNoseFinished";

        public InterfaceButtonEvent(string type, bool gBubbles)
            : base(type, gBubbles, null)
        {
        }
    }
}
