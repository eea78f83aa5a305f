/*
 * Serializable scene entry point with an ID, a position and an optional direction point.
 */
using UnityEngine;
using System;

namespace RaltaVan.LocationScreen
{
    [Serializable]
    public class LSEntryPoint
    {
        public string epID;
        public Vector2 pointA;
        public Vector2 pointB;
        public bool hasVector; // in case there is no vector.

        public LSEntryPoint(string gID, float gXOne, float gYOne, float gXTwo, float gYTwo)
        {
            // A negative second x marks a point with no direction, e.g. gXTwo = -1; pointB is
            // still stored but hasVector is false.
            if (gXTwo < 0)
            {
                // No direction vector, so hasVector is false.
                hasVector = false;
            }
            else
            {
                hasVector = true;
            }

            epID = gID;
            pointA = new Vector2(gXOne, gYOne);
            pointB = new Vector2(gXTwo, gYTwo);
        }
    }
}
