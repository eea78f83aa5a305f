/*
 * Base splash screen holding a public Duration; its virtual StartSplashScreen only logs an error,
 * so a subclass that is started must override it.
 */
using UnityEngine;
using RaltaVan.Localization;
using RaltaVan.Events;
using RaltaVan.Screen;

namespace RaltaVan.Screen.Splash {
	public class SplashScreen : SeldevexSprite {

		public float Duration;

		public SplashScreen(){

		}

		public virtual void StartSplashScreen() {
			Debug.LogError("This should not be called!");
		}
	}
}
