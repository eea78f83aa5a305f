/*
 * Builds an animated MovieClip on this GameObject: BuildObject first loads a texture atlas from
 * Resources, then passes the textures that atlas.GetTextures returns for animFrames to
 * MovieClip.CreateAndAddMovieClip, and ResetObject tears the result down again.
 */
using System;
using UnityEngine;
using RaltaVan;
using System.Collections.Generic;
using RaltaVan.Starling;

public class AnimationBuilder : ObjectBuilder
{
	
	[SerializeField]
	private String animFrames;
	
	[SerializeField]
	private String atlasName; //starling atlas
	private TextureAtlas atlas;

	public AnimationBuilder() : base()
	{
	}
	
	public override void ResetObject ()
	{
		DestroyImmediate(animHandlerGO);
		DestroyImmediate(GetComponent<RaltaVan.LocationScreen.LSAtlasManager>());
	}
	
	private void LoadAtlas()
	{
		String pathAtlas = "Texture/Imported/"+atlasName;
		List<StarlingImageSO> list = new List<StarlingImageSO>();
		Debug.Log("Loading Atlas with name: "+atlasName);
		var textAsset = Resources.Load<TextAsset>(pathAtlas + "/contents");
		// The contents asset lists image names separated by ';'; an empty entry, for example from
		// a trailing ';', becomes a load of pathAtlas + "/".
		string[] stringArray = textAsset.text.Split(';');
		foreach(String key in stringArray)
		{
			list.Add(Resources.Load<StarlingImageSO>(pathAtlas + "/" + key));
		}
		atlas = new TextureAtlas(list);
	}

	public override void BuildObject ()
	{
		LoadAtlas();
		BuildAnim();
	}
	
	public void BuildAnim()
	{
		MovieClip animation = MovieClip.CreateAndAddMovieClip(this.gameObject, atlas.GetTextures(animFrames), 12);
	}
}
