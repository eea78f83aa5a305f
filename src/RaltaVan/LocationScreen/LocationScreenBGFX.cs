/*
 * Factory that adds a LocationScreenBGFX component to the owner and runs the inherited Init, which
 * builds its child image.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

namespace RaltaVan.LocationScreen
{
	public class LocationScreenBGFX : LocationScreenBackgroundGFX
	{
		public static LocationScreenBGFX CreateAndAddLocationScreenBGFX(GameObject owner)
		{
			LocationScreenBGFX locationScreenBGFX = owner.AddComponent<LocationScreenBGFX>();
			locationScreenBGFX.Init();
			return locationScreenBGFX;
		}
	}
}
