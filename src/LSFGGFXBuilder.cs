/*
 * Attaches a LocationScreenFGFX component to this object, shows the assigned image on its sorting
 * layer, renames the object after the image and places it at pos times deviceMulti.
 */
using UnityEngine;

using RaltaVan.LocationScreen;
using RaltaVan.Animation;
using RaltaVan;

public class LSFGGFXBuilder : ObjectBuilder
{
	public StarlingImageSO toShowGFX;

	public override void BuildObject ()
	{
		LocationScreenFGFX lsFGFX = LocationScreenFGFX.CreateAndAddLocationScreenFGFX (this.gameObject);
		lsFGFX.gfx.SetTexture (toShowGFX);
		this.gameObject.name = toShowGFX.name;
		lsFGFX.gfx.SetSortingLayerOfRenderer (this.sortingLayerName);

		this.transform.localPosition = new Vector3 (this.pos.x * this.deviceMulti, this.pos.y * this.deviceMulti, 0);
	}
}
