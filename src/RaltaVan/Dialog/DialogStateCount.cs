/*
 * Plain record pairing a block ID and topic ID with a current count value.
 */
using UnityEngine;

namespace RaltaVan.Dialog
{
	public class DialogStateCount {
		public int BlockId;
		public int TopicId;

		public int ActCount;


		public DialogStateCount(int blockId,int TID,int actCount)
		{
			BlockId = blockId;
			TopicId = TID;
			ActCount = actCount;
		}
	}
}
