/*
 * Serializable pairing of an integer y position with a scale factor.
 */
using System;

namespace RaltaVan.Pathfinding
{
	[Serializable]
	public class ScaleRegionLimiter
	{
		public int YPos;
		public float ScaleFactor;

		public ScaleRegionLimiter(int gYPos, float gScaleFactor)
		{
			YPos = gYPos;
			ScaleFactor = gScaleFactor;
		}
	}
}
