/*
 * Holds a scroll position ID and its x coordinate, scaled by the device multiplier and rounded.
 */
using UnityEngine;

namespace RaltaVan.LocationScreen
{
	public class ScrollToPos : Object
	{
		public int scrollPosID;
		public int scrollPosX;

		public ScrollToPos ( int gScrollPosID, int gScrollPos )
		{
			
			scrollPosID = gScrollPosID;
			scrollPosX = (int)( Mathf.Round( gScrollPos * SeldevexContainer.GetTheSeldevex().DeviceMultiplier ) );
		}

	}
}
