/*
 * Factory that adds a LocationScreenFGFX component to the owner and runs the inherited Init, which
 * builds its child image.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

namespace RaltaVan.LocationScreen
{
	public class LocationScreenFGFX : LocationScreenBackgroundGFX
	{
		public static LocationScreenFGFX CreateAndAddLocationScreenFGFX(GameObject owner)
		{
			LocationScreenFGFX locationScreenFGFX = owner.AddComponent<LocationScreenFGFX>();
			locationScreenFGFX.Init();
			return locationScreenFGFX;
		}
	}
}
