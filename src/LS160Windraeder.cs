/*
 * Sets up a background actor with two idle loops and one special animation, each registered under
 * a key equal to its clip name. Awake runs Setup, which registers the animations before adding the
 * end listener. When SPECIAL ends the handler always returns to IDLE01, even if IDLE02 was playing
 * before, so IDLE02 only plays when started elsewhere.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS160Windraeder : CharacterObject
{
		#region CONST MEMBERS
        public const string IDLE01 = "ANI_160.20";
        public const string IDLE02 = "ANI_160.25";
        public const string SPECIAL = "ANI_160.30";
		#endregion
		#region STATIC MEMBERS
		#endregion
		#region PUBLIC MEMBERS
		#endregion
		#region PROPERTIES
		#endregion
		#region PRIVATE MEMBERS
		#endregion

		#region CONSTRUCTION
        public LS160Windraeder()
		{
		}
        void Awake()
        {
            Setup();
        }
		#endregion
		#region PUBLIC METHODS
        public void Setup()
        {
            SetupAnimations();

            this.objectID = "ACT_160.20";
            this.ActScale = 1f;

            this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
        }
        public void SetupAnimations()
        {
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Windraeder.IDLE01, LS160Windraeder.IDLE01, true, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Windraeder.IDLE02, LS160Windraeder.IDLE02, true, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Windraeder.SPECIAL, LS160Windraeder.SPECIAL, false, string.Empty);
        }
		#endregion
		#region PRIVATE METHODS
        /// <summary>
        /// Only the end of SPECIAL is handled; the idle loops reach default and are ignored.
        /// </summary>
        public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
        {
            switch (e.AnimName)
            {
                case LS160Windraeder.SPECIAL:
                    this.PlayAnimationWithGivenKey(LS160Windraeder.IDLE01, true);
                    break;
                default:
                    break;
            }
        }
        #endregion
}
