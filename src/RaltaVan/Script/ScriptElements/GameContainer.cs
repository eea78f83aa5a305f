/*
 * Models scripted behaviour for interactive objects: a ScriptGameObjectContainer maps keys to
 * ScriptBlocks, each ScriptBlock holds ordered ScriptConditionBlocks, and each condition block
 * holds a sequence of Script objects. ScriptBlock.GetScript picks the first condition block whose
 * condition holds and takes its current script. It then writes the play count and the next loop
 * position into the shared game state for the active LS set, so later calls read the sequence
 * position back from there. Condition operands are strings whose first character selects which
 * shared game-state value is read. A queued-script timer and two event types are defined
 * alongside.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Galaxy;
using RaltaVan.Sound;
using RaltaVan.Script;
using RaltaVan.Script.ScriptElements;
using RaltaVan.GameState;

namespace RaltaVan.Script.ScriptElements{ 
	/// <summary>
	/// Ordered list of alternatives; the first condition block added has priority, since GetScript
	/// stops at the first one that passes.
	/// </summary>
	public class ScriptBlock
	{	
		public string ScriptBlockID;
		private List<ScriptConditionBlock> conditionArray;
		private int stepCounter;
	
		public void AddCondition(ScriptConditionBlock gScriptCondition){
			conditionArray.Add(gScriptCondition);
		}
	
		/// <summary>
		/// Checks condition blocks in the order they were added and returns the current script of
		/// the first one whose condition is true, or null when none passes or the list is empty.
		/// Only that one block's counters advance.
		/// </summary>
		public Script GetScript(){
			Script returnScript = null;
			for(int i=0; i<conditionArray.Count; i++){
				ScriptConditionBlock tmpConditionBlock = conditionArray[i];
				//- get script for condition item
				if(tmpConditionBlock.ReturnConditionResult()){		
					// GetActScript must run before the loop state is written below, because it
					// reads the stored position to choose the script.
					returnScript = tmpConditionBlock.GetActScript();
					// The per-ID play count in the active LS set is read, incremented and written
					// back, e.g. 2 becomes 3.
					int tmpScriptCount = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetScriptCountStateForID(tmpConditionBlock.CompleteScriptID);
					tmpScriptCount = tmpScriptCount+1;
					RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetScriptCountState(tmpConditionBlock.CompleteScriptID, tmpScriptCount);
					
					// Stores the index of the next script, not yet wrapped; a stored 0 means no
					// saved position. Example with three scripts and loop ID 2: indices 0, 1 and 2
					// are played, then 3 is stored, GetActScript turns that into index 1, and
					// playback keeps repeating indices 1 and 2.
					RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).UpdateScriptHandlerLoopStateForID(tmpConditionBlock.CompleteScriptID, tmpConditionBlock.ScriptCounter+1);
					// Keeps the in-memory counter in step with the stored state, wrapping it the
					// same way.
					tmpConditionBlock.CountScriptCounter();
					return returnScript;
				}
			}

			return returnScript;
		}
	
		public ScriptBlock (string scriptString)	{
			ScriptBlockID = scriptString;
			stepCounter = 0;
			conditionArray = new List<ScriptConditionBlock>();
		}
	
		/// <summary>
		/// Disposes every condition block and drops the list, so the block cannot take conditions
		/// or return scripts afterwards.
		/// </summary>
		public void Dispose(){
			ScriptBlockID = null;

			if(conditionArray != null){
				foreach(ScriptConditionBlock tmpBlock in conditionArray){
					tmpBlock.Dispose();
				}
				conditionArray.Clear();
				conditionArray = null;
			}
		}

	}
	
	/// <summary>
	/// One condition plus the sequence of scripts played while it holds; ScriptCounter is the index
	/// of the next script in scriptArray.
	/// </summary>
	public class ScriptConditionBlock
	{
		public ConditionType ConditionType;
		private OperatorType conditionOperator;
		private string conditionA;
		private string conditionB;
		public Script ActScript;
		private List<Script> scriptArray;
		/// <summary>
		/// Set by every AddScript call, so the value passed last is the one used; the sequence
		/// wraps to index loopID-1 after its end.
		/// </summary>
		private int loopID;
		public int ScriptCounter;
		/// <summary>
		/// Set by an A operand in GetIntValFromName and cleared by the next G operand, which then
		/// yields 0 instead of reading area state.
		/// </summary>
		private bool areaSwitch = false;
		/// <summary>
		/// Key under which play count and loop state are kept in the shared game state.
		/// </summary>
		public string CompleteScriptID;
	
		public ScriptConditionBlock (ConditionType gConditionType)	{
			this.ConditionType = gConditionType;
			scriptArray = new List<Script>();
		}
	
		private void SetScript(Script gScript){
			ActScript = gScript;
		}

		public void SaveCompleteScriptID(string gString){
			CompleteScriptID = gString;
		}
	
		public void AddScript(Script gScript, int gLoopID){
			loopID = gLoopID;
			scriptArray.Add(gScript);
		}

		/// <summary>
		/// Prefers the loop position saved in the shared state for CompleteScriptID over the
		/// in-memory counter; a saved 0 counts as no position, so the field's current value is used
		/// then. A saved position past the end wraps to loopID-1.
		/// </summary>
		public Script GetActScript(){
			if(RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetScriptHandlerLoopStateForID(CompleteScriptID) != 0){
				ScriptCounter = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetScriptHandlerLoopStateForID(CompleteScriptID);
				if( ScriptCounter >= scriptArray.Count ){
					ScriptCounter = loopID -1;
				}
			}
			
			// The list must hold at least one script; the index comes from ScriptCounter as set
			// above.
			Script returnScript = scriptArray[ScriptCounter];
			return returnScript;
		}
		
		public void CountScriptCounter(){
			ScriptCounter++;
			if( ScriptCounter >= scriptArray.Count ){
				ScriptCounter = loopID -1;
			}
		}

		public void SetConditionOperator(OperatorType gCondOp, string gA, string gB){
			conditionOperator = gCondOp;
			conditionA = gA;
			conditionB = gB;
		}

		/// <summary>
		/// Compare evaluates the operands; Always and Else always pass, and any other type fails.
		/// </summary>
		public bool ReturnConditionResult(){
			bool conditionResult = false;
			switch(this.ConditionType){
			case ConditionType.Compare:
				conditionResult = ExecuteCompareFunction();
				break;
			case ConditionType.Always:
				conditionResult = true;
				break;

			case ConditionType.Else:
				conditionResult = true;
				break;
			}
			return conditionResult;
		}
		
		/// <summary>
		/// Equals, Minor and Greater compare integer values of the operands; AndAnd and OrOr
		/// combine truth values, and &amp;&amp; and || skip the second operand once the first
		/// decides. An operator not handled here yields false.
		/// </summary>
		public bool ExecuteCompareFunction(){
			bool result=false;
			switch(conditionOperator){
			case OperatorType.Equals:
			// Operands are evaluated left to right, so an A operand in conditionA makes a G
			// operand in conditionB return 0.
			result = GetIntValFromName(conditionA) == GetIntValFromName(conditionB);
				break;
			case OperatorType.Minor:
				result = GetIntValFromName(conditionA) < GetIntValFromName(conditionB);
				break;
			case OperatorType.Greater:
				result = GetIntValFromName(conditionA) > GetIntValFromName(conditionB);
				break;
			case OperatorType.AndAnd:
				result = (GetBoolValForName(conditionA) && GetBoolValForName(conditionB));
				break;
			case OperatorType.OrOr:
				result = (GetBoolValForName(conditionA) || GetBoolValForName(conditionB));
				break;
			}
			return result;
		}
		
		/// <summary>
		/// Turns an operand string into an int: a number parses directly, YES and NO give 1 and 0,
		/// and otherwise the first character selects a lookup in the shared game state. Any other
		/// prefix, or an unmatched item criterion, gives 0. gName must not be empty, since its
		/// first character is taken up front.
		/// </summary>
		public int GetIntValFromName(string gName){
			int tmpVal=0;
			//try to extract int from name
			string tmpPrefixName = gName.Substring(0, 1);
			// Parsing runs before the prefix checks, so signed numbers such as -3 are taken as
			// numbers.
			if(int.TryParse(gName, out tmpVal)){
				//- nothing to do
			}else if(gName == "YES"){
				tmpVal = 1;
			}else if(gName == "NO"){
				tmpVal = 0;
			}else if(tmpPrefixName == "D"){
				string[] tmpArray = gName.Split('_');
				string tmpTopicName = tmpArray[0] +"_"+tmpArray[1];
				// Takes everything after the topic and its underscore. Example: D_12_5-x splits
				// into D, 12 and 5-x, the topic is D_12, the rest is 5-x and the dialog name
				// becomes 5, so the talked count is queried for D_12_5 within topic D_12.
				string tmpDialogName = gName.Substring(tmpTopicName.Length+1, gName.Length-1 - (tmpTopicName.Length));
				tmpDialogName = tmpDialogName.Split('-')[0];
				tmpVal = GameState.GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic(tmpTopicName+"_"+tmpDialogName, tmpTopicName);
			}else if(tmpPrefixName == "I"){
				//- first string segment defines type off check criteria
				string[] tmpArray = gName.Split('_');

				//- (result) ID as int
				string tmpIDString = tmpArray[1];
				// The second underscore segment holds id and criterion separated by a dash, e.g.
				// I_7-count gives id 7 and criterion count; the id must parse as an int for the
				// count lookup.
				string[] tmpCriterias = tmpIDString.Split('-');
				string tmpIDKey = tmpCriterias[0];
				string tmpCriteria = tmpCriterias[1];
				if(tmpCriteria == "count"){
					tmpVal = GameContainer.GetGC().ActInterface.RecieveItemCountForID(int.Parse(tmpIDKey));
				}else if(tmpCriteria == "got"){
					tmpVal = GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Got);
				}else if(tmpCriteria == "spent"){
					tmpVal = GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Spent);
				}else if(tmpCriteria == "looked"){
					tmpVal = GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Looked);
				}else if(tmpCriteria == "used"){
					tmpVal = GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Used);
				}
			}else if(tmpPrefixName == "S"){
				// Only the part before the first dash is used as the key.
				string[] identifierArray = gName.Split('-');
				bool boolVal = GameState.GameStates.GetSharedGameDataInstance().GetBoolValForKey(identifierArray[0], "LSXX");
				tmpVal= boolVal.ToInt();
			}else if(tmpPrefixName == "L"){
				string tmpString = gName.Substring(0, 2);
				if(tmpString == "LS"){
					//- IsLS -> true/false (1/0)
					//- information condition is always linked
					string[] tmpArray = gName.Split('-');
					// Uses the first and third dash segments; the second is ignored.
					bool state = GameState.GameStates.GetSharedGameDataInstance().CheckIfLS(tmpArray[0], tmpArray[2]);
					tmpVal = state.ToInt();
				}else {
					string[] identifierArray = gName.Split('-');
					bool boolVal = GameState.GameStates.GetSharedGameDataInstance().GetBoolValForKey(identifierArray[0], "LSXX");
					tmpVal= boolVal.ToInt();
				}
			}else if(tmpPrefixName == "M"){
				//- if var is a mission (only Mission value is interested)
				string[] identifierArray = gName.Split('-');
				bool boolVal = GameState.GameStates.GetSharedGameDataInstance().GetBoolValForKey(identifierArray[0], "LSXX");
				tmpVal= boolVal.ToInt();
			}else if(tmpPrefixName == "G"){
				//- construct idkey for area checks
				string[] tmpArray = gName.Split('.');
				string tmpAreaName = tmpArray[0];
				// Drops the first three characters of the part before the first dot, so G1_4.b-c
				// gives area 4 and the state key G1_4.b in set LS4.
				tmpAreaName = tmpAreaName.Substring(3);
				// A preceding A operand suppresses this lookup once: the switch is cleared and 0
				// is returned.
				if(areaSwitch){
					areaSwitch = false;
				}else{
					//- true (1) / false (0)
					//- idkey
					string idKey = gName.Split('-')[0];
					
					bool state = GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA(idKey, "LS"+tmpAreaName);
					tmpVal = state.ToInt();

				}
			}else if(tmpPrefixName == "A"){
				// Returns 0 itself and only arms the switch for the next G operand.
				areaSwitch = true;
			}
			return tmpVal;
		}
		
		/// <summary>
		/// Boolean counterpart of GetIntValFromName. An operand containing = is split into the text
		/// before the first = and the next segment; dialog operands compare talked counts, and
		/// anything else compares the two truth values recursively. Other operands are read by
		/// prefix, and unknown ones give false.
		/// </summary>
		public bool GetBoolValForName(string gName){
			//- 0 or 1
			bool result = false;
			//pass equal check first
			int tmpIndexof = gName.IndexOf('=');
			if(tmpIndexof != -1){
				//- ==
				string[] tmpArray = gName.Split('=');
				string A = tmpArray[0];
				string B = tmpArray[1];
				//- special handle for dialogs
				if(A.Substring(0, 1) == "D"){
					result = (GetIntValFromName(A) == GetIntValFromName(B));
				}else{
					bool valA = GetBoolValForName(A);
					bool valB = GetBoolValForName(B);
					result = (valA == valB);
				}
				return result;
			}
			//- else check other
			string tmpPrefixName = gName.Substring(0, 1);
			int tmpNumber;
			// A leading digit means the whole operand is parsed as a number, true when it is at
			// least 1, e.g. 0 gives false and 2 gives true.
			if(int.TryParse(tmpPrefixName, out tmpNumber)){
				result = (int.Parse(gName) >= 1);
			}
			// Unlike GetIntValFromName, this path does not check areaSwitch and has no A prefix.
			if(tmpPrefixName == "G"){
				//- construct idkey for area checks
				string[] tmpArray = gName.Split('.');
				string tmpAreaName = tmpArray[0];
				tmpAreaName = tmpAreaName.Substring(3);
				
				//- idkey
				string idKey = gName.Split('-')[0];
				
				bool state = GameState.GameStates.GetSharedGameDataInstance().GetActiveStateForIA(idKey, "LS"+tmpAreaName);
				result = state;
			}else if(tmpPrefixName == "L"){
				string tmpString = gName.Substring(0, 2);
				if(tmpString == "LS"){
					//- IsLS -> true/false
					//- information condition is always linked
					string[] tmpArray = gName.Split('-');
					bool state = GameState.GameStates.GetSharedGameDataInstance().CheckIfLS(tmpArray[0], tmpArray[2]);
					result = state;
				}else {
					string[] identifierArray = gName.Split('-');
					bool boolVal = GameState.GameStates.GetSharedGameDataInstance().GetBoolValForKey(identifierArray[0], "LSXX");
					result= boolVal;
				}
			}else if(tmpPrefixName == "I"){
				string[] tmpArray = gName.Split('_');
				//- (result) ID as int
				string tmpIDString = tmpArray[1];
				string[] tmpCriterias = tmpIDString.Split('-');
				string tmpIDKey = tmpCriterias[0];
				string tmpCriteria = tmpCriterias[1];
				if(tmpCriteria == "count"){
					result= (GameContainer.GetGC().ActInterface.RecieveItemCountForID(int.Parse(tmpIDKey)).ToBool());
				}else if(tmpCriteria == "got"){
					result= GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Got).ToBool();
				}else if(tmpCriteria == "spent"){
					result= GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Spent).ToBool();
				}else if(tmpCriteria == "looked"){
					result= GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Looked).ToBool();
				}else if(tmpCriteria == "used"){
					result= GameState.GameStates.GetSharedGameDataInstance().GetItemData("IT_"+tmpIDKey, RaltaVan.GameState.ItemDataType.Used).ToBool();
				}
			}else if(tmpPrefixName == "S"){
				string[] identifierArray = gName.Split('-');
				bool boolVal = GameState.GameStates.GetSharedGameDataInstance().GetBoolValForKey(identifierArray[0], "LSXX");
				result= boolVal;
			}else if(tmpPrefixName == "M"){
				//- if var is a mission (only Mission value is interested)
				string[] identifierArray = gName.Split('-');
				bool boolVal = GameState.GameStates.GetSharedGameDataInstance().GetBoolValForKey(identifierArray[0], "LSXX");
				result= boolVal;
			}else if(gName == "YES"){
				result = true;
			}else if(gName == "NO"){
				result = false;
			}

			return result;
		}
		
		/// <summary>
		/// Disposes the current script and every script in the sequence and clears the strings; the
		/// block is unusable afterwards.
		/// </summary>
		public void Dispose(){
			conditionA = null;
			conditionB = null;
			if(ActScript != null){
				ActScript.Dispose();
				ActScript = null;
			}
			if(scriptArray != null){
				foreach(Script tmpScript in scriptArray){
					tmpScript.Dispose();
				}
				scriptArray.Clear();
				scriptArray = null;
			}
			CompleteScriptID = null;
		}
	}
	
	//- container objekt for go (script management)
	public class ScriptGameObjectContainer
	{
		public string GoID;
		public bool VisibleAtStart;
		public string Description;
		public RaltaVan.Interface.Feedback InteractionType;
		/// <summary>
		/// Script blocks keyed by name; AddScriptBlock replaces an existing block with the same
		/// key.
		/// </summary>
		private Dictionary<string, ScriptBlock> scriptBlocks;

		public ScriptGameObjectContainer (string gID, bool gVAS, string gDesc)	{
			GoID = gID;
			VisibleAtStart = gVAS;
			Description = gDesc;
			scriptBlocks = new Dictionary<string, ScriptBlock>();
			InteractionType = RaltaVan.Interface.Feedback.NOT_DEFINED;
		}
	
		public void AddScriptBlock(ScriptBlock gScriptBlock, string gKey){
			scriptBlocks[gKey] = gScriptBlock;
		}
	
		/// <summary>
		/// Falls back to the block stored under IT_XY when the key is missing, and returns null
		/// when neither exists.
		/// </summary>
		public ScriptBlock GetScriptBlockForKey(string gKey){
			ScriptBlock returnBlock;
			if(!(scriptBlocks.TryGetValue(gKey, out returnBlock))){
				returnBlock = null;
				ScriptBlock tmpIF;
				if(scriptBlocks.TryGetValue("IT_XY", out tmpIF)){
					returnBlock = scriptBlocks["IT_XY"];
				}
			}
			return returnBlock;
		}

		/// <summary>
		/// Disposes every block and drops the dictionary, so lookups after Dispose would fail.
		/// </summary>
		public void Dispose(){
			if(scriptBlocks != null){
				foreach(ScriptBlock tmpBlock in scriptBlocks.Values){
					tmpBlock.Dispose();
				}
				scriptBlocks = null;
			}
		}

	}
	
	/// <summary>
	/// Holds a script id with a delay and the time accumulated so far, starting at 0; AddTime only
	/// adds and never compares against Delay.
	/// </summary>
	public class ScriptQueuedElement
	{
		public string ScriptID;
		public float Delay;
		public float PassedTime;
		
		public ScriptQueuedElement(string gScriptID, float gDelay){
			ScriptID = gScriptID;
			Delay = gDelay;
			PassedTime = 0;
		}
		
		public void AddTime(float gTime){
			PassedTime += gTime;
		}
	}


	/// <summary>
	/// Event carrying a sequence mode string; EVENT_SCRIPT_SEQMODE_CHANGE is the type name defined
	/// for it.
	/// </summary>
	public class ScriptSeqModeEvent : RaltaVan.Events.Event {
		public const string EVENT_SCRIPT_SEQMODE_CHANGE = "changeSeqMode";

		public string SeqMode;

		public	ScriptSeqModeEvent(string type, string gSeqMode, bool bubbles) : base(type, bubbles)	{
			SeqMode = gSeqMode;
		}
	}

}

namespace RaltaVan.Script
{
	//+ Events for passing events in the game
	public class ScriptEvent : RaltaVan.Events.Event {
		/// <summary>
		/// Type names for script progress events; ScriptEvent carries no data beyond its type, and
		/// bubbling is off unless requested.
		/// </summary>
		public const string EVENT_TYPE_STEP_FINISHED 		= "stepFinished";
		public const string EVENT_TYPE_SCRIPT_FINISHED 		= "scriptFinished";
		public const string EVENT_TYPE_STEP_ACTION_DONE		= "stepActionDone";

		public	ScriptEvent(string gType, bool bubbles = false) : base(gType, bubbles)	{

		}
	}
}
