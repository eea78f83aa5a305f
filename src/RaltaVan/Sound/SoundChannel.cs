using DG.Tweening;
using UnityEngine;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Sound
{
	/// <summary>
	/// Plays one clip at a time on its own AudioSource. When a clip plays to its end it dispatches
	/// EVENT_SOUND_COMPLETE with itself as currentTarget; Stop and the pauses send nothing.
	/// </summary>
	public class SoundChannel : EventDispatcher
	{
		public const string EVENT_SOUND_COMPLETE = "soundComplete";

		private AudioSource audioSource;
		private bool playing;
		private bool paused;
		private Tweener fadeTweener;

		public float volume
		{
			get { return audioSource.volume; }
			set { audioSource.volume = value; }
		}

		public float position
		{
			get { return audioSource.time; }
		}

		private void Awake()
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}

		public void Play(AudioClip gClip)
		{
			audioSource.clip = gClip;
			audioSource.Play();
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			audioSource.Stop();
			playing = false;
			paused = false;
		}

		/// <summary>
		/// Pauses only a clip that is playing and not yet paused.
		/// </summary>
		public void Pause()
		{
			if (playing && !paused)
			{
				PauseWithoutCheck();
			}
		}

		public void PauseWithoutCheck()
		{
			audioSource.Pause();
			paused = true;
		}

		public void UnPause()
		{
			audioSource.UnPause();
			paused = false;
		}

		/// <summary>
		/// Tweens the volume to gVolume over gDuration seconds, replacing a fade still running.
		/// </summary>
		public void Fade(float gVolume, float gDuration)
		{
			if (fadeTweener != null)
				fadeTweener.Kill();
			fadeTweener = DOTween.To(() => volume, x => volume = x, gVolume, gDuration);
		}

		private void Update()
		{
			if (playing && !paused && !audioSource.isPlaying)
			{
				playing = false;
				DispatchEvent(new Event(EVENT_SOUND_COMPLETE, false, null) { currentTarget = this });
			}
		}

		private void OnDestroy()
		{
			Destroy(audioSource);
		}
	}
}
