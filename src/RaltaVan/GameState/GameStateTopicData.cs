/*
 * Holds one topic's state; a new entry starts with TalkedCount 1, RealTalked 0, not greyed out and
 * Enabled NotFound, and a null ID becomes "NULL".
 */
using System;

namespace RaltaVan.GameState
{
	[System.Serializable]
	public class GameStateTopicData
	{
		public String TopicID;
		public int TalkedCount;
		public TopicState Enabled;
		public bool GreyedOut;
		public int RealTalked;
		
		public GameStateTopicData (String gTID = null)
		{
			TopicID = gTID;
			if (TopicID == null)
			{
				TopicID = "NULL";
			}
			TalkedCount = 1;
			Enabled = TopicState.NotFound;
			GreyedOut = false;
			RealTalked = 0;
		}
	}
}
