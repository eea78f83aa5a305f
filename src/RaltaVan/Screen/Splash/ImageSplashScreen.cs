/*
 * Image splash screen whose Alpha property reads and writes the assigned Img's alpha; Img must be
 * set first.
 */
using UnityEngine;
using RaltaVan.Screen;
using RaltaVan.Localization;
using RaltaVan.Starling;
using RaltaVan.Events;

namespace RaltaVan.Screen.Splash
{
	public class ImageSplashScreen : SplashScreen {

		public StarlingImage Img;

		public float Alpha {
			get { return Img.Alpha; }
			set { Img.Alpha = value; }
		}
	}
}
