using UnityEngine;
using System;
using System.Collections.Generic;

namespace RaltaVan.HelpSystem {
	public class Quest : GeneralObject {
		public ComplexCondition VisibleCondition;
		public ComplexCondition TodoCondition;
		public ComplexCondition DoneCondition;
		public List<Node> ChildNodes;
		public List<GeneralObject> ObjectArray;
		
		public int QuestID;
		public int ParentID;
		
		public QuestState CurrentState;
		
		/// <summary>
		/// The base constructor runs first, so the lock state is looked up under the Q-chapter-id
		/// UID passed as gQID.
		/// </summary>
		public Quest (string gText, string gVisible, string gTodo, string gDone, int gID, int gParentID, string gQID, string gIcID, string gQCID) : base( NodeType.Quest, gText, gQID, gIcID, gQCID ){
			
			ParseConditionStrings( gVisible, gTodo, gDone );
			
			ChildNodes = new List<Node>();
			ObjectArray = new List<GeneralObject>();
			QuestID = gID;
			ParentID = gParentID;
		}
		
		public void AddHSObject( GeneralObject gObject ){
			ObjectArray.Add( gObject );
		}
		
		public void AddChildNode( Node gNode ){
			ChildNodes.Add( gNode );
		}
		
		/// <summary>
		/// A string equal to ALWAYS becomes an ALWAYS condition. Any other string has its operator
		/// found by substring search, with OROR checked after ANDAND so it wins when both occur. A
		/// null string reaches IndexOf and throws.
		/// </summary>
		private void ParseConditionStrings( string gVisible, string gTodo, string gDone){
			ComplexConOp op = ComplexConOp.NotSet;
			
			if( gVisible != "ALWAYS" ){
				int indexOfAnd = gVisible.IndexOf("ANDAND");
				if( indexOfAnd >= 0 ){
					op = ComplexConOp.AndAnd;
				}
				
				int indexOfOr = gVisible.IndexOf("OROR");
				if(indexOfOr >= 0){
					op = ComplexConOp.OrOr;
				}
				
				VisibleCondition = new ComplexCondition( gVisible, op );
			}else{
				VisibleCondition = new ComplexCondition( "ALWAYS", op );
			}
			
			if( gTodo != "ALWAYS" ){
				int indexOfAnd = gTodo.IndexOf("ANDAND");
				if( indexOfAnd >= 0 ){
					op = ComplexConOp.AndAnd;
				}
				
				int indexOfOr = gTodo.IndexOf("OROR");
				if(indexOfOr >= 0){
					op = ComplexConOp.OrOr;
				}
				
				TodoCondition = new ComplexCondition( gTodo, op );
			}else{
				TodoCondition = new ComplexCondition( "ALWAYS", op );
			}
			
			if( gDone != "ALWAYS" ){			
				int indexOfAnd = gDone.IndexOf("ANDAND");
				if( indexOfAnd >= 0 ){
					op = ComplexConOp.AndAnd;
				}
				
				int indexOfOr = gDone.IndexOf("OROR");
				if(indexOfOr >= 0){
					op = ComplexConOp.OrOr;
				}
				
				DoneCondition = new ComplexCondition( gDone, op );
			}else{
				DoneCondition = new ComplexCondition( "ALWAYS", op );
			}
		}
	}
}
