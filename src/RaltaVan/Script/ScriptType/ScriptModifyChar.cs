/*
 * Shows or hides a character as a script step. When the target screen is the active one it acts on
 * the live location screen; otherwise it rewrites that screen's saved character state. The factory
 * adds the component to a GameObject and fills its fields. ExecuteStep then reads the active
 * screen from the game container, branches on the action and marks the step completed. When no
 * screen is active it returns false without completing.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using Objects = RaltaVan.GameState.Objects;
using RaltaVan.LocationScreen;
using RaltaVan.Interface;

namespace RaltaVan.Script.ScriptType
{
	public class ScriptModifyChar : ScriptStep
	{
		private string charID = null;
		private string lsID = null;
		private ObjectAction objAction;
		
		private ScriptModifyChar(string gChar, ObjectAction gAction, string gLSID)
		{
			
		}

		private ScriptModifyChar()
		{
			
		}
		
		public static ScriptModifyChar CreateAndAddScriptModifyChar(GameObject owner,string gChar, ObjectAction gAction, string gLSID)
		{
			ScriptModifyChar mod = owner.AddComponent<ScriptModifyChar>();
			
			mod.charID = gChar;
			mod.objAction = gAction;
			// A null screen id is replaced so the later comparison with the active screen's id
			// always has a string to compare.
			mod.lsID = gLSID ?? "ERROR";
			
			return mod;
		}

		public override bool ExecuteStep()
		{
			LocationScreen.LocationScreen curLs = GameContainer.GetGC().ActLS;
			
			if(curLs == null)
			{
				return false;
			}
			
			switch(objAction)
			{
				case ObjectAction.Remove:
				
					if(lsID == curLs.lsID)
					{
						// These three ids are looked up as player objects and only toggled
						// visible, never removed like ordinary characters.
						if(charID == "CH_00" || charID == "CH_10" || charID == "CH_20")
						{
							curLs.GetPlayerObjectByID(charID).Visible = false;
						}
						else
						{
							curLs.RemoveCharacter(curLs.GetCharacterByID(charID), "MG");
						}
					}
					else
					{
						Debug.Log("CAUTION: UNSTABLE! IF THERE'S NO STATE YET - DUMMY DATA WILL GET INTO MEMORY!");
						GameStateLSSet gsSet = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID);
						Objects.CharObject cobj = gsSet.GetCharObjectWithID(charID);
						// If the saved screen holds no entry for the character nothing is written;
						// otherwise position, animation and skin are kept while the layer becomes
						// MG and visibility false.
						if(cobj != null)
						{
							gsSet.SetCharObjectWithID(charID, cobj.Position, "MG", cobj.PlayingAnim, false, cobj.currentSkin);
						}
					}
					
					break;
				case ObjectAction.Add:
					
					if(lsID == curLs.lsID)
					{
						if(charID == "CH_00" || charID == "CH_10" || charID == "CH_20")
						{
							curLs.GetPlayerObjectByID(charID).Visible = true;
						}
						else
						{
							curLs.GetCharacterByID(charID).Visible = true;
							CharacterObject cObj = curLs.GetCharacterByID(charID);
							GameStateLSSet gsSet = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID);
							Objects.CharObject cobj = gsSet.GetCharObjectWithID(charID);
							// The layer comes from the saved entry read just above, so the stored
							// layer survives while position, animation, visibility and skin are
							// taken from the live object; the entry is written before the next
							// line sets its ScrollFactor.
							GameStates.GetSharedGameDataInstance().GetLSSetForID(curLs.lsID).SetCharObjectWithID(cObj.objectID, cObj.transform.localPosition, cobj.CurrLayer, cObj.GetActAnimationHandler().GetCurrentPlayingAnim(), cObj.Visible, cObj.ActAnimationHandler.GetCurrentSkin());
							GameStates.GetSharedGameDataInstance().GetLSSetForID(curLs.lsID).GetCharObjectWithID(cObj.objectID).ScrollFactor = cObj.ScrollFactor;
						}
					}
					else
					{
						Debug.Log("CAUTION: UNSTABLE! IF THERE'S NO STATE YET - DUMMY DATA WILL GET INTO MEMORY!");
						GameStateLSSet gsSet = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID);
						
						Objects.CharObject cobj = gsSet.GetCharObjectWithID(charID);
						if(cobj != null)
						{
							gsSet.SetCharObjectWithID(charID, cobj.Position, "MG", cobj.PlayingAnim, true, cobj.currentSkin);
						}
					}
					
					break;
				default:
					Debug.Log("AFScriptModifyChar: ERROR! Wrong objAction!");
					break;
			}
			
			StepCompleted();
			return true;
		}
	}
}
