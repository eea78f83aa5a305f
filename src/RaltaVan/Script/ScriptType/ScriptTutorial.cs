using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Shows the tutorial screen codeID and completes at once, as the screens' custom codes do.
	/// </summary>
	public class ScriptTutorial : ScriptStep
	{
		private string codeID;

		public static ScriptTutorial CreateAndAddScriptTutorial(GameObject owner, string gCodeID)
		{
			ScriptTutorial sc = owner.AddComponent<ScriptTutorial>();
			sc.codeID = gCodeID;
			return sc;
		}

		public override bool ExecuteStep()
		{
			GameContainer.GetGC().ActLS.StartTutorialScreen(codeID);
			StepCompleted();
			return true;
		}
	}
}
