/*
 * Plays the screen transition of the CH_20 player object as a script step and waits for its
 * hackTransition animation to end. fq chooses between playing with scale 0 and playing with the
 * stored target scale. With fq false and a target scale of zero, or with no such player object,
 * the step completes at once.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;

namespace RaltaVan.Script.ScriptType
{
	public class ScriptMoveHackTransition : ScriptStep
	{
		
		private float targetScale;
		private PlayerSprite hack;
		
		private bool fq = true;
		
		
		private ScriptMoveHackTransition(Vector2 gWalkTo, string gCHID)
		{
		}
		
		private ScriptMoveHackTransition()
		{
		}
		
		public static ScriptMoveHackTransition CreateAndAddScript(GameObject owner, bool fq = true, float targetScale = 0f)
		{
			ScriptMoveHackTransition msc = owner.AddComponent<ScriptMoveHackTransition>();
			msc.fq = fq;
			msc.targetScale = targetScale;
			return msc;
		}
		
		
		
		public override bool ExecuteStep()
		{
			hack = GameContainer.GetGC().ActLS.GetPlayerObjectByID("CH_20");
			if(hack != null) {
				if(fq) {
					// The listener goes on before the transition starts; OnAnimationEnd ignores
					// other animation names.
					hack.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", OnAnimationEnd);
					((PCHack)hack).PlayScreenTransition(fq, 0f);
				}
				else if(!fq && targetScale != 0) {
					hack.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", OnAnimationEnd);
					((PCHack)hack).PlayScreenTransition(fq, targetScale);
				}
				else {
					StepCompleted();
				}
			}
			else {
				StepCompleted();
			}
			return true;
		}

		/// <summary>
		/// Neither override completes the step or removes the listener.
		/// </summary>
		public override void CancelStep()
		{

		}

		public override void SkipStep()
		{
			
		}
		
		
		
		private void OnAnimationEnd(AnimationHandlerEvent e)
		{
			if(e.AnimName == "hackTransition")
			{
				hack.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd", OnAnimationEnd);
				StepCompleted();
			}
		}

	}
}
