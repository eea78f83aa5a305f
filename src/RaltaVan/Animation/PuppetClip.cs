/*
 * Plays a keyframed property animation on one visual. A SpriteObject child wraps either a looping
 * MovieClip or a static image, and each PuppetData track supplies one value per frame for one
 * property. AdvanceTime moves CurrentTime and finds the frame whose cumulative duration covers it.
 * Only on a frame change does it write every track's value to SpriteObject through UpdateProperty.
 * Reaching the end raises EVENT_PUPPET_CLIP_COMPLETED once. AddPuppetData must run before
 * playback, since it fixes frame durations, frame count and total duration.
 */
namespace RaltaVan.Animation
{
    using Starling;
    using UnityEngine;
    using Events;
    using System;
    using System.Collections.Generic;

    public class PuppetClip : SeldevexSprite, IAnimatable
    {
        public const string EVENT_PUPPET_CLIP_COMPLETED = "puppetClipComplete";
        
        /// <summary>
        /// The node the property tracks move, scale, rotate and fade; UpdateProperty leaves the
        /// clip's own transform untouched.
        /// </summary>
        public SeldevexSprite SpriteObject;
        public string ClipID;

        public float DefaultFrameDuration;
        public float CurrentTime;
        public bool Loop;
        public int CurrentFrame;

        public MovieClip ActMC;

        public int NumFrames;
        public int ActFPS;

        /// <summary>
        /// One entry per frame, each equal to DefaultFrameDuration, created from the first
        /// PuppetData track only.
        /// </summary>
        [SerializeField]
        private List<float> mFrameDurations; // in seconds
        [SerializeField]
        private List<PuppetData> properties;
        [SerializeField]
        private float totalDuration;

        private bool isPlaying;

        private PuppetClip(StarlingImageSO gTex, int gFps, string gID = "", MovieClip gMC = null)
        {
        }

        private PuppetClip(){}
        
        public static PuppetClip CreateAndAddPuppetClip(GameObject owner, StarlingImageSO gTex, int gFps, string gID = "", MovieClip gMC = null)
        {
            // Clips start with isPlaying true, Loop off and zero frames; duration and frame count
            // stay 0 until AddPuppetData. When gMC is given, gTex is not used.
            var clip = owner.AddComponent<PuppetClip>();
            clip.InitContainer();
            clip.ActFPS = gFps;
            clip.DefaultFrameDuration = 1f / clip.ActFPS;
            clip.Loop = false;
            clip.isPlaying = true;
            clip.totalDuration = 0.0f;
            clip.CurrentTime = 0.0f;
            clip.CurrentFrame = 0;
            clip.NumFrames = 0;
            clip.mFrameDurations = new List<float>();
            clip.properties = new List<PuppetData>();

            if (gMC != null)
            {
                clip.ActMC = gMC;
                // The inner MovieClip loops on its own and is advanced alongside the puppet
                // timeline in AdvanceTime.
                clip.ActMC.Loop = true;
                clip.SpriteObject = new GameObject("SpriteObject").AddComponent<SeldevexSprite>();
                clip.SpriteObject.InitContainer();
                clip.SpriteObject.AddChild(clip.ActMC.gameObject);
                clip.AddChild(clip.SpriteObject.gameObject);
            }
            else
            {
                var image = new GameObject("Image").AddComponent<StarlingImage>();
                image.SetTexture(gTex);

                clip.SpriteObject = new GameObject("SpriteObject").AddComponent<SeldevexSprite>();
                clip.SpriteObject.InitContainer();
                clip.SpriteObject.AddChild(image.gameObject);
                clip.AddChild(clip.SpriteObject.gameObject);
            }

            clip.ClipID = gID;

            return clip;
        }

        public void SetSpriteObject(SeldevexSprite gObject)
        {
            SpriteObject = gObject;
        }

        public void AddPuppetData(PuppetData gData) //wird von der animation handler init methode aufgerufen
        {
            // Example: a first track with 24 frames at 12 fps fills 24 durations of 1/12 s and
            // sets totalDuration to about 2 s. Later tracks leave the durations alone but
            // overwrite totalDuration and NumFrames with their own values.
            properties.Add(gData);

            if (mFrameDurations.Count < 1)
            {
                for (int i = 0; i < gData.DataSetLength; ++i)
                {
                    mFrameDurations.Add(DefaultFrameDuration);
                }
            }

            totalDuration = gData.Length;
            NumFrames = gData.DataSetLength;
        }

        public void AddSubLayer(EventDispatcher gObj)
        {
            // Sub-layers go inside SpriteObject, so they inherit its animated position, scale and
            // rotation.
            SpriteObject.AddChild(gObj.gameObject);
        }

        /// <summary>
        /// from parent gameObject
        /// </summary>
        /// <param name="frameID"></param>
        public void SetCurrentFrame(int frameID)
        {
            // CurrentTime becomes the start of frameID; for example, frame 3 at 12 fps gives 3 ×
            // 1/12 = 0.25 s. frameID must not exceed the number of frame durations, or the list
            // index throws.
            CurrentFrame = frameID;
            CurrentTime = 0.0f;
            for (int i = 0; i < frameID; ++i)
            {
                CurrentTime += mFrameDurations[i];
            }
            UpdateCurrentFrame();
        }

        public void UpdateCurrentFrame()
        {
            // Null tracks are skipped. A frame past a track's data makes GetFloatValAt return
            // -1e8f, and that value is still applied.
            for (int i = 0; i < properties.Count; ++i)
            {
                var data = properties[i];
                if (data == null) continue;
                PuppetData.Property name = data.PropertyName;
                UpdateProperty(name, data.GetFloatValAt(this.CurrentFrame));
            }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = true;
            CurrentFrame = 0;
        }

        public void AdvanceTime(float seconds)
        {
            // With Loop on, a clip that finished earlier restarts from 0 here; this is also how
            // leftover time from the recursive call below wraps around.
            if (Loop && CurrentTime == totalDuration)
            {
                CurrentTime = 0.0f;
            }

            // The equality test holds because CurrentTime is clamped to exactly totalDuration
            // below. A clip without data has totalDuration 0 and never advances.
            if (isPlaying == false || seconds == 0 || CurrentTime == totalDuration)
            {
                return;
            }

            int animationCount = 0;
            float totalTime = 0.0f;
            float lastCurTime = CurrentTime;

            float durationLeft = totalDuration - CurrentTime;
            // Time beyond the end is kept for a second pass. Example: totalDuration 2 s,
            // CurrentTime 1.9 s and seconds 0.3 give actTime 0.2, and CurrentTime is clamped to 2.
            float actTime = seconds > durationLeft ? seconds - durationLeft : 0;

            CurrentTime = Mathf.Min(totalDuration, CurrentTime + seconds);

            // Picks the first frame whose cumulative end reaches CurrentTime. At 12 fps, 0.2 s
            // passes 0.083 and 0.167 and stops at 0.25, so the result is frame 2.
            foreach (float frameDuration in mFrameDurations)
            {
                totalTime += frameDuration;

                if (totalTime >= CurrentTime)
                {
                    if (CurrentFrame != animationCount)
                    {
                        CurrentFrame = animationCount;
                        UpdateCurrentFrame();
                    }
                    break; // we found the current frame
                }
                ++animationCount;
            }
            
            if (ActMC != null)
            {
                // The inner MovieClip gets the full, unclamped step.
                ActMC.AdvanceTime(seconds);
            }

            // Fires only on the step that reaches the end, not on later calls that sit at the end,
            // and only when a listener is registered.
            if (lastCurTime < totalDuration && CurrentTime == totalDuration)
            {
                if (HasEventListener(EVENT_PUPPET_CLIP_COMPLETED))
                {
                    var newEvent = new AnimationControlEvent(EVENT_PUPPET_CLIP_COMPLETED);
                    DispatchEvent(newEvent);
                }
            }

            if (actTime != 0)
            {
                // Leftover time is replayed. With Loop on, the clip restarts and advances 0.2 s in
                // the example above; without Loop the recursive call returns at once.
                AdvanceTime(actTime);
            }
        }

        public bool IsComplete()
        {
            // Always reports not complete; completion is signalled only by the event.
            return false;
        }

        private void UpdateProperty(PuppetData.Property property, float value)
        {
            // The scale is read once, so the Scale, ScaleX and ScaleY cases keep the untouched
            // axes and z.
            var scale = SpriteObject.transform.localScale;
            switch (property)
            {
                case PuppetData.Property.LocalX:
                    SpriteObject.x = value;
                    break;
                case PuppetData.Property.LocalY:
                    SpriteObject.y = value;
                    break;
                case PuppetData.Property.Width:
                    // Width and Height are only logged; the sprite is left unchanged.
                    Debug.LogError("PuppetClip: Changing Property Width is currently not supported");
                    break;
                case PuppetData.Property.Height:
                    Debug.LogError("PuppetClip: Changing Property Height is currently not supported");
                    break;
                case PuppetData.Property.Alpha:
                    // Sets the colour alpha on every SpriteRenderer found under SpriteObject,
                    // including one on SpriteObject itself.
                    var children = SpriteObject.GetComponentsInChildren<SpriteRenderer>();
                    for (int i = 0; i < children.Length; ++i)
                    {
                        var c = children[i].color;
                        c.a = value;
                        children[i].color = c;
                    }
                    break;
                case PuppetData.Property.PivotX:
                    SpriteObject.PivotX = value;
                    break;
                case PuppetData.Property.PivotY:
                    SpriteObject.PivotY = value;
                    break;
                case PuppetData.Property.Rotation:
                    SpriteObject.Rotation = value;
                    break;
                case PuppetData.Property.Scale:
                    scale.x = scale.y = value;
                    SpriteObject.transform.localScale = scale;
                    break;
                case PuppetData.Property.ScaleX:
                    scale.x = value;
                    SpriteObject.transform.localScale = scale;
                    break;
                case PuppetData.Property.ScaleY:
                    scale.y = value;
                    SpriteObject.transform.localScale = scale;
                    break;
                default:
                    // All eleven enum members are handled, so this throws only for a value cast
                    // from outside the enum.
                    throw new ArgumentOutOfRangeException("property", property, null);
            }
        }
    }
}
