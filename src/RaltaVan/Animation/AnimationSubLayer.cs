/*
 * A sub-animation made of one or more MovieClips that stay paused and hidden until StartAnimation
 * rewinds and plays them together. StopAnimation hides and rewinds them again. The factory makes
 * the given clip both the first layer and the main clip. It also listens for that clip's COMPLETE
 * event and re-dispatches it as a "subanimationReachedEnd" control event. Extra layers from
 * AddAnimationLayer follow the same start and stop but have no listener of their own.
 */
namespace RaltaVan.Animation
{
    using Events;
    using Starling;
    using UnityEngine;

    public class AnimationSubLayer : GeneralAnimation
    {
        private string parentAnimationName;

        private AnimationSubLayer(MovieClip gClip, int gX, int gY, bool gLoop, string gParentName)
        {
        }

        private AnimationSubLayer(){}
        
        public static AnimationSubLayer CreateAndAddAnimationSubLayer(GameObject owner, MovieClip gClip, int gX, int gY,
            bool gLoop, string gParentName)
        {
            // InitContainer runs before any AddChild call. The main clip's own Loop is forced off,
            // while the requested gLoop is stored on the component.
            var anim = owner.AddComponent<AnimationSubLayer>();
            anim.InitContainer();
            anim.AnimationLayers.Add(gClip);
            anim.AnimationClip = gClip;
            anim.AnimationClip.Loop = false;
            anim.Loop = gLoop;
            // The clip is paused and rewound so it waits at frame 0 until StartAnimation.
            gClip.Pause();
            gClip.CurrentFrame = 0;

            anim.parentAnimationName = gParentName;
            anim.AddChild(anim.AnimationClip.gameObject);
            var pos = new Vector3(gX, gY);
            anim.AnimationClip.transform.localPosition = pos;
            anim.Visible = false;
            // Only the main clip's end is reported; layers added later raise no sub-animation end
            // event.
            anim.AnimationClip.AddEventListener<RaltaVan.Events.Event>(RaltaVan.Events.Event.COMPLETE, anim.SubAnimationReachedEnd);

            return anim;
        }

        /// <summary>
        /// Do not call this from outside!
        /// </summary>
        /// <param name="gEvent"></param>
        public void SubAnimationReachedEnd(RaltaVan.Events.Event gEvent)
        {
            var newEvent = new AnimationControlEvent("subanimationReachedEnd");
            DispatchEvent(newEvent);
        }

        public void StopAnimation()
        {
            Visible = false;
            for (var i = 0; i < AnimationLayers.Count; i++)
            {
                // Each layer is cast to MovieClip, so AnimationLayers must hold only MovieClips
                // for Stop and CurrentFrame to work.
                var clip = AnimationLayers[i] as MovieClip;
                clip.Stop();
                clip.CurrentFrame = 0;
            }
        }

        public void StartAnimation()
        {
            Visible = true;
            for (var i = 0; i < AnimationLayers.Count; i++)
            {
                var clip = AnimationLayers[i] as MovieClip;
                clip.CurrentFrame = 0;
                clip.Play();
            }
        }

        public void AddAnimationLayer(MovieClip gClip, int gX = 0, int gY = 0)
        {
            // Layers added here start paused at frame 0 with looping off. They keep their existing
            // z and take gX and gY, both defaulting to 0, as local x and y.
            AnimationLayers.Add(gClip);
            gClip.Loop = false;
            gClip.Pause();
            gClip.CurrentFrame = 0;
            AddChild(gClip.gameObject);
            var pos = new Vector3(gX, gY, gClip.transform.localPosition.z);
            gClip.transform.localPosition = pos;
        }

        public override void Dispose()
        {
            // Children are detached first, then the COMPLETE listener registered in the factory is
            // removed before the main clip is disposed and cleared.
            RemoveChildren();
            if(AnimationClip != null)
            {
                AnimationClip.RemoveListener<RaltaVan.Events.Event>(RaltaVan.Events.Event.COMPLETE, SubAnimationReachedEnd);
                AnimationClip.Dispose();
                AnimationClip = null;
            }
            base.Dispose();
        }
    }
}
