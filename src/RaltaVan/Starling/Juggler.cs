using System;
using System.Collections.Generic;
using RaltaVan.Events;
using UnityEngine;

using Event = RaltaVan.Events.Event;

namespace RaltaVan.Starling {

    /// <summary>
    /// Holds animatables and advances them each step; the list may contain null slots, which
    /// AdvanceTime compacts.
    /// </summary>
    [Serializable]
    public class Juggler : EventDispatcher, IAnimatable {

        public List<UnityEngine.Object> mObjects;
        public float mElapsedTime;

        public Juggler() {
            
        }

        /// <summary>
        /// Components cannot be built with new, so this factory is the place where the list is
        /// created.
        /// </summary>
        public static Juggler CreateAndAddJuggler(GameObject owner) {
            Juggler juggler = owner.AddComponent<Juggler>();
            juggler.mElapsedTime = 0;
            juggler.mObjects = new List<UnityEngine.Object>();
            return juggler;
        }

        /** Adds an object to the juggler. */
        public void Add(UnityEngine.Object obj)
        {
            // Duplicates are ignored, so an object is advanced at most once per step.
            if (obj != null && mObjects.IndexOf(obj) == -1)
            {
                mObjects.Add(obj);

                EventDispatcher eventDispatcher = obj as EventDispatcher;
                if (eventDispatcher != null)
                {
                    // Lets an object take itself out by dispatching REMOVE_FROM_JUGGLER.
                    eventDispatcher.AddEventListener<Event>(Event.REMOVE_FROM_JUGGLER, OnRemove);
                }
            }
        }

        /** Determines if an object has been added to the juggler. */
        public bool Contains(UnityEngine.Object obj)
        {
            return mObjects.Contains(obj);
        }

        /** Removes an object from the juggler. */
        public void Remove(UnityEngine.Object obj)
        {
            if (obj == null)
                return;

            EventDispatcher eventDispatcher = obj as EventDispatcher;
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<Event>(Event.REMOVE_FROM_JUGGLER, OnRemove);
            }

            int index = mObjects.IndexOf(obj);
            if (index != -1)
            {
                // Nulls the slot like Purge, so a removal during AdvanceTime does not shift indices.
                mObjects[index] = null;
            }
        }

        /** Removes all objects that have been added to the juggler. */
        public void Purge()
        {
            // Slots are nulled in place so a purge during AdvanceTime does not shift indices; the
            // next AdvanceTime removes them.
            for (int i = mObjects.Count - 1; i >= 0; --i) {
                EventDispatcher eventDispatcher = mObjects[i] as EventDispatcher;
                if (eventDispatcher)
                {
                    eventDispatcher.RemoveListener<Event>(Event.REMOVE_FROM_JUGGLER, OnRemove);
                }

                mObjects[i] = null;
            }
        }

        /* IAnimatable */
        /** Delegate to advance animations. Make sure that every animation contains some kind of exit condition, 
	 * e.g. a time limit. Otherwise, the animation will run forever and never be purged from the juggler. */
        public void AdvanceTime(float time)
        {
            // The count is captured first so objects added during this step wait until the next
            // frame.
            int numObjects = mObjects.Count;
            int currentIndex = 0;

            mElapsedTime += time;

            if (numObjects == 0)
                return;

            // there is a high probability that the "advanceTime" function modifies the list 
            // of animatables. we must not process new objects right now (they will be processed
            // in the next frame), and we need to clean up any empty slots in the list.

            int i = 0;
            for (; i < numObjects; ++i)
            {
                UnityEngine.Object obj = mObjects[i];
                if (obj != null)
                {
                    // shift objects into empty slots along the way
                    if (currentIndex != i)
                    {
                        mObjects[currentIndex] = obj;
                        mObjects[i] = null;
                    }

                    (obj as IAnimatable).AdvanceTime(time);
                    ++currentIndex;
                }
            }

            if (currentIndex != numObjects)
            {
                // now, we'll shift the remaining objects, too
                numObjects = mObjects.Count; // count might have changed!
                while (i < numObjects)
                {
                    mObjects[currentIndex] = mObjects[i];
                    mObjects[i] = null;
                    ++currentIndex;
                    ++i;
                }

                // remove Null entries
                mObjects.RemoveAll(item => item == null);
            }
        }

        private void OnRemove(Event e)
        {
            Remove(e.target);
        }
    }
}
