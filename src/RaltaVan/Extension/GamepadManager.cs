/*
 * Provides one persistent component that reports player zero's gamepad state: a dead-zoned
 * direction from axes 0 and 1, and whether any joystick is connected unless switched off by hand.
 * After each scene load it waits a frame, turns off mouse input in the UI module for console
 * builds and picks up the tagged player and the current location screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.LocationScreen;
using RaltaVan.Events;
using Rewired;
using Rewired.Integration.UnityUI;

namespace RaltaVan.Extension
{
	public class GamepadManager : EventDispatcher
	{
		private static GamepadManager sharedGamepadManagerInstance;

        [SerializeField]
        PlayerSprite playerRef;
        [SerializeField]
        LocationScreen.LocationScreen locScreenRef;
        [HideInInspector]
        public const string HOTSPOTS = "showHotSpots";
        [HideInInspector]
        public const string HOTSPOTS_UP = "showHotspotsUp";
        [HideInInspector]
        public const string INVENTORY = "showInventory";
        [HideInInspector]
        public const string ACTION = "actionButton";
        [HideInInspector]
        public const string CANCEL = "cancelButton";
        [HideInInspector]
        public const string FLUTENOSE = "useFluteNose";
        [HideInInspector]
        public const string NEXT_HOTSPOT = "nextHintsButton";
        [HideInInspector]
        public const string PREV_HOTSPOT = "prevHintsButton";
        [HideInInspector]
        public const string MENU = "showMenu";
        [HideInInspector]
        public const string DPAD_UP = "D-Up";
        [HideInInspector]
        public const string DPAD_DOWN = "D-Down";
        [HideInInspector]
        public const string DPAD_LEFT = "D-Left";
        [HideInInspector]
        public const string DPAD_RIGHT = "D-Right";
        [HideInInspector]
        public const string L1 = "l1";
        [HideInInspector]
        public const string L1_UP = "l1up";
        [HideInInspector]
        public const string L2 = "l2";
        [HideInInspector]
        public const string L2_UP = "l2up";
        [HideInInspector]
        public const string R1 = "r1";
        [HideInInspector]
        public const string R1_UP = "r1up";
        [HideInInspector]
        public const string R2 = "r2";
        [HideInInspector]
        public const string R2_UP = "r2up";
        [HideInInspector]
        public const string HELPSYSTEM = "helpsystem";
        /// <summary>
        /// Direction magnitudes below this read as zero: (0.2, 0.2), about 0.28, gives
        /// Vector2.zero, while (0.3, 0.1), about 0.32, passes unchanged.
        /// </summary>
        [SerializeField]
        float moveThreshhold = 0.3f;

        int _playerID = 0;
        Player _rewiredPlayer;

        /// <summary>
        /// When set, IsGamepadAvailable reports false even with joysticks connected.
        /// </summary>
        public bool deactivatGamepadManually;

        public Vector2 GamePadDir
        {
            get 
			{ 
                Vector2 padDir = _rewiredPlayer.GetAxis2D(0, 1);
                if (padDir.magnitude < this.moveThreshhold)
                {
                    padDir = Vector2.zero;
                }
                return padDir; }
            private set { ; }
        }    

        public bool IsGamepadAvailable
        {
            get {
                if (this.deactivatGamepadManually) { return false; }
                return !(ReInput.controllers.joystickCount == 0); 
            }
            private set { ; }
        }

        /// <summary>
        /// The first call builds a new GameObject with this component and later calls return that
        /// one; Awake does not set the field, so an instance placed in a scene is not the one
        /// returned.
        /// </summary>
        public static GamepadManager GetSharedGamepadManager()
		{  
			return sharedGamepadManagerInstance ?? ( sharedGamepadManagerInstance = new GameObject("GamepadManager").AddComponent<GamepadManager>() );
		}

		void Awake()
		{
			DontDestroyOnLoad(this.gameObject); 

            // Fetched once here; GamePadDir reads it without a null check, so it must not be used
            // before Awake.
            _rewiredPlayer = ReInput.players.GetPlayer(_playerID);
		}

		IEnumerator OnLevelWasLoaded(int level)
        {
            // Setup runs one frame after the load rather than during it.
            yield return null;
            SetupInputModule();
            
            GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
            // References change only when a Player-tagged object with a PlayerSprite exists;
            // otherwise the previous ones remain.
            if (playerGO != null && playerGO.GetComponent<PlayerSprite>())
            {
                playerRef = playerGO.GetComponent<PlayerSprite>();
                Debug.Log("gamepad manager found the player ref");
                locScreenRef = GameContainer.GetGC().ActLS;
            }
            yield break;
        }

        public void SetupInputModule()
        {

            // Nothing changes outside console builds, without a container, or when no module is
            // found.
            if (SeldevexContainer.GetTheSeldevex() != null && SeldevexContainer.GetTheSeldevex().IsConsoleVersion)
            {
                RewiredStandaloneInputModule rewiredUIInputModule = (RewiredStandaloneInputModule)FindObjectOfType(typeof(RewiredStandaloneInputModule));
                if (rewiredUIInputModule != null)
                {
                    rewiredUIInputModule.allowMouseInput = false;
                }
            }       
        }
    }
}
