/*
 * Keeps the per-topic dialogue state of one dialogue, keyed by topic ID: talk count, real talk
 * count, enabled state and greyed-out flag. Every setter and every getter first creates and stores
 * a default GameStateTopicData when the ID is unknown, so reading a topic also adds it to the set.
 * For saving, GetObjectData flattens the dictionary into a key array and a value array with
 * ToArrays, and the deserialization constructor rebuilds it from those arrays with AddArrays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RaltaVan.GameState
{
	[System.Serializable]
	public class GameStateDialogueSet : ISerializable
	{
		public string DialogueID;
		
		/// <summary>
		/// Grows lazily: entries appear only through the Set and Get methods below, never removed.
		/// </summary>
		private Dictionary<string, GameStateTopicData> topicData;
		
		
		public GameStateDialogueSet(string gDID = null)
		{
			DialogueID = gDID;
			topicData = new Dictionary<string, GameStateTopicData> ();
		}
		
		/// <summary>
		/// Called by the formatter when loading; it reads the same three entry names GetObjectData
		/// writes, so renaming one side breaks loading of existing saves.
		/// </summary>
		public GameStateDialogueSet(SerializationInfo info, StreamingContext context)
		{
			topicData = new Dictionary<string, GameStateTopicData>();
			string[] keyArray = (string[])info.GetValue("topicDataKeys", typeof(string[]));
			GameStateTopicData[] valueArray = (GameStateTopicData[])info.GetValue("topicDataValues", typeof(GameStateTopicData[]));
			// The dictionary must exist before AddArrays puts the saved pairs into it.
			topicData.AddArrays(keyArray, valueArray);
			DialogueID = (string)info.GetValue("DialogueID", typeof(string));
		}

		public void SetTopicCountForID(string gTID, int gVal)
		{
			GameStateTopicData tmpVal;
			// Create-or-update: an unknown ID gets a fresh default entry before its count is
			// overwritten.
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
			}
			tmpVal.TalkedCount = gVal;
		}
		
		public int GetTopicCountForID(string gTID)
		{
			int result = 0;
			GameStateTopicData tmpVal;
			
			// An unknown ID is inserted with defaults even though this is a read, and this first
			// read returns 0.
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
				result = 0;
			}
			else
			{
				result = tmpVal.TalkedCount;
			}
			
			return result;
		}
		
		public void SetRealTopicCountForID(string gTID, int gVal)
		{
			GameStateTopicData tmpVal;
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
			}
			tmpVal.RealTalked = gVal;
		}
		
		public int GetRealTopicCountForID(string gTID)
		{
			int result = 0;
			GameStateTopicData tmpVal;
			
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
				result = 0;
			}
			else
			{
				result = tmpVal.RealTalked;
			}
			
			return result;
		}
		
		public void SetTopicEnabledStateForID(string gTID, TopicState gState)
		{
			GameStateTopicData tmpVal;
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
			}
			tmpVal.Enabled = gState;
		}
		
		public TopicState GetTopicEnabledStateForID(string gTID)
		{
			// NotFound is only a placeholder; the result always comes from the stored entry, which
			// for a new ID also starts as NotFound.
			TopicState result = TopicState.NotFound;
			GameStateTopicData tmpVal;
			
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
			}
			result = tmpVal.Enabled;
			
			return result;
		}
		
		public void SetTopicGreyedOutStateForID(string gTID, bool gGS)
		{
			GameStateTopicData tmpVal;
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
			}
			tmpVal.GreyedOut = gGS;
		}
		
		public bool GetGreyedOutStateForID(string gTID)
		{
			bool result = false;
			GameStateTopicData tmpVal;
			
			if (!topicData.TryGetValue(gTID, out tmpVal))
			{
				tmpVal = new GameStateTopicData (gTID);
				topicData [gTID] = tmpVal;
			}
			result = tmpVal.GreyedOut;
			
			return result;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			String[] keyArray;
			GameStateTopicData[] valueArray;
			// Key and value arrays are written as parallel lists under the names the
			// deserialization constructor expects.
			topicData.ToArrays(out keyArray, out valueArray);
			info.AddValue("topicDataKeys", keyArray, typeof(string[]));
			info.AddValue("topicDataValues", valueArray, typeof(GameStateTopicData[]));
			info.AddValue("DialogueID", DialogueID, typeof(string));
		}
	}
}
