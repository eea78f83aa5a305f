using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Opens dialogue did of fileName and completes at once; the dialogue then runs on its own.
	/// </summary>
	public class ScriptStartDialogue : ScriptStep
	{
		private string fileName;
		private int did;

		public static ScriptStartDialogue CreateAndAddScriptStartDialogue(GameObject owner, string gFileName, int gDID)
		{
			ScriptStartDialogue sc = owner.AddComponent<ScriptStartDialogue>();
			sc.fileName = gFileName;
			sc.did = gDID;
			return sc;
		}

		public override bool ExecuteStep()
		{
			GameContainer.GetGC().ActLS.StartDialogueModeWithFileName(fileName, did);
			StepCompleted();
			return true;
		}
	}
}
