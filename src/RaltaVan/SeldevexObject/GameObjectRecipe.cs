/*
 * Plain record of two item IDs and a result ID, all three set together by SetItemAuID.
 */
using UnityEngine;

namespace RaltaVan.SeldevexObject
{
	public class GameObjectRecipe
	{
		public string ItemAuID;
		public string ItemBuID;
		public string ResultUID;
		
		public GameObjectRecipe(){}

		public void SetItemAuID(string gAID , string gBID , string gResultID)
		{
			ItemAuID = gAID;
			ItemBuID = gBID;
            ResultUID = gResultID;
		}
	}
}
