using UnityEngine;
using RaltaVan.Pathfinding;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Walks character charID to destination, given in device-independent units like entry
	/// points, and completes when the walk container reports that character's arrival.
	/// </summary>
	public class ScriptWalkto : ScriptStep
	{
		private Vector2 destination;
		private string charID;

		public static ScriptWalkto CreateAndAddScriptWalkto(GameObject owner, Vector2 gDestination, string gCharID)
		{
			ScriptWalkto sc = owner.AddComponent<ScriptWalkto>();
			sc.destination = gDestination;
			sc.charID = gCharID;
			return sc;
		}

		public override bool ExecuteStep()
		{
			// The listener goes first, because a walk that finds no path arrives at once.
			GameContainer.GetGC().ActLS.actWalkContainer.AddEventListener<WalkEvent>(WalkEvent.WALKEVENT_TYPE_ARRIVED, WalkArrived);
			GameContainer.GetGC().ActLS.WalkToLocation(destination * SeldevexContainer.GetTheSeldevex().DeviceMultiplier, charID, true);
			return true;
		}

		public void WalkArrived(WalkEvent gEvent)
		{
			if (gEvent.charId == charID)
			{
				CancelStep();
				StepCompleted();
			}
		}

		public override void CancelStep()
		{
			GameContainer.GetGC().ActLS.actWalkContainer.RemoveListener<WalkEvent>(WalkEvent.WALKEVENT_TYPE_ARRIVED, WalkArrived);
		}

		public override void SkipStep()
		{
			CancelStep();
			base.SkipStep();
		}
	}
}
