/*
 * Extends GFXObject with the playing animation, a skin name and one AnimLayerProp per animation ID
 * recording hidden layers. Every hidden-layer method finds the entry by a linear search on
 * ObjectID; adding a layer and GetLayerPropForAnimID create the entry when none matches, while the
 * check and remove methods return false in that case.
 */
using System;
using System.Collections.Generic;

namespace RaltaVan.GameState.Objects
{
	[System.Serializable]
	public class CharObject : GFXObject
	{
		public String PlayingAnim;
		/// <summary>
		/// One entry per animation ID, since entries are only added when the search finds no match.
		/// </summary>
		private List<AnimLayerProp> animLayerProperties;
		public String currentSkin = String.Empty;

		public CharObject (string gID = null, string gCurrLayer = null, bool gOS = false, string gPA = null,
		                   		string currentSkin = "") : base(gID, gCurrLayer, gOS)
		{
			PlayingAnim = gPA;
			this.currentSkin = currentSkin;
			animLayerProperties = new List<AnimLayerProp> ();
		}
		
		public void SetPlayingAnim(String gPlayingAnim)
		{
			if (PlayingAnim != null)
			{
				PlayingAnim = null;
			}
			PlayingAnim = gPlayingAnim;
		}
		
		/// <summary>
		/// Returns false only when the layer is already hidden for an existing animation; a new
		/// animation entry always yields true.
		/// </summary>
		public bool AddHiddenLayerName(String gLayerName, String animID)
		{
			AnimLayerProp currAnimProps;
			for (int i = 0; i < animLayerProperties.Count; i++)
			{
				currAnimProps = animLayerProperties[i];
				if (currAnimProps.ObjectID == animID)
				{
					return currAnimProps.AddHiddenLayerName(gLayerName);
				}
			}
			currAnimProps = new AnimLayerProp (animID);
			currAnimProps.AddHiddenLayerName(gLayerName);
			animLayerProperties.Add(currAnimProps);
			return true;
		}
		
		public bool CheckForHiddenLayer(String gLayerName, String animID)
		{
			AnimLayerProp currAnimProps;
			for (int i = 0; i < animLayerProperties.Count; i++)
			{
				currAnimProps = animLayerProperties[i];
				if (currAnimProps.ObjectID == animID)
				{
					return currAnimProps.CheckForHiddenLayer(gLayerName);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Never returns null: an unknown ID gets a new empty entry that is kept in the list.
		/// </summary>
		public AnimLayerProp GetLayerPropForAnimID(String gAnimID)
		{
			AnimLayerProp currAnimProps;
			for (int i = 0; i < animLayerProperties.Count; i++)
			{
				currAnimProps = animLayerProperties[i];
				if (currAnimProps.ObjectID == gAnimID)
				{
					return currAnimProps;
				}
			}
			currAnimProps = new AnimLayerProp (gAnimID);
			animLayerProperties.Add(currAnimProps);
			return currAnimProps;
		}
		
		public bool RemoveHiddenLayerName(String gLayerName, String animID)
		{
			AnimLayerProp currAnimProps;
			for (int i = 0; i < animLayerProperties.Count; i++)
			{
				currAnimProps = animLayerProperties[i];
				if (currAnimProps.ObjectID == animID)
				{
					return currAnimProps.RemoveHiddenLayerName(gLayerName);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Stores the given list reference, so later changes by either side are shared.
		/// </summary>
		public void SetAnimLayerPropertiesArray (List<AnimLayerProp> gArray)
		{
			animLayerProperties = gArray;
		}
	}
}
