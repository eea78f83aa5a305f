/*
 * Acts as the game's single long-lived container, and other code reaches it through GetTheSeldevex
 * or the static theSeldevex field. Awake loads saves and settings, applies quality, resolution and
 * frame rate, starts localization and Steam achievements, and keeps the object alive across scene
 * loads. It drives the scene flow: splash, then the StartUp scene, then a GameContainer for a new
 * game, a loaded save or a cheat jump, then credits, then back to StartUp. Each frame outside
 * console mode, LateUpdate switches between controller and mouse input when either is used, and
 * reconfigures the live location screen to match. Losing application focus either shows the pause
 * overlay or opens the settings menu.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using RaltaVan;
using RaltaVan.Starling;
using RaltaVan.LocationScreen;
using RaltaVan.Screen;
using RaltaVan.Screen.StartScreen;
using RaltaVan.SeldevexObject;
using RaltaVan.MoviePlayer;
using RewiredExtension;
using RaltaVan.Interface;
using RaltaVan.GameState;
using RaltaVan.Sound;
using RaltaVan.Events;
using RaltaVan.SaveSystem;
using RaltaVan.Localization;
using RaltaVan.Screen.Splash;
using UnityEngine.SceneManagement;
using RaltaVan.Achievements;
using Event = RaltaVan.Events.Event;

namespace RaltaVan
{
	public class SeldevexContainer : SeldevexSprite
	{
		//a next-step singleton, dont create new instances,
		
		public const int DEVICE_IPAD = 3;
		public const int DEVICE_RETINA = 2;
		public const int DEVICE_IPHONE = 1;
		public const int DEVICE_4INCH = 4;

		public LocalizationHandler LocalizationHandler { get; private set; }

		public string Platform;
		
		public float DeviceMultiplier = 1.875f;

		public float MobileUIScaling = 2f;

		/// <summary>
		/// Device code passed to GameContainer.SetDevice after StartGame creates the game container
		/// and after OnGCLoaded picks the location to load.
		/// </summary>
		public int actDevice = 0; 
		
		/// <summary>
		/// Reference orthographic size for a scale of 1. SetCameraScale divides the main camera's
		/// current size by it, so a size of 1080 gives cameraScale 2.
		/// </summary>
		private static float originalCameraSize = 540;
		
		public float cameraScale = 1;
		
		
		private GameContainer 			actGameContainer;
		
		
		 
		public MoviePlayer.MoviePlayer		moviePlayer;
		
		public Juggler			juggler 			= null;
		
		private float 			orientationRotation = 0;
		
		private SplashScreenManager actSplashScreenManager = null;
		private TutorialHandler		_actTutorialHandler;
		/// <summary>
		/// Lazily adds a TutorialHandler component the first time it is read, so every read returns
		/// a non-null handler. LateUpdate reads the backing field instead, so a frame-by-frame
		/// Escape check never creates the component.
		/// </summary>
		public TutorialHandler		actTutorialHandler {
			get
			{
				if (_actTutorialHandler == null)
				{
					_actTutorialHandler = gameObject.AddComponent<TutorialHandler> ();
				}
				return _actTutorialHandler;
			}
		}
		
		
		public StartScreenContainer			actStartScreen;
		
		
		public SaveObjectHandler		 	actSaveObjectHandler;
		
		public IAchievementManager achievementManager;
		
		/// <summary>
		/// Cleared by TriggerUnpause. HandleLostFocus only opens the settings menu on focus loss
		/// while this is false.
		/// </summary>
		public bool						isPaused			= false;

		public bool						enSwitch			= false;
		
		public bool 					prototype			= false;
		public bool 					newGame			= false;
		public bool 					loading				= false;
		public bool 					IsConsoleVersion		{ get; set; }
		public bool 					IsControllerVersion	{ get; set; }
		
		public bool						IsXBox 				{ get; set; }
		public bool						IsMobile				{ get; set; }
		
		private SeldevexSprite gameLayer, menuLayer, tutorialLayer, infoLayer;
		private CreditScreen creditLayer;

		public bool movieHidden = false;

		
		public static SeldevexContainer theSeldevex;
		
		
		
		public bool 					showMobileButtons			{ get; set; }
		
		/// <summary>
		/// While true, input switching is ignored, Escape does not open the menu, and focus changes
		/// show or hide the pause overlay instead of opening settings.
		/// </summary>
		public bool 					SeqModeON	= false;
		
		private bool 					inGame = false;
		
		public bool 					IsLoading = false;
		
		SavingIcon						actSaveAnim					= null;
		
		//new bools
		public bool IsSteam = false;
		public bool IsPolishVersion = false;
		
		[SerializeField]
		private GameObject _loadingScreenPrefab;
		[SerializeField]
		private GameObject _saveIconPrefab;
		
		/// <summary>
		/// Private, so other code cannot use new; instances come from the scene or from
		/// instantiating the prefab, and Awake enforces a single one.
		/// </summary>
		private SeldevexContainer()
		{
		}
		
		public void InitFonts()
		{
		    Debug.LogError("InitFonts Not Implemented Yet!");
		}
		
		#region Cheats
		
		/// <summary>
		/// Set together by CheatGameWithGivenID and read once by OnGCLoaded, which clears the flag
		/// after jumping to the given location and entry point.
		/// </summary>
		private bool cheating = false;
		private string cheatLS;
		private string cheatEntryPoint;

		#endregion
		
		/// <summary>
		/// True from StartCredits until CleanUpCredits runs. OnLevelWasLoaded only hooks the credit
		/// screen while it is set, and CleanUpCredits uses it as a guard so repeated calls do
		/// nothing.
		/// </summary>
		private bool showingCredits = false;
		
		#region Debug variables
		public bool inDebugConsoleVersion = false;
		public bool inDebugXboxVersion = false;
		public bool InDebugMobileVersion = false;
		public bool DebugIntroOutro = false;
		#endregion
		
		private Dictionary<string,string> menuLocalization;
		private Dictionary<string,string> saveslotLocalization;

		public static SeldevexContainer GetTheSeldevex()
		{
			if (theSeldevex != null)
			{
				return theSeldevex;
			}
			
			// Reuses an instance already in the scene if there is one; otherwise a copy of the
			// "Prefabs/SeldevexContainer" resource is created, so callers always get the one shared
			// container.
			theSeldevex = FindObjectOfType<SeldevexContainer>() ?? CreateSeldevexContainer();
			
			return theSeldevex;
		}
		
		private static SeldevexContainer CreateSeldevexContainer()
		{
			GameObject go =
				Instantiate(Resources.Load ("Prefabs/SeldevexContainer", typeof(GameObject))) as GameObject;
			return go.GetComponent<SeldevexContainer> ();
		}
		
		public static void DestroySeldevexContainer()
		{
			Debug.LogError("Destroy SeldevexContainer");
			if (theSeldevex == null)
			{
				Debug.LogError("SeldevexContainer was NULL - shouldn't be at this point!");
				return;
			}
			
			if (LSAtlasManager.GetSharedAtlasManager() != null)
			{
				Debug.LogError("LSAtlasManager was NOT null, clear!");
				LSAtlasManager.GetSharedAtlasManager().CleartAtlasMgr();
			}
			
			if (GameContainer.GetGC () != null)
			{
				Debug.LogError("GC was not null!");
				UnityEngine.Object.Destroy(GameContainer.GetGC().gameObject);
			}
			
			// Atlases and the game container are released first. theSeldevex is then cleared so the
			// next GetTheSeldevex call finds or creates a fresh container.
			UnityEngine.Object.Destroy(theSeldevex.gameObject);
			theSeldevex = null;
		}

		/// <summary>
		/// Called from Awake before settings are read, so the save slot list is ready before any
		/// menu scene loads.
		/// </summary>
		private void InitSaveFilesHandler()
		{
			actSaveObjectHandler = new SaveObjectHandler();
			actSaveObjectHandler.LoadSaveFiles();
		}
		
		/// <summary>
		/// On console builds the cursor is hidden and locked before the splash starts. The splash
		/// manager is found by the "SplashScreen" tag, which must exist in the loaded scene, and
		/// InitMenu runs once its "splashScreenFinished" event fires.
		/// </summary>
		public void ShowSplashScreen()
		{
			if (IsConsoleVersion)
			{
				Cursor.visible = false;
				Cursor.lockState = CursorLockMode.Locked;
			}
			
			actSplashScreenManager = GameObject.FindGameObjectWithTag("SplashScreen").GetComponent<SplashScreenManager>();
			actSplashScreenManager.AddEventListener<SplashScreenEvent>("splashScreenFinished", InitMenu);
			actSplashScreenManager.StartSplashScreen();
		}

		/// <summary>
		/// Needs Camera.main to exist. For example, an orthographic size of 270 gives a scale of
		/// 0.5.
		/// </summary>
		public void SetCameraScale()
		{
			float size = Camera.main.orthographicSize;
			cameraScale = size / originalCameraSize;
		}

		/// <summary>
		/// The listener is removed and the manager disposed before the scene change, so the splash
		/// manager cannot call back into this container after StartUp replaces its scene.
		/// </summary>
		private void InitMenu(SplashScreenEvent gEvent)
		{
			actSplashScreenManager.RemoveListener<SplashScreenEvent>("splashScreenFinished", InitMenu);
			actSplashScreenManager.Dispose();
			actSplashScreenManager = null;
			
			StartTutorialHandler(string.Empty);
			
			SceneManager.LoadScene ("StartUp");
			
			achievementManager.SetPresenceString(RichPresenceEnum.startup);
		}
		
		private void InitTouchPosBox()
		{
			Debug.LogWarning("InitTouchPosBox Not Implemented Yet!");
		}
		
		public void StartTutorialHandler(string gString)
		{
			Debug.LogWarning("StartTutorialHandler Not Implemented Yet!");
		}
		
		private void CleanupMenu()
		{
			Debug.LogWarning("CleanupMenu Not Implemented Yet!");
		}
		
		
		
		/// <summary>
		/// Creates a fresh GameContainer with the loading flag false, then starts it with
		/// CompleteHandler. The "plsSaveState" listener lets the game request saves through
		/// RcvRequestSaveEvent, and StartCredits removes it again.
		/// </summary>
		public void StartGame()
		{
			// The console debug flag forces both console and controller mode at game start, which
			// also disables LateUpdate's automatic input switching.
			if (inDebugConsoleVersion)
			{
				// try to force in console mode to see if we have what we need
				IsConsoleVersion = true;
				IsControllerVersion = true;
			}
			
			CleanupMenu();
			
			newGame = true;
			inGame = true;
			
			actGameContainer = GameContainer.CreateAndAddGameContainer(new GameObject("GameContainer"), _loadingScreenPrefab, false);
			actGameContainer.CompleteHandler();
			actGameContainer.SetDevice(actDevice);
			actGameContainer.AddEventListener<Event>("plsSaveState", RcvRequestSaveEvent);
		}
		
		/// <summary>
		/// Runs after all Update calls each frame. Consoles skip it entirely, because their input
		/// mode is fixed.
		/// </summary>
		void LateUpdate()
		{
			if (IsConsoleVersion)
			{
				// there is no automatic theme or platform/input switching possible
				return;
			}
			
			//no reason to try to find any joytsick/joystickbutton/mousebutton when we have no one.
			if (ReInput.controllers.joystickCount != 0)
			{
				// Any joystick button pressed while in mouse mode switches to controller mode. A
				// mouse click while in controller mode switches back, but that check only runs
				// while at least one joystick is connected.
				foreach(Joystick js in ReInput.controllers.Joysticks)
				{
					if(!IsControllerVersion && js.GetAnyButton())
					{
						ActivateController();
					}
				} 
				
				if (IsControllerVersion)
				{
					if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
					{
						ActivateMouse();
					}
				}
			}
			
			// Escape opens the in-game menu only in mouse mode, only when no tutorial screen is
			// active, and only once a location screen is up with no loading screen, no sequence
			// mode and no flutenose mode.
			if (!IsControllerVersion && Input.GetKeyDown(KeyCode.Escape)
			    && (_actTutorialHandler == null || !_actTutorialHandler.isScreenActive))
			{
				bool allowToSwitch = GameContainer.GetGC() != null && GameContainer.GetGC().ActLS != null
					&& GameContainer.GetGC().actLoadingScreen == null && !SeqModeON &&
						!GameContainer.GetGC().ActLS.actInterfaceManager.flutenoseActive;
				if (allowToSwitch)
				{
					OpenIngameMenu();
				}
			}
		}
		
		/// <summary>
		/// Shows settings only if no in-game menu is already open and no dialogue is running, so
		/// repeated Escape presses do not stack menus.
		/// </summary>
		private void OpenIngameMenu()
		{
			InterfaceContainer actInterface = GameContainer.GetGC().ActInterface;
			if (actInterface != null && actInterface.actIngameMenuContainer == null && !actInterface.dialogeModeOn)
			{
				actInterface.TriggerShowSettings ();
			}
		}
		
		/// <summary>
		/// The rest of this method reconfigures input in order: the mode flag, then the Rewired
		/// stack, then the cursor, then the live location screen. Reading actTutorialHandler here
		/// adds the tutorial component if it does not exist yet.
		/// </summary>
		private void ActivateController()
		{
			if (SeqModeON || actTutorialHandler.isScreenActive)
			{
				return;
			}
			IsControllerVersion = true;
			// Activation runs as a coroutine on this object, so it may finish over later frames.
			// Deactivation in ActivateMouse is a plain call.
			StartCoroutine(RewiredStack.GetStack().Activate());
			
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
			
			// Everything below needs a running game with a loaded location screen. On the start
			// screen only the menu refresh at the end applies.
			GameContainer actGCContainer = GameContainer.GetGC();
			if (actGCContainer != null && actGCContainer.ActLS != null)
			{
				actGCContainer.ActLS.ToggleController();
				// Clears touch and context state, hides hotspots and the tag bubble, and refreshes
				// the interface so no mouse-mode highlight stays on screen once the cursor is
				// hidden.
				actGCContainer.ActLS.actInterfaceManager.touching = false;
				actGCContainer.ActLS.actInterfaceManager.RemoveActCM();
				
				if(GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode)
				{
					GameContainer.GetGC().ActLS.actInterfaceManager.StopCharacterChange();
				}
				
				if (actGCContainer.ActInterface.inventoryIsUp && !SeqModeON)
				{
					actGCContainer.ActLS.actInterfaceManager.HideLowerInterface();
				}
				
                actGCContainer.ActLS.actInterfaceManager.RemoveAllHotspots();
				actGCContainer.ActLS.actInterfaceManager.RemoveActTagBubble(); //remove
				actGCContainer.ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();
				actGCContainer.ActInterface.UpdateInterface();
				
				if (actGCContainer.ActLS.actInterfaceManager.flutenoseActive)
				{
					actGCContainer.ActInterface.HideFluteNoseInterface();
				}
				
				if (actGCContainer.ActLS.DialogManager.IsDialog)
				{
					actGCContainer.ActLS.DialogManager.EnableController();
				}
				
				if (actGCContainer.ActInterface.actIngameMenuContainer != null)
				{
					actGCContainer.ActInterface.actIngameMenuContainer.UpdateMenu();
				}
				
				if(actGCContainer.ActInterface.actHelpScreen != null) {
					actGCContainer.ActInterface.actHelpScreen.InitUI();
					actGCContainer.ActInterface.actHelpScreen.UpdateUI();
				}
				
				actGCContainer.ActLS.TouchedIA = null;
				
				// The player's walk is cancelled only when no dialogue, menu, flutenose mode, help
				// screen or inventory is up and the player is not already walking to another
				// location.
				if (!actGCContainer.ActLS.DialogManager.IsDialog && actGCContainer.ActInterface.actIngameMenuContainer == null && !actGCContainer.ActLS.actInterfaceManager.flutenoseActive
                    && actGCContainer.ActInterface.actHelpScreen == null && !actGCContainer.ActInterface.inventoryIsUp && !actGCContainer.ActLS.isWalkingToLocation)
				{
					actGCContainer.ActLS.CancelPlayerWalk();
				}
			}
			
			if (actStartScreen != null)
			{
				actStartScreen.UpdateMenu();
			}
		}
		
		/// <summary>
		/// Mirrors ActivateController for mouse input. It also ends any item combination and uses
		/// the inventory-specific hide for the lower interface.
		/// </summary>
		private void ActivateMouse()
		{
			if (SeqModeON || actTutorialHandler.isScreenActive)
			{
				return;
			}
			IsControllerVersion = false;
			// The stack is deactivated before the cursor is shown and unlocked, and before the
			// location screen switches back through ToggleController.
			RewiredStack.GetStack().Deactivate();
			
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			
			GameContainer actGCContainer = GameContainer.GetGC();
			if (actGCContainer != null && actGCContainer.ActLS != null)
			{
				actGCContainer.ActLS.ToggleController();
				actGCContainer.ActLS.actInterfaceManager.RemoveActCM();

                actGCContainer.ActLS.actInterfaceManager.RemoveAllHotspots();
				actGCContainer.ActLS.actInterfaceManager.InterfaceExtension.HideAllHotspots();
				
				if(GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode)
				{
					GameContainer.GetGC().ActLS.actInterfaceManager.StopCharacterChange();
				}
				
				actGCContainer.ActInterface.UpdateInterface();
				
				if (actGCContainer.ActLS.DialogManager.IsDialog)
				{
					actGCContainer.ActLS.DialogManager.EnableMouse();
				}
				
				if (actGCContainer.ActInterface.actIngameMenuContainer != null)
				{
					actGCContainer.ActInterface.actIngameMenuContainer.UpdateMenu();
				}
				
				if (actGCContainer.ActLS.actInterfaceManager.flutenoseActive)
				{
					actGCContainer.ActInterface.HideFluteNoseInterface();
				}
				
				if(actGCContainer.ActInterface.actHelpScreen != null) {
					actGCContainer.ActInterface.actHelpScreen.UpdateUI();
				}
				
				actGCContainer.ActLS.TouchedIA = null;
				
				actGCContainer.ActInterface.actItemCont.EndCombination();

				if (actGCContainer.ActInterface.inventoryIsUp && !SeqModeON)
				{
					actGCContainer.ActLS.actInterfaceManager.HideLowerInterfaceForInventory();
				}
				
				// Unlike the controller path, this stops the player in place with StandStill
				// rather than cancelling the walk, and it does not check whether the player is
				// walking to another location.
				if (!actGCContainer.ActLS.DialogManager.IsDialog && actGCContainer.ActInterface.actIngameMenuContainer == null && !actGCContainer.ActLS.actInterfaceManager.flutenoseActive 
                    && actGCContainer.ActInterface.actHelpScreen == null && !actGCContainer.ActInterface.inventoryIsUp)
				{
					actGCContainer.ActLS.actPlayer.StandStill();
				}
			}
			
			if (actStartScreen != null)
			{
				actStartScreen.UpdateMenu();
			}
		}
		
		/// <summary>
		/// Tears down the running game and stops effects, ambience and music before
		/// ResetMainMenuAndStates reloads the StartUp scene.
		/// </summary>
		public void BackToMainMenu()
		{
			if (GameContainer.GetGC() != null)
			{
				Destroy (GameContainer.GetGC().gameObject);
			}
			
			//raus aus dem game
			SoundManager.GetSharedSoundManager().StopAllSFX(); 
			SoundManager.GetSharedSoundManager().StopAtmo();
			SoundManager.GetSharedSoundManager().StopMusic();
			
			ResetMainMenuAndStates();
		}
		
		public void RcvChangeToDEEvent(MenuEvent gGvent)
		{}
		
		public void RcvChangeToENEvent(MenuEvent gGvent)
		{ 
		}
		
		private void RcvChangeToPLEvent(MenuEvent gGvent)
		{
		    Debug.LogError("RcvChangeToPLEvent Not Implemented Yet!");
		}
		
		/// <summary>
		/// If LoadSaveFileWithID returns false, this falls back to StartGame. Otherwise the
		/// container is created in loading mode, and OnGCLoaded places the player once
		/// "engineReady" fires.
		/// </summary>
		public void LoadGameWithGivenFile(string gFileID)
		{
			loading = actSaveObjectHandler.LoadSaveFileWithID(gFileID);
			
			if (!loading)
			{
				StartGame();
				return;
			}
			inGame = true;
			actGameContainer = GameContainer.CreateAndAddGameContainer(new GameObject("GameContainer"), _loadingScreenPrefab, loading);
			
			actGameContainer.AddEventListener<Event>("engineReady", OnGCLoaded);
			actGameContainer.CompleteHandler();
		}
		
		/// <summary>
		/// Expects a location ID and an entry point ID joined by '#'. For
		/// "LS_00#HOTSPOT_ENTRYPOINT_WEST", cheatLS is "LS_00" and cheatEntryPoint is
		/// "HOTSPOT_ENTRYPOINT_WEST". A code without '#' yields one part, so reading index 1
		/// throws.
		/// </summary>
		public void CheatGameWithGivenID(string cheatCode)
		{
			cheating = true;
			// format:"LS_00#HOTSPOT_ENTRYPOINT_WEST";
			var cheatCodeSplit = cheatCode.Split('#');
			cheatLS = cheatCodeSplit[0];
			cheatEntryPoint = cheatCodeSplit[1];
			inGame = true;
			IsLoading = true;
			
			actGameContainer = GameContainer.CreateAndAddGameContainer(new GameObject("GameContainer"), _loadingScreenPrefab, true);
			
			actGameContainer.AddEventListener<Event>("engineReady", OnGCLoaded);
			actGameContainer.CompleteHandler();
		}
		
		private void OnGCLoadedFlute(Event gEvent)
		{
		    Debug.LogError("OnGCLoadedFlute Not Implemented Yet!");
		}
		
		/// <summary>
		/// Handles "engineReady" from both the save-load path and the cheat path. The listener is
		/// removed first, so any later engineReady from the same container does not rerun
		/// placement.
		/// </summary>
		private void OnGCLoaded(Event gEvent)
		{
			Debug.Log("i got the complete!");
			
			IsLoading = false;
			CleanupMenu();
			
			actGameContainer.RemoveListener<Event>("engineReady", OnGCLoaded);
			if (cheating)
			{
				actGameContainer.LoadLSWithIDAndEntryPointID(cheatLS, cheatEntryPoint );
				cheating = false;
			}
			else
			{
				// With no cheat pending, placement comes from the shared game data: a stored
				// player position of exactly (0, 0) means no position was saved.
				Vector2 lastPoint = new Vector2(GameStates.GetSharedGameDataInstance().CurrentRobertPos.x,GameStates.GetSharedGameDataInstance().CurrentRobertPos.y);
				string LSID = GameStates.GetSharedGameDataInstance().CurrentLSID;
				if (lastPoint == Vector2.zero)
				{
					// Drops the first two characters of the location ID and builds entry point
					// "EN_" + rest + ".10". For an ID "XY7" this gives "EN_7.10". An ID shorter
					// than two characters makes Remove throw.
					string LSNumer = LSID.Remove(0, 2);
					actGameContainer.LoadLSWithIDAndEntryPointID(LSID, "EN_" + LSNumer + ".10");
				}
				else
				{
					actGameContainer.LoadLSWithIDAndLastPoint(LSID, lastPoint);
				}
			}
			actGameContainer.SetDevice(actDevice);
		}

		public void RcvRequestSaveEvent(Event gEvent)
		{
			PerformSave();
		}
		
		/// <summary>
		/// Records the position of each character slot whose sprite is not a placeholder, plus the
		/// active player's object ID, then saves. The type checks compare exact types, so a
		/// subclass of a placeholder sprite still counts as a real character.
		/// </summary>
		public void TriggerAutoSave()
		{
			// Needs a running GameContainer with a location screen; it is read without a null
			// check.
			LocationScreen.LocationScreen actLocScreen = GameContainer.GetGC().ActLS;
			if (actLocScreen.robert != null && (actLocScreen.robert).GetType() != typeof(EmptyPlayerSprite))
			{
				Vector2 pos = new Vector2(actLocScreen.robert.x, actLocScreen.robert.y);
				GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPosX(pos, "CH_00");
			}
			if (actLocScreen.laura != null && (actLocScreen.laura).GetType() != typeof(EmptyPlayerSprite) && actLocScreen.laura.GetType() != typeof(EmptyLauraSprite))
			{
				Vector2 pos = new Vector2(actLocScreen.laura.x, actLocScreen.laura.y);
				GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPosX(pos, "CH_10");
			}
			if (actLocScreen.hack != null && (actLocScreen.hack).GetType() != typeof(EmptyPlayerSprite))
			{
				Vector2 pos = new Vector2(actLocScreen.hack.x, actLocScreen.hack.y);
				GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPosX(pos, "CH_20");
			}
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("changedScreenWithChar", actLocScreen.actPlayer.objectID);
			PerformSave();
		}
		
		private void PerformSave()
		{
			actSaveObjectHandler.SaveStates();	
		}

		public void SetTouchable(bool gVal)
		{
		    Debug.LogWarning("SetTouchable Not Implemented Yet!");
		}
		
		/// <summary>
		/// The new language is written to the settings file first, so it survives a restart. The
		/// item script handler is then reset before localization switches, so item texts are
		/// reloaded for the new language.
		/// </summary>
		public void SetLanguageTo(string gLang)
		{
			GlobalSettings.GetSharedSettings().TheLanguage = gLang;
			SaveFileSerializer.WriteSettings(GlobalSettings.GetSharedSettings());
			
			GameObjectDataContainer.GetSharedDataInstance().ResetItemScriptHandler();
			LocalizationHandler.ChangeLanguage(gLang);
		}
		
		/// <summary>
		/// Clears the pause flag on the shared container, resumes all sound and closes the in-game
		/// menu when an interface exists. A GameContainer must exist.
		/// </summary>
		public void TriggerUnpause()
		{	
			GetTheSeldevex().isPaused = false;
			SoundManager.GetSharedSoundManager().ResumeEverything();
			if (GameContainer.GetGC().ActInterface != null)
			{
				GameContainer.GetGC().ActInterface.TriggerCloseIngameMenu();
			}
		}
		
		private void OnApplicationFocus(bool focus) 
		{
			HandleLostFocus(focus);
		}
		
		/// <summary>
		/// Does nothing outside a game. While the location screen or loading screen is still
		/// settling, the decision is retried each frame by WaitToHandleFocus.
		/// </summary>
		public void HandleLostFocus(bool gFocus)
		{
			if (GameContainer.GetGC() == null)
			{
				return;
			}
			
			if (GameContainer.GetGC().ActLS == null || GameContainer.GetGC().actLoadingScreen != null)
			{
				StartCoroutine(WaitToHandleFocus(gFocus));
				return;
			}
			
			// In sequence, flutenose or dialogue mode, focus loss shows the pause overlay and
			// regaining focus hides it, unless a tutorial screen is active. Otherwise only losing
			// focus while unpaused acts: input switches to mouse and the settings menu opens.
			if (SeqModeON || GameContainer.GetGC().ActLS.actInterfaceManager.flutenoseActive || GameContainer.GetGC().ActInterface.dialogeModeOn)
			{
				if (GetTheSeldevex().actTutorialHandler.isScreenActive)
				{
					return;
				}
				
				GameContainer.GetGC().ActInterface.TriggerShowPause(!gFocus);
			}
			else if (!gFocus && !isPaused && !GetTheSeldevex().actTutorialHandler.isScreenActive)
			{
				ActivateMouse();
				GameContainer.GetGC().ActInterface.TriggerShowSettings();
			}
		}
		
		/// <summary>
		/// Polls once per frame at end of frame. If the GameContainer disappears while waiting, the
		/// loop ends and HandleLostFocus returns at its first null check.
		/// </summary>
		private IEnumerator WaitToHandleFocus(bool gFocus)
		{
			while (GameContainer.GetGC() != null && (GameContainer.GetGC().ActLS == null || GameContainer.GetGC().actLoadingScreen != null))
			{
				Debug.Log("wait to handle Focus");
				yield return new WaitForEndOfFrame();
			}
			
			HandleLostFocus(gFocus);
			yield break;
		}
		
		private void HandlePauseMinimize()
		{
		    Debug.LogError("HandlePauseMinimize Not Implemented Yet!");
		}
		
		public void HandleEscKey(bool force = false)
		{
		    Debug.LogError("HandleEscKey Not Implemented Yet!");
		}
		
		public void ShowMovieView()
		{
		    Debug.LogError("ShowMovieView Not Implemented Yet!");
		}
		
		public void TriggerCredits()
		{
			CleanupMenu();
			
			inGame = true;
			StartCredits();
		}
		
		/// <summary>
		/// Drops the current game container, removing its save listener first, then loads the
		/// "Credits" scene. showingCredits tells OnLevelWasLoaded to hook the credit screen.
		/// </summary>
		public void StartCredits()
		{
			newGame = false;
			showingCredits = true;
			
			if (actGameContainer != null)
			{
				actGameContainer.RemoveListener<Event>("plsSaveState", RcvRequestSaveEvent);
				Destroy (actGameContainer.gameObject);
				actGameContainer = null;
			}
			
			SceneManager.LoadScene ("Credits");
		}

		/// <summary>
		/// Unity calls this after each scene load. Only the credits scene needs hookup: its
		/// CreditScreen, found by the "Credits" tag, gets the end and skip listeners.
		/// </summary>
		void OnLevelWasLoaded(int n)
		{
			if (showingCredits)
			{
				this.creditLayer = GameObject.FindGameObjectWithTag ("Credits").GetComponent<CreditScreen> ();
				
				creditLayer.AddEventListener<Event> (CreditScreen.CREDIT_REACHED_END, CreditsReachedEnd);
				creditLayer.AddEventListener<Event> (CreditScreen.CREDITS_SKIPPED, CreditsSkipped);
			}
		}
		
		/// <summary>
		/// Same as a skip except that the "wFinale" entry is first set on the shared game data.
		/// </summary>
		private void CreditsReachedEnd(Event gEvent)
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("wFinale", "true");
			CleanUpCredits();
			ResetMainMenuAndStates();
		}
		
		/// <summary>
		/// Removes both listeners before disposing the credit screen, so no callback reaches a
		/// disposed object.
		/// </summary>
		private void CleanUpCredits()
		{
			if (showingCredits)
			{
				creditLayer.RemoveListener<Event> (CreditScreen.CREDIT_REACHED_END, CreditsReachedEnd);
				creditLayer.RemoveListener<Event> (CreditScreen.CREDITS_SKIPPED, CreditsSkipped);
				creditLayer.Dispose ();
				creditLayer = null;
				showingCredits = false;
			}
		}
	
		private void CreditsSkipped(Event gEvent)
		{
			Debug.Log("rcvd skip credits");
			CleanUpCredits();
			ResetMainMenuAndStates();
		}
		
		public void ResetCredits()
		{
			if (showingCredits)
			{
				CleanUpCredits();
			}
		}

		/// <summary>
		/// Places a new save icon at this object's x and y, at the main camera's near clip
		/// distance. Nothing happens if no prefab is assigned, and no reference to the instance is
		/// kept.
		/// </summary>
		public void ShowSaveAnim()
		{
			if (_saveIconPrefab != null)
			{
                var theObj = Instantiate(_saveIconPrefab);
                theObj.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.nearClipPlane);
			}
		}

		
		/// <summary>
		/// A new SaveObjectHandler rereads the save files, so the menu lists the latest saves. The
		/// shared game state is then cleared before the StartUp scene loads.
		/// </summary>
		private void ResetMainMenuAndStates()
		{
			actSaveObjectHandler = new SaveObjectHandler();
			actSaveObjectHandler.LoadSaveFiles();
			
			
			inGame = false;
			
			GameStates.ClearSharedGameDataInstance();
			
			try
			{
				// Makes the location screen's screen hider fully opaque, to cover the game view
				// while the scene changes. Any exception is logged and swallowed, so the StartUp
				// load still runs.
				if (GameContainer.GetGC() != null && GameContainer.GetGC().ActLS != null && GameContainer.GetGC().ActLS.actInterfaceManager != null)
				{
					CanvasGroup mc = GameContainer.GetGC().ActLS.actInterfaceManager.ScreenHider;
					if(mc != null) {
						mc.gameObject.SetActive(true);
						mc.alpha = 1f;
					}
				}
			}
			catch(Exception e)
			{
				Debug.LogError("tried to get screenHider but we catched an exception!");
				Debug.LogError("e:"+e.Message);
			}
			
			SceneManager.LoadScene ("StartUp");
		}
		
		protected void Awake()
		{
			// The first container to wake becomes the singleton and every later copy destroys
			// itself, so a scene that carries its own SeldevexContainer cannot replace the live one.
			if (theSeldevex == null)
			{
				theSeldevex = this;
				
				
				// The steps below run in order because each depends on the one before. Saves load
				// first. Settings are read if the file exists, because SetDesktopResolution and
				// localization read them. The object is marked DontDestroyOnLoad last.
				InitSaveFilesHandler();
				
				if (SaveFileSerializer.SettingsFileExists()) {
                	GlobalSettings.InitFromLoadedGS(SaveFileSerializer.ReadSettings());
				}
				
				SetQualitySettings();
				
				SetDesktopResolution();
				
				Application.targetFrameRate = 60; // hardlock on 60
				
				LocalizationHandler = new LocalizationHandler();
				LocalizationHandler.Init(GlobalSettings.GetSharedSettings().TheLanguage);
				
                CheckDebugOptions();
				
				// always use steam achievements, even on mobile
				achievementManager = gameObject.AddComponent<SteamAchievementManager> ();
				achievementManager.Initialize ();
				
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy (gameObject);
			}
		}
		
		public DateTime GetCurrentDate()
		{
			return DateTime.Now;
		}
		
		
		/// <summary>
		/// setup the game system the first time
		/// </summary>
		private void SetDesktopResolution()
		{
			Resolution nativeResolution;
			bool resolutionSetManually = false;
			
			// 1. generate resolutions
			Resolution[] resolutions = UnityEngine.Screen.resolutions;
			// Unity can list the same resolution more than once, so duplicates are removed before
			// logging and picking.
			List<Resolution> distinctResolutions = resolutions.Distinct().ToList();
			
			// Note: Debug
			string s = string.Empty;
			for (int i = 0; i < distinctResolutions.Count; ++i) 
			{
				Resolution elementAt = distinctResolutions[i];
				s += " "+elementAt.width + "x" + elementAt.height;
			}
			Debug.Log("Available Resolutions: " + s);
			
			// 2. check resolutions
			
			// CASE 1 - USER DID NOT USE OUR SETTINGS DIALOG YET
			if(GlobalSettings.GetSharedSettings().nativeResolutionWidth == 0) // if 0, user didn't use our settings dialog yet
			{
				// set initial resolution - if we start in full window mode, select one
				// FROM ALL POSSIBLE RESOLUTIONS FOR CURRENT SCREEN
				if (UnityEngine.Screen.fullScreen)
				{
					// In full screen on first start, the monitor's current resolution is stored,
					// together with full screen true.
					nativeResolution = UnityEngine.Screen.currentResolution;
					
					WriteInitialDisplaySettings(nativeResolution, true);
				}
				else
				{
					// Get biggest resolution - Unity3d BUG, because we must call Screen.resolutions twice to read current scren resolution
					nativeResolution = distinctResolutions[distinctResolutions.Count - 1];
				
					WriteInitialDisplaySettings(nativeResolution, false);
				}
			}
			// CASE 2 - NATIVE RESOLUTION FOUND, USER DID USE OUR SETTINGS DIALOGUE
			else
			{
				nativeResolution = new Resolution();
		
				nativeResolution.width = GlobalSettings.GetSharedSettings().savedResolutionWidth;
				nativeResolution.height = GlobalSettings.GetSharedSettings().savedResolutionHeight;
				
				resolutionSetManually = true;
			}
			
			// 3. set resolutions
			if((resolutionSetManually && GlobalSettings.GetSharedSettings().IsFullscreen) || (!resolutionSetManually && UnityEngine.Screen.fullScreen))
			{
				Debug.Log("Starting with full screen mode - resolution " + nativeResolution.width + "x" + nativeResolution.height);
				UnityEngine.Screen.SetResolution(nativeResolution.width, nativeResolution.height, true);
			}
			else
			{
				Debug.Log("Starting with windowed mode - resolution " + nativeResolution.width + "x" + nativeResolution.height);
				UnityEngine.Screen.SetResolution(nativeResolution.width, nativeResolution.height, false);
			}
		}
		
		/// <summary>
		/// Sets native and saved sizes to the same values, so the settings path in
		/// SetDesktopResolution restores this resolution on the next start.
		/// </summary>
		private void WriteInitialDisplaySettings(Resolution nativeResolution, bool isFullScreen)
		{
			GlobalSettings.GetSharedSettings().nativeResolutionWidth = nativeResolution.width;
			GlobalSettings.GetSharedSettings().savedResolutionWidth = nativeResolution.width;
			
			GlobalSettings.GetSharedSettings().nativeResolutionHeight = nativeResolution.height;
            GlobalSettings.GetSharedSettings().savedResolutionHeight = nativeResolution.height;
			
            GlobalSettings.GetSharedSettings().IsFullscreen = isFullScreen;
		}
		
		///
		/// set quality to maximum - Unity3d setting
		///
		private void SetQualitySettings()
		{
			string[] qualities = QualitySettings.names;
			
			QualitySettings.SetQualityLevel(qualities.Length-1);
			
			Debug.Log("Qualitysettings set to " + qualities[qualities.Length-1]);
		}
		
		public override void Dispose()
		{
		    Debug.LogError("Dispose Not Implemented Yet!");
		}
		
        #region Debug Stuff
		/// <summary>
		/// Called from Awake after settings load. Console debug sets controller mode and picks
		/// "XBox" or "PS" as Platform. Mobile debug keeps Platform "Desktop" but turns on mobile
		/// flags and buttons. Otherwise it forces desktop mouse mode.
		/// </summary>
		private void CheckDebugOptions()
		{
			// This information is set in the debug panel
			if (inDebugConsoleVersion)
			{
				// tell the system that this is a console version - set controller version
				// for debug purpose
				IsControllerVersion = true;
				
				if(inDebugXboxVersion)
				  { IsXBox = true; Platform = "XBox"; } else {IsXBox = false; Platform = "PS";}
			}
			else if (InDebugMobileVersion)
			{
				Platform = "Desktop";
				IsMobile = true;
				showMobileButtons = true;
			}
			else	
			{
				Platform = "Desktop";
				// always set windows/mac version
				IsXBox = false;
				IsControllerVersion = false;
			}
		}
		#endregion
				
		/// <summary>
		/// Only the registered singleton shuts down the achievement manager. A duplicate destroyed
		/// in Awake never created one.
		/// </summary>
		private void OnDestroy()
		{
			if (this == theSeldevex)
			{
				if (achievementManager != null)
				{
					achievementManager.Shutdown ();
				}
			}
		}
	}
}
