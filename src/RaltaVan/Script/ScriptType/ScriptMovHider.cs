/*
 * Hides the active location screen while a movie plays, but only when the boolean stored under the
 * movie id in the LSXX group is false. The step completes immediately. Restoring the screen
 * happens later in OnMovieFinished, which unsubscribes, closes the movie player and unhides the
 * screen.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Interface;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Script.ScriptType
{
	public class ScriptMovHider : ScriptStep
	{
		private string movID = null;
		
		private ScriptMovHider(string gMovID)
		{
		}
		
		private ScriptMovHider()
		{

		}
		
		public static ScriptMovHider CreateAndAddScriptMovHider(GameObject owner, string gMovID)
		{
			ScriptMovHider mod = owner.AddComponent<ScriptMovHider>();
			mod.movID = gMovID;
			
			return mod;
		}

		public override bool ExecuteStep()
		{
			if(!GameStates.GetSharedGameDataInstance().GetBoolValForKey(movID, "LSXX"))
			{
				GameContainer.GetGC().ActLS.HideScreen();
				SeldevexContainer.GetTheSeldevex().moviePlayer.AddEventListener<Event>("finished", OnMovieFinished);
			}
			// Completion does not wait for the movie, so later steps run while the screen is
			// hidden.
			StepCompleted();
			return true;
		}

		private void OnMovieFinished(Event gEvent)
		{
			SeldevexContainer.GetTheSeldevex().moviePlayer.RemoveListener<Event>("finished", OnMovieFinished);
			SeldevexContainer.GetTheSeldevex().moviePlayer.CloseMoviePlayer();
			GameContainer.GetGC().ActLS.UnhideScreen();
		}
	}
}
