/*
 * Pairs two polygon IDs with a list of points; the constructor keeps the caller's list, not a
 * copy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RaltaVan.Pathfinding{
public class PolyTransferPoints{

	public int PolyAID;
	public int PolyBID;
	public List<Vector2> pointArray;



	public PolyTransferPoints(List<Vector2> gPointArray, int gAID, int gBID){

		PolyAID = gAID;
		PolyBID = gBID;
		pointArray = gPointArray;
	}
}

}
