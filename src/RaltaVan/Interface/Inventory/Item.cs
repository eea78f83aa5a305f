/*
 * Inventory item component: SetItem loads the icon sprite for the ID from shared interface data,
 * shows it at native size scaled to 0.65, and caches the description, RectTransform and parent
 * ItemSlot. Each enable starts a coroutine that reapplies native size at frame end, so SetItem
 * must have assigned itemIcon by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using RaltaVan.SeldevexObject;
namespace RaltaVan.Interface.Inventory
{
	//represents an item in an inventory screen
	public class Item : MonoBehaviour
	{
		public bool selected;
		public string itemID;
		public string itemDesc;
		public RectTransform rectT;
		public ItemSlot actSlot;

		private Image itemIcon;

		private void OnEnable()
		{
			StartCoroutine(SetSize());
		}

		//setup the item 
		public void SetItem(string gID)
		{
			this.itemID = gID;
			itemIcon= GetComponent<Image>();
			itemIcon.sprite=InterfaceGlobalData.GetSharedGameDataInstance().GetItemTexture(gID);
			itemIcon.SetNativeSize();
			itemIcon.transform.localScale=Vector3.one*0.65f;
			// This runs after itemID is assigned, because GetItemDesc looks the description up by
			// that key.
			itemDesc=GetItemDesc();
			rectT = GetComponent<RectTransform>();
			actSlot=GetComponentInParent<ItemSlot>();
		}

		//returns the description of this item
		public string GetItemDesc()
		{
			return GameObjectDataContainer.GetSharedDataInstance().GetDataSetForKey(itemID).GetDescForObj();
		}

		//resize the icon
		private IEnumerator SetSize()
		{
			yield return new WaitForEndOfFrame();
			itemIcon.SetNativeSize();
		}

	}
}
