/*
 * SplashScreen subclass whose only member is a constructor taking a uint colour and a float
 * duration.
 */
using UnityEngine;
using RaltaVan.Screen;
using RaltaVan.Localization;

namespace RaltaVan.Screen.Splash {
	public class QuadSplashScreen : SplashScreen {

		#region Constructor
		public QuadSplashScreen(uint newColor, float gDuration) {

			Debug.LogError("AFQuadSplashScreen Not Implemented Yet!");
		}
		#endregion
	}
}
