/*
 * Stores walk-area data as a ScriptableObject asset: outer polygons, inner holes, scale region
 * limiters, entry points and trigger areas, each list with its own count field, plus a reference
 * to a WalkContainer.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.LocationScreen;
using RaltaVan.Pathfinding;

[System.Serializable]
public class WalkContainerData : ScriptableObject
{

	public int OuterPolyCount;
	public List<SimplePoly> OuterPolys;
	public int innerHoleCount;
	public List<SimplePoly> InnerHoles;

	public int scaleRegionLimitersCount;
	public List<ScaleRegionLimiter> scaleRegionLimiters;
	
	public int entryPointsCount;
	public List<LSEntryPoint> entryPoints;
	public string triggerAreaID;
	public int triggerAreaCount;
	public List<RaltaVan.SeldevexObject.TriggerArea> triggerArea;
	
	public WalkContainer actWalkContainer;

	public WalkContainerData(WalkContainer gWC)
	{
		actWalkContainer = gWC;
	}

	

	/// <summary>
	/// Indexes OuterPolys directly; an _id outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	public SimplePoly GetWalkAreaPolys(int _id)
	{
        return OuterPolys[_id];
	}

  
}
