/*
 * Sets up a background actor with two idle states, "up" and "down", and one-shot animations that
 * move between them. Awake runs Setup, which registers six animations, each under a key equal to
 * its clip name, and then listens for animation ends. When SPECIAL01 or WINDDOWN ends, the handler
 * starts IDLEDOWN; when SPECIAL02 or WINDUP ends, it starts IDLEUP.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS160Steg : CharacterObject
{
		#region CONST MEMBERS
        /// <summary>
        /// These constants serve both as lookup keys and as clip names in SetupAnimations, and the
        /// end handler matches against them.
        /// </summary>
        public const string IDLEUP = "ANI_160.40";
        public const string IDLEDOWN = "ANI_160.41";
        public const string SPECIAL01 = "ANI_160.57";
        public const string SPECIAL02 = "ANI_160.50";
		// --
        public const string WINDDOWN = "ANI_160.55";
        public const string WINDUP = "ANI_160.56";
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
        public LS160Steg()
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
            // Registration comes first so the keys exist before anything is played or matched.
            SetupAnimations();

            this.objectID = "ACT_160.40";
            this.ActScale = 1f;

            this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
        }
        public void SetupAnimations()
        {
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Steg.IDLEUP, LS160Steg.IDLEUP, false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Steg.IDLEDOWN, LS160Steg.IDLEDOWN, false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Steg.SPECIAL01, LS160Steg.SPECIAL01, false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Steg.SPECIAL02, LS160Steg.SPECIAL02, false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Steg.WINDDOWN, LS160Steg.WINDDOWN, false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Steg.WINDUP, LS160Steg.WINDUP, false, string.Empty);
        }
		#endregion
		#region PRIVATE METHODS
        /// <summary>
        /// The one-shot animation that ended decides which idle follows, so after any special or
        /// wind animation the up or down state is set here. Ends of the idle loops fall through to
        /// default and are ignored.
        /// </summary>
        public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
        {
            switch (e.AnimName)
            {
                case LS160Steg.SPECIAL01:
                    this.PlayAnimationWithGivenKey(LS160Steg.IDLEDOWN, true);
                    break;
                case LS160Steg.SPECIAL02:
                    this.PlayAnimationWithGivenKey(LS160Steg.IDLEUP, true);
                    break;
                case LS160Steg.WINDDOWN:
                    this.PlayAnimationWithGivenKey(LS160Steg.IDLEDOWN, true);
                    break;
                case LS160Steg.WINDUP:
                    this.PlayAnimationWithGivenKey(LS160Steg.IDLEUP, true);
                    break;
                default:
                    break;
            }
        }
        #endregion
}
