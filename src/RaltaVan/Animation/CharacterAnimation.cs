/*
 * Character animation built around a main MovieClip, with optional extra clip layers, keyed
 * sub-layers, mouth and eyes layers, and named layer lookups. The factory adds the component, sets
 * frame timing, creates empty collections and makes the given clip the first layer. The
 * SetMovieClipListeners call comes last, so TotalFrames and TotalDuration come from that clip.
 * Extra clip layers also register for completion, so the base ClipReachedEnd waits for all of
 * them. Mouth, eyes and sub-layers are only parented and stored, not counted as layers.
 */
namespace RaltaVan.Animation
{
    using Events;
    using Starling;
    using UnityEngine;
    using System.Collections.Generic;

    public class CharacterAnimation : MovieClipAnimation
    {
        /// <summary>
        /// Min and Max frame pairs collected through AddRestrictedFramesArray; this class only
        /// stores them.
        /// </summary>
        public List<RestrictedFrameInterval> RestrictedFrameIntervalsArray;
        
        /// <summary>
        /// Lookup from layer name to MovieClip, filled by SetLayerName and read by GetLayerByName.
        /// </summary>
        public MovieClipDictionary layerNames;

        public AnimationSubLayerDictionary AnimationSubLayersArray;
        
        public AnimationEyesLayerDictionary dynamicEyesArray;
        public AnimationMouthLayerDictionary mouthArray;
        /// <summary>
        /// The most recently added mouth and eyes layers. Dispose disposes only these, not the
        /// other dictionary entries.
        /// </summary>
        public AnimationMouthLayer actMouthLayer;
        public AnimationEyesLayer actEyesLayer;

        private CharacterAnimation(MovieClip gClip, int gX, int gY, bool gLoop){}

        private CharacterAnimation(){}
        
        public static CharacterAnimation CreateAndAddCharacterAnimation(GameObject owner, MovieClip gClip, int gX, int gY, bool gLoop)
        {
            var anim = owner.AddComponent<CharacterAnimation>();
            anim.InitContainer();
            // Init must run before SetMovieClipListeners below, because the duration is computed
            // from DefaultFrameDuration.
            anim.Init();
            anim.layerNames = new MovieClipDictionary();
            anim.mouthArray = new AnimationMouthLayerDictionary();
            anim.dynamicEyesArray = new AnimationEyesLayerDictionary();
            anim.RestrictedFrameIntervalsArray = new List<RestrictedFrameInterval>();
            anim.AnimationSubLayersArray = new AnimationSubLayerDictionary();
            anim.AnimationLayers.Add(gClip);
            anim.AnimationClip = gClip;
            // The main clip never loops on its own; the requested gLoop is kept on the component
            // instead.
            anim.AnimationClip.Loop = false;
            anim.Loop = gLoop;
            
            anim.HasSubAnimations = false;
            anim.AddChild(anim.AnimationClip.gameObject);
            var pos = new Vector3(gX, gY);
            anim.AnimationClip.transform.localPosition = pos;
            anim.SetMovieClipListeners();

            return anim;
        }
        
        /// <summary>
        /// Should only be called once since there is only one all mouth layer
        /// </summary>
        /// <param name="gAML"></param>
        /// <param name="gKey"></param>
        public void AddMouthLayer(AnimationMouthLayer gAML, string gKey)
        {
            HasMouthLayer = true;
            actMouthLayer = gAML;
            AddChild(gAML.gameObject);
            // Only the first mouth layer stays visible, and each later one is hidden when added,
            // yet actMouthLayer always points to the newest. A repeated key replaces the
            // dictionary entry, but the old layer stays a child.
            var i = mouthArray.Count;
            if (i > 0)
            {
                gAML.Visible = false;
            }
            mouthArray[gKey] = gAML;
        }
        
        /// <summary>
        /// Should only be called once since there is only one all eyes layer
        /// </summary>
        /// <param name="gEL"></param>
        public void AddEyesLayer(AnimationEyesLayer gEL, string gKey)
        {
            // A repeated key overwrites the entry, and actEyesLayer follows the latest call. No
            // visibility is changed.
            HasEyesLayer = true;
            dynamicEyesArray[gKey] = gEL;
            actEyesLayer = gEL;
            AddChild(gEL.gameObject);
        }

        public void AddAnimationLayer(MovieClip gClip, int gX, int gY)
        {
            // Each extra layer joins AnimationLayers and gets its own COMPLETE listener, so it
            // counts toward the end event. A longer clip also raises TotalFrames and
            // TotalDuration.
            AnimationLayers.Add(gClip);
            gClip.Loop = false;
            SetMovieClipListenersForGivenMC(gClip);
            var pos = new Vector3(gX, gY);
            gClip.transform.localPosition = pos;
            AddChild(gClip.gameObject);
        }

        public override void AddAnimationSubLayer(AnimationSubLayer gASL, string gKey)
        {
            // Sub-layers are stored by key and parented but not added to AnimationLayers, so their
            // ends are not counted by ClipReachedEnd.
            HasSubAnimations = true;
            AnimationSubLayersArray[gKey] = gASL;
            AddChild(gASL.gameObject);
        }

        public void AddRestrictedFramesArray(RestrictedFrameInterval gRFI)
        {
            RestrictedFrameIntervalsArray.Add(gRFI);
        }
        
        public void SetLayerName(string gLayerName, MovieClip gMC)
        {
            layerNames[gLayerName] = gMC;
        }

        /// <summary>
        /// Example to change selfie mode when gilda lights the candle
        /// </summary>
        /// <param name="gLayerName"></param>
        /// <returns></returns>
        public MovieClip GetLayerByName(string gLayerName)
        {
            // Returns null both when the map is missing, which also logs a warning, and when the
            // name is unknown.
            if (layerNames == null)
            {
                Debug.LogWarning("layernames of:" + gameObject.name + " is null!");
                return null;
            }

            if (layerNames.TryGetValue(gLayerName, out var value))
            {
                return value;
            }
            else return null;
        }

        public override void Dispose()
        {
            // The dictionaries are only dropped. Just the active mouth and eyes layers are
            // disposed before the base disposes the main clip.
            RemoveChildren();
            AnimationSubLayersArray = null;
            dynamicEyesArray = null;
            mouthArray = null;
            if (actMouthLayer != null)
            {
                actMouthLayer.Dispose();
                actMouthLayer = null;
            }
            if (actEyesLayer != null)
            {
                actEyesLayer.Dispose();
                actEyesLayer = null;
            }
            base.Dispose();
        }
    }
}
