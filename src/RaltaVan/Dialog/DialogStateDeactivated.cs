/*
 * Plain DialogStateObject record naming a deactivated topic by block and topic ID, plus a topic
 * count.
 */
using UnityEngine;

namespace RaltaVan.Dialog
{
	public class DialogStateDeactivated : DialogStateObject
	{
		public int BlockId;
		public int TopicId;
		public int TopicCount;

		public DialogStateDeactivated(int gBlockId, int gTopicId, int gTopicCount)
		{
			this.BlockId = gBlockId;
			this.TopicId = gTopicId;
			this.TopicCount = gTopicCount;
		}

	}
}
