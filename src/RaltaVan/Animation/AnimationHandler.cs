/*
 * Drives a character's animation through one of two back ends chosen by isSpineAnimated:
 * frame-based GeneralAnimation objects ticked by a Juggler, or a Spine SkeletonAnimation whose
 * tracks carry body, eyes, mouth and a sub-animation. Callers first register animations by key. On
 * the frame path that is AddAnimation and the layer adders; on the Spine path it is the
 * Add*AnimationInfo methods. Callers then play, pause, stop and switch talk and mood states
 * through public methods that branch on the flag. Ends come back through animationReachedEnd
 * listeners or the Spine Complete callback, which dispatch animHandlerAnimREnd events. Spine
 * playback also schedules sound effects at a frame offset taken from the sound id, and merges
 * skins at runtime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RaltaVan.Starling;
using RaltaVan.Events;
using RaltaVan.Sound;
using Spine.Unity;
using Spine;

namespace RaltaVan.Animation
{
	/// <summary>
	/// Component holding both animation paths; every public method checks isSpineAnimated and runs
	/// only the matching branch.
	/// </summary>
	[System.Serializable]
	public class AnimationHandler : SeldevexSprite
	{
		/// <summary>
		/// Spine track layout: the body animation uses track 0, eyes 1, mouth 2 and the
		/// sub-animation 3, so each layer can be set or cleared without disturbing the others.
		/// </summary>
		const int DEFAULT_ANIM_TRACK = 0;
		const int DEFAULT_EYES_TRACK = 1;
		const int DEFAULT_MOUTH_TRACK = 2;
		const int DEFAULT_SUBANIM_TRACK = 3;

		/// <summary>
		/// Selects the back end for every public method; it has to hold its final value before
		/// Awake, which reads it to fetch the SkeletonAnimation.
		/// </summary>
		public bool isSpineAnimated = false;
		SkeletonAnimation skeletonAnimation;
		public Juggler MyJuggler;
		string currentPlayingAnimation;
		/// <summary>
		/// Frame-based animations keyed by name, filled by AddAnimation and read by the play, stop
		/// and layer methods of the non-Spine path.
		/// </summary>
		public AnimationDictionary animationsDictionary;
		/// <summary>
		/// Spine map from caller key to SpineAnimationInfo (Spine animation id, loop flag, sound
		/// id); sub-animations are registered in this same map.
		/// </summary>
		public SpineAnimationDictionary generalAnimationDictionary = new SpineAnimationDictionary();
		/// <summary>
		/// Eye keys are looked up as mood plus "_open" or "_blink", for example "angry_open".
		/// </summary>
		public SpineAnimationDictionary eyeAnimationDictionary = new SpineAnimationDictionary();
		/// <summary>
		/// Mouth keys are looked up as mouth id plus "_talk" or "_closed", for example
		/// "default_talk".
		/// </summary>
		public SpineAnimationDictionary mouthAnimationDictionary = new SpineAnimationDictionary();

		ExposedList<Spine.Animation> internalAnimList;
		int animationFrameRate;
		string currentPlayingEyelayer;
		/// <summary>
		/// oldMood and oldLoop remember the last frame-based mood so StartMoodAnimationAgain can
		/// restart it after a dynamic eye animation.
		/// </summary>
		string oldMood = string.Empty;
		bool oldLoop = false;
		/// <summary>
		/// skip, oldMouth and mouthClosedBefore let PlayMouthAnimation avoid restarting the same
		/// closed mouth twice in a row.
		/// </summary>
		bool skip = false;
		/// <summary>
		/// Spine eye and mouth bases; PlayGeneralAnimation re-applies them after every body change
		/// so the face keeps its state.
		/// </summary>
		string currentMood = string.Empty;
		string currentMouth = string.Empty;
		string oldMouth = string.Empty;
		bool mouthClosedBefore = true;
		/// <summary>
		/// Chooses "_blink" over "_open"; cleared when the eyes track completes, which returns the
		/// eyes to the mood.
		/// </summary>
		bool isBlinking = false;
		bool isTalking = false;
		/// <summary>
		/// Info of the entry on track 0; its SoundId is the one stopped when another body animation
		/// starts.
		/// </summary>
		SpineAnimationInfo currentAnimationInfo;
		SpineAnimationInfo currentSubAnimInfo;
		string currentSetSkinName = string.Empty;
		/// <summary>
		/// Skin last set, possibly a merge built at runtime that is not in the skeleton data;
		/// ChangeSkin blends new parts on top of it.
		/// </summary>
		Skin currentSkin;
		public bool Mute = false;
		bool playlistPlaying = false;
		/// <summary>
		/// Passed once to ResetAllClipsWithReset on the next frame-based play and then cleared.
		/// </summary>
		bool autoReset = false;
		/// <summary>
		/// True while an animation plays; cleared on pause, on Spine stop and on frame-based end.
		/// </summary>
		public bool IsBusy = false;
		/// <summary>
		/// Handles of the sound-scheduling coroutines, kept so a new animation on the same track
		/// can stop the old sound first.
		/// </summary>
		Coroutine playAnimationSoundRoutine;
		Coroutine playSubAnimationSoundRoutine;
		/// <summary>
		/// Lines of the SFXList text asset, loaded by GetSoundList and kept for the component's
		/// lifetime.
		/// </summary>
		string[] soundList;

		AnimationHandler(int gAnimationFrameRate) : base()
		{
		}

		AnimationHandler() : base()
		{
		}

		/// <summary>
		/// Adds the component to owner and sets up its container, frame rate and an empty
		/// frame-based dictionary. A freshly added component still has isSpineAnimated at its
		/// default false, so this always adds a Juggler.
		/// </summary>
		public static AnimationHandler CreateAndAddAnimationHandler(GameObject owner, int gAnimationFrameRate)
		{
			AnimationHandler animationHandler = owner.AddComponent<AnimationHandler>();
			animationHandler.InitContainer();
			animationHandler.animationFrameRate = gAnimationFrameRate;

			if (!animationHandler.isSpineAnimated)
			{
				animationHandler.MyJuggler = Juggler.CreateAndAddJuggler(owner);
			}

			animationHandler.animationsDictionary = new AnimationDictionary();
			animationHandler.oldMood = string.Empty;
			animationHandler.Mute = false;
			return animationHandler;
		}

		/// <summary>
		/// For a component added at runtime, isSpineAnimated still holds its default false here, so
		/// the skeleton is only fetched when the flag was serialized true.
		/// </summary>
		void Awake()
		{
			if (isSpineAnimated)
			{
				skeletonAnimation = GetComponent<SkeletonAnimation>();
			}

			// Listeners needs to be setup here to be sure they work.
			SetAllListeners();
		}

		/// <summary>
		/// Subscribes to the Spine Complete callback, which drives blink recovery and end events,
		/// and records the starting skin so ChangeSkin can blend onto it; without a
		/// SkeletonAnimation only an error is logged.
		/// </summary>
		void Start()
		{
			if (isSpineAnimated)
			{
				if (skeletonAnimation == null)
					Debug.LogError("Error: No skeleton animation found on animationhandler object " + gameObject.name);
				else
				{
					skeletonAnimation.state.Complete += OnSpineAnimationComplete;
					currentSkin = skeletonAnimation.Skeleton.Skin;
				}
			}
		}

		public string GetCurrentPlayingAnim()
		{
			return currentPlayingAnimation;
		}

		public SkeletonAnimation GetSkeletonAnimation()
		{
			return skeletonAnimation;
		}

		/// <summary>
		/// Returns an empty string when no skin is set; ChangeSkin's addToOld path then builds a
		/// name with a leading '+'.
		/// </summary>
		public string GetCurrentSkin()
		{
			string result = string.Empty;
			if (currentSkin != null)
			{
				result = currentSkin.Name;
			}
			return result;
		}

		public string GetCurrentPlayingEyelayer()
		{
			return currentPlayingEyelayer;
		}

		#region MainLogic
		/// <summary>
		/// In Spine mode this returns the named bone's WorldX/WorldY, or the root bone's when the
		/// name is empty, with z 0. It falls back to the transform's world position when the
		/// skeleton or bone is missing. The frame-based path always returns Vector3.zero.
		/// </summary>
		public Vector3 GetCurrentPosition(string boneName = "")
		{
			if (isSpineAnimated)
			{
				Bone currentBone = null;
				if (boneName != string.Empty && skeletonAnimation != null)
				{
					currentBone = skeletonAnimation.Skeleton.FindBone(boneName);
				}
				else
				{
					// This null check also covers a bone name given before the skeleton
					// animation is set.
					if (skeletonAnimation == null) // this is possible cause it is using automix now - animhandler might not be initialized yet
						return transform.TransformPoint(Vector2.zero);

					currentBone = skeletonAnimation.Skeleton.RootBone;
				}
				if (currentBone == null)
					return transform.TransformPoint(Vector2.zero);
				return new Vector3(currentBone.WorldX, currentBone.WorldY, 0.0f);
			}

			return Vector3.zero;
		}

		/// <summary>
		/// Frame-based tick: advances every clip in the juggler, then the current animation itself
		/// when not muted; MyJuggler has to exist, as it does for handlers made by the factory.
		/// </summary>
		public void AdvanceTime(float seconds)
		{
			MyJuggler.AdvanceTime(seconds);
			if (currentPlayingAnimation == null)
				return;
			if (GetAnimByKey(currentPlayingAnimation) != null && !Mute)
			{
				GetAnimByKey(currentPlayingAnimation).AdvanceTime(seconds, Mute);
			}
		}

		/// <summary>
		/// Loads the list at most once per component; if loading fails, soundList stays null and
		/// the next call tries again.
		/// </summary>
		void GetSoundList()
		{
			if (soundList != null)
				return;

			TextAsset list = (TextAsset)Resources.Load("Data/SFX/SFXList", typeof(TextAsset));
			if (list != null)
            {
				// Splits on both line endings and drops blank entries, so a trailing newline adds
				// no empty sound name.
				soundList = list.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			}
			else
			{
				Debug.LogWarning("SFXList not found at path Resources/Data/SFX/SFXList or couldn't be loaded");
			}
		}

		/// <summary>
		/// Logs an error for each registered general animation whose Spine id is missing from the
		/// skeleton data. skeletonAnimation has to be set first.
		/// </summary>
		public void CheckAddedAnimationIntegrity()
		{
			if (internalAnimList == null)
			{
				internalAnimList = skeletonAnimation.Skeleton.Data.Animations;
			}

			// Check if list contains all animations so we don't get big lags
			foreach (KeyValuePair<string, SpineAnimationInfo> entry in generalAnimationDictionary)
			{
				string animId = entry.Value.Id;
				// Linear scan per entry: a match breaks out; the error fires only when the last
				// index is reached without a match, so an empty skeleton animation list logs
				// nothing.
				for (int i = 0; i < internalAnimList.Count; i++)
				{
					if (animId == internalAnimList.Items[i].Name)
					{
						break;
					}
					else
					{
						if (i == internalAnimList.Count - 1) // not found until end of list so print error
						{
							Debug.LogError("Animation " + animId + " not found in skeletondata!");
						}
					}
				}
			}
			// Reset so the next call reads the skeleton data again.
			internalAnimList = null;
		}

		/// <summary>
		/// Registers a Spine body or sub animation under id. When soundId is empty it searches the
		/// SFX list for a sound whose name part matches id. Language-tagged sounds count only for
		/// the current language. The first match is stored with the info.
		/// </summary>
		public void AddGeneralAnimationInfo(string id, string animationId, bool loop = false, string soundId = "")
		{
			GetSoundList();

			// leaving soundId empty looks for the same name as animation in soundlist and plays it
			// -> if same filenames or several sounds are needed use soundId to call them directly
			if (soundId == string.Empty)
            {
				foreach (string sound in soundList)
				{
					// The third '_'-separated part before '#' is prefixed with "ANI_"; each list
					// entry needs at least two underscores there, or the index throws.
					string animationNameInSoundList = "ANI_" + sound.Split('#')[0].Split('_')[2];
					// For these three ids the search ends at once, leaving soundId empty.
					if (id == "ANI_40.35" || id == "ANI_40.130" || id == "ANI_220.520") // dirty stuff :/
					{
						break;
					}

					// if language is specified in name
					if (sound.Contains("DE") && SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage == Localization.Language.GERMAN)
                    {
						string animIdWithoutLang = animationNameInSoundList.Substring(0, animationNameInSoundList.Length - 3);
						if (animIdWithoutLang.Equals(id))
						{
							soundId = sound;
							break;
						}
					}
					else if (sound.Contains("EN") && SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage != Localization.Language.GERMAN)
					{
						string animIdWithoutLang = animationNameInSoundList.Substring(0, animationNameInSoundList.Length - 3);
						if (animIdWithoutLang.Equals(id))
						{
							soundId = sound;
							break;
						}
					}
					else if (animationNameInSoundList.Equals(id))
					{
						soundId = sound;
						break;
					}
				}
            }

			// Check if map doesn't already contain an animation with same id.
			if (generalAnimationDictionary.ContainsKey(id))
			{
				Debug.LogWarning(string.Format("An animation with the given id {0} already exists!", id));
			}
			else
			{
				generalAnimationDictionary.Add(id, new SpineAnimationInfo(animationId, loop, soundId));
			}
		}

		public void AddMouthAnimationInfo(string id, string animationId, bool loop = false, string soundId = "")
		{
			// Check if map doesn't already contain an animation with same id.
			if (mouthAnimationDictionary.ContainsKey(id))
			{
				Debug.LogWarning(string.Format("An animation with the given id {0} already exists!", id));
			}
			else
			{
				mouthAnimationDictionary.Add(id, new SpineAnimationInfo(animationId, loop, soundId));
			}
		}

		public void AddEyeAnimationInfo(string id, string animationId, bool loop = false, string soundId = "")
		{
			// Check if map doesn't already contain an animation with same id.
			if (eyeAnimationDictionary.ContainsKey(id))
			{
				Debug.LogWarning(string.Format("An animation with the given id {0} already exists!", id));
			}
			else
			{
				eyeAnimationDictionary.Add(id, new SpineAnimationInfo(animationId, loop, soundId));
			}
		}

		/// <summary>
		/// Overwrites any animation already stored under gString without warning, and tells the
		/// animation its own key.
		/// </summary>
		public void AddAnimation(GeneralAnimation gAnimation, string gString)
		{
			animationsDictionary[gString] = gAnimation;
			gAnimation.SetAnimationName(gString);
		}

		/// <summary>
		/// The entry is cast to CharacterAnimation, so gString has to name one; the default layer
		/// name "test" means the layer is left unnamed.
		/// </summary>
		public bool AddAnimationLayer(MovieClip gClip, string gString, int gX = 0, int gY = 0, string gLayerName = "test")
		{
			GeneralAnimation animation;
			if (!animationsDictionary.TryGetValue(gString, out animation))
			{
				Debug.LogError("did not find anim with name:" + gString);
				return false;
			}
			CharacterAnimation animation2 = (animation as CharacterAnimation);
			animation2.AddAnimationLayer(gClip, gX, gY);
			if (gLayerName != "test")
			{
				animation2.SetLayerName(gLayerName, gClip);
			}
			return true;
		}

		/// <summary>
		/// Besides registering the mouth layer, renames its GameObject to the key so it can be
		/// found by that name in the hierarchy.
		/// </summary>
		public bool AddMouthLayer(AnimationMouthLayer gAML, string gString, string gKey = "default")
		{
			GeneralAnimation animation;
			if (!animationsDictionary.TryGetValue(gString, out animation))
			{
				Debug.LogError("did not find anim with name:" + gString);
				return false;
			}
			CharacterAnimation animation2 = (animation as CharacterAnimation);
			animation2.AddMouthLayer(gAML, gKey);
			gAML.gameObject.name = gKey;
			return true;
		}

		public bool AddEyesLayer(AnimationEyesLayer gAML, string gString, string gKey)
		{
			GeneralAnimation animation;
			if (!animationsDictionary.TryGetValue(gString, out animation))
			{
				Debug.LogError("did not find anim with name:" + gString);
				return false;
			}
			CharacterAnimation animation2 = (animation as CharacterAnimation);
			animation2.AddEyesLayer(gAML, gKey);
			return true;
		}

		public bool AddSubAnimLayer(AnimationSubLayer gASL, string gString, string gKey)
		{
			GeneralAnimation animation;
			if (!animationsDictionary.TryGetValue(gString, out animation))
			{
				Debug.LogError("did not find anim with name:" + gString);
				return false;
			}
			CharacterAnimation animation2 = (animation as CharacterAnimation);
			animation2.AddAnimationSubLayer(gASL, gKey);
			return true;
		}

		/// <summary>
		/// Spine only: links a sub-animation id to a general one, both from
		/// generalAnimationDictionary; a missing sub id is skipped silently, a missing general id
		/// only warns.
		/// </summary>
		public void AddSubAnimationToGeneralAnimation(string subAnimId, string generalAnimId)
		{
			if (isSpineAnimated)
			{
				if (generalAnimationDictionary.ContainsKey(generalAnimId))
				{
					SpineAnimationInfo mainAnimInfo = generalAnimationDictionary[generalAnimId];
					if (generalAnimationDictionary.ContainsKey(subAnimId))
					{
						mainAnimInfo.AddSubAnimation(subAnimId);
					}
				}
				else
				{
					Debug.LogWarning(string.Format("General animation with id {0} not existing! Ignoring sub anim add.", generalAnimId));
				}
			}
		}

		/// <summary>
		/// Returns null for a null, empty or unknown key rather than throwing.
		/// </summary>
		public GeneralAnimation GetAnimByKey(string gKey)
		{
			if (string.IsNullOrEmpty(gKey))
			{
				return null;
			}
			GeneralAnimation animation;
			return animationsDictionary.TryGetValue(gKey, out animation) ? animationsDictionary[gKey] : null;
		}

		/// <summary>
		/// Frame path: refuses to switch while the current clip sits inside a restricted frame
		/// interval. Otherwise it dispatches animationStarted, swaps the displayed child and loads
		/// the juggler with the new layers. Spine path: stops the previous body sound and hands the
		/// key to PlaySpineAnimation.
		/// </summary>
		public void PlayAnimationWithKey(string gKey, bool gAutoReset = false, bool loop = false)
		{
			autoReset = gAutoReset;
			if (!isSpineAnimated)
			{
				if(gKey == null)
					return;

				/*check restricted areas*/
				if (currentPlayingAnimation != null && animationsDictionary.ContainsKey(currentPlayingAnimation))
				{
					GeneralAnimation animation = animationsDictionary[currentPlayingAnimation];

					if (animation is CharacterAnimation)
					{
						CharacterAnimation animationAsCharAnimation = animation as CharacterAnimation;
						bool rv = CheckForRestrictedArea(animationAsCharAnimation);
						if (rv == true)
						{
							return;
						}
					}
					else if (animation is PuppetAnimation)
					{
						CharacterAnimation animationAsCharAnimation = animation as CharacterAnimation;
					}
				}
				// The key becomes current and the old children are removed before the key is
				// validated, so an unknown key leaves nothing displayed.
				AnimationControlEvent animStartEvent = new AnimationControlEvent("animationStarted");
				DispatchEvent(animStartEvent);
				currentPlayingAnimation = gKey;
				MyJuggler.Purge();
				RemoveChildren();
				GeneralAnimation temp;
				if (!animationsDictionary.TryGetValue(gKey, out temp))
				{
					Debug.LogWarning("WARNING on playing Animation!" + gKey);
					return;
				}
				temp.IsPlaying = true;
				temp.ResetAllClipsWithReset(autoReset);
				autoReset = false;
				AddChild(temp.gameObject, false);
				for (int i = 0; i < temp.AnimationLayers.Count; i++)
				{
					MyJuggler.Add(temp.AnimationLayers[i]);
				}

				// Puppets end through a listener on the handler itself; character animations get
				// the listener on the animation object below.
				if (animationsDictionary[currentPlayingAnimation] is PuppetAnimation)
				{
					IsBusy = true;
					base.AddEventListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
					return;
				}

				CharacterAnimation currentAnimationAsCAnimation = animationsDictionary[currentPlayingAnimation] as CharacterAnimation;

				// Keys are copied into a list before indexing the dictionary, then every layer of
				// every sub layer goes into the juggler.
				if (currentAnimationAsCAnimation.HasSubAnimations)
				{
					List<string> tempList = new List<string>();
					foreach (string subLayerName in currentAnimationAsCAnimation.AnimationSubLayersArray.Keys)
					{
						tempList.Add(subLayerName);
					}
					for (int i = 0; i < tempList.Count; i++)
					{
						AnimationSubLayer subAnim = currentAnimationAsCAnimation.AnimationSubLayersArray[tempList[i]];
						for (int j = 0; j < subAnim.AnimationLayers.Count; j++)
						{
							MyJuggler.Add(subAnim.AnimationLayers[j]);
						}
					}
				}
				if (currentAnimationAsCAnimation.actMouthLayer)
				{
					List<string> tempMouthList = new List<string>();
					int j = 0;
					foreach (string mouthName in currentAnimationAsCAnimation.mouthArray.Keys)
					{
						tempMouthList.Add(mouthName);
						j++;
					}
					for (int i = 0; i < j; i++)
					{
						AnimationMouthLayer animationMouthLayer = currentAnimationAsCAnimation.mouthArray[tempMouthList[i]];
						MyJuggler.Add(animationMouthLayer.AnimationClip);
					}
				}
				if (currentAnimationAsCAnimation.actEyesLayer)
				{
					List<string> tempEyesList = new List<string>();
					int j = 0;
					foreach (string eyesName in currentAnimationAsCAnimation.dynamicEyesArray.Keys)
					{
						tempEyesList.Add(eyesName);
						j++;
					}
					for (int i = 0; i < j; i++)
					{
						AnimationEyesLayer animationEyesLayer = currentAnimationAsCAnimation.dynamicEyesArray[tempEyesList[i]];
						MyJuggler.Add(animationEyesLayer.AnimationClip);
					}
				}
				IsBusy = true;
				currentAnimationAsCAnimation.AddEventListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
			}
			else
			{
				// A previous sound coroutine is stopped and its sound cut before the new animation
				// starts.
				if (playAnimationSoundRoutine != null && currentAnimationInfo != null)
				{
					StopCoroutine(playAnimationSoundRoutine);
					Sound.SoundManager.GetSharedSoundManager().StopSoundEffecWithName(currentAnimationInfo.SoundId);
				}
				// Un-pauses only for a different key; the same key while paused falls through to
				// PlaySpineAnimation, which treats it as a resume.
				if (skeletonAnimation != null && skeletonAnimation.timeScale == 0 && gKey != currentPlayingAnimation)
					skeletonAnimation.timeScale = 1;
				PlaySpineAnimation(gKey);
				currentPlayingAnimation = gKey;
			}
		}

		/// <summary>
		/// Starts a Spine request on the tracks. A paused skeleton (timeScale 0) is resumed without
		/// restarting anything. Otherwise animationStarted is dispatched and the request is split
		/// into body and optional sub-animation.
		/// </summary>
		void PlaySpineAnimation(string name)
		{
			if(name == null)
				return;

			if (skeletonAnimation != null && skeletonAnimation.timeScale == 0)
            {
				skeletonAnimation.timeScale = 1;
				IsBusy = true;
				return;
			}

			IsBusy = true;
			AnimationControlEvent animStartEvent = new AnimationControlEvent("animationStarted");
			DispatchEvent(animStartEvent);
			// Example: "walk+wave" plays "wave" on track 3 and then "walk" on track 0; parts after
			// the second '+' are ignored.
			string[] calledAnimations = name.Split('+');
			if (calledAnimations.Length > 1)
			{
				PlayGeneralSubAnimation(calledAnimations[1]);
			}
			PlayGeneralAnimation(calledAnimations[0]);
		}

		/// <summary>
		/// Replaces the body animation on track 0 and keeps the face consistent with it. Eyes and
		/// mouth are set without applying, then one Apply poses everything together. The body's
		/// sound coroutine starts if a sound id is stored.
		/// </summary>
		void PlayGeneralAnimation(string name)
		{
			if (generalAnimationDictionary.ContainsKey(name))
			{
				SpineAnimationInfo animInfo = generalAnimationDictionary[name];
				if (currentAnimationInfo != null)
				{
					if (currentAnimationInfo.SoundId != string.Empty)
                    {
						Sound.SoundManager.GetSharedSoundManager().StopSoundEffecWithName(currentAnimationInfo.SoundId);
					}
					// Resetting to the setup pose and clearing track 0 first removes slot changes
					// left by the previous body animation.
					if (currentAnimationInfo.Id != string.Empty)
					{
						skeletonAnimation.skeleton.SetToSetupPose();
						skeletonAnimation.state.ClearTrack(DEFAULT_ANIM_TRACK);
                    }
				}
				currentAnimationInfo = animInfo;
				skeletonAnimation.state.SetAnimation(DEFAULT_ANIM_TRACK, animInfo.Id, animInfo.Loop);
				isBlinking = false;

				// set track 1 and 2 to current values or defaults
				PlayEyesAnimation(currentMood + "_open", false);
				PlayMouthAnimation(currentMouth + (isTalking ? "_talk" : "_closed"), false);
				skeletonAnimation.state.Apply(skeletonAnimation.skeleton);

				if (animInfo.SoundId != string.Empty)
				{
					playAnimationSoundRoutine = StartCoroutine(PlayAnimationSound());
				}
			}
			else
			{
				Debug.LogWarning("Didn't find animation: " + name);
			}
		}

		/// <summary>
		/// Plays the body sound once the track reaches the frame given after '#' in the sound id;
		/// it repeats per cycle only for looping infos. Example: "X#12" waits until frame 12, which
		/// at 30 frames per second is 0.4 s.
		/// </summary>
		IEnumerator PlayAnimationSound()
        {
            while (true)
			{
				// get sound from list
				string[] soundInfo = currentAnimationInfo.SoundId.Split('#');

				if (soundInfo.Length <= 0)
					yield break; // terminate

				int currentFrame = 0;
				TrackEntry currentTrack = skeletonAnimation.state.GetCurrent(DEFAULT_ANIM_TRACK);
				if (currentTrack != null)
				{
					// Seconds to frames at 30 per second, floored: animationLast 0.5 gives frame
					// 15. With no track yet the frame is -1, so the sound waits.
					currentFrame = Mathf.FloorToInt(currentTrack.animationLast * 30);
				}
				else
				{
					currentFrame = -1;
				}

				int soundFrame = 1;
				if (soundInfo.Length > 1)
				{
					// Without a '#' the sound plays from frame 1; an unparsable number makes
					// TryParse set soundFrame to 0.
					int.TryParse(soundInfo[1], out soundFrame);
				}


				if (currentFrame >= soundFrame)
				{
					// The full sound id, '#' part included, is passed as file name. A failed play
					// or a non-looping info ends the coroutine and clears its handle.
					if (!SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName(currentAnimationInfo.SoundId) || !currentAnimationInfo.Loop)
					{
						playAnimationSoundRoutine = null;
						yield break;
					}
					// Sleeps the remaining span of the animation, then checks the frame again for
					// the next cycle.
					yield return new WaitForSeconds(currentTrack.animationEnd - currentTrack.animationLast);
				}
				else
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}

		/// <summary>
		/// Sub-animation twin of PlayAnimationSound on track 3. It reads the track without a null
		/// check and relies on PlayGeneralSubAnimation setting the entry just before it starts.
		/// </summary>
		IEnumerator PlaySubAnimationSound()
		{
			while (true)
			{
				// get sound from list
				string[] soundInfo = currentSubAnimInfo.SoundId.Split('#');
				if (soundInfo.Length <= 0)
					yield break; // terminate

				int currentFrame = 0;
				TrackEntry currentTrack = skeletonAnimation.state.GetCurrent(DEFAULT_SUBANIM_TRACK);

				currentFrame = Mathf.FloorToInt(currentTrack.animationLast * 30);

				int soundFrame = 1;
				if (soundInfo.Length > 1)
				{
					int.TryParse(soundInfo[1], out soundFrame);
				}

				if (currentFrame >= soundFrame)
				{
					if (!SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName(currentSubAnimInfo.SoundId) || !currentSubAnimInfo.Loop)
					{
						playSubAnimationSoundRoutine = null;
						yield break;
					}
					yield return new WaitForSeconds(currentTrack.animationEnd - currentTrack.animationLast);
				}
				else
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}

		/// <summary>
		/// Sets the mouth track, but skips a closed mouth that repeats the last closed one.
		/// Example: "default_talk", "default_closed", "default_closed" plays, plays, then skips. A
		/// talk name always plays and marks the mouth open, so the next closed name plays again.
		/// </summary>
		void PlayMouthAnimation(string name, bool applyInstantly = true) // apply instantly causes frame skips with blending / to be sure after using apply again
		{
			if(name.Contains("closed") && !mouthClosedBefore)
            {
				skip = false;
				oldMouth = name;
				mouthClosedBefore = true;
            }
			else if (name.Contains("closed") && mouthClosedBefore)
            {
				if(name == oldMouth)
                {
					skip = true;
				}
				else
                {
					skip = false;
					oldMouth = name;
                }
				mouthClosedBefore = true;
            }
			else
            {
				skip = false;
				mouthClosedBefore = false;
            }

			// A skipped name leaves the track untouched; an unknown name that is not skipped
			// clears the mouth track.
			if (mouthAnimationDictionary.ContainsKey(name) && !skip)
			{
				SpineAnimationInfo animInfo = mouthAnimationDictionary[name];

				skeletonAnimation.state.ClearTrack(DEFAULT_MOUTH_TRACK);

				skeletonAnimation.state.SetAnimation(DEFAULT_MOUTH_TRACK, animInfo.Id, animInfo.Loop);
				if (applyInstantly)
                {
					skeletonAnimation.state.Apply(skeletonAnimation.skeleton); // Mouth needs to be applied instantly otherwise default eyes and mouth are shown for a frame which looks bad
				}
				
			}
			else if (!skip)
			{
				skeletonAnimation.state.ClearTrack(DEFAULT_MOUTH_TRACK);
			}
		}

		void StopMouthAnimation()
		{
			skeletonAnimation.state.ClearTrack(DEFAULT_MOUTH_TRACK);
		}

		/// <summary>
		/// An unknown eye name clears track 1, so the skeleton shows whatever its setup pose and
		/// other tracks give.
		/// </summary>
		void PlayEyesAnimation(string name, bool applyInstantly = true)
		{
			if (eyeAnimationDictionary.ContainsKey(name))
			{
				SpineAnimationInfo animInfo = eyeAnimationDictionary[name];
				skeletonAnimation.state.ClearTrack(DEFAULT_EYES_TRACK); // needed to reapply setup pose to be sure all slots are set if animation changes from closed to open
				skeletonAnimation.state.SetAnimation(DEFAULT_EYES_TRACK, animInfo.Id, animInfo.Loop);
				if (applyInstantly)
				{
					skeletonAnimation.state.Apply(skeletonAnimation.skeleton);
				}
			}
			else
			{
				skeletonAnimation.state.ClearTrack(DEFAULT_EYES_TRACK);
			}
		}

		void StopEyesAnimation()
		{
			skeletonAnimation.state.ClearTrack(DEFAULT_EYES_TRACK);
		}

		/// <summary>
		/// Sets track 3 from generalAnimationDictionary and applies at once; unknown names are
		/// ignored silently, and a stored sound id starts its own coroutine.
		/// </summary>
		void PlayGeneralSubAnimation(string name)
		{
			if (generalAnimationDictionary.ContainsKey(name))
			{
				SpineAnimationInfo animInfo = generalAnimationDictionary[name];
				currentSubAnimInfo = animInfo;
				skeletonAnimation.state.ClearTrack(DEFAULT_SUBANIM_TRACK);
				skeletonAnimation.state.SetAnimation(DEFAULT_SUBANIM_TRACK, animInfo.Id, animInfo.Loop);
				skeletonAnimation.state.Apply(skeletonAnimation.skeleton);
				if (currentSubAnimInfo.SoundId != string.Empty)
				{
					playSubAnimationSoundRoutine = StartCoroutine(PlaySubAnimationSound());
				}
			}
		}

		void StopGeneralSubAnimation()
		{
			skeletonAnimation.state.ClearTrack(DEFAULT_SUBANIM_TRACK + 1);
		}

		/// <summary>
		/// Spine Complete handler, also raised on each loop of a looping entry. It ends a blink by
		/// going back to the mood's open eyes. For a non-looping body or sub entry it dispatches
		/// the matching end event. It always dispatches animationReachedEnd at the end.
		/// </summary>
		void OnSpineAnimationComplete(Spine.TrackEntry track)
		{
			if (isBlinking)
			{
				if (track.TrackIndex == DEFAULT_EYES_TRACK)
				{
					isBlinking = false;
					StartSpineEyeAnimation(currentMood); // Start mood eye animation again
				}
			}
			if (track.TrackIndex == DEFAULT_ANIM_TRACK && !track.loop)
			{
				string animName = string.Empty;
				// Reverse lookup from Spine animation name to caller key; if several keys share
				// the id the last one enumerated wins, and none leaves the key empty.
				foreach (KeyValuePair<string, SpineAnimationInfo> entry in generalAnimationDictionary)
				{
					if (entry.Value.Id == track.Animation.Name)
					{
						animName = entry.Key;
					}
				}
				AnimationHandlerEvent animEnd = new AnimationHandlerEvent("animHandlerAnimREnd", animName, false);
				DispatchEvent(animEnd);
			}
			else if (track.TrackIndex == DEFAULT_SUBANIM_TRACK && !track.loop)
			{
				// Unlike the body event, this one carries the Spine animation name rather than the
				// registered key.
				AnimationHandlerEvent animEnd = new AnimationHandlerEvent("animHandlerSubAnimREnd", track.Animation.Name, false);
				DispatchEvent(animEnd);
			}
			else
			{
				// For looping or face-track completions the handler's own listener is registered;
				// in Spine mode that listener only removes itself again.
				base.AddEventListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
			}

			AnimationControlEvent endEvent = new AnimationControlEvent("animationReachedEnd");
			DispatchEvent(endEvent);
		}

		/// <summary>
		/// Frame path: purges the juggler unless the clip is in a restricted interval, keeping the
		/// children shown. Spine path: freezes with timeScale 0; PlaySpineAnimation and
		/// PlayAnimationWithKey recognise that value as paused.
		/// </summary>
		public void PauseCurrentlyPlayingAnimation()
		{
			if (!isSpineAnimated)
			{
				CharacterAnimation animation = animationsDictionary[currentPlayingAnimation] as CharacterAnimation;
				//if no restricted area found then remove animation from juggler
				bool rv = CheckForRestrictedArea(animation);
				if (rv == true)
				{
					return;
				}
				else
				{
					MyJuggler.Purge();
				}
			}
			else
			{
				skeletonAnimation.timeScale = 0;
				IsBusy = false;
			}
		}

		/// <summary>
		/// Bounds are exclusive: Min 10, Max 20 blocks frames 11 to 19 only. A null or destroyed
		/// animation counts as unrestricted.
		/// </summary>
		public bool CheckForRestrictedArea(CharacterAnimation gCA)
		{
			if (!gCA)
				return false;

			for (int i = 0; i < gCA.RestrictedFrameIntervalsArray.Count; i++)
			{
				RestrictedFrameInterval res = gCA.RestrictedFrameIntervalsArray[i];
				if (res != null)
				{
					if (res.Min < gCA.AnimationClip.CurrentFrame && res.Max > gCA.AnimationClip.CurrentFrame)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Frame path: outside a restricted interval it stops listening for the end, dispatches
		/// animationStopped, rewinds every layer to frame 0 and clears the juggler and children.
		/// Spine path: clears all tracks and sounds first, then does the same notification.
		/// </summary>
		public void StopCurrentAnimation()
		{
			if (!isSpineAnimated)
			{
				CharacterAnimation animation = animationsDictionary[currentPlayingAnimation] as CharacterAnimation;
				//if no restricted area found then remove animation from juggler
				bool rv = CheckForRestrictedArea(animation);
				if (rv == true)
				{
					return;
				}
				else
				{
					this.RemoveListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
					AnimationControlEvent animStartEvent = new AnimationControlEvent("animationStopped");
					DispatchEvent(animStartEvent);
					GeneralAnimation currentAnimation = animationsDictionary[currentPlayingAnimation];
					for (int i = 0; i < currentAnimation.AnimationLayers.Count; i++)
					{
						MovieClip movieClip = currentAnimation.AnimationLayers[i] as MovieClip;
						movieClip.CurrentFrame = 0;
					}
					MyJuggler.Purge();
					RemoveChildren();
				}
			}
			else
			{
				StopCurrentSpineAnimation();
				this.RemoveListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
				AnimationControlEvent animStartEvent = new AnimationControlEvent("animationStopped");
				DispatchEvent(animStartEvent);
			}
		}

		/// <summary>
		/// Clears every track, including eyes and mouth, and stops both sound coroutines and their
		/// sounds.
		/// </summary>
		void StopCurrentSpineAnimation()
		{
			skeletonAnimation.state.ClearTracks();
			IsBusy = false;
			if (playAnimationSoundRoutine != null)
			{
				StopCoroutine(playAnimationSoundRoutine);
				Sound.SoundManager.GetSharedSoundManager().StopSoundEffecWithName(currentAnimationInfo.SoundId);
			}
			if (playSubAnimationSoundRoutine != null)
			{
				StopCoroutine(playSubAnimationSoundRoutine);
				Sound.SoundManager.GetSharedSoundManager().StopSoundEffecWithName(currentSubAnimInfo.SoundId);
			}
		}

		/// <summary>
		/// Frame path re-shows the current animation and re-adds its layers to the juggler without
		/// touching their frames.
		/// </summary>
		void ResumeCurrentlyPlayingAnimation()
		{
			if (!isSpineAnimated)
			{
				GeneralAnimation currentAnimation = animationsDictionary[currentPlayingAnimation];
				AddChild(currentAnimation.gameObject, false);
				for (int i = 0; i < currentAnimation.AnimationLayers.Count; i++)
				{
					MyJuggler.Add(currentAnimation.AnimationLayers[i]);
				}
			}
			else
			{
				PlaySpineAnimation(currentAnimationInfo.Id);
			}
		}

		/// <summary>
		/// Frame path rewinds without playing. A MovieClipAnimation is rewound immediately; a
		/// puppet is reset now and rewound again at frame end. Spine mode restarts the key through
		/// PlayAnimationWithKey.
		/// </summary>
		public void ResetAnimationWithKey(string gKey)
		{
			if (!isSpineAnimated)
			{
				if (gKey == null)
					return;

				GeneralAnimation temp;
				if (!animationsDictionary.TryGetValue(gKey, out temp))
				{
					return;
				}
				if (temp is MovieClipAnimation)
				{
					temp.AnimationClip.CurrentFrame = 0;
					temp.ResetAllClipsWithReset(true);
				}
				else
				{
					PuppetAnimation tempAnimPuppet = temp as PuppetAnimation;
					if (tempAnimPuppet)
					{
						StartCoroutine(ResetFrames(tempAnimPuppet));
						tempAnimPuppet.ResetAllClipsWithReset(true);
					}
				}
			}
			else
			{
				PlayAnimationWithKey(gKey);
			}
		}

		/// <summary>
		/// Waiting for the end of the frame lets the rewind land after anything that advanced the
		/// puppet clip during this frame.
		/// </summary>
		IEnumerator ResetFrames(PuppetAnimation tempAnimPuppet)
		{
			yield return new WaitForEndOfFrame();
			if (tempAnimPuppet != null && tempAnimPuppet.AnimationClip != null)
			{
				tempAnimPuppet.AnimationClip.CurrentFrame = 0;
			}
			tempAnimPuppet.AnimationClip.CurrentFrame = 0;
			tempAnimPuppet.AnimationClip.CurrentTime = 0;
		}

		/// <summary>
		/// Returns false for an unknown animation or layer name; only a found animation that is not
		/// a CharacterAnimation logs an error.
		/// </summary>
		public bool SetLayerOfAnim(string gAnimName, string gLayer, bool gVisible)
		{
			GeneralAnimation temp;
			if (!animationsDictionary.TryGetValue(gAnimName, out temp))
			{
				return false;
			}
			CharacterAnimation temp2 = temp as CharacterAnimation;

			if (temp2 != null)
			{
				MovieClip mC = temp2.GetLayerByName(gLayer);
				if (mC == null)
				{
					return false;
				}
				mC.Visible = gVisible;
				return true;
			}
			Debug.LogError("ERROR: not found anim " + gAnimName);
			return false;
		}
		#endregion

		/// <summary>
		/// Frame path end handler: stops listening, then restarts a looping animation or, for a
		/// one-shot, rewinds it, dispatches animHandlerAnimREnd with the key and stops it. IsBusy
		/// is cleared in both cases.
		/// </summary>
		private void RecieveAnimationReachedEndEvent(AnimationControlEvent gEvent)
		{
			if (!isSpineAnimated)
			{
				IsBusy = false;
				this.RemoveListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
				GeneralAnimation currentAnimation = animationsDictionary[currentPlayingAnimation];
				if (currentAnimation.Loop)
				{
					RepeatAnimationWithKey(currentPlayingAnimation);
				}
				else
				{
					ResetAnimationWithKey(currentPlayingAnimation);
					AnimationHandlerEvent animEnd = new AnimationHandlerEvent("animHandlerAnimREnd", currentPlayingAnimation, false);
					DispatchEvent(animEnd);

					currentAnimation.Stop();
				}
			}
			else
			{
				this.RemoveListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
			}
		}

		/// <summary>
		/// Rewinds the current clips and listens for the next end, so a looping frame-based
		/// animation keeps cycling without reloading the juggler.
		/// </summary>
		private void RepeatAnimationWithKey(string gKey)
		{
			AnimationControlEvent animStartEvent = new AnimationControlEvent("animationStarted");
			DispatchEvent(animStartEvent);
			currentPlayingAnimation = gKey;
			GeneralAnimation currentAnimation = animationsDictionary[currentPlayingAnimation];
			currentAnimation.ResetAllClipsWithReset(true);
			base.AddEventListener<AnimationControlEvent>("animationReachedEnd", this.RecieveAnimationReachedEndEvent);
		}

		/// <summary>
		/// Frame path: stops every sub layer of the current animation and starts the requested one.
		/// A null entry under the key starts "default" instead. Spine path: cuts the previous sub
		/// sound and plays the key on track 3.
		/// </summary>
		public void PlaySubAnimationWithKey(string gKey)
		{
			if (!isSpineAnimated)
			{
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				if (!animationAsC.AnimationSubLayersArray.ContainsKey(gKey))
				{
					Debug.LogWarning("Couldn't play subanim with key:" + gKey + " on " + animationAsC.AnimationName);
					return;
				}
				AnimationSubLayer subAnim = animationAsC.AnimationSubLayersArray[gKey];

				if (subAnim)
				{
					List<string> tempList = new List<string>();
					foreach (string subLayerName in animationAsC.AnimationSubLayersArray.Keys)
					{
						tempList.Add(subLayerName);
					}
					for (int i = 0; i < tempList.Count; i++)
					{
						animationAsC.AnimationSubLayersArray[tempList[i]].StopAnimation();
					}
					subAnim.StartAnimation();
				}
				else
				{
					AnimationSubLayer tempNameSub;
					bool hasName = animationAsC.AnimationSubLayersArray.TryGetValue("default", out tempNameSub);
					if (hasName && tempNameSub)
					{
						tempNameSub.StartAnimation();
					}
				}
			}
			else
			{
				if (playSubAnimationSoundRoutine != null && currentSubAnimInfo != null)
                {
					StopCoroutine(playSubAnimationSoundRoutine);
					Sound.SoundManager.GetSharedSoundManager().StopSoundEffecWithName(currentSubAnimInfo.SoundId);
				}
				PlayGeneralSubAnimation(gKey);
			}
		}

		/// <summary>
		/// In Spine mode this always talks with the "default" mouth, giving the key "default_talk".
		/// </summary>
		public void StartTalkAnimation()
		{
			if (!isSpineAnimated)
			{
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				if (!animationAsC)
				{
					return;
				}
				if (animationAsC.actMouthLayer)
				{
					animationAsC.actMouthLayer.StartTalkAnimation();
				}
			}
			else
			{
				StartSpineTalkAnimation("default");
			}
		}

		/// <summary>
		/// Stores id as currentMouth so body changes keep it. Example: id "happy" with closed gives
		/// "happy_closed" and isTalking false; otherwise "happy_talk".
		/// </summary>
		void StartSpineTalkAnimation(string id, bool closed = false)
		{
			string animationId = id;
			currentMouth = id;
			if (closed)
			{
				animationId += "_closed";
				isTalking = false;
			}
			else
			{
				animationId += "_talk";
				isTalking = true;
			}

			PlayMouthAnimation(animationId);
		}

		/// <summary>
		/// Stores id as currentMood; while blinking, "angry" becomes "angry_blink", otherwise
		/// "angry_open".
		/// </summary>
		void StartSpineEyeAnimation(string id)
		{
			string animationId = id;
			currentMood = animationId;
			if (!isBlinking)
			{
				animationId += "_open";
			}
			else
			{
				animationId += "_blink";
			}

			PlayEyesAnimation(animationId);
		}

		/// <summary>
		/// Does nothing before any animation has played. The frame path shows only the chosen mouth
		/// layer, falling back to "default". Spine forwards the key, empty included, with
		/// startClosed.
		/// </summary>
		public void StartTalkAnimationWithKey(string gKey, bool startClosed = false)
		{
			if (currentPlayingAnimation == null)
				return;

			if (!isSpineAnimated)
			{
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				if (!animationAsC)
				{
					return;
				}
				if (string.IsNullOrEmpty(gKey))
				{
					return;
				}
				AnimationMouthLayer mouthLayer;
				// An unknown key falls back to the "default" mouth layer; with neither present
				// nothing changes.
				if (!animationAsC.mouthArray.TryGetValue(gKey, out mouthLayer) && !animationAsC.mouthArray.TryGetValue("default", out mouthLayer))
				{
					return;
				}
				foreach (AnimationMouthLayer current in animationAsC.mouthArray.Values)
				{
					current.Visible = false;
				}
				mouthLayer.Visible = true;
				mouthLayer.StartTalkAnimation();
			}
			else
			{
				StartSpineTalkAnimation(gKey, startClosed);
			}
		}
		/// <summary>
		/// Frame path stops talking on every mouth layer of the current animation; Spine closes the
		/// current mouth.
		/// </summary>
		public void StopTalkAnimation()
		{
			if (!isSpineAnimated)
			{
				if (currentPlayingAnimation == null)
				{
					return;
				}
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				foreach (AnimationMouthLayer current in animationAsC.mouthArray.Values)
				{
					current.StopTalkAnimation();
				}
			}
			else
			{
				StopSpineTalkAnimation();
			}
		}

		/// <summary>
		/// Nothing happens before any mouth has been set, since currentMouth starts empty.
		/// </summary>
		void StopSpineTalkAnimation()
		{
			if (!string.IsNullOrEmpty(currentMouth))
			{
				StartSpineTalkAnimation(currentMouth, true);
			}
		}

		/// <summary>
		/// Spine face reset: sets "default_closed" on the mouth and "default_open" or
		/// "default_blink" on the eyes, applying each at once.
		/// </summary>
		public void ResetMouthAndEyes()
		{
			currentMouth = "default";
			currentMood = "default";
			StartSpineTalkAnimation(currentMouth, true);
			StartSpineEyeAnimation(currentMood);
		}

		/// <summary>
		/// With Spine the empty keys produce "_open" and "_closed"; unless entries with those exact
		/// names exist, both face tracks are cleared.
		/// </summary>
		public void RemoveEyesAndMouthAnimations()
        {
			StartMoodAnimationWithKey(string.Empty, false);
			StartTalkAnimationWithKey(string.Empty, true);
		}

		/// <summary>
		/// Frame path: starts the chosen eye layer, or "default". If the stored mood has a layer,
		/// its mood eyes stop until the next animationStopped, when StartMoodAnimationAgain
		/// restarts them. Spine treats the key as a new mood.
		/// </summary>
		public void StartDynEyeAnimationWithKey(string gKey, bool gLoop)
		{
			if (!isSpineAnimated)
			{
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				AnimationEyesLayer eyeLayer;
				if (!animationAsC.dynamicEyesArray.TryGetValue(gKey, out eyeLayer) && !animationAsC.dynamicEyesArray.TryGetValue("default", out eyeLayer))
				{
					return;
				}
				eyeLayer.StartEyesAnimationLooping(gLoop);

				if (animationAsC.dynamicEyesArray.ContainsKey(oldMood))
				{
					eyeLayer = animationAsC.dynamicEyesArray[oldMood];
					if (eyeLayer)
					{
						eyeLayer.StopMoodEyes();
						base.AddEventListener<AnimationControlEvent>("animationStopped", this.StartMoodAnimationAgain);
					}
				}
			}
			else
			{
				StartSpineEyeAnimation(gKey);
			}
		}
		/// <summary>
		/// Frame path: stops all mood eyes if a mood was active, then starts the key's layer, or
		/// "default", and remembers key and loop for later restarts. Spine sets the mood's eye
		/// animation.
		/// </summary>
		public void StartMoodAnimationWithKey(string gKey, bool gLoop)
		{
			if (currentPlayingAnimation == null)
				return;

			if (!isSpineAnimated)
			{
				currentPlayingEyelayer = gKey;
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				if (oldMood != string.Empty)
				{
					foreach (AnimationEyesLayer current in animationAsC.dynamicEyesArray.Values)
					{
						current.StopMoodEyes();
					}
				}
				oldMood = string.Empty;
				AnimationEyesLayer eyeLayer;
				if (!animationAsC.dynamicEyesArray.TryGetValue(gKey, out eyeLayer) && !animationAsC.dynamicEyesArray.TryGetValue("default", out eyeLayer))
				{
					return;
				}
				oldMood = gKey;
				oldLoop = gLoop;
				eyeLayer.StartEyesAnimationLooping(gLoop);
			}
			else
			{
				StartSpineEyeAnimation(gKey);
			}
		}

		/// <summary>
		/// Switches the eyes to "&lt;mood&gt;_blink"; when that entry completes,
		/// OnSpineAnimationComplete returns to "&lt;mood&gt;_open".
		/// </summary>
		public void BlinkWithEyes()
		{
			isBlinking = true;
			StartSpineEyeAnimation(currentMood);
		}

		/// <summary>
		/// Sets a skin by name, or adds a part to the current one when addToOld is set. An exact
		/// skin in the skeleton data is used first. Otherwise the '+'-separated parts are blended
		/// into a runtime skin; a single unknown name changes nothing.
		/// </summary>
		public void ChangeSkin(string skinName, bool addToOld)
		{
			string newSkinName = string.Empty;
			if (isSpineAnimated && !string.IsNullOrEmpty(skinName))
			{
				if (addToOld)
				{
					newSkinName = GetCurrentSkin() + "+" + skinName;
				}
				else
				{
					newSkinName = skinName;
				}

				Skin newSkin = skeletonAnimation.Skeleton.Data.FindSkin(newSkinName);
				if (newSkin == null)
				{
					// Example with addToOld and no current skin: the name "+hat" splits into ""
					// and "hat"; the empty part keeps currentSkin and the next gives a skin named
					// "hat".
					string[] compoundedSkins = newSkinName.Split('+');
					Skin mergedSkin = null;
					if (compoundedSkins.Length > 1)
					{
						for (int i = 0; i < compoundedSkins.Length; i++)
						{
							if (addToOld)
							{
								mergedSkin = BlendAdditionalSkin(currentSkin, compoundedSkins[i]);
							}
							else
							{
								// Without addToOld the parts accumulate: "a+b" builds "a", then
								// "a+b" from it.
								mergedSkin = BlendAdditionalSkin(mergedSkin, compoundedSkins[i]);
							}
						}
					}
					if (mergedSkin != null)
					{
						currentSkin = mergedSkin; // needed to blend in skins in same structure as the tailor
						skeletonAnimation.Skeleton.SetSkin(mergedSkin);
						currentSetSkinName = mergedSkin.Name;
					}
				}
				else
				{
					// The found skin is applied and becomes the base for later blends.
					currentSetSkinName = skinName;
					// The found skin is set, but currentSetSkinName is the requested part alone,
					// even when addToOld built a compound name.
					skeletonAnimation.skeleton.SetSkin(newSkin);
					currentSkin = newSkin; // needed to blend in skins in same structure as the tailor
				}

			}
		}

		/// <summary>
		/// Returns origin unchanged when the name is empty or not in the skeleton data; otherwise a
		/// new skin named origin plus "+" plus the part, holding both attachment sets.
		/// </summary>
		public Skin BlendAdditionalSkin(Skin origin, string additionalSkinName)
		{
			Skin result = origin;

			if (additionalSkinName != string.Empty)
			{
				Skin additionalSkin = skeletonAnimation.Skeleton.Data.FindSkin(additionalSkinName);

				if (additionalSkin != null)
				{
					if (origin == null)
					{
						result = new Skin(additionalSkinName);
					}
					else
					{
						result = new Skin(origin.Name + "+" + additionalSkinName);
					}
					BlendAttachments(result, origin, additionalSkin);
				}
			}

			return result;
		}

		/// <summary>
		/// Copies the original's attachments first and the additional's second, so for the same
		/// slot and name the additional entry is the one added last.
		/// </summary>
		private void BlendAttachments(Skin resultSkin, Skin original, Skin additional)
		{
			if (original != null)
			{
				foreach (var attachment in original.Attachments)
				{
					int slotIndex = attachment.Key.slotIndex;
					string attachmentKey = attachment.Key.name;
					resultSkin.AddAttachment(slotIndex, attachmentKey, attachment.Value);
				}
			}
			if (additional != null)
			{
				foreach (var attachment in additional.Attachments)
				{
					int slotIndex = attachment.Key.slotIndex;
					string attachmentKey = attachment.Key.name;
					resultSkin.AddAttachment(slotIndex, attachmentKey, attachment.Value);
				}
			}
		}

		/// <summary>
		/// One-shot listener: removes itself, then restarts the remembered mood eye layer with its
		/// remembered loop flag.
		/// </summary>
		public void StartMoodAnimationAgain(AnimationControlEvent gEvent)
		{
			if (!isSpineAnimated)
			{
				this.RemoveListener<AnimationControlEvent>("animationStopped", this.StartMoodAnimationAgain);
				GeneralAnimation animation;
				if (!animationsDictionary.TryGetValue(currentPlayingAnimation, out animation))
				{
					return;
				}
				CharacterAnimation animationAsC = (animation as CharacterAnimation);
				AnimationEyesLayer eyeLayer;
				if (!animationAsC.dynamicEyesArray.TryGetValue(oldMood, out eyeLayer))
				{
					return;
				}
				eyeLayer.StartEyesAnimationLooping(oldLoop);
			}
		}

		/// <summary>
		/// Stops only the current body animation's sound; a sub-animation sound keeps playing.
		/// </summary>
		public void StopSoundsOnAllAnimations()
		{
			if (currentAnimationInfo != null)
			{
				Sound.SoundManager.GetSharedSoundManager().StopSoundEffecWithName(currentAnimationInfo.SoundId);
			}
		}

		/// <summary>
		/// Disposes every frame-based animation and purges the juggler before the base cleanup; the
		/// handler cannot play after this.
		/// </summary>
		public override void Dispose()
		{
			RemoveChildren();
			foreach (GeneralAnimation current in animationsDictionary.Values)
			{
				current.Dispose();
			}
			animationsDictionary = null;
			if (MyJuggler != null)
			{
				MyJuggler.Purge();
			}
			MyJuggler = null;
			base.Dispose();
		}

		/// <summary>
		/// Rewires movie clip and puppet clip listeners for every stored animation. When the
		/// handler is made by the factory, Awake runs inside AddComponent before the dictionary is
		/// assigned, so this returns early unless a dictionary was serialized.
		/// </summary>
		public void SetAllListeners()
		{
			if (animationsDictionary == null)
				return;

			foreach (GeneralAnimation current in animationsDictionary.Values)
			{
				CharacterAnimation charAnim = current as CharacterAnimation;
				if (charAnim != null)
				{
					charAnim.SetMovieClipListeners();
					for (int i = 0; i < charAnim.AnimationLayers.Count; i++)
					{
						MovieClip movieClip = charAnim.AnimationLayers[i] as MovieClip;
						// The main clip is handled by SetMovieClipListeners above, so only the
						// extra layers are wired here.
						if (movieClip != charAnim.AnimationClip)
						{
							charAnim.SetMovieClipListenersForGivenMC(movieClip);
						}
						else
						{
							continue;
						}
					}
				}
				PuppetAnimation puppetAnim = current as PuppetAnimation;
				if (puppetAnim != null)
				{
					for (int i = 0; i < puppetAnim.AnimationLayers.Count; i++)
					{
						PuppetClip puppetClip = puppetAnim.AnimationLayers[i] as PuppetClip;
						// The puppet's main clip is skipped; only its extra clips get a listener.
						if (puppetClip != puppetAnim.AnimationClip)
						{
							puppetAnim.SetPuppetClipListenerForPC(puppetClip);
						}
						else
						{
							continue;
						}
					}
				}
			}
		}
	}
}
