/*
 * Parses help-system condition strings into Condition objects, each holding a name, a comparison
 * and an integer. ComplexCondition splits its string on ANDAND or OROR according to its operator,
 * or keeps it whole for any other operator. It then turns each part into one Condition.
 * GetOpString renders a comparison as =, < or >.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.HelpSystem
{
	public class ComplexCondition
	{
		public List <Condition> ConditionParameters;
		public ComplexConOp ConditionOperator;
		
		
		public ComplexCondition (string gCondString,ComplexConOp gOp)
		{
			ConditionOperator = gOp;
			ParseConditions(gCondString);
		}
		
		
		
		void ParseConditions(string gString)
		{
			switch (ConditionOperator)
			{
			case ComplexConOp.AndAnd:
				
				ConditionParameters = CreateConditionObjects(gString.Split(new string[]{"ANDAND"},StringSplitOptions.None));
				
				break;
			case ComplexConOp.OrOr:
				ConditionParameters = CreateConditionObjects(gString.Split(new string[]{"OROR"},StringSplitOptions.None));
				
				break;
				
			default:
				
				ConditionParameters = CreateConditionObjects(new string[]{gString});
				
				break;
			}
		}
		
		/// <summary>
		/// Each part is trimmed and split on single spaces into name, operator and value, as in
		/// "hasKey EQUALS YES"; tokens after the third are ignored. Parts with fewer than three
		/// tokens are logged and dropped, except the bare word ALWAYS, which becomes ALWAYS EQUALS
		/// YES.
		/// </summary>
		List <Condition> CreateConditionObjects(params string[] gStringArray)
		{
			List <Condition> cList = new List<Condition>();
			
			for (int i = 0; i < gStringArray.Length; i++)
			{
				string tmpString =gStringArray[i];
				tmpString = tmpString.Trim();
				
				string[] tmpVar = tmpString.Split(new char[]{' '});
				
				if (tmpVar.Length < 3)
				{
                    if(tmpString=="ALWAYS")
                    {
                        cList.Add(new Condition ("ALWAYS", "EQUALS", "YES"));
                        continue;
                    }
					Debug.LogError("--> Crit Error! UFHSNode - not enough parameters!");
					continue;
				}
				
				cList.Add(new Condition (tmpVar[0],tmpVar[1],tmpVar[2]));
			}
			
			
			return cList;
			
		}
		
	}
	
	
	public class Condition
	{
		public string ParamA;
		public int ParamB;
		public ConditionOp @operator;
		
		
		/// <summary>
		/// ParamB takes an integer, YES as 1 or NO as 0. Anything else is logged, and ParamB stays
		/// 0 because the failed TryParse set it.
		/// </summary>
		public Condition (string gA, string gOp, string gB)
		{
			
			ParamA = gA;
			if (int.TryParse(gB, out ParamB))
			{
			}
			else if (gB == "YES")
				ParamB = 1;
			else if (gB == "NO")
				ParamB = 0;
			else
			{
				Debug.LogError("--> UFCondition CRIT ERROR: Did not recognize param B :"+gB+":");
			}
		
		
			if (gOp == "EQUALS")
			{
				@operator = ConditionOp.Equals;
				
			}
			else if (gOp == "MINOR")
			{
				@operator = ConditionOp.Minor;
			}
			else if (gOp == "GREATER")
			{
				@operator = ConditionOp.Greater;
			}
			else
			{
				Debug.LogError("--> UFCondition CRIT ERROR: Did not recognize operator :"+gOp+":");
			}
			
		}
		
		
		/// <summary>
		/// Logs and returns an empty string for any operator outside the three known ones.
		/// </summary>
		public string GetOpString()
		{
			string retval = string.Empty;
			
			switch (@operator)
			{
			case ConditionOp.Equals:
				retval = "=";
				break;
			case ConditionOp.Minor:
				retval = "<";
				break;
				
			case ConditionOp.Greater:
				retval = ">";
				break;
				
			default:
				Debug.LogError("--> UFCondition CRIT ERROR: Did not recognize operator! "+@operator);
				break;
			}
			
			return retval;
		}
		
	}
}
