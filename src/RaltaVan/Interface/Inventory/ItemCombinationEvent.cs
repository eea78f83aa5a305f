using UnityEngine;
using RaltaVan.Events;
namespace RaltaVan.Interface.Inventory
{
    //add the custom event
	public class ItemCombinationEvent : RaltaVan.Events.Event 
	{
		/// <summary>
		/// Listeners tell a successful combination from a failed one by these two type strings.
		/// </summary>
		public static string EVENT_TYPE_COMBINATION_SUCCESSFUL = "itemCombinationSuccessful";
		public static string EVENT_TYPE_COMBINATION_FAIL = "itemCombinationFail";

		//the response text
		public string text;
		//the itemID for the image
		public int itemID;

		public ItemCombinationEvent(string type,string gText,int gItemID,bool bubbles=false) : base(type,bubbles)
		{
			text=gText;
			itemID=gItemID;
		}
	}
}
