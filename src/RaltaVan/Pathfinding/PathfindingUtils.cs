using UnityEngine;


namespace RaltaVan.Pathfinding{
/// <summary>
/// Segment intersection helpers used by the walk-area polygons.
/// </summary>
public class PathfindingUtils{
	/*--------------------------------------------------------------------------*/
	public const int DONT_INTERSECT = 0;
	/// <summary>
	/// Intersection value for DoLinesIntersect function, COLLINEAR
	/// </summary>
	public const int COLLINEAR = 1;
	/// <summary>
	/// Intersection value for DoLinesIntersect function, DO_INTERSECT
	/// </summary>
	public const int DO_INTERSECT = 2;
	#region LINE INTERSECTION TESTING
		
		
		/// <summary>
		/// Checks if two points intersect with each other
		/// </summary>
		/// <param name="aStart">Points a start</param>
		/// <param name="aEnd">Points a End</param>
		/// <param name="bStart">Points b start</param>
		/// <param name="bEnd">Points b End</param>
		public static bool IntersectPoints(Vector2 aStart, Vector2 aEnd, Vector2 bStart, Vector2 bEnd){
 
			// a.s + ua(a.e - a.s) = b.s + ub(b.e - b.s)
			// a.s + ua(a.e - a.s) - b.s = ub(b.e - b.s)
			// ua = ( b.s + ub(b.e - b.s) - a.s ) / ( a.e - a.s )
			
			// solve directly for uaNumerator  
			
			float uaDenominator = (aEnd.x - aStart.x) * (bEnd.y - bStart.y) - (aEnd.y - aStart.y) * (bEnd.x - bStart.x);
			
			if( uaDenominator == 0) {
				/*special case two lines are parallel or collinear*/
				return false;
			}
			
			float uaNumerator = ( aStart.y - bStart.y ) * (bEnd.x - bStart.x) - (aStart.x - bStart.x) * (bEnd.y - bStart.y);
			float ubNumerator = ( aStart.y - bStart.y ) * (aEnd.x - aStart.x) - (aStart.x - bStart.x) * (aEnd.y - aStart.y);
			
			// A zero numerator means the crossing falls exactly on the start of a segment (ua or
			// ub equals 0). It is treated as no crossing, so touching a polygon vertex is allowed.
			if( uaNumerator == 0.0f || ubNumerator == 0.0f) {
				/*Colinear lines share a common point and x component*/
				return false;
			}
			
			float ua = uaNumerator / uaDenominator;
			float ub = ubNumerator / uaDenominator;
			
			return (ua > 0.0f && ua < 1.0f && ub > 0.0f && ub < 1.0f);
		}
		
		
		/// <summary>
		/// Checks if two points intersect with eachother in point set                         
		/// </summary>
		/// <param name="x1">X position of the first point</param>
		/// <param name="y1">Y position of the first point</param>
		/// <param name="x2">X position of the second point</param>
		/// <param name="y2">Y position of the second point</param>
		/// <param name="x3">X position of the third point</param>
		/// <param name="y3">Y position of the third point</param>
		/// <param name="x4">X position of the fourth point</param>
		/// <param name="y4">Y position of the fourth point</param>
		public static int Intersect(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			float a1, a2, b1, b2, c1, c2; // Coefficients of line eqns.
        	float r1, r2, r3, r4;         // 'Sign' values 
	        float denom, offset, num;     // Intermediate values
	        float sx, sy;


	        // Compute a1, b1, c1, where line joining points 1 and 2
	        // is "a1 x  +  b1 y  +  c1  =  0".
	        a1 = y2 - y1;
	        b1 = x1 - x2;
	        c1 = x2 * y1 - x1 * y2;

	        // Compute r3 and r4.

	        r3 = a1 * x3 + b1 * y3 + c1;
	        r4 = a1 * x4 + b1 * y4 + c1;

	        // Check signs of r3 and r4.  If both point 3 and point 4 lie on
	        // same side of line 1, the line segments do not intersect.

	        if ( r3 != 0 &&
	             r4 != 0 &&
	             SameSign(r3, r4) )
	            return( DONT_INTERSECT );

	        // Compute a2, b2, c2

	        a2 = y4 - y3;
	        b2 = x3 - x4;
	        c2 = x4 * y3 - x3 * y4;

	        // Compute r1 and r2

	        r1 = a2 * x1 + b2 * y1 + c2;
	        r2 = a2 * x2 + b2 * y2 + c2;

	        // Check signs of r1 and r2.  If both point 1 and point 2 lie
	        // on same side of second line segment, the line segments do
	        // not intersect.

	        if ( r1 != 0 &&
	             r2 != 0 &&
	             SameSign(r1, r2) )
	            return( DONT_INTERSECT );

	        // Line segments intersect: compute intersection point.

	        denom = a1 * b2 - a2 * b1;
	        if ( denom == 0 )
	            return( COLLINEAR );
	        
			// The rounding offset of half of denom comes from integer arithmetic. With float
			// division it shifts the point slightly instead of rounding it.
			offset = Mathf.Abs(denom) / 2;

	        // The denom/2 is to get rounding instead of truncating.
	        // It is added or subtracted to the numerator, depending upon the
	        // sign of the numerator.

	        num = b1 * c2 - b2 * c1;
	        sx = (num < 0) ? ((num - offset) / denom) : ((num + offset) / denom);

	        num = a2 * c1 - a1 * c2;
	        sy = (num < 0) ? ((num - offset) / denom) : ((num + offset) / denom);

	        /*here is the computed point*/

			return DO_INTERSECT;
		}
	
	
		/// <summary>
		/// Returns the angle between the first point and the second point
		/// </summary>
		/// <param name="x1">X position of the first point</param>
		/// <param name="y1">Y Position of the first point</param>
		/// <param name="x2">X position of the second point</param>
		/// <param name="y2">Y Position of the second point</param>
		/// <returns>radians float</returns>
		public static float GetAngle(float x1, float y1, float x2, float y2){
			float dx = x2 - x1;
			float dy = y2 - y1;
			return Mathf.Atan2(dy,dx);
		}
	
	
	
		/// <summary>
		/// Returns a bool true if two values are the same sign
		/// </summary>
		/// <param name="a">value a.</param>
		/// <param name="b">value b.</param>
		/// <returns>bool if same sign</returns>
		public static bool SameSign(float a, float b) {
			return a * b >= 0f;
		}
		#endregion
}

}
