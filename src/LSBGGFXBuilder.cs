/*
 * Places one background image: it adds a LocationScreenBGFX component, gives it the configured
 * texture and sorting layer, names the GameObject after the image and positions it.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;

public class LSBGGFXBuilder : ObjectBuilder
{
    public StarlingImageSO toShowGFX;

    public override void BuildObject()
    {
        LocationScreenBGFX bgfx = LocationScreenBGFX.CreateAndAddLocationScreenBGFX(this.gameObject);
        bgfx.gfx.SetTexture(toShowGFX);
        gameObject.name = toShowGFX.name;
        bgfx.gfx.SetSortingLayerOfRenderer(this.sortingLayerName);
        // The position is pos scaled by deviceMulti, with z set to 0. For example, pos (100, 50)
        // with deviceMulti 2 gives (200, 100, 0).
        this.transform.localPosition = new Vector3(pos.x * this.deviceMulti, pos.y * this.deviceMulti);
    }
}
