/*
 * Switches an interactive area on or off, working out from the area id which location screen it
 * belongs to, then updating either the live screen or that screen's saved state before completing
 * the step.
 */
using System;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Interface;

namespace RaltaVan.Script.ScriptType
{
	public class ScriptModifyIA : ScriptStep
	{
		private string interactiveAreaID = null;
		private bool state;
		
		private ScriptModifyIA(string gIAID, bool gState)
		{
			
		}
		
		private ScriptModifyIA()
		{
			
		}

		public static ScriptModifyIA CreateAndAddScriptModifyIa(GameObject owner,string gIAID, bool gState)
		{
			ScriptModifyIA mod = owner.AddComponent<ScriptModifyIA>();
			
			mod.interactiveAreaID = gIAID;
			mod.state = gState;
			
			return mod;
		}
		
		public override bool ExecuteStep()
		{
			LocationScreen.LocationScreen curLs = GameContainer.GetGC().ActLS;
			
			if(curLs == null)
			{
				return false;
			}
			
			// The screen id is rebuilt from the area id: for example IA_123.4 gives 123.4 after
			// the underscore, 123 after the dot, and LS123. The length check only logs; execution
			// continues either way.
			string idNumber = interactiveAreaID.Split('_')[1];
			if(idNumber.Length < 3)
			{
				Debug.Log("!---> CRITICAL ERROR: AFScriptModifyIA: idNuber too short!");
			}
			idNumber = idNumber.Split('.')[0];
			string lsNumber = "LS" + idNumber;
			
			if(lsNumber == curLs.lsID)
			{
				curLs.SetActiveStateForHotspotWithID(interactiveAreaID, state);
			}
			else
			{
				Debug.Log("CAUTION: UNSTABLE! IF THERE'S NO STATE YET - DUMMY DATA WILL GET INTO MEMORY!");
				GameStateLSSet gsSet = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsNumber);
				gsSet.SetIAWithID(interactiveAreaID, state);
			}
			
			StepCompleted();
			return true;
		}
	}
}
