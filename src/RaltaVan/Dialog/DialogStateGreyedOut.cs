/*
 * Plain DialogStateObject record naming a greyed-out topic by block and topic ID.
 */
using UnityEngine;

namespace RaltaVan.Dialog
{
	public class DialogStateGreyedOut : DialogStateObject
	{
		public int BlockId;
		public int TopicId;

		public DialogStateGreyedOut(int gBlockId, int gTopicId)
		{
			BlockId = gBlockId;
			TopicId = gTopicId;
		}
	}
}
