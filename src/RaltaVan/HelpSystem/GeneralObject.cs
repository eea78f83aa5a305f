/*
 * A help entry with text, type, UID and icon data, whose lock flag is read from and written back
 * to the shared game data under its UID.
 */
using UnityEngine;
using System;
using RaltaVan.GameState;

namespace RaltaVan.HelpSystem {
	public class GeneralObject {
		
		public string Text;
		public NodeType Type;
		public string UID;
		public bool isDone;
		
		public bool isLocked;
		public string iconID;
		public string iconBGColor;
		
		public GeneralObject( NodeType gType, string gText, string gID, string gIconID = "EMPTY", string gColorID = "ff0000"){
			Type = gType;
			Text = gText;
			UID = gID;
			
			// A stored value of EMPTY or YES means locked; any other value, such as the NO written
			// by Unlock, means unlocked.
			if( GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry( UID ) ==  "EMPTY" ){
				isLocked = true;
			}else{
				isLocked = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry( UID ) == "YES" ? true : false;
			}
			
			iconID = gIconID;
			iconBGColor = gColorID;
		}
		
		public bool GetIsLocked(){
			return isLocked;
		}
		
		public void Unlock(){
			isLocked = false;
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry( UID, "NO" );
		}
		
		public string GetQuestIconID(){
			return iconID;
		}
		
		public string GetQuestIconBGColor(){
			return iconBGColor;
		}
		
	}
}
