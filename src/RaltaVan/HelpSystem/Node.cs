/*
 * A conditional branch of the help tree: its cond string is split into a branch type and a
 * condition with an operator, and it holds hint objects plus child nodes linked back to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RaltaVan.HelpSystem {
	public class Node {
		
		public string Condition;

		public List<Node> ChildNodes;
		public bool HasChildren;
		
		public List<GeneralObject> ObjectArray;
		
		private Node fatherNode;
		public ComplexCondition ComplexCondition;
		public ConditionType ConditionType;
		
		public Node( string gCond ){
			ChildNodes = new List<Node>();
			ObjectArray = new List<GeneralObject>();
			fatherNode = null;
			
			Condition = gCond;
			
			ParseConditionString();
		}
		
		public void AddHSObject( GeneralObject gObject ){
			ObjectArray.Add( gObject );
		}
		
		public void AddChildNode( Node gNode ){
			HasChildren = true;
			gNode.SetFatherNode( this );
			ChildNodes.Add( gNode );
		}

		
		/// <summary>
		/// Text before the first colon is the branch key and the text after it is the condition;
		/// with no colon the whole string is the key and the condition is ALWAYS. Example: IF:a
		/// ANDAND b gives If, a ANDAND b, AndAnd. OROR is checked last, so it wins when both
		/// appear. A missing cond attribute makes Split throw.
		/// </summary>
		private void ParseConditionString(){
			string[] splits = Condition.Split(':');
			string condKey;
			
			if( splits.Length > 1 ){
				condKey = splits[ 0 ];
			}else{
				condKey = Condition;
			}
			
			if( condKey == "IF"){
				ConditionType = ConditionType.If;
			}else if( condKey == "ELSE IF" ){
				ConditionType = ConditionType.IfElse;
			}else if( condKey == "ELSE" ){
				ConditionType = ConditionType.Else;
			}else{
				Debug.LogError("--->CRITICAL ERROR AFHSNode: could not recognize condition type " + Condition );
			}
			
			if( splits.Length > 1 ){
				string condValue = splits[1];
				Condition = condValue;
				
				ComplexConOp op = ComplexConOp.NotSet;
				
				int indexOfAnd = Condition.IndexOf("ANDAND");
				if( indexOfAnd >= 0 ){
					op = ComplexConOp.AndAnd;
				}
				
				int indexOfOr = Condition.IndexOf("OROR");
				if(indexOfOr >= 0){
					op = ComplexConOp.OrOr;
				}
				
				ComplexCondition = new ComplexCondition( condValue, op );
				
			}else{
				ComplexConOp op = ComplexConOp.NotSet;
				ComplexCondition = new ComplexCondition( "ALWAYS", op );
			}
		}
		
		private void SetFatherNode( Node gNode ){
			if( fatherNode == null ){
				fatherNode = gNode;
			}else{
				Debug.LogError("---> Critical Error! AFHSNode already had a father! Overwriting it ...");
				fatherNode = gNode;
			}
		}
		
	}
	
	
}
