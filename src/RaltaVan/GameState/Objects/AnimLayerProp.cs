using System;
using System.Collections.Generic;

namespace RaltaVan.GameState.Objects
{
	/// <summary>
	/// Hidden layer names per animation, held once each.
	/// </summary>
	[System.Serializable]
	public class AnimLayerProp: GameStateGeneralObject
		//	This class is used to store and hold state information about animations levels
		//	in the current LS.  If an anim level has been hidden it is stored and the hidden
		//	levels are stored in the hiddenLayers list.
	{
		private List<String> hiddenLayers;
		
		public AnimLayerProp(string gAnimID = null) : base(gAnimID)
		{
			hiddenLayers = new List<String>();
		}
		
		/// <summary>
		/// Returns false without changing state when the layer is already hidden.
		/// </summary>
		public bool AddHiddenLayerName(String gLayerName)
		{
			if (hiddenLayers.Contains (gLayerName))
			{
				return false;
			}
			GsState = LS_GS_WRITTEN;
			hiddenLayers.Add (gLayerName);
			return true;
		}
		
		public bool CheckForHiddenLayer(String gLayerName)
		{
			return hiddenLayers.Contains (gLayerName);
		}
		
		/// <summary>
		/// Marks the object written even when the name was not in the list.
		/// </summary>
		public bool RemoveHiddenLayerName(String gLayerName)
		{
			GsState = LS_GS_WRITTEN;
			return hiddenLayers.Remove (gLayerName);
		}
		
		/// <summary>
		/// Keeps the given list itself rather than a copy.
		/// </summary>
		public void SetHiddenLayersArray (List<String> gLayersArray)
		{
			hiddenLayers = gLayersArray;
		}
	}
}
