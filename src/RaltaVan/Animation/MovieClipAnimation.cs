/*
 * Frame-based animation driven by MovieClips at a fixed 12 fps. Init sets the timing.
 * SetMovieClipListeners derives total frames and duration from the main clip and sizes the sound
 * table. Every registered clip's COMPLETE event feeds ClipReachedEnd, which dispatches
 * "animationReachedEnd" once as many events have arrived as there are layers. Subclasses call Init
 * before wiring listeners.
 */
namespace RaltaVan.Animation
{
    using Starling;
    using UnityEngine;

    public class MovieClipAnimation : GeneralAnimation
    {
        protected MovieClipAnimation()
        {
        }

        public static MovieClipAnimation CreateAndAddMovieClipAnimation(GameObject owner)
        {
            var anim = owner.AddComponent<MovieClipAnimation>();
            anim.InitContainer();
            anim.Init();
            return anim;
        }

        protected void Init()
        {
            // 12 fps gives a DefaultFrameDuration of 1/12, about 0.0833 s. Wiring listeners before
            // this runs would leave DefaultFrameDuration and so the duration at 0.
            AnimReachedEndCount = 0;
            AnimType = Type.MovieClip;
            Fps = 12;
            DefaultFrameDuration = 1f / Fps;
        }

        public void SetMovieClipListeners()
        {
            AnimationClip.AddEventListener<RaltaVan.Events.Event>(RaltaVan.Events.Event.COMPLETE, ClipReachedEnd);
            // Example: 24 frames × 1/12 s = 2 s. UpdateTotalFramesTo then pads SoundFiles with "0"
            // placeholders; starting from empty it adds 25 entries, indices 0 to 24, matching the
            // frame loop in AdvanceTime.
            TotalFrames = AnimationClip.NumFrames;
            TotalDuration = TotalFrames * DefaultFrameDuration;
            UpdateTotalFramesTo(TotalFrames);
        }

        public void SetMovieClipListenersForGivenMC(Starling.MovieClip gMC)
        {
            gMC.AddEventListener<RaltaVan.Events.Event>(RaltaVan.Events.Event.COMPLETE, ClipReachedEnd);

            // Only a longer clip changes the totals, so the animation's length is that of its
            // longest registered layer.
            if (gMC.NumFrames > TotalFrames)
            {
                TotalFrames = gMC.NumFrames;
                TotalDuration = TotalFrames * DefaultFrameDuration;
                UpdateTotalFramesTo(TotalFrames);
            }
        }

        public override void ResetAllClipsWithReset(bool gReset)
        {
            for (var i = 0; i < AnimationLayers.Count; i++)
            {
                var clip = AnimationLayers[i] as MovieClip;
                // With gReset, each layer and the animation's frame counter go back to 0; without
                // it, layers resume from their current frame. Both paths call Play on every layer.
                if (gReset)
                {
                    clip.CurrentFrame = 0;
                    CurrentFrame = 0;
                }
                clip.Play();
            }
        }

        /// <summary>
        /// Does nothing here; CharacterAnimation overrides it to store sub-layers.
        /// </summary>
        public virtual void AddAnimationSubLayer(AnimationSubLayer gASL, string gKey)
        {
        }

        /// <summary>
        /// Do not call this from outside!
        /// </summary>
        /// <param name="gEvent"></param>
        public void ClipReachedEnd(RaltaVan.Events.Event gEvent)
        {
            // Counts COMPLETE events across layers. With three layers, the third event dispatches
            // and the count returns to 0 for the next pass.
            AnimReachedEndCount++;
            if (AnimReachedEndCount == AnimationLayers.Count)
            {
                //ALL CLIPS ARE AT END
                //Dispatch New Event!
                var newEvent = new AnimationControlEvent("animationReachedEnd");
                DispatchEvent(newEvent);
                //Immer zurücksetzen
                AnimReachedEndCount = 0;
            }
        }

        public override void Dispose()
        {
            // Only the main clip's listener is removed and only the main clip is disposed; other
            // layers are just detached by RemoveChildren.
            RemoveChildren();
            if(AnimationClip != null)
            {
                AnimationClip.RemoveListener<RaltaVan.Events.Event>(RaltaVan.Events.Event.COMPLETE, ClipReachedEnd);
                AnimationClip.Dispose();
                AnimationClip = null;
            }
            base.Dispose();
        }
    }
}
