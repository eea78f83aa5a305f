using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Unlocks achievement achID and reports percentage as the game's progress at that point.
	/// </summary>
	public class ScriptUnlockAch : ScriptStep
	{
		private string achID;
		private float percentage;

		public static ScriptUnlockAch CreateAndAddScriptUnlockAch(GameObject owner, string gAchID, float gPercentage)
		{
			ScriptUnlockAch sc = owner.AddComponent<ScriptUnlockAch>();
			sc.achID = gAchID;
			sc.percentage = gPercentage;
			return sc;
		}

		public override bool ExecuteStep()
		{
			SeldevexContainer.GetTheSeldevex().achievementManager.UnlockAchievementWithID(achID);
			SeldevexContainer.GetTheSeldevex().achievementManager.UpdateGameProgress(percentage);
			StepCompleted();
			return true;
		}
	}
}
