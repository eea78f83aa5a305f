/*
 * Movie player derived from MoviePlayer.MoviePlayer whose constructor runs the base constructor
 * first. It adds public CloseMoviePlayer and PauseMovie and a protected InitMovie taking a path
 * and an autoplay flag.
 */
using UnityEngine;
using RaltaVan.MoviePlayer;
using RaltaVan.Screen;
using RaltaVan.Localization;

namespace RaltaVan.Screen.Splash {
	public class SplashMoviePlayer : MoviePlayer.MoviePlayer {
		public SplashMoviePlayer() : base() {
			Debug.LogError("AFSplashMoviePlayer Not Implemented Yet!");
		}

		#region From MoviePlayer
		protected void InitMovie(string path, bool autoPlay) {
			Debug.LogError("InitMovie Not Implemented Yet!");
		}

		public void CloseMoviePlayer() {
			Debug.LogError("CloseMoviePlayer Not Implemented Yet!");
		}
		
		public void PauseMovie() {
			Debug.LogError("PauseMovie Not Implemented Yet!");
		}
		#endregion
	}
}
