/*
 * Stores a polygon's vertices both as Vector2 points and as parallel x and y arrays, and tests
 * whether a point lies inside using even-odd ray casting over those arrays. The list constructor
 * fills all three arrays from one list. The copy constructor clones the arrays so the copy does
 * not share them with the original.
 */
namespace RaltaVan.Interface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class InteractiveAreaPolygon
    {
        [SerializeField]
        public Vector2[] polyPoints;
        [SerializeField]
        private float[] polyX;
        [SerializeField]
        private float[] polyY;
        [SerializeField]
        private int polySides;
        [SerializeField]
        private string polyID;

        public InteractiveAreaPolygon(List<Vector2> gPointArray, string gPolyID)
        {
            this.polyID = gPolyID;
            // An empty list gives zero sides, so CheckIfPointIsInPoly runs no loop and returns
            // false.
            this.polyX = new float[gPointArray.Count];
            this.polyY = new float[gPointArray.Count];
            this.polyPoints = gPointArray.ToArray();
            this.polySides = gPointArray.Count;
            for (int i = 0; i < gPointArray.Count; i++)
            {
                this.polyX[i] = gPointArray[i].x;
                this.polyY[i] = gPointArray[i].y;
                this.polyPoints[i] = gPointArray[i];
            }
        }

        public InteractiveAreaPolygon(InteractiveAreaPolygon other)
        {
            this.polyPoints = (Vector2[]) other.polyPoints.Clone();
            this.polyX = (float[]) other.polyX.Clone();
            this.polyY = (float[]) other.polyY.Clone();
            this.polySides = other.polySides;
            this.polyID = other.polyID;
        }

        public bool CheckIfPointIsInPoly(Vector2 gPoint)
        {
            // Starting at the last vertex makes the first edge join the last vertex to the first,
            // which closes the polygon.
            int index = this.polySides - 1;
            bool flag = false;
            for (int i = 0; i < this.polySides; i++)
            {
                // The edge straddles the horizontal line through the point, with one end strictly
                // below it. This counts a vertex on the line once and keeps the divisor below
                // nonzero.
                if (((this.polyY[i] < gPoint.y) && (this.polyY[index] >= gPoint.y)) || ((this.polyY[index] < gPoint.y) && (this.polyY[i] >= gPoint.y)))
                {
                    // This is the x where the edge meets that line; a crossing left of the point
                    // flips the flag. For the square (0,0),(2,0),(2,2),(0,2) and the point (1,1),
                    // only the edge at x=0 qualifies, so the result is true.
                    if (this.polyX[i] + ((gPoint.y - this.polyY[i]) / (this.polyY[index] - this.polyY[i])) * (this.polyX[index] - this.polyX[i]) < gPoint.x)
                    {
                        flag = !flag;
                    }
                }
                index = i;
            }
            return flag;
        }
    }
}
