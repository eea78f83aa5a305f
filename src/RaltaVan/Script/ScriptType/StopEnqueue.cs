using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Stops the enqueued runs of scriptID; other queued scripts stay queued.
	/// </summary>
	public class StopEnqueue : ScriptStep
	{
		private string scriptID;

		public static StopEnqueue CreateaAndAddStopEnqueue(GameObject owner, string gScriptID)
		{
			StopEnqueue sc = owner.AddComponent<StopEnqueue>();
			sc.scriptID = gScriptID;
			return sc;
		}

		public override bool ExecuteStep()
		{
			GameContainer.GetGC().ActLS.ActScriptHandler.StopEnqueueScript(scriptID);
			StepCompleted();
			return true;
		}
	}
}
