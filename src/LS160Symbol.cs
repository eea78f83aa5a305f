/*
 * Sets up a prop with a single one-shot animation, registered under a key equal to its clip name,
 * and sets the prop's ID and scale. No end listener is added, so nothing is chained when the
 * animation finishes and any playback has to be started from elsewhere.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS160Symbol : CharacterObject
{
		#region CONST MEMBERS
        public const string SPECIAL01 = "ANI_160.60";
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
        public LS160Symbol()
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

            this.objectID = "ACT_160.60";
            this.ActScale = 1f;
        }
        public void SetupAnimations()
        {
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Symbol.SPECIAL01, LS160Symbol.SPECIAL01, false, string.Empty);
        }
		#endregion
		#region PRIVATE METHODS
		#endregion
}
