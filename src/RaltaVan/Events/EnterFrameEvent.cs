/*
 * An event whose type is always ENTER_FRAME and which carries a settable PassedTime that
 * DispatchEnterFrame fills each frame.
 */
using System;

namespace RaltaVan.Events
{
    [Serializable]
    public class EnterFrameEvent : Event
    {
        public const string ENTER_FRAME = "enterFrame";

        public EnterFrameEvent(string gType, float gPassedTime, bool gBubbles) : base(ENTER_FRAME, gBubbles)
        {
            PassedTime = gPassedTime;
        }

        public float PassedTime { get; set; }
    }
}
