/*
 * Rebuilds a PuppetObject on this GameObject from the configured atlas. BuildObject clears any
 * earlier puppet and children, then starts an asynchronous atlas load. OnLoaded then creates the
 * puppet, points it at the atlas data and applies the sorting layer to every child SpriteRenderer.
 * It finally removes the atlas manager component and renames the object, so calling BuildObject
 * again starts from a clean state.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;

public class PuppetObjectBuilder : ObjectBuilder
{
    [SerializeField]
    int _atlasNumber;

    [SerializeField]
    string _atlasName;

    [SerializeField]
    string _dataPath;

    [SerializeField]
    string _name;

    LSAtlasManager _atlasmgr;

    public override void BuildObject()
    {
        PuppetObject puppet = GetComponent<PuppetObject>();
        if (puppet)
        {
            // DestroyImmediate removes the component at once, not at the end of the frame, so the
            // steps that follow no longer see the old puppet.
            DestroyImmediate(puppet);
        }
        puppet = null;

        // remove child
        if (this.transform.childCount == 1)
        {
            // Only a single child is destroyed. When there are several, none are destroyed and
            // DetachChildren just unparents them.
            Transform child = this.transform.GetChild(0);
            if (child)
            {
                DestroyImmediate(child.gameObject);
            }
            child = null;
        }
        this.transform.DetachChildren();

        LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, _atlasNumber);
        _atlasmgr = LSAtlasManager.GetSharedAtlasManager();
        _atlasmgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
        // OnLoaded is registered before LoadAtlas starts, so the build continues only after the
        // load event arrives.
        _atlasmgr.LoadAtlas(false);
    }

    public virtual void OnLoaded(RaltaVan.Events.Event e)
    {
        PuppetObject puppet = PuppetObject.CreateAndAndPuppetObject(this.gameObject, _atlasmgr, _name, null, null);
        puppet.SetAtlasName(_atlasName, _dataPath);

        // Update sorting layer
        SpriteRenderer[] renderers = this.GetComponentsInChildren<SpriteRenderer>();

        // GetComponentsInChildren without arguments skips inactive objects, so renderers under an
        // inactive child keep their old sorting layer.
        foreach (SpriteRenderer render in renderers)
        {
            render.sortingLayerName = sortingLayerName;
        }

        // The atlas manager is destroyed only after the puppet and renderers are set up, so it is
        // still there while CreateAndAndPuppetObject and SetAtlasName run.
        DestroyImmediate(_atlasmgr);

        gameObject.name = _name;
    }

}
