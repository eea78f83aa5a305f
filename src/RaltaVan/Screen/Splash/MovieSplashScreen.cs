/*
 * SplashScreen subclass built from a movie string. It overrides StartSplashScreen, carries a
 * public PlayMovieAllowed flag, and has an Event-handler-shaped OnMovieFinished.
 */
using UnityEngine;
using RaltaVan.Screen;
using RaltaVan.Localization;
using RaltaVan.MoviePlayer;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Screen.Splash {
	public class MovieSplashScreen : SplashScreen {

		public bool PlayMovieAllowed;

		#region Constructor
		public MovieSplashScreen(string movieString) {
			Debug.LogError("AFMovieSplashScreen Not Implemented Yet!");
		}
		#endregion

		#region Public Methods

		public override void StartSplashScreen() {
			Debug.LogError("StartSplashScreen Not Implemented Yet!");
			
		}
		#endregion

		#region Private methods
		void OnMovieFinished( Event gEvent ){
			Debug.LogError("OnMovieFinished Not Implemented Yet!");
		}

		#endregion
	}
}
