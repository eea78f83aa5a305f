/*
 * Event carrying scrollToPos, which is -1 or 1 as the scroll direction for SCROLL_TO and -1 for
 * camera events, plus the type names ScrollHandler dispatches.
 */
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.LocationScreen {
	public class ScrollingEvent : RaltaVan.Events.Event {
		public int scrollToPos;

		public static string EVENT_TYPE_SCROLL_TO = "scrollToCoordinates";
		public static string EVENT_TYPE_CAMERA_SCROLL_TO = "cameraScrollTo";
		public static string EVENT_TYPE_CAMERA_ZOOM_TO = "cameraZoomTo";
		public static string EVENT_TYPE_CAMERA_FREE = "cameraFree";

		public ScrollingEvent (string type, int gScrollToPos, bool bubbles = false) : base(type, bubbles) {
			this.scrollToPos = gScrollToPos;
		}
	}
}
