/*
 * A lazily created singleton that loads item descriptions through an ItemScriptHandler and indexes
 * them by GoID in dataSet as GameObjectData entries. The constructor loads either one inventory
 * file in prototype mode or three description files otherwise; ResetItemScriptHandler rebuilds the
 * handler from the three-file set. Item scripts are started or checked through the same handler.
 * Lookups for unknown keys return a placeholder instead of failing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using RaltaVan.Script.ScriptElements;

namespace RaltaVan.SeldevexObject
{	
	public class GameObjectDataContainer
	{
		private Dictionary<string, GameObjectData> dataSet;
		private List<object> recipeSet;		
		public ItemScriptHandler itemScriptHandler;

		/// <summary>
		/// Set only by GetSharedDataInstance; the constructor throws once it is set, so after the
		/// first shared access a direct new fails.
		/// </summary>
		private static GameObjectDataContainer sharedDataInstance = null;

		public GameObjectDataContainer()
		{
			if (sharedDataInstance != null)
			{
				throw new Exception("Only one Singleton instance should be instantiated");
			}
			
			dataSet = new Dictionary<string, GameObjectData>();
			recipeSet = new List<object>();
			
			// In prototype mode the single inventory file is chosen by enSwitch; otherwise three
			// description files are added under the keys CH_00, CH_10 and CH_20.
			if(SeldevexContainer.GetTheSeldevex().prototype)
			{
                itemScriptHandler = SeldevexContainer.GetTheSeldevex().enSwitch ? ItemScriptHandler.CreateAndAddItemScriptHandler(new GameObject("ItemScriptHandler"), "Data/Scripting/IT_Inventar_03_ENG.xml") : ItemScriptHandler.CreateAndAddItemScriptHandler(new GameObject("ItemScriptHandler"), "Data/Scripting/IT_Inventar.xml");
			}
			else
			{
				itemScriptHandler = ItemScriptHandler.CreateAndAddItemScriptHandler(new GameObject("ItemScriptHandler"), null);
				itemScriptHandler.AddItemDescFile("Data/Scripting/IT_Inventar_Robert.xml", "CH_00");
				itemScriptHandler.AddItemDescFile("Data/Scripting/IT_Inventar_Laura.xml", "CH_10");
				itemScriptHandler.AddItemDescFile("Data/Scripting/IT_Inventar_Hack.xml", "CH_20");
			}
			// All three containers feed one dictionary keyed by GoID, so an ID present in more
			// than one keeps the description from the last loop that contains it.
			foreach(ScriptGameObjectContainer lSgc in itemScriptHandler.RobertItemGoContainer.Values)
			{
				GameObjectData lGod = new GameObjectData(lSgc.GoID, GameObjectData.INV_ITEM);
				lGod.SetObjectDesc(lSgc.Description);
				dataSet[lGod.GoID] = lGod;
			}
			
			foreach(ScriptGameObjectContainer lSgc in itemScriptHandler.LauraItemGoContainer.Values)
			{
				GameObjectData lGod = new GameObjectData(lSgc.GoID, GameObjectData.INV_ITEM);
				lGod.SetObjectDesc(lSgc.Description);
				dataSet[lGod.GoID] = lGod;
			}
			
			foreach(ScriptGameObjectContainer lSgc in itemScriptHandler.HackItemGoContainer.Values)
			{
				GameObjectData lGod = new GameObjectData(lSgc.GoID, GameObjectData.INV_ITEM);
				lGod.SetObjectDesc(lSgc.Description);
				dataSet[lGod.GoID] = lGod;
			}
		}
		/// <summary>
		/// Expects an existing instance; afterwards the next GetSharedDataInstance builds a new
		/// container and reloads the item files.
		/// </summary>
		public static void DestroyInstance()
		{
			sharedDataInstance.itemScriptHandler.DestroyInstance();
			sharedDataInstance = null;
		}
		
		/// <summary>
		/// Does nothing when no handler exists. dataSet is not cleared, so entries whose GoIDs are
		/// not reloaded keep their old descriptions, while reloaded ones are overwritten.
		/// </summary>
		public void ResetItemScriptHandler()
		{
			if(itemScriptHandler != null)
			{
				itemScriptHandler.DestroyInstance();
                itemScriptHandler = ItemScriptHandler.CreateAndAddItemScriptHandler(new GameObject("ItemScriptHandler"), null);
				itemScriptHandler.AddItemDescFile("Data/Scripting/IT_Inventar_Robert.xml", "CH_00");
				itemScriptHandler.AddItemDescFile("Data/Scripting/IT_Inventar_Laura.xml", "CH_10");
				itemScriptHandler.AddItemDescFile("Data/Scripting/IT_Inventar_Hack.xml", "CH_20");

				foreach(ScriptGameObjectContainer lSgc in itemScriptHandler.RobertItemGoContainer.Values)
				{
					GameObjectData lGod = new GameObjectData(lSgc.GoID, GameObjectData.INV_ITEM);
					lGod.SetObjectDesc(lSgc.Description);
					dataSet[lGod.GoID] = lGod;
				}
				
				foreach(ScriptGameObjectContainer lSgc in itemScriptHandler.LauraItemGoContainer.Values)
				{
					GameObjectData lGod = new GameObjectData(lSgc.GoID, GameObjectData.INV_ITEM);
					lGod.SetObjectDesc(lSgc.Description);
					dataSet[lGod.GoID] = lGod;
				}
				
				foreach(ScriptGameObjectContainer lSgc in itemScriptHandler.HackItemGoContainer.Values)
				{
					GameObjectData lGod = new GameObjectData(lSgc.GoID, GameObjectData.INV_ITEM);
					lGod.SetObjectDesc(lSgc.Description);
					dataSet[lGod.GoID] = lGod;
				}
			}
		}
		public static GameObjectDataContainer GetSharedDataInstance()
        {
            return sharedDataInstance ?? (sharedDataInstance = new GameObjectDataContainer());
        }
		
		public void HandleItemScriptWithScriptID(string gScriptID)
		{
			// The player's walk is cancelled before the item script block starts.
			GameContainer.GetGC().ActLS.CancelPlayerWalk();
			itemScriptHandler.StartScriptBlockWithID(gScriptID, false);
		}
		
		public bool CheckItemScriptWithScriptID(string gScriptID)
		{
			return itemScriptHandler.CheckScriptBlockID(gScriptID);
		}
		
		/// <summary>
		/// Unknown keys get a new placeholder with an empty ID, type 0 and description "N/A". It is
		/// not stored, so every miss returns a fresh object.
		/// </summary>
		public GameObjectData GetDataSetForKey(string gKey)
		{
			GameObjectData lGod = null;
			if(!dataSet.TryGetValue(gKey, out lGod))
			{
				lGod = new GameObjectData(string.Empty, 0);
				lGod.SetObjectDesc("N/A");
			}
			return lGod;
		}
	}
}
