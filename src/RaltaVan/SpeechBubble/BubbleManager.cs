using UnityEngine;
using System.Collections;
using RaltaVan.Sound;
using RaltaVan.Events;
using RaltaVan.SaveSystem;

namespace RaltaVan.SpeechBubble{

	public class BubbleManager : EventDispatcher
	{
		// Constants to determine the time a speech bubble remains on the screen.
		public const int MIN_BUBBLE_TIME = 2;
		public const float BUBBLE_TIME_INC = 0.075f;

		[SerializeField]
		SpeechBubble _firstBubble;
		[SerializeField]
		GameObject _speechBubblePrefab;

		// If true, a speech file is playing, so wait for it instead of using a counter for showTime.
		bool _waitForSpeech = false;

		/*
		 * Components
		 */
		[SerializeField]
		[Tooltip("Drag the game space canvas or a panel inside it on this field.")]
		Transform _speechBubbleParent;

		void Awake()
		{
			_firstBubble.Reset();
			_firstBubble.transform.SetParent(_speechBubbleParent, false);
			_firstBubble.transform.SetAsFirstSibling();
		}

		public void ShowSpeechBubble(string text, SpikeType spikePos, Vector3 pos, string speechID = "")
		{
			StopAllCoroutines();
			_firstBubble.Reset();

			// Example: 40 characters give 3 s; anything under about 27 characters is raised to the
			// 2 s minimum.
			float showTime = text.Length * BUBBLE_TIME_INC;	// Set the length the bubble exists ( 0.075f per char => 13char ~ 1second)
			showTime = showTime < MIN_BUBBLE_TIME ? MIN_BUBBLE_TIME : showTime;
		
			SpeechBubble bubble	= _firstBubble;
			// An empty or missing speech ID yields false, which makes the bubble use the timer
			// instead.
			_waitForSpeech = SoundManager.GetSharedSoundManager().PlaySpeechWithFileName(speechID);

			// The coroutine is started before the ShowText check, so the removal event still fires
			// with text hidden.
			StartCoroutine(KillBubbleInSeconds(bubble, showTime));	// Start a corotuine to kill the bubble after a delay
			
			if(!GlobalSettings.GetSharedSettings().ShowText)
				{return;}

			bubble.ShowTextOnPosition(text, pos, spikePos);
		}

		IEnumerator KillBubbleInSeconds(SpeechBubble bubble, float killCounter)
		{
			if(_waitForSpeech){
				SoundManager sm = SoundManager.GetSharedSoundManager();
				// Without a timeout this waits until the speech object is cleared by completion or
				// StopSpeechFile.
				yield return new WaitWhile(() => sm.IsPlayingSpeechFile ? true : false);
			}else{
				yield return new WaitForSeconds(killCounter);
			}

		
			bubble.Reset();

			SpeechBubbleEvent event2Send = new SpeechBubbleEvent("removeSpeechBubble", true);
			DispatchEvent(event2Send);
		}

		public bool SkipBubble()
		{	
			// Stops the pending removal, so no "removeSpeechBubble" event is dispatched for a
			// skipped bubble.
			StopAllCoroutines();

			_firstBubble.Reset();
			
			if(_waitForSpeech){
				SoundManager.GetSharedSoundManager().StopSpeechFile();
			}
			
			return true;
		}
	}
}
