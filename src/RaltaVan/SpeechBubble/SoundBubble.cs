/*
 * Declares SoundBubble as a subclass of SpeechBubble, so it can be used wherever a SpeechBubble is
 * expected.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RaltaVan.Events;
using RaltaVan.LocationScreen;
using RaltaVan.SaveSystem;
using RaltaVan.Sound;

namespace RaltaVan.SpeechBubble{
	public class SoundBubble :SpeechBubble{
		public SoundBubble(string givenText) : base()
		{
			Debug.LogError("AFSoundBubble Not Implemented Yet!");
		}

		public void BuildBubbleFrame(){
			Debug.LogError("BuildBubbleFrame Not Implemented Yet!");
		}
	}
}
