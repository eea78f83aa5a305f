/*
 * Shows or hides one panel of the interface container as a script step, turning a text name from
 * the script into an interface type when the step is created. ExecuteStep asks the active
 * container to show or hide that type and completes the step at once, without waiting for any
 * animation. The two callback methods remove an interfaceAnimComplete listener and complete the
 * step when called.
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
	public class ScriptModifyInterface : ScriptStep
	{
		private string interfaceTypeString;
		private InterfaceType interfaceType;
		private bool show;
		
		private ScriptModifyInterface(string gInterfaceType, bool gShow)
		{
			
		}
		
		private ScriptModifyInterface()
		{
			
		}
		
		public static ScriptModifyInterface CreateAnddAddScriptModifyInterface(GameObject owner, string gInterfaceType, bool gShow)
		{
			ScriptModifyInterface mod = owner.AddComponent<ScriptModifyInterface>();
			
			mod.interfaceTypeString = gInterfaceType;
			switch(mod.interfaceTypeString)
			{
				case "FluteNose":
					mod.interfaceType = InterfaceType.FLUTE_NOSE;
				break;
				case "MechControl":
					mod.interfaceType = InterfaceType.MECH_CTRL;
				break;
				case "Inventory":
					mod.interfaceType = InterfaceType.INVENTORY;
				break;
				case "CloseUp":
					mod.interfaceType = InterfaceType.CLOSE_UP;
				break;
				case "CloseUpBook":
					mod.interfaceType = InterfaceType.BOOK;
				break;
				// An unknown name is logged and falls back to the inventory, so the step still
				// targets a real panel.
				default:
					Debug.Log("AFScriptModifyInterface: !ERROR! Wrong Interfacetype given: " + mod.interfaceTypeString);
					mod.interfaceType = InterfaceType.INVENTORY;
				break;
			}
			
			mod.show = gShow;
			return mod;
		}
		
		public override bool ExecuteStep()
		{
			InterfaceContainer c = GameContainer.GetGC().ActInterface;
			
			if(c == null)
			{
				// Without an active container the step returns false and is not completed.
				return false;
			}
			
			if(show)
			{
				Debug.Log("Try to show interface with id {0}".F(interfaceType.ToString()));
				c.ShowInterfaceWithID(interfaceType, true);
				StepCompleted();
			}
			else
			{
				c.HideInterfaceWithID(interfaceType);
				StepCompleted();
			}
			
			return true;
		}
		
		public void InterfaceModded(Event e)
		{
			this.RemoveListener<Event>("interfaceAnimComplete", InterfaceModded);
			StepCompleted();
		}
		
		public void DialogueExied()
		{
			this.RemoveListener<Event>("interfaceAnimComplete", InterfaceModded);
			StepCompleted();
		}
	}
}
