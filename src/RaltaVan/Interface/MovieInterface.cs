/*
 * Defines a SeldevexSprite subclass with a skip button field; its constructor, button handler and
 * ShowSkipButton each only write an error line to the Unity log.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Interface;
using RaltaVan.Sound;

namespace RaltaVan.Interface
{
	public class MovieInterface : SeldevexSprite {

		private InterfaceButton skipButton;

		public MovieInterface ()
		{
			Debug.LogError("to be implemented");
		}


		private void RcvButtonTriggerEvent(InterfaceButtonEvent gevent)
		{
			Debug.LogError("to be implemented");
		}

		public void ShowSkipButton() {
			Debug.LogError("to be implemented");
		}
	}
}
