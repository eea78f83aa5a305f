/*
 * Plays a movie by file name as a script step and completes when the movie player reports it
 * finished, recording in the shared game state that the movie was played.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using DG.Tweening;
    using RaltaVan.Events;
    using RaltaVan.GameState;

    public class ScriptPlayMovie : ScriptStep
    {
        /// <summary>
        /// Passed to the movie player and reused as the game-state key once it finishes.
        /// </summary>
        private string fileName;
        private bool hidesMov;

        private ScriptPlayMovie(string gFileName, bool gHide = false)
        {
        }

        private ScriptPlayMovie()
        {
        }


        public static ScriptPlayMovie CreateAndAddScriptPlayMovie(GameObject owner, string gFileName, bool gHide = false)
        {
            ScriptPlayMovie newAFScript = owner.AddComponent<ScriptPlayMovie>();
            newAFScript.fileName = gFileName;
            newAFScript.hidesMov = gHide;
            return newAFScript;
        }

        public override bool ExecuteStep()
        {
            // When PlayMovie reports failure, no listener is registered and the step returns false
            // without completing.
            if (!SeldevexContainer.GetTheSeldevex().moviePlayer.PlayMovie(this.fileName, isLastMov))
            {
                return false;
            }
            else
            {
                SeldevexContainer.GetTheSeldevex().moviePlayer.AddEventListener<RaltaVan.Events.Event>("finished", OnMovieFinished);
                return true;
            }
        }

        public void OnMovieFinished(RaltaVan.Events.Event gEvent)
        {
            string movieName = this.fileName;
            // Marks the movie as seen by storing "YES" under its file name in the "LSXX" data set.
            GameStates.GetSharedGameDataInstance().SetDataSet(movieName, "YES", "LSXX");

            SeldevexContainer.GetTheSeldevex().moviePlayer.RemoveListener<RaltaVan.Events.Event>("finished", OnMovieFinished);
            // The movie player is closed only when this step is flagged as the last one.
            if (this.isLastOne)
            {
                SeldevexContainer.GetTheSeldevex().moviePlayer.CloseMoviePlayer();
            }
            this.StepCompleted();
        }

        public override void SkipStep()
        {
        }
    }
}
