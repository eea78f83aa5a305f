/*
 * Base for the location-screen graphics layers: Init registers the id "bgID" and attaches a child
 * "gfx" object whose StarlingImage is exposed through gfx.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

namespace RaltaVan.LocationScreen
{
	public class LocationScreenBackgroundGFX : GeneralGameObject
	{
		public StarlingImage gfx;

		public LocationScreenBackgroundGFX() : base("bgID")
		{
		}

		protected void Init()
		{
			base.Init("bgID");
			GameObject owner = new GameObject("gfx");
			this.gfx = owner.AddComponent<StarlingImage>();
			base.AddChild(owner, false);
		}
	}
}
