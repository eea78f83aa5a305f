/*
 * An Event subclass that holds the splash sequence's two type strings: the sequence has finished,
 * and a request to advance.
 */
using RaltaVan.Events;
using UnityEngine;
using RaltaVan.LocationScreen;

namespace RaltaVan.Screen.Splash
{
	public class SplashScreenEvent : RaltaVan.Events.Event
	{
		public SplashScreenEvent(string type, bool gBubbles): base(type, gBubbles)
		{
		}
		
		public const string EVENT_SPLASH_SCREEN_FINISHED = "splashScreenFinished";
		public const string EVENT_NEXT_SPLASH_SCREEN = "nextSplashScreen";
	}
}
