using System.Collections.Generic;

using RaltaVan.Events;
using RaltaVan.Starling;
using RaltaVan.Script.ScriptType;
using RaltaVan.Script.ScriptElements;
using UnityEngine;

namespace RaltaVan.Script
{
	/// <summary>
	/// Script.
	/// </summary>
	public class Script : DisplayObject
	{
		/// <summary>
		/// Name of the script.
		/// </summary>
		public string ScriptID;
		
		private int stepCounter;
		
		private List<ScriptStep> stepArray;
		private ScriptStep actScriptStep;
		
		private bool isRunning;

		/// <summary>
		/// defines if the script is an Asynchronous Script?
		/// </summary>
		public bool IsAsync;
		/// <summary>
		/// The async handler.
		/// </summary>
		public ScriptHandler AsyncHandler;

		private bool stopsRunning;
		
		/// <summary>
		/// Constructor private to prevent to call it directly
		/// </summary>
		/// <param name="scriptString"></param>
		private Script(string scriptString)
		{
		}

		/// <summary>
		/// Constructor private to prevent to call it directly
		/// </summary>
		private Script()
		{
		}

		/// <summary>
		/// Creates the script game object.
		/// </summary>
		/// <returns>The script game object.</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="scriptString">Script string.</param>
		public static Script CreateAndAddScript(GameObject owner, string scriptString)
		{
			Script script = owner.AddComponent<Script>();
			script.ScriptID = scriptString;
			script.stepCounter = 0;
			script.stepArray = new List<ScriptStep>();
			script.stopsRunning = false;
			return script;
		}
		
		/// <summary>
		/// Adds a step to the script
		/// </summary>
		/// <param name="gScriptStep"></param>
		public void AddScriptStep(ScriptStep gScriptStep)
		{
			// Keeps the isLastOne and isLastMov flags right as steps are appended; only the first
			// step skips all of this.
			if (stepArray.Count > 0)
			{
				ScriptStep lastScriptStep = stepArray[stepArray.Count-1];

				if (gScriptStep is ScriptDisplayBubble)
				{
					var i = stepArray.Count - 1;
					// Camera scroll, zoom and sound steps between two bubbles are skipped, so the
					// earlier bubble still counts as followed by a bubble. The loop stops at index
					// 0 without checking that step.
					while (i > 0 && (lastScriptStep is ScriptCameraScrollTo || lastScriptStep is ScriptCameraZoomTo || lastScriptStep is ScriptPlaySFX))
					{
						lastScriptStep = stepArray[--i];
					}
				}

				if (gScriptStep is ScriptDisplayBubble && lastScriptStep is ScriptDisplayBubble)
				{
					lastScriptStep.isLastOne = false;
				}

				// Once a dialogue step is added, no step of the script, this one included, is
				// marked as the last one.
				if (gScriptStep is ScriptStartDialogue)
				{
					for (var i = 0; i < stepArray.Count; i++)
					{
						lastScriptStep = stepArray[i];
						lastScriptStep.isLastOne = false;
					}

					gScriptStep.isLastOne = false;
				}

				if (!(gScriptStep is ScriptDisplayBubble))
				{
					// Goes back to the true last step, since the bubble search above may have
					// moved lastScriptStep.
					lastScriptStep  = stepArray[stepArray.Count - 1];
					gScriptStep.isLastMov = true;
					if (gScriptStep is ScriptPlayMovie && lastScriptStep is ScriptPlayMovie)
					{
						lastScriptStep.isLastMov = false;
					}
				}
			}
			
			stepArray.Add(gScriptStep);

			// Reported in the async finished event, so the handler can stop the running script.
			if (gScriptStep is ScriptStopRunningScript)
			{
				stopsRunning = true;
			}
		}
		
		/// <summary>
		/// Callback when a step is finished. Used to detect scripts, that are finished.
		/// </summary>
		/// <param name="gEvent"></param>
		public void StepFinished(ScriptEvent gEvent)
		{
			// Each finished step advances the counter; after the last one the script dispatches
			// its finished event and resets every step so it can be started again.
			stepCounter++;
			
			if (stepCounter >= stepArray.Count)
			{
				// Reset before dispatching, so a listener that restarts the script starts at step
				// 0, running, with every step open again.
				stepCounter = 0;
				isRunning = false;
				foreach (ScriptStep scriptStep in stepArray)
				{
					scriptStep.ResetStep();
				}

				if (IsAsync)
				{
					var scriptFinishedEvent = new AsyncScriptEvent(AsyncScriptEvent.EVENT_TYPE_ASYNCSCRIPT_FINISHED, this, AsyncHandler, stopsRunning);
					DispatchEvent(scriptFinishedEvent);
				}
				else
				{
					var scriptFinishedEvent = new ScriptEvent("scriptFinished", false);
					DispatchEvent(scriptFinishedEvent);
				}
			}
			else
			{
				PlayStep();
			}
		}
		
		/// <summary>
		/// Starts the script.
		/// </summary>
		public void StartScript()
		{
			isRunning = true;
			PlayStep();
		}
		
		/// <summary>
		/// Core function. Executes the actual script step.
		/// </summary>
		public void PlayStep()
		{
			// Guards against steps firing after CancelScript or completion.
			if (!isRunning)
			{
				Debug.LogError("Script: ERROR! Trying to start a NON RUNNING script!");
				return;
			}
			
			if (actScriptStep != null)
			{
				// Detaches from the previous step so its late events no longer advance this
				// script.
				actScriptStep.RemoveListener<ScriptEvent>("stepFinished", StepFinished);
				actScriptStep.RemoveListener<ScriptSeqModeEvent>("changeSeqMode", RcvSeqModeEvent);
				actScriptStep = null;
			}
			
			// An empty script finishes immediately: StepFinished makes the counter 1, which is at
			// least 0, so the finished event is sent.
			if (stepArray.Count == 0)
			{
				Debug.LogError("Script: ERROR! Steps count is null!");
				StepFinished(null);
				return;
			}
			
			actScriptStep = stepArray[stepCounter];
			
			// Both branches execute the step; a completed step is only logged first.
			if (!actScriptStep.stepWasCompleted)
			{
				actScriptStep.AddEventListener<ScriptEvent>("stepFinished", StepFinished);
				actScriptStep.AddEventListener<ScriptSeqModeEvent>("changeSeqMode", RcvSeqModeEvent);
				actScriptStep.ExecuteStep();
			}
			else
			{
				Debug.LogError("Script: ERROR! Trying to start a already completed ScriptStep!");
				actScriptStep.AddEventListener<ScriptEvent>("stepFinished", StepFinished);
				actScriptStep.AddEventListener<ScriptSeqModeEvent>("changeSeqMode", RcvSeqModeEvent);
				actScriptStep.ExecuteStep();
			}
		}

		private void RcvSeqModeEvent(ScriptSeqModeEvent gEvent)
		{
			var seqModeChangeEvent = new ScriptSeqModeEvent("changeSeqMode", gEvent.SeqMode, false);
			DispatchEvent(seqModeChangeEvent);
		}
		
		/// <summary>
		/// Forwards the timer tick to the actual script step.
		/// </summary>
		public void FosfosTimer()
		{
			// Throws if no step is active, e.g. before StartScript or after CancelScript.
			actScriptStep.CountTimer();
		}
		
		/// <summary>
		/// Skips the step.
		/// </summary>
		public void SkipStep()
		{
			if (actScriptStep != null)
			{
				actScriptStep.SkipStep();
			}
		}

		/// <summary>
		/// Cancels the script.
		/// </summary>
		public void CancelScript()
		{
			// Steps are cancelled only while one is active; a script that never started leaves its
			// steps untouched.
			if (actScriptStep != null)
			{
				actScriptStep.RemoveListener<ScriptEvent>("stepFinished", StepFinished);
				actScriptStep.RemoveListener<ScriptSeqModeEvent>("changeSeqMode", RcvSeqModeEvent);
				
				for (int i = 0; i < stepArray.Count; i++)
				{
					ScriptStep step = stepArray[i];
					step.CancelStep();
					// Each step is cancelled, marked completed and reset, in that order, for every
					// step, including ones not yet reached.
					step.StepCompleted();
					step.ResetStep();
				}
			}
			
			actScriptStep = null;
			stepCounter = 0;
			isRunning = false;
		}
		
		/// <summary>
		/// Gets the act script step.
		/// </summary>
		/// <returns>The act script step.</returns>
		public ScriptStep GetActScriptStep()
		{
			// No bounds check: throws on an empty script.
			return (stepArray[stepCounter]);
		}

		/// <summary>
		/// Gets the script step at position.
		/// </summary>
		/// <returns>The script step at position.</returns>
		/// <param name="gPos">G position.</param>
		public ScriptStep GetScriptStepAtPos(int gPos)
		{
			// Out-of-range indices log an error and return null instead of throwing.
			if (gPos < 0 || gPos >= stepArray.Count)
			{
				Debug.LogError("AFScript: CRITICAL ERROR! Trying to get a scriptStep by index " + gPos + " that is out of bounds!");
				return null;
			}

			return(stepArray[gPos]);
		}

		/// <summary>
		/// Destroys the script steps.
		/// </summary>
		private void OnDestroy()
		{
			ScriptID = null;

            if (stepArray != null)
            {
                foreach (ScriptStep scriptStep in stepArray)
                {
                    // Destroys each step component; Dispose below clears the list and the async
                    // handler.
                    Destroy(scriptStep);
                }
            }
		}

		/// <summary>
		/// Releases resources allocated to this object.
		/// </summary>
		public override void Dispose()
		{
			ScriptID = null;

			if (stepArray != null)
			{
				foreach (ScriptStep scriptStep in stepArray)
				{
					scriptStep.Dispose();
				}
				stepArray.Clear();
				stepArray = null;
			}

			if (AsyncHandler != null)
			{
				AsyncHandler.Dispose();
				AsyncHandler = null;
			}
		}
	}
}
