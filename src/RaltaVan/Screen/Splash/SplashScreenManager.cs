/*
 * Plays the serialized splash screens in order. Each one fades in over 0.5 s, stays for its
 * Duration on a frame-driven timer, and fades out over 0.5 s, and the fade-out completion calls
 * ChangeSplashScreen for the next screen. After the last screen it dispatches
 * EVENT_SPLASH_SCREEN_FINISHED, and debugMode dispatches that event at once. The timer hooks
 * OnEnterFrameForTimer onto the DispatchEnterFrame found by tag.
 */
using System;
using UnityEngine;
using RaltaVan.Events;
using DG.Tweening;
using RaltaVan.Sound;
using RaltaVan.Starling;
using RaltaVanCore.Seldevex;
using RaltaVan;
using UnityEngine.UI;

namespace RaltaVan.Screen.Splash
{
	public class SplashScreenManager : SeldevexSprite
	{
		[SerializeField]
		private ImageSplashScreen[] SplashScreenArray;
		
		[SerializeField]
		private bool debugMode;
		
		/*===============================*/
		private ImageSplashScreen actSplashScreen;
		
		private String logo;
		private bool firstSplash = false;
		private bool timerActivated = false;
		private float timeToWait;
		private float passedTimeTillNow = 0;
		private Action SavedSelector;
		private int ScreenCounter;
		
		public SplashScreenManager()
		{
		}

		public void StartSplashScreen()
		{
			SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.startup);
			
			this.passedTimeTillNow = 0;
			this.ScreenCounter = 0;
			firstSplash = true;
			// Requires a non-empty SplashScreenArray; this entry gives ChangeSplashScreen's
			// Contains check a screen to look for on the first call.
			actSplashScreen = SplashScreenArray[0];
			
			if(debugMode)
			{
				SplashScreenEvent e = new SplashScreenEvent(SplashScreenEvent.EVENT_SPLASH_SCREEN_FINISHED, true);
				this.DispatchEvent(e);
			}else{
				ChangeSplashScreen();
			}
		}

		private void StartOwnTimer(float gSeconds, Action gSelector)
		{
			this.timeToWait = gSeconds;
			timerActivated = true;
			this.SavedSelector = gSelector;
			GameObject.FindGameObjectWithTag (GameObjectEnums.ENTERFRAMEDISPATCHER.getString()).GetComponent<DispatchEnterFrame>().EnterFrameEvent += OnEnterFrameForTimer;
		}

		private void StopOwnTimer()
		{
			if (timerActivated)
			{
				this.timeToWait = 0;
				this.passedTimeTillNow = 0;
				timerActivated = false;
				this.SavedSelector = null;
				GameObject.FindGameObjectWithTag (GameObjectEnums.ENTERFRAMEDISPATCHER.getString()).GetComponent<DispatchEnterFrame>().EnterFrameEvent -= OnEnterFrameForTimer;
			}
		}

		/// <summary>
		/// Elapsed time builds up from each frame's PassedTime. The handler unsubscribes and resets
		/// before invoking SavedSelector, so that action may start a new timer.
		/// </summary>
		private void OnEnterFrameForTimer(EnterFrameEvent gEvent)
		{
			this.passedTimeTillNow += gEvent.PassedTime;
			if (this.passedTimeTillNow >= this.timeToWait && timerActivated)
			{
				GameObject.FindGameObjectWithTag (GameObjectEnums.ENTERFRAMEDISPATCHER.getString()).GetComponent<DispatchEnterFrame>().EnterFrameEvent -= OnEnterFrameForTimer;
				this.passedTimeTillNow = 0;
				timerActivated = false;
				timeToWait = 0;
				SavedSelector();
			}
		}

		public void ChangeSplashScreen()
		{
			if(timerActivated)
			{
				StopOwnTimer ();
			}
			if(this.Contains(actSplashScreen.gameObject))
			{
				this.RemoveChild(this.actSplashScreen.gameObject, false);
			}
			// ScreenCounter is the index of the next screen to show. With 2 screens, the first and
			// second calls show entries 0 and 1, and the third finds 2 not less than 2 and
			// finishes.
			if(ScreenCounter < SplashScreenArray.Length)
			{
				this.actSplashScreen = SplashScreenArray[ScreenCounter];
				actSplashScreen.Alpha = 0;
				DOTween.To(()=> actSplashScreen.Alpha, x=> actSplashScreen.Alpha = x, 1, 0.5f).OnComplete(SplashScreenFadeInComplete);
				this.AddChild(actSplashScreen.gameObject, false);
				// The timer starts together with the fade-in, so Duration includes the 0.5 s
				// fade-in, and a screen stays on view for about Duration + 0.5 s.
				StartOwnTimer(actSplashScreen.Duration, SplashScreenFadeOut);
				
			}else{
				
				this.RemoveListener<SplashScreenEvent>(SplashScreenEvent.EVENT_NEXT_SPLASH_SCREEN, NextSplashScreen);
				StopOwnTimer();
				SplashScreenEvent e = new SplashScreenEvent(SplashScreenEvent.EVENT_SPLASH_SCREEN_FINISHED, true);
				this.DispatchEvent(e);
			}
			// Incremented on both branches, so any further call after finishing takes the finish
			// branch again.
			ScreenCounter++;
		}

		public void NextSplashScreen(SplashScreenEvent gEvent)
		{
			ChangeSplashScreen();
		}

		private void SplashScreenFadeOut()
		{
			DOTween.To(()=> actSplashScreen.Alpha, x=> actSplashScreen.Alpha = x, 0, 0.5f).OnComplete(SplashScreenFadeOutComplete);
		}

		private void SaveMsgFadeOutComplete()
		{
			SplashScreenEvent e = new SplashScreenEvent(SplashScreenEvent.EVENT_SPLASH_SCREEN_FINISHED, true);
			this.DispatchEvent(e);
		}

		private void SplashScreenFadeInComplete()
		{
			
		}

		private void SplashScreenFadeOutComplete()
		{
			ChangeSplashScreen();
		}
		
		private void OnObbLoadFinished(bool success)
		{
			if(success)
			{
				ChangeSplashScreen();
			}
		}

		public override void Dispose ()
		{
			RemoveChildren();
			// Unhooks the frame handler unconditionally; removing a handler that is not subscribed
			// leaves a C# event unchanged.
			GameObject.FindGameObjectWithTag (GameObjectEnums.ENTERFRAMEDISPATCHER.getString()).GetComponent<DispatchEnterFrame>().EnterFrameEvent -= OnEnterFrameForTimer;
			this.RemoveListener<SplashScreenEvent>(SplashScreenEvent.EVENT_NEXT_SPLASH_SCREEN, NextSplashScreen);
			SavedSelector = null;
		}
	}
}
