/*
 * Models a walkable region as outer polygons minus hole polygons, each a SimplePoly over a list of
 * PolyVertex. Callers fill the two public lists through AddOuterPoly and AddHolePoly before
 * querying. Containment checks use the even-odd crossing rule in PointInPolygon, or a variant that
 * treats points near an outer edge specially. CheckForCrossingSide tests a segment against every
 * edge, and GetClosestPointInPoly snaps a point to the nearest edge via GetClosestPointOnLine.
 * Polygons are closed implicitly: each routine pairs the last vertex with the first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace RaltaVan.Pathfinding{
public class ComplexPoly{

	/// <summary>
	/// Both lists start empty; containment and crossing queries treat an empty list as no area and
	/// no edges.
	/// </summary>
	public List<SimplePoly> OuterPolys;
	public List<SimplePoly> HolePolys;



	public ComplexPoly(){
		OuterPolys = new List<SimplePoly>();
		HolePolys = new List<SimplePoly>();
	}



	//_______________________________________________________________________________________________________


	public void AddOuterPoly(List<PolyVertex> gVertexArray){

		// SimplePoly keeps the given list itself, so later edits to gVertexArray change this outer
		// polygon too.
		SimplePoly lPoly = new SimplePoly(gVertexArray);
		OuterPolys.Add(lPoly);
	}


	//_______________________________________________________________________________________________________


	public void AddHolePoly(List<PolyVertex> gVertexArray){

		// Holes are kept apart from outer polygons: PointInComplexPolygon rejects a point inside
		// one, and PointInHole reports it.
		SimplePoly lPoly = new SimplePoly(gVertexArray);
		HolePolys.Add(lPoly);
	}


	//_______________________________________________________________________________________________________


	public bool PointInComplexPolygon(Vector2 gPoint){
		// Holes win over outer shapes: a point inside any hole is rejected before outer polygons
		// are examined, so a point in a hole of an outer polygon returns false.
		bool lResult = false;
		Vector2 lPoint = gPoint;
		float lx = lPoint.x;
		float ly = lPoint.y;

		List<float> arrPolyX;
		List<float> arrPolyY;
		SimplePoly lPoly;

		//check if inside a hole
		for(int i=0; i < HolePolys.Count; i++){
			lPoly = HolePolys[i];
			// Vertex coordinates are copied into parallel x and y lists on every call, because
			// PointInPolygon takes that form.
			arrPolyX = new List<float>();
			arrPolyY = new List<float>();

			for(int j=0; j < lPoly.vertices.Count; j++){
				arrPolyX.Add(lPoly.vertices[j].x);
				arrPolyY.Add(lPoly.vertices[j].y);
			}

			if(this.PointInPolygon(lx, ly, arrPolyX, arrPolyY )){
				return false;
			}
		}


		//check if outside the poly
		//due to the fact that a complex poly can have a hole and an outside
		for(int k = 0; k < OuterPolys.Count; k++){

			lPoly = OuterPolys[k];
			arrPolyX = new List<float>();
			arrPolyY = new List<float>();

			for(int l = 0; l < lPoly.vertices.Count; l++){
				arrPolyX.Add(lPoly.vertices[l].x);
				arrPolyY.Add(lPoly.vertices[l].y);
			}
		
			// The first outer polygon that contains the point decides; overlapping outer polygons
			// do not cancel each other.
			if(this.PointInPolygon(lx, ly, arrPolyX, arrPolyY) ){
			 	return true;
			}
		}

		// Reached only when no outer polygon contains the point, including when there are no outer
		// polygons at all.
		return lResult;
	}


	//_______________________________________________________________________________________________________


	public Vector2 GetClosestPointOnLine( Vector2 gA, Vector2 gB, Vector2 gPoint){
	    
		// Projects gPoint onto segment gA-gB. t is the projection's fraction of the segment,
		// clamped to [0,1] so the result stays between the endpoints. Example: gA (0,0), gB
		// (10,0), gPoint (4,3) give dot 40, length squared 100, t 0.4, result (4,0). gPoint (-2,5)
		// gives t -0.2, which is clamped to 0, so the result is gA.
		Vector2 lPointDiff = gPoint - gA;
	    Vector2 lLine = gB - gA;
	    
		float lL = lLine.x * lLine.x + lLine.y * lLine.y;
	    float lDot = lPointDiff.x * lLine.x + lPointDiff.y * lLine.y;
	    float lT = lDot / lL;
	    
		if( lT < 0 ){
	        lT = 0;
		}
	    else if( lT > 1 ){
	        lT = 1;
		}
	    
		return new Vector2( gA.x + lLine.x * lT, gA.y + lLine.y * lT );

	}


	//_______________________________________________________________________________________________________


	public bool PointInPolygon( float x, float y, List<float> polyX, List<float> polyY ){
		// Even-odd test: casts a ray from (x,y) toward smaller x and flips the result for each
		// edge it crosses. j trails i and starts at the last index, so the first edge checked is
		// the closing edge from the last vertex to the first. With no vertices the loop never runs
		// and the result is false.
		int i, j = polyX.Count - 1;
		bool lResult = false;

		for( i = 0; i < polyX.Count; i++ ) {
			// Half-open rule: an edge counts only if one end is strictly below y and the other at
			// or above it. A vertex exactly at height y is therefore counted once, and horizontal
			// edges never pass, which keeps the division below away from zero.
			if( polyY[i] < y && polyY[j] >= y ||  polyY[j] < y && polyY[i] >= y ) {
				// Computes the x where the edge meets the horizontal line through the point; the
				// result flips when that x lies left of the point. Example: square
				// (0,0),(10,0),(10,10),(0,10) and point (5,5). The right edge meets at x 10, not
				// left of 5; the left edge meets at x 0. One flip, so the point is inside.
				if(polyX[i] + (y - polyY[i] ) / (polyY[j] - polyY[i]) * (polyX[j] - polyX[i]) < x ){
					lResult = !lResult;
			    }
			}
			j = i;
		}
		return lResult;
	}


	//_______________________________________________________________________________________________________

	public bool InsidePolyWithTolerance(Vector2 pos, bool toleranceOnOutside = true){
		// Crossing count like PointInPolygon but with a vertical ray, and a point lying almost on
		// an outer edge returns toleranceOnOutside at once. Holes are not consulted. result is not
		// reset between outer polygons, so crossings from all of them add up into one even-odd
		// count.
		bool result = false;

		for(int i = 0; i < OuterPolys.Count; i++){
			SimplePoly outerPoly = OuterPolys[i];
			List<PolyVertex> polyPointArray = outerPoly.vertices; //cache it for a better performance
	
			PolyVertex testPoint = new PolyVertex(pos.x, pos.y, false);

			// Compared against a difference of squared lengths below, not against a distance.
			double tolerance = 0.8f;

			// Returns false at once, even if earlier outer polygons already flipped result.
			if(polyPointArray.Count < 3) { // we need at least 3 points to create a shape
				Debug.LogError("!---> CRIT ERROR: ComplexPoly: Trying to test a point inside a poly that has no more than 2 vertices" );
				return false;
			}

			// Starting from the last vertex makes the first edge the closing edge, last to first.
			PolyVertex prePointofPoly = polyPointArray[polyPointArray.Count - 1];

			// Squared distance from the edge start to the test point; it is carried over to the
			// next edge at the end of each iteration.
			float distPrePointPoly = Vector2.Distance(prePointofPoly.Position, testPoint.Position) 
									* Vector2.Distance(prePointofPoly.Position, testPoint.Position);

			for(int j = 0; j < polyPointArray.Count; j++) {
				PolyVertex curPoly = polyPointArray[j];

				float distCurPoint = Vector2.Distance(curPoly.Position, testPoint.Position) 
									* Vector2.Distance(curPoly.Position, testPoint.Position);

	            // Computes (d1 + d2) squared minus the squared edge length, where d1 and d2 are
	            // the point's distances to the edge ends. By the triangle inequality this is zero
	            // only on the segment. Example: edge length 10, point on it at distances 4 and 6
	            // gives 100 - 100 = 0, below 0.8. A point 1 unit off the middle gives about 104 -
	            // 100 = 4, which is not below.
	            if(distPrePointPoly + distCurPoint + 2.0 * Mathf.Sqrt(distPrePointPoly * distCurPoint ) - 
				   Vector2.Distance(curPoly.Position, prePointofPoly.Position) * 
				   Vector2.Distance(curPoly.Position, prePointofPoly.Position) < tolerance ) { //if this is the case, the point lies nearly on the side
	                return toleranceOnOutside;
			    }

		   		//if the testPoly "crosses" one of the sides
				Vector2 leftPoint;
				Vector2 rightPoint;
		    // Orders the edge ends by x. When both ends share the same x, the strict left.x test
		    // below can never pass, so vertical edges are never counted.
		    if( curPoly.x > prePointofPoly.x ) {
				leftPoint = prePointofPoly.Position;
				rightPoint = curPoly.Position;
			} else {
				leftPoint = curPoly.Position;
				rightPoint = prePointofPoly.Position;
			}


				// Counts the edge when the point's x falls in (left.x, right.x] and the point lies
				// below the edge line, so edges above the point are counted. The half-open x
				// interval counts a shared vertex once.
				if (leftPoint.x < testPoint.x && testPoint.x <= rightPoint.x && (testPoint.y - leftPoint.y) * 
				    (rightPoint.x - leftPoint.x) < (rightPoint.y - leftPoint.y) * (testPoint.x - leftPoint.x)){
					result = !result;
				}
				prePointofPoly = curPoly;

				// Keeps the current vertex's squared distance for its role as the next edge's
				// start, so it is not recomputed.
				distPrePointPoly = distCurPoint;
			}
		}

		return result;
	}
	

	//_______________________________________________________________________________________________________

	public bool CheckForCrossingSide(Vector2 start, Vector2 end){

		// Returns true as soon as segment start-end crosses any edge of any outer or hole polygon,
		// each closed by an edge from its last vertex back to the first. IntersectPoints reports
		// only strict interior crossings, so touching at an endpoint or running parallel or
		// collinear does not count.
		for(int i = 0; i < OuterPolys.Count; i++){
			SimplePoly gPoly = OuterPolys[i];

			for(int j = 0; j < gPoly.vertices.Count; j++){

				Vector2 sideStart = gPoly.vertices[j].Position;
				Vector2 sideEnd = gPoly.vertices[j].Position;

				if( j == (gPoly.vertices.Count - 1)){
					sideEnd = gPoly.vertices[0].Position;
				}else{
					sideEnd = gPoly.vertices[j+1].Position;
				}
				
				bool tIntersection = PathfindingUtils.IntersectPoints(start, end, sideStart, sideEnd);
				
				if(tIntersection){
					return true;
				}
			}
		}

		//check for holes
		for(int k = 0; k < HolePolys.Count; k++){
			SimplePoly gPoly = HolePolys[k];
			
			for(int m = 0; m < gPoly.vertices.Count; m++){
				
				Vector2 sideStart = gPoly.vertices[m].Position;
				Vector2 sideEnd = gPoly.vertices[m].Position;
				
				if( m == (gPoly.vertices.Count - 1)){
					sideEnd = gPoly.vertices[0].Position;
				}else{
					sideEnd = gPoly.vertices[m+1].Position;
				}
				
				bool lIntersection = PathfindingUtils.IntersectPoints(start, end, sideStart, sideEnd);
				
				if(lIntersection){
					return true;
				}
			}
		}

		return false;
	}


	//_______________________________________________________________________________________________________

	public bool PointInHole(Vector2 gPoint){


		// Same hole loop as PointInComplexPolygon, but reports membership instead of rejecting.
		// Outer polygons are not consulted, and with no holes the result is false.
		float lx = gPoint.x;
		float ly = gPoint.y;
		
		List<float> arrPolyX;
		List<float> arrPolyY;
		SimplePoly lPoly;
		
		//check if inside a hole
		for(int i=0; i < HolePolys.Count; i++){
			lPoly = HolePolys[i];
			arrPolyX = new List<float>();
			arrPolyY = new List<float>();
			
			for(int j=0; j < lPoly.vertices.Count; j++){
				arrPolyX.Add(lPoly.vertices[j].x);
				arrPolyY.Add(lPoly.vertices[j].y);
			}
			
			if(this.PointInPolygon(lx, ly, arrPolyX, arrPolyY )){
				return true;
			}
		}

		return false;
	}


	//_______________________________________________________________________________________________________


	public Vector2 GetClosestPointInPoly(Vector2 gPoint, bool fromHole){
		
		// Scans every edge of either the holes (fromHole) or the outer polygons, closing edges
		// included, and keeps the nearest point from GetClosestPointOnLine. LerpUnclamped with t
		// -0.05 then pushes the winner 5% of its distance further from gPoint. Example: gPoint
		// (0,0) and nearest point (10,0) give (10.5,0).
		float closestDist = 1000000000.0f;
		Vector2 currCandidate;
		
		Vector2?  result = null;
		
		// If the chosen list holds no vertices, result stays null and the later result.Value
		// throws InvalidOperationException.
		if(fromHole){
			for(int i = 0; i < HolePolys.Count; i++){
				SimplePoly tempPoly = HolePolys[i];
			
				for(int j = 0; j < tempPoly.vertices.Count; j++){

					if(j+1 < tempPoly.vertices.Count){
						currCandidate = GetClosestPointOnLine(tempPoly.vertices[j].Position, tempPoly.vertices[j+1].Position, gPoint);

						// The first candidate is always taken through the !HasValue branch, so the
						// starting closestDist never limits the result; ties keep the earlier
						// edge.
						if( result.HasValue && ( Vector2.Distance(currCandidate, gPoint) < closestDist )){
							closestDist = Vector2.Distance(currCandidate, gPoint);
							result = currCandidate;

						}else if(!result.HasValue){
							closestDist = Vector2.Distance(currCandidate, gPoint);
							result = currCandidate;

						}

					}else{
						currCandidate = GetClosestPointOnLine(tempPoly.vertices[j].Position, tempPoly.vertices[0].Position, gPoint);

						if( result.HasValue && ( Vector2.Distance(currCandidate, gPoint) < closestDist )){
							// Vector3.Distance on the implicitly widened vectors gives the same
							// value, since z is 0 for both.
							closestDist = Vector3.Distance(currCandidate, gPoint);
							result = currCandidate;
						}else if(!result.HasValue){
							closestDist = Vector2.Distance(currCandidate, gPoint);
							result = currCandidate;
						}
					}
				
				}
			}
			//lets make sure the closest point is really a bit inside the hole ^^
			result = Vector2.LerpUnclamped(result.Value, gPoint, -0.05f);
			
		}else{

			for(int n = 0; n < OuterPolys.Count; n++){
			for(int k = 0; k < OuterPolys[n].vertices.Count; k++){

				if(k+1 < OuterPolys[n].vertices.Count){

					currCandidate = GetClosestPointOnLine(OuterPolys[n].vertices[k].Position, OuterPolys[n].vertices[k+1].Position, gPoint);
					
					if( result.HasValue && ( Vector2.Distance(currCandidate, gPoint) < closestDist )){
						closestDist = Vector2.Distance(currCandidate, gPoint);
						result = currCandidate;
					}else if(!result.HasValue){
						closestDist = Vector2.Distance(currCandidate, gPoint);
						result = currCandidate;
					}

				}else{

					currCandidate = GetClosestPointOnLine(OuterPolys[n].vertices[k].Position , OuterPolys[n].vertices[0].Position, gPoint);
					
					if( result.HasValue && ( Vector2.Distance(currCandidate, gPoint) < closestDist )){
						closestDist = Vector2.Distance(currCandidate, gPoint);
						result = currCandidate;
					}else if(!result.HasValue){
						closestDist = Vector2.Distance(currCandidate, gPoint);
						result = currCandidate;
					}
				}
			}
			}

			//lets make sure the closest point is really a bit inside the outerpoly ^^
			result = Vector2.LerpUnclamped(result.Value, gPoint, -0.05f);
		}

		return result.Value;
	}
}


}
