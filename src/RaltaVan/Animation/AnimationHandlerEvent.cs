/*
 * Event that names an animation, with type constants for the end of a whole animation and the end
 * of a sub-animation.
 */
namespace RaltaVan.Animation
{
    using Events;
    using UnityEngine;

    public class AnimationHandlerEvent : RaltaVan.Events.Event
    {
        public const string ANIMATION_REACHED_END = "animHandlerAnimREnd";
        public const string SUBANIMATION_REACHED_END = "animHandlerSubAnimREnd";

        /// <summary>
        /// Animation name passed to the constructor as gName.
        /// </summary>
        public string AnimName;

        public AnimationHandlerEvent(string type, string gName, bool bubbles = false) : base(type, true)
        {
            this.AnimName = gName;
        }
    
    }   
}
