/*
 * Factory that adds a LocationScreenMGFX component to the owner and runs the inherited Init, which
 * builds its child image.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

namespace RaltaVan.LocationScreen
{
	public class LocationScreenMGFX : LocationScreenBackgroundGFX
	{
		public static LocationScreenMGFX CreateAndAddLocationScreenMGFX(GameObject owner)
		{
			LocationScreenMGFX locationScreenMGFX = owner.AddComponent<LocationScreenMGFX>();
			locationScreenMGFX.Init();
			return locationScreenMGFX;
		}
	}
}
