/*
 * Defines the event class the sound manager dispatches, built from a type string and a bubbling
 * flag, with constants naming the event types it uses.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Sound;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Sound{
	public class SoundManagerEvent : Event{

		/// <summary>
		/// Listeners match on these exact strings.
		/// </summary>
		public const string EVENT_TYPE_SPEECH_COMPLETED = "speechCompleted";
		public const string EVENT_TYPE_FLUTENOTE_COMPLETED = "fluteNoteCompleted";
		public const string EVENT_TYPE_FLUTENOTE_FADEOUT = "fluteNoteFadeOut";
		public const string EVENT_TYPE_SOUND_LOADED = "soundLoaded";

		public SoundManagerEvent(string type, bool gBubbles) : base(type, gBubbles, null)
		{}
	}
}
