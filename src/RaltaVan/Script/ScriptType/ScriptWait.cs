using System.Collections;
using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Completes after duration seconds. Skipping or cancelling stops the timer, so it cannot
	/// complete the step a second time.
	/// </summary>
	public class ScriptWait : ScriptStep
	{
		private float duration;

		public static ScriptWait Create(GameObject owner, float gDuration)
		{
			ScriptWait sc = owner.AddComponent<ScriptWait>();
			sc.duration = gDuration;
			return sc;
		}

		public override bool ExecuteStep()
		{
			StartCoroutine(Wait());
			return true;
		}

		private IEnumerator Wait()
		{
			yield return new WaitForSeconds(duration);
			StepCompleted();
		}

		public override void CancelStep()
		{
			StopAllCoroutines();
		}

		public override void SkipStep()
		{
			StopAllCoroutines();
			base.SkipStep();
		}
	}
}
