/*
 * Carries an event's type string, bubbling flag and optional data, plus the target fields that
 * EventDispatcher fills in. Listeners call the stop methods to set flags that the dispatcher reads
 * after invoking a dispatcher's listeners, which ends a bubbling walk.
 */
using System;
using UnityEngine;

namespace RaltaVan.Events
{
    [Serializable]
    public class Event
    {
        public static string REMOVE_FROM_JUGGLER = "removedFromJuggler";
        public static string COMPLETE = "complete";

        public EventDispatcher target;
        public EventDispatcher currentTarget;
        public string type;
        public bool bubbles;
        private bool stopsPropagation = false;
        private bool stopsImmediatePropagation = false;
        private object data;

        public Event()
        {
        }

        public Event(string gType, bool gBubbles = false, object data = null)
        {
            type = gType;
            bubbles = gBubbles;
            this.data = data;
        }

        public void StopPropagation()
        {
            stopsPropagation = true;
        }

        public void StopImmediatePropagation()
        {
            // Sets both flags, so a dispatcher checking only StopsPropagation stops too.
            stopsPropagation = stopsImmediatePropagation = true;
        }

        public bool StopsPropagation { get { return stopsPropagation; } }
        public bool StopsImmediatePropagation { get { return stopsImmediatePropagation; } }
        public object Data { get { return data; } }
    }
}
