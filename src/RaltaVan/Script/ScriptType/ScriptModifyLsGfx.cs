/*
 * Shows or hides a character or a location-screen graphic as a script step. The factory stores the
 * object id, action, type and a layer that defaults to MG. ExecuteStep derives the owning screen
 * from the object id; for graphics it edits either the live screen or that screen's saved state,
 * and for characters it always works on the active screen. The step completes after every branch,
 * including the logged error ones, and returns false only when no screen is active.
 */
using System;
using UnityEngine;
using RaltaVan;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using Objects = RaltaVan.GameState.Objects;
using RaltaVan.LocationScreen;
using RaltaVan.Interface;

namespace RaltaVan.Script.ScriptType
{
	public class ScriptModifyLsGfx : ScriptStep
	{
		private string objectID = null;
		private string layerID = null;
		private ObjectAction objAction;
		private ObjectType objType;
		
		public ScriptModifyLsGfx(string gObjectName, int gAction, int gObjectType, string gLayerName)
		{
		}
		
		private ScriptModifyLsGfx()
		{

		}
		
		public static ScriptModifyLsGfx CreateAndAddScriptModifyLsGfx(GameObject owner,string gObjName, ObjectAction gAction, ObjectType gObjType, string gLayerName = null)
		{
			ScriptModifyLsGfx mod = owner.AddComponent<ScriptModifyLsGfx>();
			
			mod.objectID = gObjName;
			mod.objAction = gAction;
			mod.objType = gObjType;
			mod.layerID = !string.IsNullOrEmpty(gLayerName) ? gLayerName : "MG";

			return mod;
		}

		public override bool ExecuteStep()
		{
			LocationScreen.LocationScreen curLs = GameContainer.GetGC().ActLS;
			
			if(curLs == null)
			{
				return false;
			}
			
			// The screen id is derived before the switch, so every object id needs an underscore
			// with text after it, otherwise indexing the split result throws: GFX_042.1 gives
			// 042.1, then 042, then LS042. Character branches compute it but do not use it.
			string[] splitted = objectID.Split('_');
			string[] idNumber = splitted[1].Split('.');
			string lsNumber = "LS" + idNumber[0];
			
			switch(objAction)
			{
				case ObjectAction.Remove:
					switch(objType)
					{
						case ObjectType.Char:
							// Player ids are only hidden; other characters are removed through the
							// screen using the stored layer.
							if(objectID == "CH_00" || objectID == "CH_10" || objectID == "CH_20")
							{
								curLs.GetPlayerObjectByID(objectID).Visible = false;
							}
							else
							{
								curLs.RemoveCharacter(curLs.GetCharacterByID(objectID), layerID);
							}
							break;
						case ObjectType.GFX:
							if(lsNumber == curLs.lsID)
							{
								curLs.RemoveLSObjectWithGivenID(objectID);
							}
							else
							{
								GameStateLSSet gsSet = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsNumber);
								Objects.LocScreenObjectObject obj = gsSet.GetLSObjectObjectWithID(objectID);
								// A graphic with no saved entry gets a placeholder entry: zero
								// position, MG layer, DUMMY state and hidden.
								if(obj != null)
								{
									gsSet.SetLSObjectWithID(objectID, obj.Position, obj.CurrLayer, obj.State, false);
								}
								else
								{
									Debug.LogError("CAUTION: UNSTABLE! IF THERE'S NO STATE YET - DUMMY DATA WILL GET INTO MEMORY!");
									gsSet.SetLSObjectWithID(objectID, Vector3.zero, "MG", "DUMMY", false);
								}
							}
							break;
						default:
							Debug.LogError("AFScriptModifyLsGfx: ERROR! Wrong objType!");
							break;
					}
					break;
				case ObjectAction.Add:
					switch(objType)
					{
						case ObjectType.Char:
							if(objectID == "CH_00" || objectID == "CH_10" || objectID == "CH_20")
							{
								curLs.GetPlayerObjectByID(objectID).Visible = true;
							}
							else
							{
								curLs.GetCharacterByID(objectID).Visible = true;
								CharacterObject cObj = curLs.GetCharacterByID(objectID);
								// The step's layer is stored as the character's layer, and the
								// entry is written before the next line sets its ScrollFactor so
								// that lookup finds it.
								GameStates.GetSharedGameDataInstance().GetLSSetForID(curLs.lsID).SetCharObjectWithID(cObj.objectID, cObj.transform.localPosition, layerID, cObj.GetActAnimationHandler().GetCurrentPlayingAnim(), cObj.Visible, cObj.ActAnimationHandler.GetCurrentSkin());
								GameStates.GetSharedGameDataInstance().GetLSSetForID(curLs.lsID).GetCharObjectWithID(cObj.objectID).ScrollFactor = cObj.ScrollFactor;
							}
							break;
						case ObjectType.GFX:
							if(lsNumber == curLs.lsID)
							{
								curLs.GetObjectByID(objectID).Visible = true;
								LocationScreenObject lsObj = curLs.GetObjectByID(objectID);
								// Live graphics write world position (transform.position) into
								// saved state, while the character branch above writes
								// localPosition.
								GameStates.GetSharedGameDataInstance().GetLSSetForID(curLs.lsID).SetLSObjectWithID(lsObj.objectID, lsObj.transform.position, layerID, lsObj.ActStateID, lsObj.Visible);
								GameStates.GetSharedGameDataInstance().GetLSSetForID(curLs.lsID).GetLSObjectObjectWithID(lsObj.objectID).ScrollFactor = lsObj.ScrollFactor;
							}
							else
							{
								Debug.LogWarning("CAUTION: UNSTABLE! IF THERE'S NO STATE YET - DUMMY DATA WILL GET INTO MEMORY!");
								GameStateLSSet gsSet = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsNumber);
								Objects.LocScreenObjectObject obj = gsSet.GetLSObjectObjectWithID(objectID);
								if(obj != null)
								{
									gsSet.SetLSObjectWithID(objectID, obj.Position, obj.CurrLayer, obj.State, true);
								}
								else
								{
									// Without a saved entry the graphic is seeded visible with
									// zero position, MG layer and startState.
									gsSet.SetLSObjectWithID(objectID, Vector3.zero, "MG", "startState", true);
								}
							}
							break;
						default:
							Debug.LogError("AFScriptModifyLsGfx: ERROR! Wrong objType!");
							break;
					}
					break;
				default:
					Debug.LogError("AFScriptModifyLsGfx: ERROR! Wrong objAction!");
					break;
			}
			
			StepCompleted();

			return true;
		}
	}
}
