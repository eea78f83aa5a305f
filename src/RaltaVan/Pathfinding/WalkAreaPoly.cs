/*
 * Holds one walk-area polygon with an ID and a centroid. The constructor caches each point's x, y
 * and the point count into private fields, which CheckIfPointIsInPoly uses for an even-odd test;
 * later edits to PolyPoints do not reach that cache. Two routines intersect segments given as
 * WalkAreaPolySide. One solves the parametric equations; the other intersects the infinite lines,
 * then checks the point lies on both segments. WalkAreaPolyPoint is a coordinate with a connection
 * count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.Pathfinding{
public class WalkAreaPoly{

	public int PolyID;

	public List<Vector2> PolyPoints;
	/// <summary>
	/// Stays (0,0) until SetCentroidWithX is called; nothing here computes it from the points.
	/// </summary>
	public Vector2 Centroid;

	//helper variables 
	private int polySides;
	private List<float> polyX;
	private List<float> polyY;

	


	//_______________________________________________________________________________________________________
	//start constructor
	//_______________________________________________________________________________________________________
	

	public WalkAreaPoly(List<Vector2> gPointArray, int gPolyID){
		
		this.PolyID = gPolyID;
		this.PolyPoints = gPointArray;
		
		this.polyX = new List<float>();
		this.polyY = new List<float>();
		this.polySides = this.PolyPoints.Count;
		
		for(int i=0; i < this.PolyPoints.Count; i++){
			Vector2 p = this.PolyPoints[i];
			this.polyX.Add(p.x);
			this.polyY.Add(p.y);
		}
		
	}
	
	
	//_______________________________________________________________________________________________________
	public void SetCentroidWithX( int gX, int gY){
		// The integer arguments are widened to float, so the centroid always has whole-number
		// coordinates.
		this.Centroid = new Vector2(gX, gY);
	}
	
	
	//_______________________________________________________________________________________________________
	//functions
	//_______________________________________________________________________________________________________
	
	public bool CheckIfPointIsInPoly(Vector2 gPoint){
		
		
		// Same half-open even-odd rule as ComplexPoly.PointInPolygon: the ray points toward
		// smaller x, and j starts at the last vertex so the closing edge is included. Horizontal
		// edges are skipped, so the division cannot hit zero.
		int  i, j = this.polySides-1 ;
		bool lOddNodes    = false;
		
		
		for(i=0; i<this.polySides; i++) {
		    if (this.polyY[i]<gPoint.y && this.polyY[j]>=gPoint.y
		    ||  this.polyY[j]<gPoint.y && this.polyY[i]>=gPoint.y) {
		      if (this.polyX[i]+(gPoint.y-this.polyY[i])/(this.polyY[j]-this.polyY[i])*
			  (this.polyX[j]-this.polyX[i])<gPoint.x) {
		        lOddNodes= !lOddNodes; 
		      }
		    }
		    j=i; 
		  }
		
		return lOddNodes;
		
	}

	//_______________________________________________________________________________________________________
	//helper functions for calculations
	/// <summary>
	/// Returns the intersection point of a line with a side of a poly, or null if there is none
	/// </summary>
	/// <param name="gLine"> gLine.</param>
	/// <param name="gSide">side of a poly.</param>
	public Vector2? GetIntersectionOfLine(WalkAreaPolySide gLine, WalkAreaPolySide gSide){
		
		// Cross product of the two direction vectors; zero means parallel or collinear segments,
		// reported as no intersection.
		float upperDenominatorPart =  (gLine.End.x -gLine.Start.x) * (gSide.End.y - gSide.Start.y) - (gLine.End.y -gLine.Start.y) * (gSide.End.x - gSide.Start.x);
		
		if(upperDenominatorPart == 0) return null;
		
		float upperNumeratorPart = (gLine.Start.y - gSide.Start.y ) * (gSide.End.x - gSide.Start.x) - (gLine.Start.x - gSide.Start.x) * (gSide.End.y - gSide.Start.y);
		
		// ua is the fraction along gLine and ub the fraction along gSide.
		float ua = upperNumeratorPart/ upperDenominatorPart;
		
		float lowerNumeratorPart = (gLine.Start.y - gSide.Start.y) * (gLine.End.x - gLine.Start.x) - (gLine.Start.x - gSide.Start.x) * (gLine.End.y - gLine.Start.y);
		
		float ub = lowerNumeratorPart / upperDenominatorPart;
		
		// Both fractions must lie in [0,1] with the ends included, so segments touching only at an
		// endpoint still intersect. Example: gLine (0,0)-(10,0) and gSide (5,-5)-(5,5) give
		// denominator 100 and both numerators 50. That makes ua = ub = 0.5 and the point (5,0).
		if (ua < 0 || ua > 1 || ub < 0 || ub > 1)
			return null;
		
		var vec = new Vector2{
			x = gLine.Start.x + ua * (gLine.End.x - gLine.Start.x),
			y = gLine.Start.y + ua * (gLine.End.y - gLine.Start.y)
		};
		
		return vec;
	}
	
	
	/// <summary>
	/// Returns the intersection point of two lines, or null if there is none
	/// </summary>
	/// <param name="g1">G1.</param>
	/// <param name="g2">G2.</param>
	 
	public Vector2? GetIntersectionOfLineVariant(WalkAreaPolySide g1, WalkAreaPolySide g2){
		
		float dx1 = g1.End.x - g1.Start.x;
		float dx2 = g2.End.x - g2.Start.x;
		float dy1 = g1.End.y - g1.Start.y;
		float dy2 = g2.End.y - g2.Start.y;
		float dx = g1.Start.x - g2.Start.x;
		float dy = g1.Start.y - g2.Start.y;

		float len1 = Mathf.Sqrt(dx1 * dx1 + dy1 * dy1);
		float len2 = Mathf.Sqrt(dx2 * dx2 + dy2 * dy2);
		float numer = dx1 * dx2 + dy1 * dy2;
		// Cosine of the angle between the directions; an exact ±1 means parallel and returns null.
		// A zero-length segment makes this NaN, which passes here and is then caught by the zero
		// denom check.
		float cos = numer / (len1 * len2);
		
		if(Mathf.Abs(cos) == 1 ) 
			return null;
		
		float t, ts, tp, dx3, dx4, dy3, dy4, len3; 

		Vector2 pointOfIntersection = new Vector2(0,0);
		
		float denom = dy2 * dx1 - dx2 * dy1;
		if(denom == 0)
			return null;
		
		// ts is the fraction along g1 where the two infinite lines meet; the point is built from
		// ts alone.
		ts = (dx2 * dy - dy2 * dx) / denom;
		tp = (dx1 * dy - dy1 * dx) / denom;
		pointOfIntersection.x = g1.Start.x + ts * dx1;
		pointOfIntersection.y = g1.Start.y + ts * dy1;
		
		// dx1, dx2, dy1 and dy2 are reused as offsets from the intersection point to g1's ends.
		dx1 = pointOfIntersection.x - g1.Start.x;
		dx2 = pointOfIntersection.x - g1.End.x;
		dy1 = pointOfIntersection.y - g1.Start.y;
		dy2 = pointOfIntersection.y - g1.End.y;
		t = Mathf.Sqrt(dx1 * dx1 + dy1 * dy1) + Mathf.Sqrt(dx2 * dx2 + dy2 * dy2);
		
		dx3 = pointOfIntersection.x - g2.Start.x;
		dx4 = pointOfIntersection.x - g2.End.x;
		dy3 = pointOfIntersection.y - g2.Start.y;
		dy4 = pointOfIntersection.y - g2.End.y;
		len3 = Mathf.Sqrt(dx3 * dx3 + dy3 * dy3) + Mathf.Sqrt(dx4 * dx4 + dy4 * dy4);
		
		// A point lies on a segment when its distances to both ends add up to the segment length;
		// the 0.01 slack absorbs float error. Example: g1 (0,0)-(10,0) and point (12,0) give 12 +
		// 2 = 14 against length 10, so the result is null.
		if(Mathf.Abs(len1 - t ) > 0.01 || Mathf.Abs(len2 - len3) > 0.01)
			return null;
		
		return pointOfIntersection;
		
	}
	
}

public class WalkAreaPolyPoint{
	
	public float x;
	
	public float y;
	
	public int ConnectionCount;
	
	public WalkAreaPolyPoint(float gX, float gY, int gCC){
		
		this.x = gX;
		this.y = gY;
		
		this.ConnectionCount = gCC;
	}	
}

public class WalkAreaPolySide{

	public Vector2 Start;
	public Vector2 End;
	

	//_______________________________________________________________________________________________________
	//functions
	//_____________________________________________________________________________________________________

	public WalkAreaPolySide(Vector2 gStart, Vector2 gEnd){
		
		this.Start = gStart;
		
		this.End = gEnd;
	}
}

}
