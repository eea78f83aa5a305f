/*
 * Declares a sprite-based text button built from a width, height, label text, font size, idle and
 * hover colours and a font name, with fields for those colours, a touch-catching image and a hover
 * flag.
 */
namespace RaltaVan.Screen {
	using UnityEngine.UI;

	public class MenuTextButton : SeldevexSprite {

		private uint idleColor;
		private uint hoverColor;

		Image touchCatcher;

		private bool hover;

		public MenuTextButton (int gW, int gH, string gText, float gFontSize, uint gColor, uint gHover, string gFont="MottiFont-Regular") {
			UnityEngine.Debug.LogError("Method Not Implemented Yet!");
		}

		public void ChangeTextTo (string gText) {
			UnityEngine.Debug.LogError("Method Not Implemented Yet!");
		}

		private void OnTouch (Events.Event touchEvent) {
			UnityEngine.Debug.LogError("Method Not Implemented Yet!");
		}

		public override void Dispose () {
			UnityEngine.Debug.LogError("Method Not Implemented Yet!");
		}
	}
}
