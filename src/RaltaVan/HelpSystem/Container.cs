/*
 * Loads a chapter's help description from XML and answers which quests are visible and which hints
 * apply under the current game state. The constructor creates the lists and then parses, so a
 * container is filled right after construction. ParseXML turns each quest element into a Quest
 * whose hints and nested conditional nodes come from ParseQuest, ParseNode and ParseObject. At
 * query time each condition list is evaluated through the shared game data instance and folded
 * left to right with the list's AND or OR operator.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using RaltaVan.GameState;
using System.Xml.Linq;
using System.Text;
using System.Linq;

namespace RaltaVan.HelpSystem {
	public class Container {
		
		public List<object> NodeArray;
		public List<Quest> QuestArray;
		
		public string ChapterID;
		public string ChHeadline;
		
		public Dictionary<object, object> conditionDictionary;
		public List<object> conditionKeyArray;
		
		#region ---- PUBLIC ---- //
		public Container( string gDescFileName ){
			NodeArray = new List<object>();
			QuestArray = new List<Quest>();
			conditionDictionary = new Dictionary<object, object>();
			conditionKeyArray = new List<object>();

			ParseDescriptionFile( gDescFileName );
		}

		/// <summary>
		/// Empties the lists in place but sets conditionDictionary to null, so reading it
		/// afterwards needs a null check.
		/// </summary>
		public void Dispose(){
			NodeArray.Clear();
			QuestArray.Clear();
			conditionDictionary = null;
			conditionKeyArray.Clear();
		}
		
		public List<Quest> GetAvailibleQuests(){
			List<Quest> availibleQuests = new List<Quest>();
			
			for( int j = 0; j < QuestArray.Count; j++ ){
				Quest tmpQuest = QuestArray[j];
				if( IsQuestVisible( tmpQuest ) ){
					if( IsQuestVisible( tmpQuest ) || IsQuestDone( tmpQuest ) ){
						availibleQuests.Add( tmpQuest );
					}
					
					if( IsQuestDone( tmpQuest) ){
						tmpQuest.CurrentState = QuestState.Done;
						tmpQuest.isDone = true;
					}else{
						tmpQuest.CurrentState = QuestState.ToDo;
					}
				}
			}
			return availibleQuests;
		}
		
		/// <summary>
		/// The result starts with the quest's own top-level objects in parse order, then gets the
		/// objects of the matching branches appended. ParseObject yields null for any element other
		/// than a hint, so entries may be null.
		/// </summary>
		public List<GeneralObject> GetHintsForQuest( Quest gQuest ){
			List<GeneralObject> objectsToSave = new List<GeneralObject>();
			for(int i = 0; i < gQuest.ObjectArray.Count; ++i){
				objectsToSave.Add( gQuest.ObjectArray[i] );
			}
			WalkIfElseTree( gQuest.ChildNodes, objectsToSave );
			return objectsToSave;
		}
		
		/// <summary>
		/// With gArray null the node is ignored and a new empty list is returned. Otherwise the
		/// node's objects and, recursively, those of its matching child branches are appended to
		/// gArray itself, which is also returned; WalkIfElseTree relies on this to fill one list.
		/// </summary>
		public List<GeneralObject> GetChildrenOfNodeWithType( Node gNode, List<GeneralObject> gArray = null ){
			List<GeneralObject> toReturn = new List<GeneralObject>();
			if( gArray != null ){
				toReturn = gArray;
				for(int i = 0; i < gNode.ObjectArray.Count; ++i){
					toReturn.Add(gNode.ObjectArray[i]);
				}
				
				if(gNode.HasChildren){
					WalkIfElseTree(gNode.ChildNodes, toReturn);
				}
			}
			
			return toReturn;
		}

		/// <summary>
		/// ChapterID is assigned before the lazy quest query is enumerated by AddRange, so each
		/// quest UID built in ParseQuest already contains it. Quests are appended, so a second call
		/// adds to those already held.
		/// </summary>
		public void ParseXML(string xmlText)
		{
			XElement rootElement = XElement.Parse(xmlText);
			
			ChapterID = (string)rootElement.Attribute("chapterID");
			ChHeadline = (string)rootElement.Attribute("chapterHeadline");
			
			IEnumerable<Quest> quests = from q in rootElement.Elements("quest") select ParseQuest(q);
			
			QuestArray.AddRange(quests);
		}
		
		/// <summary>
		/// The first result is taken as is, and each later one is combined by AND or OR; under any
		/// other operator later results change nothing. An empty list gives false. Example: results
		/// true, false, true give false under AndAnd and true under OrOr.
		/// </summary>
		public bool GetNodeConditionResult( Node gNode ){
			bool isResult = false;
			bool isFirstEntry = true;
			
			for( int i = 0; i < gNode.ComplexCondition.ConditionParameters.Count; i++ ){
				Condition tmpCon = gNode.ComplexCondition.ConditionParameters[i];
				string cond = tmpCon.ParamA + " " + tmpCon.GetOpString() + " " + tmpCon.ParamB;
				bool result = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetResultOfCondition( tmpCon );
				
				if(isFirstEntry){
					isResult = result;
					isFirstEntry = false;
				}else{
					switch(gNode.ComplexCondition.ConditionOperator){
					case ComplexConOp.AndAnd:
						isResult = (isResult && result);
						break;
					case ComplexConOp.OrOr:
						isResult = (isResult || result);
						break;
					}
				}
			}
			
			return isResult;
		}
		#endregion
		
		#region ---- PRIVATE ---- //
		/// <summary>
		/// Same fold as GetNodeConditionResult, over the visible condition; no parameters means not
		/// visible.
		/// </summary>
		private bool IsQuestVisible( Quest gQuest ){
			bool isQuestVisible = false;
			bool isFirstEntry = true;
			for( int i = 0; i < gQuest.VisibleCondition.ConditionParameters.Count; i++ ){
				
				Condition condition = gQuest.VisibleCondition.ConditionParameters[i];
				string cond = condition.ParamA + " " + condition.GetOpString() + " " + condition.ParamB;
				bool result = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetResultOfCondition( condition );
				
				if(isFirstEntry){
					isQuestVisible = result;
					isFirstEntry = false;
				}else{			
					switch(gQuest.VisibleCondition.ConditionOperator){
					case ComplexConOp.AndAnd:
						isQuestVisible = ( isQuestVisible && result );
						break;
					case ComplexConOp.OrOr:
						isQuestVisible = ( isQuestVisible || result );
						break;
					}
				}
			}
			return isQuestVisible;
		}
		
		private bool IsQuestTodo( Quest gQuest ){
			bool isTodo = false;
			bool isFirstEntry = true;
			for( int i = 0; i < gQuest.TodoCondition.ConditionParameters.Count; i++ ){
				Condition condition = gQuest.TodoCondition.ConditionParameters[i];
				string cond = condition.ParamA + " " + condition.GetOpString() + " " + condition.ParamB;
				bool result = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetResultOfCondition( condition );

				if(isFirstEntry){
					isTodo = result;
					isFirstEntry = false;
				}else{
					switch(gQuest.TodoCondition.ConditionOperator){
					case ComplexConOp.AndAnd:
						isTodo = isTodo && result;
						break;
					case ComplexConOp.OrOr:
						isTodo = isTodo || result;
						break;
					}
				}
			}
			return isTodo;
		}
		
		private bool IsQuestDone( Quest gQuest ){
			bool isDone = false;
			bool isFirstEntry = true;
			
			for( int i = 0; i < gQuest.DoneCondition.ConditionParameters.Count; i++ ){
				Condition condition = gQuest.DoneCondition.ConditionParameters[i];
				bool result = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetResultOfCondition( condition );
				
				if(isFirstEntry){
					isDone = result;
					isFirstEntry = false;
				}else{
					switch(gQuest.DoneCondition.ConditionOperator){
					case ComplexConOp.AndAnd:
						isDone = isDone && result;
						break;
					case ComplexConOp.OrOr:
						isDone = isDone || result;
						break;
					}
				}
			}
			return isDone;
		}
		
		
		/// <summary>
		/// Walks siblings in order, and every branch, Else included, needs a true condition. An If
		/// is taken only while no If and no Else has matched, an ELSE IF only while no If and no
		/// earlier ELSE IF has matched, and an Else only while neither has. Example: IF(false),
		/// ELSE IF(true), ELSE(true) collects only the ELSE IF branch.
		/// </summary>
		private void WalkIfElseTree(List<Node> gChildArray, List<GeneralObject> toSaveArray){
			bool foundIf = false;
			bool foundElseIf = false;
			bool foundElse = false;
			
			for(int i = 0; i < gChildArray.Count; ++i){
				Node tmpChildNode = gChildArray[i];
				switch(tmpChildNode.ConditionType){
				case ConditionType.If :
					if(!foundIf  && !foundElse && GetNodeConditionResult(tmpChildNode)){
						GetChildrenOfNodeWithType(tmpChildNode, toSaveArray);
						foundIf = true;
					}
				break;
				case ConditionType.IfElse :
					if( !foundIf && !foundElseIf && GetNodeConditionResult(tmpChildNode)){
						GetChildrenOfNodeWithType(tmpChildNode, toSaveArray);
						foundElseIf = true;
					}
				break;
				case ConditionType.Else :
					if(!foundIf && !foundElseIf && GetNodeConditionResult(tmpChildNode)){
						GetChildrenOfNodeWithType(tmpChildNode, toSaveArray);
						foundElse = true;
					}
				break;
				default:
					Debug.LogError("AFHSContainer -> CRITICAL ERROR! Did not recognize type!");
				break;
				}
			}
		}

		/// <summary>
		/// The file is looked up as Resources/&lt;name&gt;&lt;locale suffix&gt;, else without the
		/// suffix. A missing file is logged and leaves the container empty.
		/// </summary>
		private void ParseDescriptionFile(string gDescFileName){
			if( string.IsNullOrEmpty( gDescFileName ) ){
				return;
			}
			
			string localeSuffix = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
			string fileName = gDescFileName + localeSuffix;
			TextAsset HelpXMLfile = Resources.Load<TextAsset>( fileName );
			if( !HelpXMLfile ){ // no language -> try the file without suffix
				HelpXMLfile = Resources.Load<TextAsset>( gDescFileName );
			}

			if( !HelpXMLfile ){
				Debug.LogError("Could not find HelpXML under {0}".F(fileName));
				return;
			}

			ParseXML( HelpXMLfile.text );
		}
		
		/// <summary>
		/// The id and parent attributes are cast to int, so a missing or non-numeric one throws.
		/// Each direct child gets its index as a counter: ordinary elements become objects, and
		/// each node inside the first children element gets the counter plus -j. Example: in quest
		/// 7 a hint at index 0 gets UID H-7-0.
		/// </summary>
		private Quest ParseQuest( XElement quest ){
			int questID = (int)quest.Attribute("id");
			
			Quest q = new Quest((string)quest.Attribute("text"),(string)quest.Attribute("visible"),(string)quest.Attribute("todo"),(string)quest.Attribute("done"), questID, (int)quest.Attribute("parent"), "Q-{0}-{1}".F(ChapterID, questID), (string)quest.Attribute("iconID"), (string)quest.Attribute("iconBgColor") );
			
			List<XElement> elementArray = quest.Elements().ToList ();
			StringBuilder recCounter = new StringBuilder( );

			for( int i=0; i < elementArray.Count; i++){
				XElement currElem = elementArray[i];
				recCounter.Length = 0;
				recCounter.Append(i);
				
				if(currElem.Name != "children"){
					q.AddHSObject( ParseObject( currElem, questID, recCounter.ToString() ) );
					
				}else{
					List<XElement> childElemArray = quest.Element("children").Elements().ToList();
					
					for( int j = 0; j < childElemArray.Count; j++){
						StringBuilder tmpRecCount = new StringBuilder( recCounter.ToString() );
						tmpRecCount.Append("-").Append( j );
						q.AddChildNode( ParseNode( childElemArray[j], questID, tmpRecCount.ToString()) );
					}
				}
			}
			
			return q;
		}
		
		/// <summary>
		/// Node objects get the node's counter plus -i, and child nodes get the counter plus -j.
		/// Example: in node 2-1 of quest 7 a hint at index 0 becomes H-7-2-1-0.
		/// </summary>
		private Node ParseNode (XElement gNodeData, int qID, string recCounter){
			string recCount = recCounter;
			string cond = (string)gNodeData.Attribute("cond");
			Node currNode = new Node( cond );
			
			List<XElement> curNodeElemArray = gNodeData.Elements().ToList ();
			for( int i =0; i < curNodeElemArray.Count; i++){
				recCount = recCounter + "-" + i;
				
				
				XElement currElem = curNodeElemArray[i];
				if(currElem.Name != "children"){
					currNode.AddHSObject( ParseObject( currElem, qID, recCount ) );
				}else{
					List<XElement> childElemArray = gNodeData.Element("children").Elements().ToList();
					for( int j = 0; j < childElemArray.Count; j++){
						recCount = recCounter + "-" + j;
						currNode.AddChildNode( ParseNode( childElemArray[j], qID, recCount) );
					}
				}
			}

			return currNode;
		}

		/// <summary>
		/// A hint becomes an object with the element's text and an H-questId-counter UID; any other
		/// name yields null.
		/// </summary>
		private GeneralObject ParseObject (XElement gData, int gQUID, string gCount){
			GeneralObject h = null;
			if(gData.Name == "quest"){
			}else if(gData.Name == "hint"){
				string uID = "H-" + gQUID + "-" + gCount;
				
				h = new GeneralObject( NodeType.Hint, (string)gData, uID, "EMPTY", "ff0000");
			}
			return h;
		}
		#endregion
	}
}
