/*
 * One selectable topic variant. Several components may share a UID and differ by Count, and
 * DialogHandler uses LoopId, GreyedOut and the inherited jump and activate IDs to choose what
 * plays next.
 */
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.Dialog
{
	public class DialogOption : DialogGeneralElement
	{
		public string Name;

		/// <summary>
		/// -1 means no loop. Any other value is the count variant DialogHandler repeats once the
		/// variants run out.
		/// </summary>
		public int LoopId;

		public bool GreyedOut;

		DialogOption()
		{}
		
		DialogOption(int givenID, string givenName, int givenCount, bool givenActivated = true, int givenActivateID = 0, int gJumpToBlockID = -1, int givenLoopID = -1, bool givenGreyedOut = false)
		{
			
		}
		
		
		/// <summary>
		/// The parameterized constructor sets nothing, so all fields are assigned here after
		/// AddComponent.
		/// </summary>
		public static DialogOption CreateAndAddDialogOption(GameObject owner, int givenID, string givenName, int givenCount, bool givenActivated = true, int givenActivateID = 0, int gJumpToBlockID = -1, int givenLoopID = -1, bool givenGreyedOut = false)
		{
			DialogOption obj = owner.AddComponent<DialogOption>();
			obj.UID = givenID;
			obj.Name = givenName;
			obj.Count = givenCount;
			obj.Activated = givenActivated;
			obj.ActivateID = givenActivateID;
			obj.JumpToBlockID = gJumpToBlockID;
			obj.LoopId = givenLoopID;
			obj.GreyedOut = givenGreyedOut;
			return obj;
		}

		
	}
}
