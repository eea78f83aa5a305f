/*
 * Every member, the constructor included, only writes the same message through Debug.LogError; no
 * argument is stored, and no field is read or written.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Events;

namespace RaltaVan.Interface.TouchInterface
{
	/// <summary>
	/// Touch interface handler.
	/// </summary>
	public class TouchInterfaceHandler : SeldevexSprite
	{
		private Image touchCatcher;

		private SeldevexSprite actLS;
		private SeldevexSprite actIC;

		private Rect[] hitRects;

		private bool debug;

		public TouchInterfaceHandler()
		{
			Debug.LogError("to be implemented");
		}
			
		/// <summary>
		/// The event argument is ignored, so registering this as a listener only produces the log
		/// message.
		/// </summary>
		public void TouchListener(RaltaVan.Events.Event gEvent)
		{
			Debug.LogError("to be implemented");
		}

		public void SetActLS(SeldevexSprite gLS)
		{
			Debug.LogError("to be implemented");
		}

		public void SetActIC(SeldevexSprite gIC)
		{

			Debug.LogError("to be implemented");
		}

		public void SetupIpad()
		{
			Debug.LogError("to be implemented");
		}

		public void SetupIphone()
		{
			Debug.LogError("to be implemented");
		}

		public void SetupFourInch()
		{

			Debug.LogError("to be implemented");
		}
	}
}
