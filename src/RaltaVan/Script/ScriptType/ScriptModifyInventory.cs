/*
 * Adds or removes one inventory item as a script step and waits for the interface animation before
 * finishing. ExecuteStep clears an open dialogue input layer, opens the inventory, subscribes to
 * interfaceAnimComplete and then starts the item change. The handler unsubscribes, closes and
 * resets the inventory, and completes the step.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Interface;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// This script step will trigger the interface animation.
	/// </summary>
	public class ScriptModifyInventory : ScriptStep
	{
		private ModifyType modType;
		private string itemID;
		
		private ScriptModifyInventory(ModifyType gModType, string gItemID)
		{
			
		}
		
		private ScriptModifyInventory()
		{
			
		}
		
		public static ScriptModifyInventory CreateAnddAddScriptModifyInventory(GameObject owner, ModifyType gModType, string gItemID)
		{
			ScriptModifyInventory mod = owner.AddComponent<ScriptModifyInventory>();
			
			mod.modType = gModType;
			mod.itemID = gItemID;
			
			// Always set here, so the completion handler always resets and hides the inventory.
			mod.isLastOne = true;
			
			return mod;
		}
		
		public override bool ExecuteStep()
		{
			//Kill possibly opened dialogue;
			
			RewiredExtension.RewiredStack r = RewiredExtension.RewiredStack.GetStack();
			
			if(r.GetCurrentElement() != null)
			{
				// Only a dialogue map on top of the input stack is popped; other input layers
				// stay.
				if(r.GetCurrentElement().ContainsMap("Dialogue"))
				{
					r.Pop();
				}
			}
			
			
			GameContainer.GetGC().ActInterface.ShowInterfaceWithID(InterfaceType.INVENTORY, false);
			GameContainer.GetGC().ActInterface.actItemCont.DeselectAllItems();
			
			if(GameContainer.GetGC().ActLS.actInterfaceManager.animating)
			{
				GameContainer.GetGC().ActLS.actInterfaceManager.RemoveAllHotspots();
			}
			
			switch(modType)
			{
				case ModifyType.AddItem:
					// The listener is attached before the item change starts; StepCompleted is
					// only reached through InterfaceAnimComplete.
					GameContainer.GetGC().ActInterface.AddEventListener<Event>("interfaceAnimComplete", InterfaceAnimComplete);
					GameContainer.GetGC().ActInterface.AddItemToInvByItemID(itemID);
				break;
				case ModifyType.RemoveItem:
					GameContainer.GetGC().ActInterface.AddEventListener<Event>("interfaceAnimComplete", InterfaceAnimComplete);
					GameContainer.GetGC().ActInterface.RemoveItemFromInvByItemID(itemID);
				break;
				default:
					Debug.Log("COULD NOT FIND MOD TYPE!");
					// An unknown type returns false with no listener attached and the step left
					// uncompleted.
					return false;
			}
			return true;
		}
		
		public void InterfaceAnimComplete(Event e)
		{		
			GameContainer.GetGC().ActInterface.RemoveListener<Event>("interfaceAnimComplete", InterfaceAnimComplete);
			if(isLastOne)
			{
				GameContainer.GetGC().ActInterface.actItemCont.ResetContainer();
				GameContainer.GetGC().ActInterface.HideInterfaceWithID(InterfaceType.INVENTORY);
			}
			StepCompleted();
		}
	}
}
