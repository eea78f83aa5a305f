/*
 * Shows a movie clip as an eyes layer on a GameObject, kept paused and hidden until asked to play.
 * The static factory adds the component, places the clip at device-scaled coordinates and parks
 * it. Playing runs the clip looping or once; a single play ends through the COMPLETE handler,
 * which hides and rewinds the clip and dispatches a stop event.
 */
using UnityEngine;
using RaltaVan.Starling;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Animation
{
	public class AnimationEyesLayer : MovieClipAnimation
	{
		private StarlingImage eyesIdle;
	
		private AnimationEyesLayer(MovieClip gMC,int gX,int Gy)
		{

		}
		
		private AnimationEyesLayer()
		{
		}
		public static AnimationEyesLayer CreateAndAddAnimationEyesLayer(GameObject owner, MovieClip gMC, int gX, int gY)
		{
			AnimationEyesLayer gAnimationEyesLayer = owner.AddComponent<AnimationEyesLayer>();
			gAnimationEyesLayer.InitContainer();
			gAnimationEyesLayer.Init();
			
			gAnimationEyesLayer.AnimationClip = gMC;
			gAnimationEyesLayer.AnimationLayers.Add(gMC);
			
			float DeviceMultiplier = SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
			// Coordinates are scaled and rounded: with gX 10, gY 5 and a multiplier of 1.5 the
			// position becomes (15, 8).
			Vector3 hPosition = new Vector3(Mathf.Round(gX * DeviceMultiplier),Mathf.Round(gY*DeviceMultiplier));
			gAnimationEyesLayer.AnimationClip.transform.localPosition = hPosition;
			
			gAnimationEyesLayer.AnimationClip.Loop = false;
			
			gAnimationEyesLayer.SetupSprite();
			return gAnimationEyesLayer;
			
		}
		private void SetupSprite()
		{
			AnimationClip.Pause();
			AddChild(AnimationClip.gameObject, false);
			AnimationClip.Visible = false;
			
		}
		public void StartEyesAnimationLooping(bool gLoop)
		{
			AnimationClip.Visible = true;
			
			if(!gLoop)
			{
				AnimationClip.Loop = false;
				AnimationClip.Play();
				AnimationClip.AddEventListener<Event>(Event.COMPLETE,StopEyesAnimation);
				
			}
			else
			{
				AnimationClip.Loop = true;
				AnimationClip.Play();
			}
		
		}
		
		/// <summary>
		/// Hides and rewinds like the completion handler, but dispatches no event and leaves any
		/// COMPLETE listener attached.
		/// </summary>
		public void StopMoodEyes()
		{
			AnimationClip.Pause();
			AnimationClip.Visible = false;
			AnimationClip.CurrentFrame = 0;
		}
		public void StopEyesAnimation(Event gEvent)
		{
			AnimationClip.RemoveListener<Event>(Event.COMPLETE,StopEyesAnimation);
			AnimationClip.Pause();
			AnimationClip.Visible = false;
			AnimationClip.CurrentFrame = 0;
			var event_out = new AnimationControlEvent(AnimationControlEvent.ANIMATION_CONTROL_STOP);
			DispatchEvent(event_out);
			event_out = null;
		}
		
		
		
		public override void Dispose()
		{
			RemoveChildren();
			
			if(eyesIdle != null)
			{
				eyesIdle.Dispose();
				eyesIdle = null;
			}
			if(AnimationClip != null)
			{
				// Covers a single play that never reached COMPLETE.
				AnimationClip.RemoveListener<Event>(Event.COMPLETE,StopEyesAnimation);
			}
			base.Dispose();
		}
	}
}
