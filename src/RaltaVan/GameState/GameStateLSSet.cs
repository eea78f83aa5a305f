/*
 * Holds the saved state of one LS identified by lsID: interactive areas, screen objects,
 * characters, particle entries, and two integer maps for script blocks. The Set methods create an
 * object when its ID is unknown and otherwise update it and mark it LS_GS_WRITTEN, while new
 * objects keep LS_GS_FRESH from the base constructor. CheckStatusOfObject lets callers read that
 * state by type code, and null block IDs are redirected to the key "ERROR" because a dictionary
 * cannot hold a null key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.GameState.Objects;

namespace RaltaVan.GameState
{
	[System.Serializable()]
	public class GameStateLSSet
	{
		/// <summary>
		/// Returned by CheckStatusOfObject when the ID is absent or the type code matches no
		/// LS_OBJ_ value.
		/// </summary>
		public const int LS_GS_UNDEFINED = 999;
		public const int LS_GS_FOUND = 1;
		/// <summary>
		/// Type codes choosing which dictionary CheckStatusOfObject searches.
		/// </summary>
		public const int LS_OBJ_IA = 2001;
		public const int LS_OBJ_GO = 2002;
		public const int LS_OBJ_CHAR = 2003;
		public const int LS_OBJ_PFX = 2004;

		public Dictionary<String, CharObject> CharacterSets;

		private String lsID;
		private Dictionary<String, InteractiveAreaObject> iaSets;
		private Dictionary<String, LocScreenObjectObject> goSets;
		private Dictionary<String, GameStateGeneralObject> particleFXSets;
		private Dictionary<String, int> lsScriptHandlerStates;
		private Dictionary<String, int> lsScriptCountStates;

		public GameStateLSSet(string gLSID = null)
		{
			lsID = gLSID;
			iaSets = new Dictionary<String, InteractiveAreaObject>();
			CharacterSets = new Dictionary<String, CharObject>();
			goSets = new Dictionary<String, LocScreenObjectObject>();
			particleFXSets = new Dictionary<String, GameStateGeneralObject>();
			lsScriptHandlerStates = new Dictionary<String, int>();
			lsScriptCountStates = new Dictionary<String, int>();
		}

		/// <summary>
		/// Always returns true; an update marks the area written, a new area keeps the fresh state.
		/// </summary>
		public bool SetIAWithID(String gID, bool gActive)
		{
			InteractiveAreaObject tmpVal;
			if (iaSets.TryGetValue(gID, out tmpVal))
			{
				tmpVal.IsActive = gActive;
				tmpVal.GsState = GameStateGeneralObject.LS_GS_WRITTEN;
				return true;
			}
			
			tmpVal = new InteractiveAreaObject(gID, gActive);
			iaSets[gID] = tmpVal;
			return true;
		}
		
		public int CheckStatusOfObject(int gObjType, String gString)
		{
			GameStateGeneralObject currObj;
			bool success = false;
			// Example: for LS_OBJ_GO and an ID once created by SetLSObjectWithID and then updated
			// it returns 4343, if only created 4242, if absent 999; the default case leaves
			// success false, so the null currObj is never read.
			switch (gObjType)
			{
			case LS_OBJ_IA:
				InteractiveAreaObject tmpIAVal;
				success = iaSets.TryGetValue(gString, out tmpIAVal);
				currObj = tmpIAVal;
				break;
			case LS_OBJ_GO:
				LocScreenObjectObject tmpGOVal;
				success = goSets.TryGetValue(gString, out tmpGOVal);
				currObj = tmpGOVal;
				break;
			case LS_OBJ_CHAR:
				CharObject tmpCHVal;
				success = CharacterSets.TryGetValue(gString, out tmpCHVal);
				currObj = tmpCHVal;
				break;
			case LS_OBJ_PFX:
				success = particleFXSets.TryGetValue(gString, out currObj);
				break;
			default:
				currObj= null;
				break;
			}
			if (success)
			{
				return currObj.GsState;
			}
			else
			{
				return LS_GS_UNDEFINED;
			}
		}
		
		public void UpdateScriptHandlerLoopStateForID(String gBlockID, int gCount)
		{
			if (gBlockID != null)
			{
				lsScriptHandlerStates[gBlockID] = gCount;
			}
			else
			{
				// A null key would throw in the dictionary, so the value is kept under "ERROR"
				// instead.
				Debug.LogError("UFGameStateLSSet: ERROR! Trying to save a nil BlockID!");
				lsScriptHandlerStates["ERROR"] = gCount;
			}
		}
		
		public int GetScriptHandlerLoopStateForID(String gBlockID)
		{
			int result = 0;
			int tmpV;
			// Unknown IDs return 0 and, unlike GetScriptCountStateForID, are not inserted.
			if (lsScriptHandlerStates.TryGetValue(gBlockID, out tmpV))
			{
				result = lsScriptHandlerStates[gBlockID];
			}
			return result;
		}
		
		public void SetScriptCountState(String gBlockID, int gCount)
		{
			if (gBlockID != null)
			{
				lsScriptCountStates[gBlockID] = gCount;
			}
			else
			{
				Debug.LogError("UFGameStateLSSet: ERROR! Trying to save a nil BlockID!");
				lsScriptCountStates["ERROR"] = gCount;
			}
		}
		
		public int GetScriptCountStateForID(String gBlockID)
		{
			int result = 0;
			int tmpV;
			if (gBlockID == null)
			{
				Debug.LogError("AFGameStateLSSet: ERROR! Trying to save a nil BlockID!");
				gBlockID = "ERROR";
			}
			// An unknown ID is stored with 0, so later reads see the same entry.
			if (lsScriptCountStates.TryGetValue(gBlockID, out tmpV))
			{
				result = tmpV;
			}
			else
			{
				int tmpNewV = 0;
				lsScriptCountStates[gBlockID] = tmpNewV;
				result = tmpNewV;
			}
			return result;
		}
		
		public bool GetActiveStatusForID(String gID)
		{
			InteractiveAreaObject tmpIAVal;
			// Logs and returns false without creating an entry.
			if (!iaSets.TryGetValue(gID, out tmpIAVal))
			{
				Debug.LogError("AFGameStateLSSet: ERROR! IA " + gID + "in " + lsID + "not found!");
				return false;
			}
			return tmpIAVal.IsActive;
		}
		
		public bool SetLSObjectWithID(String oID, Vector3 gPos, String gLayer, String gState, bool gOS)
		{
			LocScreenObjectObject tmpObj;
			if (goSets.TryGetValue(oID, out tmpObj))
			{
				tmpObj.SetState (gState);
				tmpObj.SetCurrLayer (gLayer);
				// The int casts truncate toward zero and drop z: a position of (3.7, -2.9, 5) is
				// stored as (3, -2, 0).
				tmpObj.SetCurrPos ((int)gPos.x, (int)gPos.y);
				tmpObj.OnScreen = gOS;
				tmpObj.GsState = GameStateGeneralObject.LS_GS_WRITTEN;
				return true;
			}
			
			tmpObj = new LocScreenObjectObject(oID, gLayer, gOS, gState);
			tmpObj.SetCurrPos ((int)gPos.x, (int)gPos.y);
			goSets [oID] = tmpObj;
			return true;
		}
		
		public LocScreenObjectObject GetLSObjectObjectWithID(String gOID)
		{
			LocScreenObjectObject tmpObj;
			
			if (goSets.TryGetValue(gOID, out tmpObj))
			{
				return tmpObj;
			}
			
			// A missing object is logged, then created with layer "MG", on screen, state
			// "startState" and origin position and stored, so later lookups return this same
			// object.
			Debug.LogError ("UFGameStateLSSet: ERROR! GO " + gOID + "in " + lsID + "not found!");
			
			tmpObj = new LocScreenObjectObject (gOID, "MG", true, "startState");
			tmpObj.SetCurrPos (0, 0);
			
			goSets [gOID] = tmpObj;
			return tmpObj;
		}
		
		public bool SetCharObjectWithID(String gCID, Vector3 gPos, String gLayer, String gPAnim, bool gOS, string currentSkin = "")
		{
			CharObject tmpObj;
			if (CharacterSets.TryGetValue(gCID, out tmpObj))
			{
				tmpObj.SetPlayingAnim (gPAnim);
				tmpObj.SetCurrLayer (gLayer);
				tmpObj.SetCurrPos ((int)gPos.x, (int)gPos.y);
				tmpObj.OnScreen = gOS;
				tmpObj.currentSkin = currentSkin;
				tmpObj.GsState = GameStateGeneralObject.LS_GS_WRITTEN;
				return true;
			}
			
			// The skin argument passed to the constructor is empty and is replaced on the next
			// line by currentSkin.
			tmpObj = new CharObject(gCID, gLayer, gOS, gPAnim, String.Empty);
			tmpObj.currentSkin = currentSkin;
			tmpObj.SetCurrPos((int)gPos.x, (int)gPos.y);
			CharacterSets[gCID] = tmpObj;
			return true;
		}
		
		public CharObject GetCharObjectWithID(String gCID)
		{
			CharObject tmpObj;
			
			if (CharacterSets.TryGetValue(gCID, out tmpObj))
			{
				return tmpObj;
			}
			
			// Unlike GetLSObjectObjectWithID, no default is created here; callers get null and
			// must check for it.
			Debug.LogError ("AFGameStateLSSet: ERROR! CHAR " + gCID + " in " + lsID + " not found!");

			return null;
		}
	}
}
