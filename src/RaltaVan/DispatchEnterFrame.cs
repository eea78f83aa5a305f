/*
 * Each Unity frame, raises EnterFrameEvent for its subscribers with the frame's elapsed seconds.
 */
using System;
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan
{
    public class DispatchEnterFrame : MonoBehaviour
    {
        public event Action<EnterFrameEvent> EnterFrameEvent;
        EnterFrameEvent _myEnterFrameEventTOREMOVE = new EnterFrameEvent(Events.EnterFrameEvent.ENTER_FRAME, 0, false);

        private void Update()
        {
            // One event object is reused every frame, so subscribers must not keep it across
            // frames.
            _myEnterFrameEventTOREMOVE.PassedTime = Time.deltaTime;
            if(EnterFrameEvent != null){
                EnterFrameEvent(_myEnterFrameEventTOREMOVE);
            }
        }
    }
}
