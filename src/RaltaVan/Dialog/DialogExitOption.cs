/*
 * Exit option of a dialog block, made as a component attached to a GameObject.
 */
using UnityEngine;

using RaltaVan.GameState;

namespace RaltaVan.Dialog
{
	public class DialogExitOption: DialogGeneralElement
	{
		DialogExitOption(int givenID, int givenCount)
		{

		}
		DialogExitOption()
		{

		}
		/// <summary>
		/// The constructors are private, so this factory is the way to build one: AddComponent,
		/// then set UID and Count.
		/// </summary>
		public static DialogExitOption CreateAndAddDialogExitOption(GameObject owner, int givenID, int givenCount)
		{
			DialogExitOption sNewDialogExitOption = owner.AddComponent<DialogExitOption>();
			sNewDialogExitOption.UID = givenID;
			sNewDialogExitOption.Count = givenCount;
			return sNewDialogExitOption;
		}
	}
}
