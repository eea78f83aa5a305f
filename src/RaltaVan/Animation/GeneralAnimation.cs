namespace RaltaVan.Animation
{
    using Sound;
    using Starling;
    using Events;
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// Base for all animations: the shared timing fields, the end counter and the per-frame sound
    /// table.
    /// </summary>
    [System.Serializable]
    public class GeneralAnimation : SeldevexSprite
    {
        // Set these to public or add get/set so the behaviour that inherits this class will see the variables in the inspector
        public bool Loop;

        /// <summary>
        /// Main layer where everything except small animations takes place.
        /// </summary>
        public MovieClip AnimationClip; //der hauptlayer, auf dem alles, ausser kleine Animationene stattfinden
        public string AnimationName;

        /// <summary>
        /// Counts finished layers; compared against AnimationLayers.Count to detect that all of
        /// them are done.
        /// </summary>
        public int AnimReachedEndCount;

        public bool HasMouthLayer;
        public bool HasEyesLayer;
        public bool HasSubAnimations;

        public int Fps;
        public enum Type { MovieClip, PuppetClip }
        public Type AnimType;
        public float DefaultFrameDuration;
        public float TotalDuration;
        public int TotalFrames;
        public float CurrentTime;
        public bool IsPlaying;
        public int CurrentFrame;
        public bool HasSound;

        //HERE ARE ALL MOVIECLIP LAYERS SAVED THAT CAN TO BE PLAYED AS SUBANIMATIONS
        public List<UnityEngine.Object> AnimationLayers = new List<UnityEngine.Object>();
        public List<string> SoundFiles = new List<string>();

        protected GeneralAnimation() { }

        public void SetAnimationName(string gAnimationName)
        {
            AnimationName = gAnimationName;
        }
        
        /// <summary>
        /// Subclasses override this; the base only logs a warning.
        /// </summary>
        public virtual void ResetAllClipsWithReset(bool gReset)
        {
            Debug.LogWarning("NEVER CALL THIS!");
        }

        /// <summary>
        /// Pads SoundFiles with "0" placeholders, one per frame, so that frame indices can address
        /// it.
        /// </summary>
        public void UpdateTotalFramesTo(int newFrameCount)
        {
            var actLen = SoundFiles.Count; //prüfen ob hier schon soundfiles drin sind 
            // The loop runs dif + 1 times, e.g. 0 entries and 12 frames gives 13 slots; a smaller
            // count adds nothing and removes nothing.
            if (actLen != newFrameCount)
            {
                var dif = (newFrameCount - actLen);
                for (var i = 0; i <= dif; i++)
                {
                    // "0" marks a frame without sound and is what PlayCurrentSound skips.
                    SoundFiles.Add("0"); //vorher null, wird aber zu einem object konvertiert, kann aber nicht soundFiles.Sound wie im default fall
                }
            }
        }

        /// <summary>
        /// frameID must be below SoundFiles.Count, so UpdateTotalFramesTo has to run first.
        /// </summary>
        public void PlaySoundWithFileName(string gFileName, int frameID = 1)
        {
            HasSound = true;
            SoundFiles[frameID] = gFileName;
        }
        
        /// <summary>
        /// actually needed to stop the sounds!
        /// </summary>
        public void StopSoundFiles()
        {
            // Nothing was ever assigned, so all slots are "0" and there is nothing to stop.
            if (!HasSound)
            {
                return;
            }
            for (var i = 0; i < SoundFiles.Count; i++)
            {
                SoundManager.GetSharedSoundManager().StopSoundEffecWithName(SoundFiles[i]);
            }
        }

        /// <summary>
        /// CurrentFrame must be within SoundFiles.
        /// </summary>
        public void PlayCurrentSound()
        {
            var soundFile = SoundFiles[CurrentFrame];
            if (soundFile != "0")
            {
                SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName(soundFile);
            }
        }

        public void Stop()
        {
            CurrentFrame = 0;
            CurrentTime = 0f;
            IsPlaying = false;
        }

        /// <summary>
        /// Used only to trigger frame sounds: without any sound it returns early and frames are not
        /// tracked.
        /// </summary>
        public virtual void AdvanceTime(float seconds, bool gMute)
        {
            // A looping animation at its end is rewound before the checks below, so it can
            // continue.
            if (Loop && CurrentTime == TotalDuration)
            {
                CurrentTime = 0f;
            }

            if (IsPlaying == false || seconds == 0.0f || CurrentTime == TotalDuration || !HasSound)
            {
                return;
            }

            float totalTime = 0f;
            float durationLeft = TotalDuration - CurrentTime;

            // Time beyond the end is carried over, e.g. 0.1 s left and a 0.25 s step leaves 0.15 s
            // for the recursive call.
            float actTime = seconds > durationLeft ? seconds - durationLeft : 0;

            CurrentTime = Mathf.Min(TotalDuration, CurrentTime + seconds);

            //wurde hier statt frameDurations.count benutzt, hab ich mit TotalFrames ersetzt
            for (var i = 0; i <= TotalFrames; i++)
            {
                // The first frame whose end reaches CurrentTime is current, e.g. at 12 fps and 0.2
                // s that is frame 2.
                if (totalTime + DefaultFrameDuration >= CurrentTime)
                {
                    // The sound plays only when the frame changes, so it does not repeat while a
                    // frame lasts.
                    if (CurrentFrame != i)
                    {
                        CurrentFrame = i;
                        if (!gMute)
                        {
                            PlayCurrentSound();
                        }
                    }
                    break; // we found the current frame
                }
                totalTime += DefaultFrameDuration;
            }

            // A zero remainder makes this call return at once, which ends the recursion.
            AdvanceTime(actTime, gMute);
        }
    }
}
