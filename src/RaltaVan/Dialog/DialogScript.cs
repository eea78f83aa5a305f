/*
 * Marks a dialog step that runs the script named by ScriptId instead of showing a line.
 */
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.Dialog
{
	public class DialogScript : DialogTopicObject
	{
		public DialogScript(string givenID)
		{
			ScriptId = givenID;
		}
	}
}
