/*
 * Plays a frame animation by swapping the sprite and offset of a child SpriteRenderer as time
 * advances. Frame data lives in a MovieClipSO whose texture, sound and duration lists stay
 * index-aligned, while start times are recomputed from the durations after every edit.
 * CreateAndAddMovieClip builds that data at a uniform rate, shows frame 0 and starts playback.
 * AdvanceTime, the IAnimatable entry point a juggler such as StageJuggler calls each frame, walks
 * frames forward, wraps when looping and dispatches COMPLETE to listeners at the end of the frame
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using UnityEngine.UI;

using Event = RaltaVan.Events.Event;

namespace RaltaVan.Starling
{
    public class MovieClip : StarlingImage, IAnimatable
    {
        /// <summary>
        /// Frame edits write into this object's lists, so anything else holding the same
        /// MovieClipSO sees them too.
        /// </summary>
        public MovieClipSO clip;

        float currentTime;
        int currentFrame;
        bool playing;
        bool muted;

        public MovieClip()
        {

        }

        /// <summary>
        /// Every frame gets 1/fps seconds: at fps 12 each lasts about 0.0833 s, and start times run
        /// 0, 0.0833, 0.1667 and so on. The caller's texture list is stored as is, so later
        /// AddFrame or RemoveFrameAt calls change it too. An fps of 0 yields an infinite duration,
        /// and Init then logs an invalid fps of 0.
        /// </summary>
        public static MovieClip CreateAndAddMovieClip(GameObject owner, List<StarlingImageSO> textures, int fps = 12)
        {
            MovieClip mc = owner.AddComponent<MovieClip>();

            mc.clip = ScriptableObject.CreateInstance<MovieClipSO>();
            mc.clip.mDefaultFrameDuration = 1f / fps;
            mc.clip.mTextures = textures;
            mc.clip.mDurations = new List<float>(textures.Count);
            mc.clip.mStartTimes = new List<float>(textures.Count);
            mc.clip.mSounds = new List<AudioClip>(textures.Count);   // Not used at the moment, values will be null!

            for (int i = 0; i < textures.Count; i++)
            {
                mc.clip.mDurations.Add(mc.clip.mDefaultFrameDuration);
                mc.clip.mStartTimes.Add(mc.clip.mDefaultFrameDuration * i);
                mc.clip.mSounds.Add(null);
            }

            // Display first texture
            mc.OnValidate();
            mc.Init();

            return mc;
        }

        /// <summary>
        /// Unity also calls this in the editor when inspector values change. With no children a
        /// SpriteRenderer child is created; otherwise the first SpriteRenderer found on this object
        /// or its children is reused.
        /// </summary>
        private void OnValidate()
        {
            if (clip != null)
            {
                if (transform.childCount < 1)
                {
                    GameObject go = new GameObject("SpriteRenderer");
                    go.AddComponent<SpriteRenderer>();
                    spriteRend = go.GetComponent<SpriteRenderer>();
                    go.transform.SetParent(transform);
                }
                else {
                    spriteRend = GetComponentInChildren<SpriteRenderer>();
                }
                spriteRend.sprite = clip.mTextures[0].sprite;
                spriteRend.transform.localPosition = clip.mTextures[0].pos;
            }
        }

        /// <summary>
        /// Forces looping on and rewinds to frame 0, whatever the clip held before.
        /// </summary>
        private void Init()
        {
            if (Fps <= 0)
            {
                Debug.LogError("Invalid fps: " + Fps);
            }

            this.clip.mLoop = true;
            this.playing = true;
            this.currentTime = 0.0f;
            this.currentFrame = 0;
        }

        /// <summary>
        /// Awake runs inside AddComponent, before the factory assigns the clip, so a MovieClip
        /// placed in a scene also starts playing without Init.
        /// </summary>
        private void Awake()
        {
            this.playing = true;
        }

        public void AddFrame(StarlingImageSO texture, AudioClip sound=null, float duration= -1f)
        {
            AddFrameAt(this.NumFrames, texture, sound, duration);
        }

        public void AddFrameAt(int frameID, StarlingImageSO texture, AudioClip sound = null, float duration = -1f)
        {
            // update arrays in all long line shifted up!
            if (frameID < 0 || frameID > this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
            }

            // A negative duration, which is the default, means the clip's default frame duration,
            // e.g. 1/12 s at 12 fps.
            if (duration < 0)
                duration = this.clip.mDefaultFrameDuration;

            // The three lists get the new entry at the same index; mStartTimes gets none here and
            // is recomputed below.
            this.clip.mTextures.Insert(frameID, texture);
            this.clip.mSounds.Insert(frameID, sound);
            this.clip.mDurations.Insert(frameID, duration);
            //update the start times
            if (frameID > 0 && frameID == this.NumFrames)
                clip.mStartTimes[frameID] = clip.mStartTimes[frameID - 1] + clip.mDurations[frameID - 1];
            else
                UpdateStartTimes();
        }

        /// <summary>
        /// Removes the entry at the same index from the three aligned lists, then rebuilds start
        /// times so later frames move earlier.
        /// </summary>
        public void RemoveFrameAt(int frameID)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
            }

            if (this.NumFrames == 1)
            {
                Debug.LogError("Movie clip must not be empty");
            }

            this.clip.mTextures.RemoveAt(frameID);
            this.clip.mSounds.RemoveAt(frameID);
            this.clip.mDurations.RemoveAt(frameID);

            UpdateStartTimes();
        }

        /// <summary>
        /// Out-of-range ids log an error and return null here, or -1 for durations, instead of
        /// throwing.
        /// </summary>
        public StarlingImageSO GetFrameTexture(int frameID)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
                return null;
            }

            return this.clip.mTextures[frameID];
        }

        public void SetFrameTexture(int frameID, StarlingImageSO texture)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
            }

            this.clip.mTextures[frameID] = texture;
        }

        public AudioClip GetFrameSound(int frameID)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
                return null;
            }

            return this.clip.mSounds[frameID];
        }

        public void SetFrameSound(int frameID, AudioClip sound)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
            }

            this.clip.mSounds[frameID] = sound;
        }

        public float GetFrameDuration(int frameID)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
                return -1;
            }

            return this.clip.mDurations[frameID];
        }

        /// <summary>
        /// Later frames shift: with durations 0.1, 0.1, 0.1, setting frame 0 to 0.3 gives start
        /// times 0, 0.3, 0.4.
        /// </summary>
        public void SetFrameDuration(int frameID, float duration)
        {
            if (frameID < 0 || frameID >= this.NumFrames)
            {
                Debug.LogError("Invalid frame id");
                return;
            }

            this.clip.mDurations[frameID] = duration;
            UpdateStartTimes();
        }

        public void Play()
        {
            this.playing = true;
        }

        /// <summary>
        /// Keeps the current frame and time, so Play resumes where it stopped.
        /// </summary>
        public void Pause()
        {
            this.playing = false;
        }

        /// <summary>
        /// Goes through the CurrentFrame setter so frame 0 is drawn at once.
        /// </summary>
        public void Stop()
        {
            this.playing = false;
            CurrentFrame = 0;
            this.currentTime = 0.0f;
        }

        /// <summary>
        /// Each start time is the previous start plus the previous duration: durations 0.1, 0.2,
        /// 0.1 give 0, 0.1, 0.3. With one frame, its duration resets to the default and only the
        /// first sound is kept; with no frames the sound lookup throws.
        /// </summary>
        private void UpdateStartTimes()
        {
            // Changed so that the start time is zero of the first frame
            this.clip.mStartTimes.Clear();
            if (NumFrames <= 1)
            {
                this.clip.mStartTimes.Add(0);
                this.clip.mDurations.Clear();
                this.clip.mDurations.Add(this.clip.mDefaultFrameDuration);
                AudioClip sound = this.clip.mSounds[0];
                this.clip.mSounds.Clear();
                this.clip.mSounds.Add(sound);
            }
            else
            {
                this.clip.mStartTimes.Add(0);
                for (int i = 1; i < NumFrames; ++i)
                {
                    // If mDurations is shorter than the frame count, the error is logged with all
                    // three counts and the remaining start times are left out.
                    try
                    {
                        this.clip.mStartTimes.Add(this.clip.mStartTimes[i - 1] + this.clip.mDurations[i - 1]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("mStartTimes.Count=" + this.clip.mStartTimes.Count +
                            " mDurations.Count=" + this.clip.mDurations.Count +
                            " numFrames=" + NumFrames);
                    }
                }
            }
        }

        /// <summary>
        /// A non-positive time or a paused clip changes nothing. Example with three 0.1 s frames,
        /// looping and no COMPLETE listener: at time 0.25 on frame 2, passing 0.1 gives 0.35, past
        /// the end of the final frame, so time wraps to 0.05 and the clip shows frame 0.
        /// </summary>
        public void AdvanceTime(float passedTime)
        {
            if (!playing || passedTime <= 0)
            {
                return;
            }

            int finalFrame;
            int previousFrame = this.currentFrame;
            float restTime = 0f;
            bool breakAfterFrame = false;
            // With a COMPLETE listener, even a looping clip halts at the end of its frames first:
            // in the example above, time is clamped to 0.3, COMPLETE fires, and the 0.05 left over
            // is replayed by the recursive call, which restarts at frame 0.
            bool dispatchCompleteEvent = HasEventListener(Event.COMPLETE);
            bool dispatchLoopCompleteEvent = false;
            float totalTime = this.TotalTime;

            // A looping clip left exactly at its end, as after the clamp below, restarts from
            // frame 0 here.
            if (clip.mLoop && this.currentTime >= totalTime)
            {
                this.currentTime = 0.0f;
                this.currentFrame = 0;
            }

            if (this.currentTime < totalTime)
            {
                this.currentTime += passedTime;
                finalFrame = clip.mTextures.Count - 1;

                // Steps forward while the time is past the end of the current frame, so a large
                // time step can skip several frames in one call.
                while (this.currentTime > clip.mStartTimes[currentFrame] + clip.mDurations[currentFrame])
                {
                    if (this.currentFrame == finalFrame)
                    {
                        if (clip.mLoop && !dispatchCompleteEvent)
                        {
                            this.currentTime -= totalTime; // special case for nonlooping clips, to make sure 'playCount' 
                            this.currentFrame = 0;                    // works identical with or without 'dispatchCompleteEvent'.
                        }
                        else
                        {
                            // The clip stops on the final frame with time clamped to the total; a
                            // non-looping clip then skips the block above on later calls until it
                            // is rewound.
                            breakAfterFrame = true;
                            restTime = this.currentTime - totalTime;
                            dispatchLoopCompleteEvent = dispatchCompleteEvent;
                            this.currentFrame = finalFrame;
                            this.currentTime = totalTime;
                        }
                    }
                    else
                    {
                        this.currentFrame++;
                    }

                    AudioClip sound = clip.mSounds[this.currentFrame];
                    if (sound && !muted)
                    {
                    }

                    if (breakAfterFrame)
                        break;
                }

                // special case when we reach *exactly* the total time.
                if (this.currentFrame == finalFrame && this.currentTime == totalTime)
                    dispatchLoopCompleteEvent = dispatchCompleteEvent;
            }

            // The sprite and offset are reassigned only when the frame changed.
            if (this.currentFrame != previousFrame)
            {
                spriteRend.sprite = clip.mTextures[currentFrame].sprite;
                spriteRend.transform.localPosition = clip.mTextures[currentFrame].pos;
            }

            if (dispatchLoopCompleteEvent)
            {
                Event ev = new Event(RaltaVan.Events.Event.COMPLETE, false, null);
                DispatchEvent(ev);
            }

            // Leftover time carries over only for looping clips; a non-looping clip drops it.
            if (clip.mLoop && restTime > 0.0)
                this.AdvanceTime(restTime);
        }


        /// <summary>
        /// Last start time plus last duration: start times 0, 0.1, 0.3 and a last duration of 0.1
        /// give 0.4. Empty lists throw.
        /// </summary>
        public float TotalTime {
            get { return clip.mStartTimes[clip.mStartTimes.Count - 1] + clip.mDurations[clip.mDurations.Count - 1]; }
        }

        public float CurrentTime {
            get { return this.currentTime; }
        }

        public int NumFrames {
            get { return this.clip.mTextures.Count; }
        }

        public bool Loop {
            get { return this.clip.mLoop; }
            set { this.clip.mLoop = value; }
        }

        public bool Muted {
            get { return this.muted; }
            set { this.muted = value; }
        }

        /// <summary>
        /// The time becomes the start of the chosen frame by summing earlier durations, e.g. 0.1
        /// and 0.2 put frame 2 at 0.3, and the frame is drawn at once.
        /// </summary>
        public int CurrentFrame {
            get { return this.currentFrame; }
            set
            {
                this.currentFrame = value;
                this.currentTime = 0.0f;
                for (int i = 0; i < value; ++i)
                {
                    this.currentTime += this.GetFrameDuration(i);
                }

                spriteRend.sprite = clip.mTextures[currentFrame].sprite;
                spriteRend.transform.localPosition = clip.mTextures[currentFrame].pos;

                if (!muted && clip.mSounds[currentFrame])
                {
                }
            }
        }

        /** The default number of frames per second. Individual frames can have different 
         *
         *  frequencies if you call addFrame manually. */
        public float Fps
        {
            // The rate is derived from the default duration, not stored, so per-frame durations
            // set by hand do not change it; without a clip it reports 12.
            get {
                if(clip != null)
                    return 1.0f / clip.mDefaultFrameDuration;
                return 12;
            }
            // Scales every duration and the current time by the ratio of new to old default
            // duration: going from 12 to 24 fps halves both, keeping the clip at the same relative
            // position.
            set
            {
                if (value <= 0)
                {
                    Debug.LogError("Invalid fps: " + value);
                }
                if (this.clip == null)
                    return;
                float newFrameDuration = 1.0f / value;
                float acceleration = newFrameDuration / this.clip.mDefaultFrameDuration;
                this.currentTime *= acceleration;
                this.clip.mDefaultFrameDuration = newFrameDuration;

                for (int i = 0; i < NumFrames; ++i)
                {
                    float delta = this.clip.mDurations[i] * acceleration;
                    this.clip.mDurations[i] = delta;
                }

                UpdateStartTimes();
            }
        }

        /// <summary>
        /// A playing clip counts as playing while it loops, or until its time reaches the total.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (playing)
                    return (this.clip.mLoop || this.currentTime < this.TotalTime);
                return false;
            }
        }

        /// <summary>
        /// Only non-looping clips complete, once their time reaches the total.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                return (!this.clip.mLoop && this.currentTime >= this.TotalTime);
            }
        }
    }
}
