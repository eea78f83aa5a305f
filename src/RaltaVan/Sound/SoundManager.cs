using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RaltaVan.Events;
using RaltaVan.Sound;
using RaltaVan.SaveSystem;
using RaltaVan.LocationScreen;
using Event = RaltaVan.Events.Event;


namespace RaltaVan.Sound{

	// One ring to rule them all, singleton SoundManager! Agh! Ah! :P
	public class SoundManager : EventDispatcher{

		// Events
		public const string EVENT_SPECMUSICEND = "specialMusicEnd";
		// Special Music
		AudioClip specialMusicObject = null; 
		/// <summary>
		/// Unlike the main music channel, this channel never loops; its completion handler
		/// dispatches EVENT_SPECMUSICEND instead.
		/// </summary>
		SoundChannel specialMusicChannel = null;



		// How long does it take to fade out or in when the track changes or
		// something else happens.
		public const float CROSSFADE_DUR = 1.5f;

		// Singleton class containing the reference to the only SoundManager isntance.
		static SoundManager sharedSoundManagerInstance;

		// Speech handling variables.
		float speechPausedAt;
		/// <summary>
		/// Non-null exactly while a speech line is considered playing; IsPlayingSpeechFile and the
		/// bubble timeout both key off this, not off the channel.
		/// </summary>
		AudioClip currentPlayingSpeechObject;
		/// <summary>
		/// Created once on first speech and reused; its completion listener is re-attached on
		/// each play.
		/// </summary>
		SoundChannel currentPlayingSpeechFile;
		SoundChannel currentPlayingFluteNote;

		// These two variables are saved as local copies in order to be able to recreate the
		// the file later on if needed.
		AudioClip musicObject;

		// Buuuumm
		string musicID;
		/// <summary>
		/// Created lazily and reused for every track; LoopMusic re-registers its completion
		/// listener on each play.
		/// </summary>
		SoundChannel musicChannel;
		bool loopBGM;

		// Aaaatmo
		AudioClip atmoObject;
		string atmoID;
		SoundChannel atmoChannel;

		// When the is a fadeout and at the end we play a new file this variable is set
		// to contain the new filename to be played later on.
		string waitingAtmoFileName;

		// Internal container to hold loaded soundfiles. For now the only use this.
		AudioClip soundFile;

		// Is set to true when the stopEverything function is called. If so 
		// the music track and the flute won't be stopped!
		bool paused;
		/// <summary>
		/// Set nowhere in this class.
		/// </summary>
		bool specialMovPause;

		// Here we store the currently playing SFX. The player needs to be stopped 
		// before a new file is played.
		Dictionary<string, SoundChannel> currentPlayingSFX;
		// List to store speech played for delayed action and the param.
		List <object> playingSpeech;
		// List to store music played for delayed action and the param.
		List <object> playingMusic;

		// Speech queing variables, are required to play more than one speech file.
		string waitingFileName;
		// Remembers the fileformat determined when playing a file that is waiting.
		int fileFormat;
		// Used for setting the volume when the settings are changed.
		float speechVol, musicVol;
		/// <summary>
		/// These working volumes can drift from the saved settings: pausing or muting zeroes them
		/// and only resuming or ActualizeVolumeSettings restores them.
		/// </summary>
		float sfxVol;
		// These are local copies of the globally saved volume settings. These are used
		// to change the volume on the fly as soon as the settings are changed.

		// For flute notes adding to multiple notes if a flute note is still playing
		// and new random notes appear because of shaking.
		bool isFlutePlaying;
		/// <summary>
		/// Holds the first note of a flute run and is reset to 0 only when note 0 ends the run.
		/// </summary>
		int thisNote;

		bool mute;

		// These are the normal standard values used for all sounds and music tracks. The individual
		// volumes are mostly changed according to this value. This allows the muting of music and sound.
		float standardMusicMultiplier;
		/// <summary>
		/// All multipliers start at 1 in Awake and are never changed here, so channel volume
		/// currently equals the saved setting.
		/// </summary>
		float standardSpeechMultiplier;
		float standardSFXMultiplier;
		public const string SFX_COMPLETE = "sfxComplete";

		public SoundManager()
		{

		}

		/// <summary>
		/// True from a successful PlaySpeechWithFileName until completion or StopSpeechFile;
		/// BubbleManager waits on this.
		/// </summary>
		public bool IsPlayingSpeechFile{
			get{
				return currentPlayingSpeechObject != null;
			}
		}

		/// <summary>
		/// Throws on a second instance, so the object must be created only through
		/// GetSharedSoundManager or placed once in the first scene.
		/// </summary>
		void Awake(){
			if(sharedSoundManagerInstance != null){
				throw new Exception("Only one Singleton instance should be instantiated");
			}
			sharedSoundManagerInstance = this;

			// This is needed to prevents the SoundManager object to be destroyed when loading
			// new scenes.
			DontDestroyOnLoad(gameObject);

			// Collections are created here, so no play method may be called before Awake has run.
			currentPlayingSFX = new Dictionary<string, SoundChannel>();
			playingSpeech = new List<object>();
			playingMusic = new List<object>();

			// LOAD USER SETTINGS
			speechVol = GlobalSettings.GetSharedSettings().SpeechVol;
			musicVol = GlobalSettings.GetSharedSettings().MusicVol;
			sfxVol = GlobalSettings.GetSharedSettings().SfxVol;

			// The multipliers decrease the audio loudness.
			standardMusicMultiplier = 1.0f;
			standardSpeechMultiplier = 1.0f;
			standardSFXMultiplier = 1.0f;

			isFlutePlaying = false;
			thisNote = 0;

			// The manager listens to its own flute events, so dispatching them from PlayFluteNote
			// stops the current note synchronously.
			this.AddEventListener<SoundManagerEvent>(SoundManagerEvent.EVENT_TYPE_FLUTENOTE_COMPLETED,FluteNoteCompleted);
			this.AddEventListener<SoundManagerEvent>(SoundManagerEvent.EVENT_TYPE_FLUTENOTE_FADEOUT,FluteNoteFadeOut);
		}	

		// After loading the settings this is important to reflect the settings and set the audio levels accordingly.
		// This function is a public function and should be called from the settings screen everytime the settings are changed.
		public void ActualizeVolumeSettings(){
			speechVol = GlobalSettings.GetSharedSettings().SpeechVol;
			musicVol = GlobalSettings.GetSharedSettings().MusicVol;
			sfxVol = GlobalSettings.GetSharedSettings().SfxVol;

			// Atmo shares the music volume setting.
			if(musicChannel != null)
				{musicChannel.volume = musicVol * standardMusicMultiplier;}
			if(atmoChannel != null)
				{atmoChannel.volume = musicVol * standardMusicMultiplier;}
			
			// If speech is playing the file is updated
			if (currentPlayingSpeechFile != null)
				{currentPlayingSpeechFile.volume = speechVol * standardSpeechMultiplier;}
			
			// If the sfx is playing update it
			foreach(SoundChannel thisSFX in currentPlayingSFX.Values){
				if(thisSFX != null)
					{thisSFX.volume = sfxVol * standardSFXMultiplier;}
			}
		}	

		// We return the only instance of this static class to the caller. There should only be one
		// instance in the entire program.
		public static SoundManager GetSharedSoundManager(){
			// Lazily creates a hidden GameObject with the component; Awake runs inside
			// AddComponent, so the static field is still null there and the guard passes.
			return sharedSoundManagerInstance ?? (sharedSoundManagerInstance = new GameObject("SoundManager").AddComponent<SoundManager>());
		}

		/// <summary>
		/// Muting zeroes the working volumes but does not touch channels already playing other than
		/// music and atmo, which are paused.
		/// </summary>
		public void SetMute(bool gMute){
			mute = gMute;
			if(mute){
				PauseCurrentMusic();
				musicVol = 0f;
				sfxVol = 0f;
				speechVol = 0f;
			}else{
				// Volumes must be restored before resuming so the resumed channels pick up the
				// saved levels.
				ActualizeVolumeSettings();
				ResumeCurrentMusic();
			}
		}

		string GetSpeechTypePrefix(string gFileName){
			string[] pieces = gFileName.Split('_');
			string speechTypePrefix = pieces[0];
			// Character only is struck to the first letter without prefixes.
			if(speechTypePrefix.Length < 3){
				Debug.LogError("!---> CRITICAL ERROR: AFSoundManager prefix is not long enough");
				return "ERROR!";
			}
			speechTypePrefix = speechTypePrefix.Substring(2);
			// Example: "xxLS_…" keeps the whole first piece "xxLS"; anything else maps to "IT".
			return (speechTypePrefix == "LS" ? pieces[0] : "IT");
		}

		// Plays file with the given name. To be able to play more files 
		// we look at the prefix of the filename and derive the type. This way 
		// we can determine if the soundfile prefix is RO, CO, or else and play
		// it from the corresponding directory.
		public bool PlaySpeechWithFileName(string gFileName){

			// This determines if there is a prefix for speechFiles, if not then
			// we fall back to some dummy prefix.

			string[] pieces = gFileName.Split('_');
			string speechTypePrefix = pieces[0];

			// The "Outr" prefix is stored in the "GO" folder.
			if(speechTypePrefix == "Outr"){
				speechTypePrefix = "GO";
			}
			
			// A name without any underscore, including an empty name, is looked up in the
			// "fakeids" folder, and usually fails to load.
			if(pieces.Length == 1){
				speechTypePrefix = "fakeids";
			}

			string folderPart;
			string prefixPart;

			// Defaults to German if no suffix is set.
			string localLanguageSuffix = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();

			// An empty suffix is treated as German; every other non-German language falls back to
			// English below.
			if(localLanguageSuffix == string.Empty){
				localLanguageSuffix = "_DE";
			}
			
			// German translation only provided, otherwise defaults to English.
			if(localLanguageSuffix != "_DE")
				localLanguageSuffix = "_EN";

			// Dialogues has different structur.
			if(speechTypePrefix.StartsWith("D")){
				// Example: "D3_x" with English loads "Audio/Speech_EN/Dialogs/D3/D3_x".
				folderPart = "Audio/Speech"+localLanguageSuffix+"/Dialogs/"+speechTypePrefix;
				prefixPart = "Audio/Speech"+localLanguageSuffix+"/Dialogs/"+speechTypePrefix+"/"+gFileName;
			}else{
				// Checked only after "D", so any prefix starting with "I" or "S" goes to the
				// shared IT or StandardQuotes folders.
				if(speechTypePrefix.StartsWith("I")){
					folderPart = "Audio/Speech"+localLanguageSuffix+"/IT_Speech";
					prefixPart = "Audio/Speech"+localLanguageSuffix+"/IT_Speech/"+gFileName;
				}else if(speechTypePrefix.StartsWith("S")){
					folderPart = "Audio/Speech"+localLanguageSuffix+"/StandardQuotes";
					prefixPart = "Audio/Speech"+localLanguageSuffix+"/StandardQuotes/"+gFileName;
				}else{
					folderPart = "Audio/Speech"+localLanguageSuffix+"/"+speechTypePrefix;
					prefixPart = "Audio/Speech"+localLanguageSuffix+"/"+speechTypePrefix+"/"+gFileName;
				}
			}
			AudioClip soundFile = Resources.Load<AudioClip>(prefixPart);

			// Returning false lets BubbleManager fall back to its text-length timer.
			if(soundFile == null){
				Debug.LogError(string.Concat("CRIT ERROR: Missing SOUNDFILE!",prefixPart));
				return false;
			}

			// If there is still an audioclip playing remove it before the new one loaded.
			if(currentPlayingSpeechObject != null){
				Debug.LogWarning("Speech with name "+gFileName+" was already playing, so stop!");
				StopSpeechFile();
			}

			currentPlayingSpeechObject = soundFile;

			if(currentPlayingSpeechObject != null){
				
				if(currentPlayingSpeechFile == null)
				{
					currentPlayingSpeechFile = gameObject.AddComponent<SoundChannel>();
				}
				currentPlayingSpeechFile.AddEventListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SpeechCompleted);
				
				currentPlayingSpeechFile.volume = speechVol * standardSpeechMultiplier;

				currentPlayingSpeechFile.Play(currentPlayingSpeechObject);

				return true;
			}else{
				Debug.LogError("File not found!");
				return false;		
			}
		}	

		IEnumerator WaitingForFinishCurrentPlayingSpeechFile()
		{

			// Yielding a component waits only one frame, not for the clip to end.
			yield return currentPlayingSpeechFile;

			SpeechCompleted(new Event(SoundChannel.EVENT_SOUND_COMPLETE,false,null));
		}

		public void StopSpeechFile()
		{
			if(currentPlayingSpeechObject != null)
			{
				// Stop is assumed not to raise the completion event, so speechCompleted is not
				// dispatched here.
				currentPlayingSpeechFile.Stop();
				currentPlayingSpeechObject = null;
			}
		}

		// Fade in a sound channel if it is not null.
		void FadeInSoundChannel(SoundChannel gSC, float gD)
		{
			if(gSC == null)
				{return;}
			gSC.Fade(musicVol, gD);
		}

		// Fade out a sound channel if it is not null.
		void FadeOutSoundChannel(SoundChannel gSC, float gD)
		{
			if(gSC == null)
				{return;}
			gSC.Fade(0f, gD);
		}

		public void FadeInMusic()
		{
			FadeInSoundChannel(musicChannel, 1f);	
		}

		public void FadeOutMusic()
		{
			FadeOutSoundChannel(musicChannel, 1f);
		}


		// Plays a sound effect given by a filename from anywhere within the program.
		public bool PlaySoundEffectWithFileName(string gFileName){

			// A localized SFX file ends in "-" plus the language code. The Soundmanager checks here first if there exists a localizable version.
			// If not, the file with the plain filename param is played back, no harm done.
			SoundChannel playingSFX;

			if(currentPlayingSFX.TryGetValue(gFileName, out playingSFX))
			{
				// Detaching first keeps the replaced channel from firing SfxComplete after a new
				// one holds the same key.
				playingSFX.RemoveListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SfxComplete);
				StopSoundEffecWithName(gFileName);
			}

			string nonLocalizedFileName = "Audio/SoundFX/" + gFileName;

			// German uses "DE"; other languages use their language code, e.g.
			// "Audio/SoundFX/door-EN" before plain "Audio/SoundFX/door".
			string localLanguageSuffix = 
				SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage == Localization.Language.GERMAN ? 
				"DE" : SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetCurrentLanguageCode();

			AudioClip newSoundEffect = Resources.Load<AudioClip>(nonLocalizedFileName + "-" + localLanguageSuffix); 

			if(newSoundEffect == null){
				newSoundEffect = Resources.Load<AudioClip>(nonLocalizedFileName);
				if(newSoundEffect == null){
					Debug.LogError("SoundManager::PlaySoundEffectWithFilename:: couldn't find file with name:"+nonLocalizedFileName);
					return false;
				}
			}
			// Double linked again but this time for sound effects.
			SoundChannel chan = gameObject.AddComponent<SoundChannel>();
			chan.volume = sfxVol * standardSFXMultiplier;
			chan.AddEventListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SfxComplete);
			chan.Play(newSoundEffect);

			// One entry per file name; playing the same name again stops the earlier instance
			// first.
			currentPlayingSFX[ gFileName ] = chan;

			return true;
		}

		public void SfxComplete(Event gEvent)
		{
			// Keys are collected first because a Dictionary cannot be modified while being
			// enumerated.
			List<string> removableEntries = new List<string>();

			// Find the proper sfx entry that sent the event stored..
			foreach(var pair in currentPlayingSFX)
			{
				if(pair.Value == gEvent.currentTarget){

					removableEntries.Add(pair.Key);
				}
			}
			foreach(var entry in removableEntries)
			{
				SoundChannel thisSFX = currentPlayingSFX[entry];
				currentPlayingSFX.Remove(entry);
				thisSFX.Stop();
				Destroy(thisSFX);
			}

			// Dispatched on every completion, even if no entry matched.
			DispatchEvent(new Event(SoundManager.SFX_COMPLETE, false, null){currentTarget = this});
		}

		public void StopSoundEffecWithName(string gName){
			SoundChannel chSFX;
			
			if(currentPlayingSFX.TryGetValue(gName, out chSFX))
			{
				chSFX.Stop();
				currentPlayingSFX.Remove(gName);

				Destroy(chSFX);
			}
		}

		// Plays a music file. Music tracks can only be played one at a time.
		public bool PlayMusicWithFileName(string gFileName, bool gLoop = true){
			// If the same music is already been played do nothing.
			// Needs to be arranged when music needs to be played again, event for tutorials!
			if(musicID == gFileName)
			{
				return false;
			}

			// If music is already playing, then stop current music, but save the name for later play.
			if(musicChannel != null && musicObject != null){
				waitingFileName = gFileName;
				StopMusic();
			}

			musicID = gFileName;
			loopBGM = gLoop;

			// A missing file leaves musicObject null and PlayMusic does nothing, yet this still
			// returns true and dispatches the loaded event.
			musicObject = Resources.Load<AudioClip>("Audio/MusicTracks/"+gFileName);

			PlayMusic();

			SoundManagerEvent sme = new SoundManagerEvent(SoundManagerEvent.EVENT_TYPE_SOUND_LOADED, true);
			DispatchEvent(sme);
			
			return true;
		}

		public void PlaySeqMusic(string gFileName)
		{
			PauseCurrentMusic();
			AudioClip seqMusic = Resources.Load<AudioClip>("Audio/SEQ/"+gFileName);
			// Reuses the music channel, so sequence music replaces the paused track's clip.
			if(musicChannel == null)
				musicChannel = gameObject.AddComponent<SoundChannel>();
			musicChannel.Play (seqMusic);
		}
		
		public bool PlaySpecialMusicWithFileName(string gFileName){
			if(gFileName == null)
				return false;
			
			specialMusicObject =  Resources.Load<AudioClip>("Audio/MusicTracks/"+gFileName);
			
			if(specialMusicObject != null){
				if(specialMusicChannel == null)
				{
					specialMusicChannel = gameObject.AddComponent<SoundChannel>();
				}
				specialMusicChannel.AddEventListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SpecialMusicReachedEnd);
				
				// Uses the music volume setting like the main track.
				specialMusicChannel.volume = musicVol * standardMusicMultiplier;
				specialMusicChannel.Play(specialMusicObject);
			}
			return true;
		}
		
		void SpecialMusicReachedEnd(Event gEvent)
		{
			SpecialMusicReachedEndTriggered ();
		}
		
		// What happens when he reached the end?
		public void SpecialMusicReachedEndTriggered()
		{	
			specialMusicChannel.RemoveListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SpecialMusicReachedEnd);
			specialMusicChannel.Stop();
			
			specialMusicObject = null;
			
			// Dispatch and event to handle stuff.
			Event sme = new Event(EVENT_SPECMUSICEND, false, null);
			DispatchEvent(sme);
			
			// Restores the effect volume zeroed by a pause or mute.
			sfxVol = GlobalSettings.GetSharedSettings().SfxVol;
		}

		public void PauseEverything(){
			// PAUSE CONTROL OVER SOUNDMANAGER
			PauseCurrentMusic();

			// Pause the speech file if playing.
			if(currentPlayingSpeechFile != null && currentPlayingSpeechObject != null){
				// Detaching the completion listener while paused prevents Pause from being
				// mistaken for the end of the line.
				speechPausedAt = currentPlayingSpeechFile.position;				
				currentPlayingSpeechFile.RemoveListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SpeechCompleted);
				currentPlayingSpeechFile.Pause();
			}

			foreach(string k in currentPlayingSFX.Keys)
			{
				currentPlayingSFX[k].Pause();
			}
		}

		public void PauseEverythingOnFocusChange(){
			
			// PAUSE CONTROL OVER SOUNDMANAGER
			if(musicChannel!=null){
				paused = true;
				musicChannel.PauseWithoutCheck();
			}
			if(atmoChannel!=null){
				paused = true;
				atmoChannel.PauseWithoutCheck();
			}
			// Zeroes only the working volume; effects already playing are paused separately below.
			sfxVol = 0;
			// Pause the speech file if playing.
			if(currentPlayingSpeechFile != null && currentPlayingSpeechObject != null){
				speechPausedAt = currentPlayingSpeechFile.position;				
				currentPlayingSpeechFile.RemoveListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SpeechCompleted);
				currentPlayingSpeechFile.PauseWithoutCheck();
			}
			
			foreach(string k in currentPlayingSFX.Keys)
			{
				currentPlayingSFX[k].PauseWithoutCheck();
			}
		}

		public void ResumeEverything(){

			// Resume the speech file if playing.
			ResumeCurrentMusic();

			if(currentPlayingSpeechObject != null){
				// Re-attaches the listener removed when pausing, so it must be paired with one of
				// the pause methods.
				currentPlayingSpeechFile.AddEventListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SpeechCompleted);
				currentPlayingSpeechFile.volume = speechVol * standardSpeechMultiplier;
				currentPlayingSpeechFile.UnPause();
			}

			foreach(string k in currentPlayingSFX.Keys)
			{
				currentPlayingSFX[k].UnPause();
			}
		}

		public void StopAllSFX()
		{
			foreach(string k in currentPlayingSFX.Keys)
			{
				Debug.Log(k);
				// Channels are stopped and the map cleared, but the components are not destroyed
				// here.
				currentPlayingSFX[k].RemoveListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,SfxComplete);
				currentPlayingSFX[k].Stop();
			}
			currentPlayingSFX.Clear();
		}

		public void PauseCurrentMusic(){
			// If someone calls PauseEverything before the music was even been started for the first time, then wait and keep
			// trying.
			if(musicObject != null && musicChannel == null)
			{
				// Retries every 0.2 s while a clip is loaded but no channel exists yet.
				Invoke("PauseCurrentMusic",0.2f);
			}
			if(musicChannel != null){
				paused = true;
				musicChannel.Pause();
			}

			if(atmoChannel != null){
				paused = true;
				atmoChannel.Pause();
			}

			// Zeroes the working effect volume so effects started while paused are silent.
			sfxVol = 0;
		}

		public void ResumeCurrentMusic(){
			// Music stays paused while a movie plays; the effect volume is still restored.
			if(paused && !SeldevexContainer.GetTheSeldevex().moviePlayer.MovieIsPlaying){
				paused = false;
				if(musicChannel != null){
					musicChannel.UnPause();
				}
				if(atmoChannel != null){
					atmoChannel.UnPause();
				}
			}
			sfxVol = GlobalSettings.GetSharedSettings().SfxVol;
		}

		void LoopMusic (Event gEvent){
			// Each play adds a new listener, so the old one must be removed here to avoid stacking
			// handlers.
			gEvent.currentTarget.RemoveListener<Event>(gEvent.type,LoopMusic);
			
			if(loopBGM){
				PlayMusic();
			}else{
				StopMusic();
			}
		}

		void PlayMusic(){
			if(musicObject != null){
				if(musicChannel == null)
				{
					musicChannel = gameObject.AddComponent<SoundChannel>();
				}

				// Volume is reapplied on every loop restart.
				musicChannel.volume = musicVol * standardMusicMultiplier;
				musicChannel.AddEventListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,LoopMusic);

				musicChannel.Play(musicObject);
			}
		}

		public void StopMusic(){
			if(musicChannel != null){
				// Clearing the ID allows the same track to be requested again after a stop.
				musicID = null;
				musicChannel.Stop();
			}
		}

		// Plays an atmo file. Atmo tracks can only be played one at a time.
		public bool PlayAtmoWithFileName(string gFileName){

			// If atmo is already playing, then stop current atmo, but save the name for later play.
			if(atmoChannel != null && atmoObject != null){
				// Stored but not read anywhere in this class.
				waitingAtmoFileName = gFileName;
				StopAtmo();
			}

			// Unlike music there is no same-name check, so this always restarts the atmo.
			atmoObject = Resources.Load<AudioClip>("Audio/AtmoTracks/"+gFileName);

			PlayAtmo();

			return true;
		}

		public void StopAtmo(){
			if(atmoChannel != null){
				atmoChannel.Stop();
			}
		}

		void PlayAtmo(){
			if(atmoObject != null){
				
				if(atmoChannel == null)
				{
					atmoChannel = gameObject.AddComponent<SoundChannel>();
				}
				atmoChannel.volume = musicVol * standardMusicMultiplier;
				// Atmo always loops; LoopAtmo removes this listener before PlayAtmo adds it again.
				atmoChannel.AddEventListener<Event>(SoundChannel.EVENT_SOUND_COMPLETE,LoopAtmo);
				
				atmoChannel.Play(atmoObject);
			}
		}

		void LoopAtmo (Event gEvent){
			gEvent.currentTarget.RemoveListener<Event>(gEvent.type,LoopAtmo);

			PlayAtmo();
		}

		// All those event handlers that react after a speech file was complete to ajust volumes and other stuff.
		void SpeechCompleted(Event gEvent){
			// Only clears the object; the channel stays for reuse.
			currentPlayingSpeechObject = null;
			
			// Dispatch and event to handle stuff.
			SoundManagerEvent sme = new SoundManagerEvent("speechCompleted", false);
			DispatchEvent(sme);
		}

		[System.Obsolete("Use StopSpeechFile instead.")]
		public void CancelPlayingSpeechFile(){
			StopSpeechFile();
		}

		// Return true if a speech file is currently playing.
		bool SpeechIsPlaying(){

		    // Stays true after the first speech, because the channel is kept; use
		    // IsPlayingSpeechFile for playback state.
		    return currentPlayingSpeechFile != null; 
		}

		public bool PlayFluteNote(int gNote){
			
			// Filenames prefix.
			string fileNamePart = string.Empty;
			
			// Note 0 means the flute stops: fade out the note and end the nose effect.
			if (gNote == 0)
			{
				SoundManagerEvent flutenote_fadeout = new SoundManagerEvent("fluteNoteFadeOut", false);
				DispatchEvent(flutenote_fadeout);

				// Kill vibration effect of the nose.
				LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
				ls.HandleFlute(gNote, true);

				thisNote = 0;
				return false;
			}
			
			// If a flute note is desired, always stop the current flute note and fade it out..
			SoundManagerEvent completed = new SoundManagerEvent(SoundManagerEvent.EVENT_TYPE_FLUTENOTE_COMPLETED, false);
			// Stops any previous note before loading the next one.
			DispatchEvent(completed);


			// Again switch on the note and set the filenames prefix so later on the right file is song from the folder.
			bool cave = GameContainer.GetGC().ActLS.lsID == "LS30";
			// Notes are four-digit patterns of 0 and 1; the cave location uses a different file
			// mapping. Unknown patterns yield "Audio/flutenose/" and no clip.
			switch (gNote)
			{
					// These variables only determine the filename of the music file. Every file in the directory must contain that number.
			case 1111: fileNamePart = (cave ? "14" : "01"); break;
			case 1110: fileNamePart = (cave ? "12" : "03"); break;
			case 1101: fileNamePart = (cave ? "09" : "04"); break;
			case 1100: fileNamePart = (cave ? "04" : "05"); break;
			case 1011: fileNamePart = (cave ? "17" : "08"); break;
			case 1010: fileNamePart = "06"; break;
			case 1001: fileNamePart = (cave ? "07" : "11"); break;
			case 1000: fileNamePart = (cave ? "16" : "07"); break;
			case 111: fileNamePart = (cave ? "11" : "13"); break;
			case 110: fileNamePart = "10"; break;
			case 101: fileNamePart = "02"; break;
			case 100: fileNamePart = (cave ? "17" : "14"); break;
			case 11: fileNamePart = "15"; break;
			case 10: fileNamePart = (cave ? "02" : "12"); break;
			case 1: fileNamePart = (cave ? "03" : "09"); break;
			default: break;
			}
			
			// Append the rest for the filename.
			string tempFilenamePart = "Audio/flutenose/" + fileNamePart;
			
			// Fetch the file from the directory.
			AudioClip tempAC = Resources.Load<AudioClip>(tempFilenamePart);
			
			LocationScreen.LocationScreen lsLS = GameContainer.GetGC().ActLS;
			// The nose effect runs even when the clip is missing.
			lsLS.HandleFlute(gNote, true);

			if(tempAC != null){
				if(currentPlayingFluteNote == null)
					currentPlayingFluteNote = gameObject.AddComponent<SoundChannel>();
				
				currentPlayingFluteNote.volume = sfxVol * standardSFXMultiplier;
				currentPlayingFluteNote.Play(tempAC);
				
				// Only the first note of a run is kept until note 0 resets it.
				if(thisNote == 0){
					thisNote = gNote;
				}

				isFlutePlaying = true;

				return true;
			}else{
				Debug.LogError("File not found!");
				return false;		
			}
		}

		// If a flute note is desired, always stop the current flute note and fade it out..
		void FluteNoteCompleted(SoundManagerEvent gEvent){
			if(isFlutePlaying){
				isFlutePlaying = false;
				currentPlayingFluteNote.Stop();
			}
		}

		void FluteNoteFadeOut(SoundManagerEvent gEvent){
			FadeOut();
		}

		void FadeOut(){
			if(isFlutePlaying){
				currentPlayingFluteNote.Stop();
				isFlutePlaying = false;
			}
		}

		void KillSound(){
			if(isFlutePlaying){
				isFlutePlaying = false;
				currentPlayingFluteNote.Stop();
			}
		}

	}	

}
