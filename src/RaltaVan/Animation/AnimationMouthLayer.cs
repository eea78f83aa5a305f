/*
 * Mouth layer for a character that shows either a looping talk MovieClip or a static shut-mouth
 * image at the same spot. The factory adds the component. Init then positions both, builds the
 * shut image and calls SetupSprite. SetupSprite parents them, hides the talking clip and wires its
 * completion listener. StartTalkAnimation and StopTalkAnimation swap which of the two is visible.
 */
namespace RaltaVan.Animation
{
    using Starling;
    using UnityEngine;
    
    public class AnimationMouthLayer : MovieClipAnimation
    {
        [SerializeField] private StarlingImage mouthShut;
        
        private AnimationMouthLayer(Texture gMST, MovieClip gMC, int gX, int gY)
        {
        }

        private AnimationMouthLayer(){}

        public static AnimationMouthLayer CreateAndAddAnimationMouthLayer(GameObject owner, StarlingImageSO gMST, MovieClip gMC, int gX, int gY)
        {
            var anim = owner.AddComponent<AnimationMouthLayer>();
            anim.InitContainer();
            anim.Init(gMST, gMC, gX, gY);
            return anim;
        }

        protected void Init(StarlingImageSO gMST, MovieClip gMC, int gX, int gY)
        {
            // Init runs first so that DefaultFrameDuration is set before SetupSprite computes the
            // clip's total duration from it.
            Init();
            mouthShut = new GameObject("MouthShut").AddComponent<StarlingImage>();
            mouthShut.SetTexture(gMST);
            AnimationClip = gMC;
            var mult = SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
            // Design coordinates are scaled by the device multiplier and rounded, so gX 10 with a
            // multiplier of 1.5 gives 15. Both the clip and the shut image get the same position,
            // so one can replace the other.
            var pos = new Vector3(Mathf.Round(gX * mult), Mathf.Round(gY * mult));
            AnimationClip.transform.localPosition = pos;
            mouthShut.transform.localPosition = pos;
            AnimationClip.Loop = true;
            Loop = true;
            SetupSprite();
        }

        public void StartTalkAnimation()
        {
            AnimationClip.Visible = true;
            AnimationClip.Play();
            mouthShut.Visible = false;
        }

        public void StopTalkAnimation()
        {
            // Stopping only hides the clip and shows the shut image; the clip is neither paused
            // nor rewound here.
            AnimationClip.Visible = false;
            mouthShut.Visible = true;
        }

        public void SetupSprite()
        {
            // The shut image is added before the clip, and the clip starts hidden, so the closed
            // mouth shows by default.
            AddChild(mouthShut.gameObject);
            AddChild(AnimationClip.gameObject);
            AnimationClip.Visible = false;
            SetMovieClipListeners();
        }
        
        public override void Dispose()
        {
            Debug.LogError("never call this!");
            RemoveChildren();
            if (mouthShut != null)
            {
                mouthShut.Dispose();
                mouthShut = null;
            }
            base.Dispose();
        }
    }
}
