using UnityEngine;
using System.Collections.Generic;
using RaltaVan.GameState;

namespace RaltaVan.Dialog
{
	/// <summary>
	/// Holds the per-dialog topic states for one dialog and mirrors count and greyed-out changes
	/// into the shared game state under keys prefixed "D_" plus the dialog id.
	/// </summary>
	public class DialogStateHandler
	{
		
		public string OwnDialogId;
		
		public List<DialogStateCount> CountStatesArray;
		
		public List<DialogStateDeactivated> DeactivatedStatesArray;
		
		public List<DialogStateGreyedOut> GreyedOutStatesArray;
		
		
		public DialogStateHandler( string gDialogId)
		{
			OwnDialogId = gDialogId;
			
			CountStatesArray = new List<DialogStateCount>();
            DeactivatedStatesArray = new List<DialogStateDeactivated>();
            GreyedOutStatesArray = new List<DialogStateGreyedOut>();
		}
		
		
		
		
		/// <summary>
		/// Updates every stored entry matching the block and topic pair, or appends one if none
		/// match, then always writes the count to the shared game state.
		/// </summary>
		public void ActualizeCountStates(int blockId, int topicId, int count)
		{
			DialogStateCount tempState=null;
			bool stateExist = false;
			for(int i=0; i< CountStatesArray.Count; i++)
			{	tempState = CountStatesArray[i];
				if(tempState.TopicId == topicId && tempState.BlockId == blockId)
				{
					tempState.ActCount = count;
					stateExist = true;
				}
			}
			if(!stateExist)
			{
				tempState = new DialogStateCount(blockId, topicId, count);
				CountStatesArray.Add(tempState);
			}
			
			
			// Block and topic ids are scaled by ten in the key, so dialog "A", block 2, topic 3
			// gives "D_A_20_30".
			string topicIdFunkState = "D_"+OwnDialogId+"_"+(blockId*10)+"_"+(topicId*10);
			GameStates.GetSharedGameDataInstance().SetTopicCount(topicIdFunkState, count, "D_"+OwnDialogId);
		}
		
		
		/// <summary>
		/// Returns -1 when no count has been stored for this block and topic pair.
		/// </summary>
		public int GetActualCountStateForTopic(int blockId, int topicId)
		{	for(int i=0; i< CountStatesArray.Count; i++)
			{	DialogStateCount tempState = CountStatesArray[i];
				if(tempState.BlockId == blockId && tempState.TopicId == topicId)
				{
					return CountStatesArray[i].ActCount;
				}
			}
			return -1;
		}
		
		

        /// <summary>
        /// Removes the topic's entry from the count list and returns whether one was removed.
        /// </summary>
        public bool RemoveActualCountStateForTopic(int blockId, int topicId)
		{	for(int i=0; i< CountStatesArray.Count; i++)
			{	DialogStateCount tempState = CountStatesArray[i];
				if(tempState.BlockId == blockId && tempState.TopicId == topicId)
				{
                    CountStatesArray.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Adds a deactivated entry only if no entry with this block and topic id exists yet.
        /// </summary>
        public void SetDeactivatedState(int blockId, int topicId)
        {
            DialogStateDeactivated tempState;
            bool stateExist = false;
            for (int i = 0; i < DeactivatedStatesArray.Count; i++)
            {
                tempState = DeactivatedStatesArray[i];
                // Topic ids restart in each block, so the block id is matched too.
                if (tempState.TopicId == topicId && tempState.BlockId == blockId)
                {
                    stateExist = true;
                }
            }
            
            if (!stateExist)
            {
                tempState = new DialogStateDeactivated(blockId, topicId, -1);
                DeactivatedStatesArray.Add(tempState);


            }
        }

        /// <summary>
        /// Like SetDeactivatedState, duplicates are judged by block and topic id, but the
        /// greyed-out flag is written to the shared game state even when the entry already existed.
        /// </summary>
        public void SetGreyedOutState(int blockId, int topicId)
        {
            DialogStateGreyedOut tempState;
            bool stateExist = false;
            for (int i = 0; i < GreyedOutStatesArray.Count; i++)
            {
                tempState = GreyedOutStatesArray[i];
                if (tempState.TopicId == topicId && tempState.BlockId == blockId)
                {
                    stateExist = true;
                }
            }

            if (!stateExist)
            {
                tempState = new DialogStateGreyedOut(blockId, topicId);
                GreyedOutStatesArray.Add(tempState);
            }
            // Uses the same key format as the count state, so both values land under one topic
            // key.
            string topicIdFunkState = "D_" + OwnDialogId + "_" + (blockId * 10) + "_" + (topicId * 10);
            GameStates.GetSharedGameDataInstance().SetTopicGreyedOut(topicIdFunkState, true, "D_" + OwnDialogId);
        }
			
	}
}
