/*
 * Inventory button that keeps, from its constructor, whether it is the left-hand one.
 */
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.Interface.Inventory
{
	public class ItemContainerButton : InterfaceButton 
	{
		bool isLeft;

		/**
		 * @constructor
		 */ 
		public ItemContainerButton(Texture gTexture, bool gLeft)
		{
			isLeft = gLeft;
		}
	}
}
