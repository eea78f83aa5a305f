using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Cancels the script in the foreground and puts the async script scriptID, the one holding
	/// this step, in its place; its end then clears the foreground state (AsyncReachedEnd).
	/// </summary>
	public class ScriptStopRunningScript : ScriptStep
	{
		private string scriptID;

		public static ScriptStopRunningScript CreateAndAddScriptStopRunningScript(GameObject owner, string gScriptID)
		{
			ScriptStopRunningScript sc = owner.AddComponent<ScriptStopRunningScript>();
			sc.scriptID = gScriptID;
			return sc;
		}

		public override bool ExecuteStep()
		{
			GameContainer.GetGC().ActLS.ActScriptHandler.StopActScript(scriptID);
			StepCompleted();
			return true;
		}
	}
}
