/*
 * Animation assembled from several PuppetClips that animate sprite properties frame by frame. The
 * factory creates an empty component, and AddClip then adds clips. The first clip becomes the main
 * child; later ones nest under the clip with a matching ID, or directly under this sprite when no
 * ID is given. Frame count and duration grow to the longest clip. Each clip's completion event,
 * wired through SetPuppetClipListenerForPC or in Awake, feeds ClipReachedEnd. ClipReachedEnd
 * dispatches "animationReachedEnd" once every layer has completed.
 */
namespace RaltaVan.Animation
{
    using Events;
    using UnityEngine;

    public class PuppetAnimation : GeneralAnimation
    {
        /// <summary>
        /// Typed as PuppetClip, this field hides the inherited MovieClip AnimationClip; code
        /// working through a GeneralAnimation reference sees the inherited field instead.
        /// </summary>
        public PuppetClip AnimationClip;

        public string AnimID;

        /// <summary>
        /// True until the first AddClip call, which decides which clip becomes AnimationClip.
        /// </summary>
        private bool firstClip;

        private PuppetAnimation(bool gLoop)
        {
        }

        private PuppetAnimation(){}
        
        public static PuppetAnimation CreateAndAddPuppetAnimation(GameObject owner, bool gLoop)
        {
            var anim = owner.AddComponent<PuppetAnimation>();
            anim.InitContainer();
            // No Init runs here, so Fps and DefaultFrameDuration stay 0 until AddClip copies them
            // from a clip.
            anim.firstClip = true;
            anim.Loop = gLoop;
            anim.AnimReachedEndCount = 0;
            anim.HasMouthLayer = false;
            anim.AnimType = Type.PuppetClip;
            return anim;
        }

        public void SetAnimID(string gID)
        {
            AnimID = gID;
        }

        public void SetPuppetClipListenerForPC(PuppetClip gPC)
        {
            // Totals are updated only for a longer clip, using the current DefaultFrameDuration,
            // before the completion listener is attached.
            if (gPC.NumFrames > TotalFrames)
            {
                TotalFrames = gPC.NumFrames;
                TotalDuration = TotalFrames * DefaultFrameDuration;
                UpdateTotalFramesTo(TotalFrames);
            }
            gPC.AddEventListener<RaltaVan.Events.Event>(PuppetClip.EVENT_PUPPET_CLIP_COMPLETED, ClipReachedEnd);
        }
        
        public void SetSpriteObject(SeldevexSprite gObject)
        {
            for (var i = 0; i < AnimationLayers.Count; i++)
            {
                // Every layer is cast to PuppetClip and handed the same sprite object.
                var clip = AnimationLayers[i] as PuppetClip;
                clip.SetSpriteObject(gObject);
            }
        }

        public void AddClip(PuppetClip gClip, int gX, int gY, string gClipID)
        {
            // The latest clip's ActFPS applies to the whole animation, but TotalDuration is
            // recomputed only when this clip is also longer. Example: 30 frames at 15 fps gives 2
            // s.
            Fps = gClip.ActFPS;
            DefaultFrameDuration = 1f / Fps;
            if (gClip.NumFrames > TotalFrames)
            {
                TotalFrames = gClip.NumFrames;
                TotalDuration = TotalFrames * DefaultFrameDuration;
                UpdateTotalFramesTo(TotalFrames);
            }
            AnimationLayers.Add(gClip);
            if (firstClip)
            {
                AnimationClip = gClip;
                AddChild(AnimationClip.gameObject);
                firstClip = false;
            }
            else
            {
                if (gClipID != null)
                {
                    // gClip was already appended, so the search can return gClip itself when no
                    // earlier clip has that ID; that case counts as not found. On failure the clip
                    // stays in AnimationLayers but gets no parent.
                    PuppetClip searchedClip = GetClipByID(gClipID);
                    if (searchedClip != null && searchedClip != gClip)
                    {
                        searchedClip.AddSubLayer(gClip);
                    }
                    else
                    {
                        Debug.LogError("AFPuppetAnimation: ERROR! Could not add to " + gClipID);
                    }
                }
                else
                {
                    AddChild(gClip.gameObject);
                }
            }

            // Position and Loop are applied after parenting, whichever branch ran.
            gClip.x = gX;
            gClip.y = gY;
            gClip.Loop = false;
        }

        public PuppetClip GetClipByID(string gID)
        {
            // Returns the first layer with a matching ClipID, or null when none matches; entries
            // are cast with as.
            foreach (var obj in AnimationLayers)
            {
                PuppetClip clip = obj as PuppetClip;
                if (clip.ClipID == gID)
                {
                    return clip;
                }
            }
            return null;
        }

        public override void ResetAllClipsWithReset(bool gReset)
        {
            for (var i = 0; i < AnimationLayers.Count; i++)
            {
                var clip = AnimationLayers[i] as PuppetClip;
                if (gReset)
                {
                    // Rewinding through SetCurrentFrame reapplies every puppet property for frame
                    // 0 before each layer plays.
                    clip.SetCurrentFrame(0);
                }

                clip.Play();
            }
        }

        public override void AdvanceTime(float seconds, bool gMute)
        {
            base.AdvanceTime(seconds, gMute);
        }

        public void ClipReachedEnd(RaltaVan.Events.Event gEvent)
        {
            // Registered as the handler for each clip's EVENT_PUPPET_CLIP_COMPLETED.
            AnimReachedEndCount++;

            // Fires once when every layer is done; the counter is then reset for the next run.
            if (AnimReachedEndCount < AnimationLayers.Count)
            {
                return;
            }

            //Neues Event Dispatchen
            var newEvent = new AnimationControlEvent("animationReachedEnd");
            DispatchEvent(newEvent);
            //Immer zurücksetzen
            AnimReachedEndCount = 0;
        }
        
        void Awake()
        {
            // Unity calls Awake when the component starts up. It wires listeners for PuppetClips
            // already held in the serialized AnimationLayers, and Unity's bool check skips null or
            // non-PuppetClip entries.
            foreach (var obj in AnimationLayers)
            {
                var clip = obj as PuppetClip;
                if(!clip)continue;
                
                SetPuppetClipListenerForPC(clip);
            }
        }
    }
}
