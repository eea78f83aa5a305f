/*
 * Event that carries an inventory item ID. The constants are the type strings used for selecting,
 * deselecting, adding, removing and combining items, and listeners must match them exactly.
 */
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.Interface.Inventory
{
	public class ItemEvent : RaltaVan.Events.Event 
	{
		public const string EVENT_TYPE_SELECTED = "itemSelected";
		public const string EVENT_TYPE_DESELECTED = "itemDEselected";

		public const string EVENT_TYPE_ADDITEM = "addItemToInventory";
		public const string EVENT_TYPE_REMOVEITEM = "removeItemFromInv";
		public const string EVENT_TYPE_CHECKCOMBINATION = "checkItemCombination";
		public const string EVENT_TYPE_FIRST_ITEM_SElECTED = "firstItemSelected";

        public string itemID;

		/**
		 * @constructor
		 */ 
		public ItemEvent(string type, string gItemID, bool bubbles = false)
		{
            this.type = type;
            itemID = gItemID;
            this.bubbles = true;
		}
	}
}
