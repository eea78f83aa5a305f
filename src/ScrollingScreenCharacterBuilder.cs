/*
 * Builds a nine-layer ScrollingScreenCharacter on this GameObject. BuildObject loads a Starling
 * atlas from Resources, and BuildAnim then creates one MovieClip per body part, each on a new
 * GameObject named after its texture prefix. Each clip is handed to AddLayer, which parents and
 * pauses it.
 */
using System;
using RaltaVan;
using RaltaVan.LocationScreen;
using UnityEngine;
using System.Collections.Generic;
using RaltaVan.Screen.StartScreen;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class ScrollingScreenCharacterBuilder : ObjectBuilder
{

	[SerializeField]
	private String atlasName; //starling atlas
	private TextureAtlas atlas;

	public ScrollingScreenCharacterBuilder() : base()
	{
	}
		
	private void LoadAtlas()
	{
		String pathAtlas = "Texture/Imported/"+atlasName;
		List<StarlingImageSO> list = new List<StarlingImageSO>();
		Debug.Log("Loading Atlas with name: "+atlasName);
		var textAsset = Resources.Load<TextAsset>(pathAtlas + "/contents");
		// contents holds ';'-separated image names, each loaded from the same Resources folder,
		// and an empty entry loads pathAtlas + "/".
		string[] stringArray = textAsset.text.Split(';');
		foreach(String key in stringArray)
		{
			list.Add(Resources.Load<StarlingImageSO>(pathAtlas + "/" + key));
		}
		atlas = new TextureAtlas(list);
	}

	public override void BuildObject ()
	{
		// The atlas must be loaded first, because BuildAnim reads atlas for every layer.
		LoadAtlas();
		BuildAnim();
	}
	
	private void BuildAnim()
	{
		ScrollingScreenCharacter sscharacter = ScrollingScreenCharacter.CreateAndAddSSChar(this.gameObject);
		// The count 9 must match the AddLayer calls below: a layer at position 10 would fall
		// outside the array, and a missing one would leave a null slot for PlayAnim.
		sscharacter.Setup(9);
		
		MovieClip animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_tail_"), atlas.GetTextures("C14_A01_P02_tail_"), 12);
		// Positions run from 1 to 9 in the order of these calls and fill layers[0] to layers[8],
		// which is the order in which PlayAnim registers and starts the clips.
		sscharacter.AddLayer(animation, 1);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_footR_"), atlas.GetTextures("C14_A01_P02_footR_"), 12);
		sscharacter.AddLayer(animation, 2);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_footL_"), atlas.GetTextures("C14_A01_P02_footL_"), 12);
		sscharacter.AddLayer(animation, 3);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_belly_"), atlas.GetTextures("C14_A01_P02_belly_"), 12);
		sscharacter.AddLayer(animation, 4);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_footLFront_"), atlas.GetTextures("C14_A01_P02_footLFront_"), 12);
		sscharacter.AddLayer(animation, 5);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_footRFront_"), atlas.GetTextures("C14_A01_P02_footRFront_"), 12);
		sscharacter.AddLayer(animation, 6);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_head_"), atlas.GetTextures("C14_A01_P02_head_"), 12);
		sscharacter.AddLayer(animation, 7);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_eyes_"), atlas.GetTextures("C14_A01_P02_eyes_"), 12);
		sscharacter.AddLayer(animation, 8);
		
		animation = MovieClip.CreateAndAddMovieClip(new GameObject("C14_A01_P02_tounge_"), atlas.GetTextures("C14_A01_P02_tounge_"), 12);
		sscharacter.AddLayer(animation, 9);
	}
}
