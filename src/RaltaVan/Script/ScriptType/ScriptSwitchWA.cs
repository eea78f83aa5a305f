/*
 * A script step that hands waFile and charID to the current location screen's SwitchWalkContainer
 * when it runs. It then reports itself completed at once and returns true.
 */
using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Gives the character charID the walk area waFile.
	/// </summary>
	public class ScriptSwitchWA : ScriptStep
	{
		private string waFile;
		private string charID;

		public static ScriptSwitchWA CreateAndAddScriptSwitchWA(GameObject owner, string gWAFile, string gCharID)
		{
			ScriptSwitchWA sc = owner.AddComponent<ScriptSwitchWA>();
			sc.waFile = gWAFile;
			sc.charID = gCharID;
			return sc;
		}

		public override bool ExecuteStep()
		{
			GameContainer.GetGC().ActLS.SwitchWalkContainer(waFile, charID);
			StepCompleted();
			return true;
		}
	}
}
