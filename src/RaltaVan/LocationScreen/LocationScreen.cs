/*
 * Runs one playable location: it keeps layered sprite containers for background, middle and
 * foreground, the three player sprites and other characters, interactive areas and hotspots, and
 * turns taps and controller stick input into walking, scripts and speech bubbles. Setup runs
 * through OnAtlasLoaded, which gathers the scroll and walk handlers, calls overridable init hooks
 * and picks the active player character. The script handler, walk container, scroll handler,
 * bubble manager and lipsync handler are shared collaborators, and many methods subscribe to their
 * events and unsubscribe in a matching finish handler. Speech data is stored in fields when a line
 * is requested and read back once the character's talk animation reports it is ready. Dispose
 * unsubscribes and releases all of it.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using RewiredExtension;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;
using RaltaVan.Interface;
using RaltaVan.Interface.Dialog;
using RaltaVan.Interface.Inventory;
using RaltaVan.Interface.TouchInterface;
using RaltaVan.Pathfinding;
using RaltaVan.Script;
using RaltaVan.Script.ScriptElements;
using RaltaVan.Sound;
using RaltaVan.SpeechBubble;
using RaltaVan.Starling;
using UnityEngine;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.LocationScreen
{
	//****************************************
	// TOP LEVEL CONTROL CLASS                 
	// -> contains Layer Containers            
	//****************************************
	public class LocationScreen : SeldevexSprite
	{
		/// <summary>
		/// Identifier of this location. It prefixes script block IDs such as lsID + "-beforeFadeIn"
		/// and keys the per-location set in the shared game state, so it must be set before any
		/// script or state call.
		/// </summary>
		public string lsID;
		[SerializeField]
		private List<GameObject> _localizedGFX;
		/// <summary>
		/// Entry point ID kept by SaveEntryPoint and replayed by SetPlayerToSavedEntryPoint.
		/// </summary>
		private string savedEntryPoint;
		public bool FadeOut = true;
		public static float DOUBLETAP_SPEED = 0.23f;
		public static float FADE_TOBLACK_SPEED = 0.25f;
		public bool debug;
		public bool scrollToPositionsEnabled;
		public bool disabledTouch;
		/// <summary>
		/// IDs of characters whose walking is blocked. EnableWalk checks Contains before adding, so
		/// an ID appears at most once, and the tap and axis walk handlers return early when
		/// actPlayer's ID is listed.
		/// </summary>
		private List<string> disabledChars = new();
		[SerializeField]
		private SeldevexSprite bgContainer;
		/// <summary>
		/// Middle layer container holding characters, objects and the walk container. Its x and y
		/// offset converts between screen and scene coordinates in the touch and bubble code.
		/// </summary>
		public SeldevexSprite gfxContainer;
		[SerializeField]
		protected SeldevexSprite fgContainer;
		protected SeldevexSprite bubbleContainer;
		public SeldevexSprite hotspotContainer;
		protected SeldevexSprite screenHiderContainer;
		public TextureAtlas gfxAtlas;
		public List<GeneralGameObject> bgGfxArray;
		public List<GeneralGameObject> mgGfxArray;
		public List<GeneralGameObject> fgGfxArray;
		/// <summary>
		/// Creatures that react to flute notes and songs; HandleFlute and the dancing methods
		/// iterate over every entry.
		/// </summary>
		public List<CHFosFos> fosfosArray = new();
		public static string EVENT_TYPE_FEEDBACK_REMOVED = "feedbackWasRemovedFromLS";
		public static string EVENT_TYPE_CUSTOM_CODE_FINISHED = "customCodeFinished";
		/// <summary>
		/// Animation juggler for this location. AdvanceTime moves it on only while the game is not
		/// paused, and Dispose purges it.
		/// </summary>
		public Juggler lsJuggler;
		public LipsyncHandler actLipsyncHandler;
		/// <summary>
		/// Guard so StartLipSyncTimer subscribes to the lipsync and enter-frame events only once;
		/// StopLipsyncTimer clears it when it unsubscribes.
		/// </summary>
		private bool lipsyncIsOnEnterFrame;
		/// <summary>
		/// Handle of the running CheckForJoystickMovement coroutine, kept so fade-out and
		/// ToggleController can stop it.
		/// </summary>
		private Coroutine joystickPolling;
		/// <summary>
		/// Key of the lipsync data file that was loaded last; a new file is loaded only when the
		/// next speech line's key differs.
		/// </summary>
		private string letters;
		private GameStates sharedGameStateInstance;
		private int device;
		private LocationScreenMGFX gGraphics;
		/// <summary>
		/// The player sprite currently under control. SetActiveChar replaces it, and most walk and
		/// speech code reads its objectID.
		/// </summary>
		public PlayerSprite actPlayer;
		private TextureAtlas actAtlas;
		private Vector2 walkDestination;
		public bool scrolling;
		public bool ignoreOrientation;
		public Vector2 touchOffset;
		public bool doubleTapFlag;
		public bool doubleTapExecute;
		public RaltaVan.Interface.InterfaceManager actInterfaceManager;
		public bool animating;
		public bool multitouch;
		public bool touching;
		public List<InteractiveArea> interactiveZoneList;
		/// <summary>
		/// Interactive area the player is acting on; CheckOrientation turns the player toward its
		/// hotspot point.
		/// </summary>
		public InteractiveArea ActingIA { get; set; }
		[System.NonSerialized]
		public InteractiveArea TouchedIA;
		public InteractiveAreaContainer actInteractiveAreaContainer;
		public List<Hotspot> hotSpotArray;
		public List<GeneralGameObject> objectArray;
		public List<GeneralGameObject> characterArray;
		private ActionFeedback feedbackPreview;
		public BubbleManager BubbleManager;
		private bool actTagBubbleSwitch;
		public WalkContainer actWalkContainer;
		private bool walkingToInteractiveArea;
		private int actInteractiveAreaDestinationID;
		/// <summary>
		/// Set when a single tap sends the player walking to an interactive area;
		/// RecieveArrivedEvent clears it and resets delayedActionID to -1.
		/// </summary>
		private bool delayedAction;
		/// <summary>
		/// Set when a double tap sends the player walking to an interactive area; cleared on
		/// arrival only when delayedAction is not set.
		/// </summary>
		private bool delayedActionDoubleTap;
		/// <summary>
		/// Numeric UID of the area a delayed tap targets, parsed with int.Parse; -1 once the player
		/// has arrived.
		/// </summary>
		private int delayedActionID;
		public bool isWalkingToLocation;
		public LSAtlasManager actAtlasMgr;
		private int screenHalf;
		private int screenHalfY;
		public int actDevice;
		public DialogHandler tempDH;
		public int scrollType;
		public RaltaVan.Script.ScriptHandler ActScriptHandler;
		/// <summary>
		/// Backing field for AuxiliaryScriptHandler, created on first access.
		/// </summary>
		private RaltaVan.Script.ScriptHandler _auxiliaryScriptHandler;
		/// <summary>
		/// The three player sprites. Throughout the class robert pairs with ID "CH_00", laura with
		/// "CH_10" and hack with "CH_20".
		/// </summary>
		public PlayerSprite robert;
		public PlayerSprite laura;
		public PlayerSprite hack;
		/// <summary>
		/// ID of the character whose mouth the lipsync start and stop events drive.
		/// </summary>
		public string talkingCharacterID;
		/// <summary>
		/// Set when the requested line is "..."; a muted line still shows its bubble but starts no
		/// mouth movement or lipsync.
		/// </summary>
		private bool savedMute;
		/// <summary>
		/// The saved* fields hold the last requested speech line.
		/// ShowSpeechBubbleWithGivenTextAndPos fills them, and ShowSpeechBubbleAfterAnim and
		/// StartLipSyncEvent read them after the talk animation has finished.
		/// </summary>
		private string savedText;
		private string savedCharID;
		private string savedtalkPos;
		private string savedMouth;
		private string savedMood;
		private int savedSID;
		private string savedSpeechID;
		/// <summary>
		/// When set, removing the bubble also stops every character still in talking pose, then the
		/// flag is cleared; ShowSpeechBubbleWithGivenTextAndPos only ever sets it to true.
		/// </summary>
		protected bool bubbleWasLastOneSwitch;
		public bool isInCameraSequence;
		public int leftOrRight;
		public ScrollHandler actScrollHandler;
		public LocationScreenMGFX bgGraphics;
		public bool upperInterfaceShows;
		public bool lowerInterfaceShows;
		public bool mouseOverLowerInterface;
		private bool feedbackshowing;
		public bool inDialogScript;
		/// <summary>
		/// Checked at the start of ChangePlayerCharacter; cleared by OnCHChangeFinished and on the
		/// paths where a switch is refused.
		/// </summary>
		private bool charIsChanging;
		/// <summary>
		/// Rewired input stack fetched when the fade-in finishes; joystick polling reads axes only
		/// while this is non-null.
		/// </summary>
		private RewiredStack stack;
		public bool pauseControllerUpdate;
		/// <summary>
		/// Distance of each controller walk target from the player. A stick at (1, 0) with the
		/// player at (400, 300) targets (475, 300).
		/// </summary>
		private const float CONTROLLER_MOVE_RANGE = 75f;
		private bool firstDirectionInput;
		private bool arrivedDelegateAdded;
		private Vector2 currentAxisDirection = Vector2.zero;
		/// <summary>
		/// Seconds between controller polls; 0.1 gives about ten polls per second.
		/// </summary>
		public float updateControllerRate = 0.1f;
		private GameContainer gameContainer = GameContainer.GetGC();
		/// <summary>
		/// Stick magnitudes strictly between 0.3 and 0.7 count as a turn zone where the player
		/// stops instead of walking; see HandleAxisMovement.
		/// </summary>
		private float minTurnAroundMagnitude = 0.3f;
		private float maxTurnAroundMagnitude = 0.7f;
		[SerializeField]
		protected RaltaVan.Interface.Dialog.DialogManager _dialogManager;
		[SerializeField]
		GameObject _screenHider;

		/// <summary>
		/// actDI and DialogManager both return the same serialized dialog manager.
		/// </summary>
		public RaltaVan.Interface.Dialog.DialogManager actDI {
			get {
				return _dialogManager;
			}
		}

		public RaltaVan.Interface.Dialog.DialogManager DialogManager
		{
			get
			{
				return _dialogManager;
			}
		}

		/// <summary>
		/// Script handler created on first read and attached to this game object; the setter
		/// discards values. OnChangePlayerCharacter runs its generated liftoff script on it instead
		/// of on ActScriptHandler.
		/// </summary>
		public RaltaVan.Script.ScriptHandler AuxiliaryScriptHandler
		{
			get
			{
				if (_auxiliaryScriptHandler == null)
				{
					_auxiliaryScriptHandler = RaltaVan.Script.ScriptHandler.CreateAndAddScriptHandler(gameObject);
				}
				return _auxiliaryScriptHandler;
			}
			private set
			{
			}
		}

		/// <summary>
		/// Unity calls Reset in the editor when the component is added or reset; it only logs which
		/// serialized references must be assigned by hand.
		/// </summary>
		private void Reset()
		{
			Debug.Log(GetType() + " - Please Assign: BGContainer, MGContainer, FGContainer, HotspotContainer from LS/childcontainer", gameObject);
			Debug.Log(GetType() + " - Please Assigne: LypsyncHandler from LS", gameObject);
			Debug.Log(GetType() + " - Please Assigne: BubbleManager from DialogCanvas", gameObject);
			Debug.Log(GetType() + " - Please Assigne: PCRobert,PCLaura,PCHack from LS/childcontainer", gameObject);
			Debug.Log(GetType() + " - Please Assigne: ScrollHandler from LS");
			Debug.Log(GetType() + " - Please Assigne: DialogManager from DialogCanvas", gameObject);
			Debug.Log(GetType() + " - Please Assigne: ScreenHider from Canvas/Container/SceneHider", gameObject);
			Debug.Log(GetType() + " - Please Assigne: ActInterfaceManager from Canvas", gameObject);
		}

		private void MouseEventCatcher(UnityEngine.Event e)
		{
			Debug.LogError("Method Not Implemented Yet!");
		}

		/// <summary>
		/// Entry point once the atlas has loaded. The loaded event goes out first, then
		/// GatherDefaultReferences must run before the subclass hooks because InitCharActivation
		/// and later code read actScrollHandler and actWalkContainer. The interface and item
		/// container are refreshed last, after a player character has been chosen.
		/// </summary>
		protected void OnAtlasLoaded()
		{
			Event evt = new Event(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED);
			DispatchEvent(evt);
			GatherDefaultReferences();
			InitReferences();
			InitCharActivation();
			InitScreen();
			GameContainer.GetGC().ActInterface.UpdateInterface();
			GameContainer.GetGC().ActInterface.actItemCont.SetItemContainer();
		}

		/// <summary>
		/// Reads the "changedScreenWithChar" entry; "EMPTY" means no character switch led here, so
		/// "CH_00" is used. All other player characters are warped to their park positions and the
		/// chosen one is made active without parking it.
		/// </summary>
		protected virtual void InitCharActivation()
		{
			string savedChar = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("changedScreenWithChar");
			if (savedChar != "EMPTY")
			{
				SetAllCharsToParkPosition(savedChar, true);
				ChangePlayerCharacter(savedChar, false);
			}
			else
			{
				SetAllCharsToParkPosition("CH_00", true);
				ChangePlayerCharacter("CH_00", false);
			}
		}

		protected virtual void InitReferences()
		{
		}

		protected virtual void InitScreen()
		{
		}

		/// <summary>
		/// The ScrollHandler must sit on this same object and a WalkContainerComponent on a child;
		/// GetComponent returns null otherwise and the next line fails. The scroll handler receives
		/// a back reference to this screen.
		/// </summary>
		protected void GatherDefaultReferences()
		{
			actScrollHandler = GetComponent<ScrollHandler>();
			actScrollHandler.locScreenRef = this;
			actWalkContainer = GetComponentInChildren<WalkContainerComponent>().walkContainer;
		}

		/// <summary>
		/// The first non-empty ID wins; later calls leave lsID unchanged.
		/// </summary>
		public void SetLSIDWithString(string gLSID)
		{
			if (string.IsNullOrEmpty(lsID))
			{
				lsID = gLSID;
			}
		}

		/// <summary>
		/// IDs whose part before the first underscore is "Pos", such as "Pos_120:340" built by
		/// ChangePlayerCharacter, restore all three characters from their saved positions. Any
		/// other ID is looked up as an entry point, and its point is scaled by DeviceMultiplier and
		/// rounded: pointA (100.4, 200) with multiplier 2 gives (201, 400). An unknown ID leaves
		/// the player where it is.
		/// </summary>
		public void SetPlayerToEntryPointWithID(string gEPID)
		{
			string[] array = gEPID.Split('_');
			if (array[0] == "Pos")
			{
				if (actWalkContainer != null)
				{
					SetCharacterPositionFromSave("CH_00");
					SetCharacterPositionFromSave("CH_10");
					SetCharacterPositionFromSave("CH_20");
					actScrollHandler.InitScrollPos();
				}
			}
			else if (actWalkContainer != null)
			{
				LSEntryPoint lSEntryPoint = actWalkContainer.GetEntryPointWithID(gEPID, string.Empty);
				if (lSEntryPoint != null)
				{
					if (lSEntryPoint.hasVector)
					{
						actPlayer.x = Mathf.Round(lSEntryPoint.pointA.x * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
						actPlayer.y = Mathf.Round(lSEntryPoint.pointA.y * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
					}
					else
					{
						actPlayer.x = Mathf.Round(lSEntryPoint.pointA.x * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
						actPlayer.y = Mathf.Round(lSEntryPoint.pointA.y * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
					}
					actScrollHandler.InitScrollPos();
					actWalkContainer.SetActCharacter(actPlayer);
					StartCoroutine(InitCharacterScale(actPlayer.objectID));
				}
			}
			else
			{
				Debug.Log("CRIT-ERROR: LocationScreen -> actWalkcontainer is NULL!");
			}
		}

		/// <summary>
		/// Any ID other than "CH_20" and "CH_10" falls through to robert. A saved position of
		/// exactly (0, 0) counts as no saved position, and the sprite is neither moved nor
		/// rescaled.
		/// </summary>
		private void SetCharacterPositionFromSave(string charId)
		{
			PlayerSprite playerSprite = null;
			Vector2 vector = Vector2.zero;
			switch (charId)
			{
			case "CH_20":
				playerSprite = hack;
				vector = new Vector2(GameStates.GetSharedGameDataInstance().CurrentHackPos.x, GameStates.GetSharedGameDataInstance().CurrentHackPos.y);
				break;
			case "CH_10":
				playerSprite = laura;
				vector = new Vector2(GameStates.GetSharedGameDataInstance().CurrentLauraPos.x, GameStates.GetSharedGameDataInstance().CurrentLauraPos.y);
				break;
			default:
				playerSprite = robert;
				vector = new Vector2(GameStates.GetSharedGameDataInstance().CurrentRobertPos.x, GameStates.GetSharedGameDataInstance().CurrentRobertPos.y);
				break;
			}
			if (playerSprite != null && vector != Vector2.zero)
			{
				playerSprite.x = vector.x;
				playerSprite.y = vector.y;
				StartCoroutine(InitCharacterScale(charId));
			}
		}

		/// <summary>
		/// Applies scale and draw order now and again after the frame has ended, so a position
		/// change made later in the same frame is picked up by the second pass.
		/// </summary>
		private IEnumerator InitCharacterScale(string charId)
		{
			SetCharacterScaleAtCharacterPos(charId);
			yield return new WaitForEndOfFrame();
			SetCharacterScaleAtCharacterPos(charId);
			yield break;
		}

		/// <summary>
		/// The point is used as given, without the DeviceMultiplier scaling that entry points get.
		/// </summary>
		public void SetPlayerToPos(Vector2 givenPoint, string charId)
		{
			actPlayer.x = givenPoint.x;
			actPlayer.y = givenPoint.y;
			StartCoroutine(InitCharacterScale(charId));
			// The saved position is filed under the active player's ID.
			GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPosX((int)actPlayer.x, (int)actPlayer.y, actPlayer.objectID);
		}

		public void SaveEntryPoint(string gEPID)
		{
			savedEntryPoint = gEPID;
		}

		public void SetPlayerToSavedEntryPoint()
		{
			SetPlayerToEntryPointWithID(savedEntryPoint);
		}

		/// <summary>
		/// With true, only the "-beforeFadeOut" block is started. With false, the finish listener
		/// is added before "-afterFadeOut" starts so its completion is caught; if no such block
		/// starts, the listener is removed again and the scene switches at once.
		/// </summary>
		public void HandleFadeOutScriptBefore(bool gBefore)
		{
			if (gBefore)
			{
				Debug.Log("HandleFadeOutScriptBefore true");
				ActScriptHandler.StartScriptBlockWithID(lsID + "-beforeFadeOut");
				return;
			}
			Debug.Log("HandleFadeOutScriptBefore false");
			ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", FadeoutScriptFinished);
			if (ActScriptHandler.StartScriptBlockWithID(lsID + "-afterFadeOut"))
			{
				Debug.Log("StartScriptBlockWithID true");
			}
			else
			{
				Debug.Log("StartScriptBlockWithID false");
				ActScriptHandler.RemoveListener<ScriptEvent>("scriptFinished", FadeoutScriptFinished);
				GameContainer.GetGC().SwitchScene();
			}
		}

		/// <summary>
		/// Stops controller polling before the scene switches, so the coroutine does not keep
		/// reading input meanwhile, and removes itself so it fires once.
		/// </summary>
		public void FadeoutScriptFinished(Event e)
		{
			Debug.Log("FadeoutScriptFinished ");
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion && joystickPolling != null)
			{
				StopCoroutine(joystickPolling);
			}
			ActScriptHandler.RemoveListener<ScriptEvent>("scriptFinished", FadeoutScriptFinished);
			GameContainer.GetGC().SwitchScene();
		}

		/// <summary>
		/// The false path runs after the fade-in: it autosaves, starts the "-afterFadeIn" block,
		/// fetches the Rewired stack that joystick polling needs and enables input. Controller
		/// versions start polling unless the active player is an EmptyPlayerSprite.
		/// </summary>
		public void HandleFadeInScriptBefore(bool gBefore = true)
		{
			if (gBefore)
			{
				ActScriptHandler.StartScriptBlockWithID(lsID + "-beforeFadeIn");
				return;
			}
			SeldevexContainer.GetTheSeldevex().TriggerAutoSave();
			ActScriptHandler.StartScriptBlockWithID(lsID + "-afterFadeIn");
			stack = RewiredStack.GetStack();
			actInterfaceManager.EnableInput();
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
			{
				actScrollHandler.SendScrollingEvent(null);
				if (actPlayer.GetType() != typeof(EmptyPlayerSprite))
				{
					joystickPolling = StartCoroutine(CheckForJoystickMovement());
				}
			}
		}

		/// <summary>
		/// Passing false blocks walking for the ID, passing true unblocks it; unblocking an ID that
		/// is not listed does nothing.
		/// </summary>
		public void EnableWalk(bool enable, string charID)
		{
			if (!enable)
			{
				if (disabledChars.Contains(charID))
				{
					return;
				}
				disabledChars.Add(charID);
			}
			else
			{
				disabledChars.Remove(charID);
			}
		}

		/// <summary>
		/// Starts controller polling on controller versions unless the player is an
		/// EmptyPlayerSprite, otherwise stops any running poll.
		/// </summary>
		public virtual void ToggleController()
		{
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
			{
				actScrollHandler.SendScrollingEvent(null);
				if (actPlayer.GetType() != typeof(EmptyPlayerSprite))
				{
					joystickPolling = StartCoroutine(CheckForJoystickMovement());
				}
			}
			else if (joystickPolling != null)
			{
				StopCoroutine(joystickPolling);
			}
		}

		private void AdvanceTime(EnterFrameEvent e)
		{
			if (!SeldevexContainer.GetTheSeldevex().isPaused)
			{
				lsJuggler.AdvanceTime(e.PassedTime);
			}
		}

		/// <summary>
		/// Trigger area enter and leave events start the asynchronous scripts
		/// "&lt;areaID&gt;-onEnter" and "&lt;areaID&gt;-onExit", e.g. "7-onEnter".
		/// </summary>
		public void SetupTriggerAreas()
		{
			if (actWalkContainer.HasTriggerAreas(string.Empty))
			{
				actWalkContainer.AddEventListener<WalkEvent>("enter", RecieveEnterAreaEvent);
				actWalkContainer.AddEventListener<WalkEvent>("leave", RecieveLeaveAreaEvent);
			}
		}

		private void RecieveEnterAreaEvent(WalkEvent gEvent)
		{
			ActScriptHandler.StartAsyncScriptWithID(gEvent.areaID + "-onEnter");
		}

		private void RecieveLeaveAreaEvent(WalkEvent gEvent)
		{
			ActScriptHandler.StartAsyncScriptWithID(gEvent.areaID + "-onExit");
		}

		/// <summary>
		/// The active player is set on the walk container before the touch so the walk applies to
		/// it; the camera then follows, and arrival clears the controller pause.
		/// </summary>
		private void WalkToTouch(Vector2 pos)
		{
			actWalkContainer.SetActCharacter(actPlayer);
			actWalkContainer.OnTouch(pos);
			actScrollHandler.AddScrollingToEnterFrameEvent();
			actWalkContainer.AddEventListener<WalkEvent>("walkArrived", RecieveArrivedEvent);
		}

		private void WalkToAxis(Vector2 pos)
		{
			actWalkContainer.OnAxisMove(pos);
			actScrollHandler.AddScrollingToEnterFrameEvent();
			actWalkContainer.AddEventListener<WalkEvent>("walkArrived", RecieveArrivedEvent);
		}

		/// <summary>
		/// The arrival listener is added for any character, but only the active player pauses
		/// controller input, sets isWalkingToLocation and makes the camera follow.
		/// </summary>
		public void WalkToLocation(Vector2 gPoint, string gCHID, bool fromScript = false)
		{
			actWalkContainer.AddEventListener<WalkEvent>("walkArrived", RecieveArrivedEvent);
			if (gCHID == actPlayer.objectID)
			{
				pauseControllerUpdate = true;
				isWalkingToLocation = true;
				actScrollHandler.AddScrollingToEnterFrameEvent();
			}
			actWalkContainer.OnDestination(gPoint, gCHID, fromScript);
		}

		/// <summary>
		/// Reacts only to the active player's arrival: it resumes controller input, clears the
		/// walking flag, removes itself and clears one pending delayed tap. Arrivals of other
		/// characters leave the listener in place.
		/// </summary>
		protected void RecieveArrivedEvent(WalkEvent gEvent)
		{
			if (gEvent.charId == actPlayer.objectID)
			{
				pauseControllerUpdate = false;
				isWalkingToLocation = false;
				actWalkContainer.RemoveListener<WalkEvent>("walkArrived", RecieveArrivedEvent);
				if (delayedAction)
				{
					delayedAction = false;
					delayedActionID = -1;
				}
				else if (delayedActionDoubleTap)
				{
					delayedActionDoubleTap = false;
					delayedActionID = -1;
				}
			}
		}

		public void SetScrollAnchorToXPos(int gXPos, int gYPos)
		{
			actScrollHandler.SetScrollAnchor(gXPos, gYPos);
		}

		/// <summary>
		/// "CH_99" anchors to the active player's position offset by 200 in y instead of the given
		/// point; it still needs a "CH_99" entry in characterArray.
		/// </summary>
		public void SetBubbleAnchorPointOfChar(string gCharID, int xPos, int yPos)
		{
			CharacterObject characterByID = GetCharacterByID(gCharID);
			if (gCharID == "CH_99")
			{
				characterByID.SetAnchorPointToX((int)actPlayer.x, (int)actPlayer.y + 200);
				return;
			}
			characterByID.SetAnchorPointToX(xPos, yPos);
		}

		/// <summary>
		/// The animating flag stops a second call from restarting the animations; only activated
		/// hotspots animate.
		/// </summary>
		public void ShowHighlights()
		{
			if (animating)
			{
				return;
			}
			for (int i = 0; i < hotSpotArray.Count; i++)
			{
				Hotspot hotspot = hotSpotArray[i];
				if (hotspot.activated)
				{
					hotspot.StartAnimation();
				}
			}
			animating = true;
		}

		/// <summary>
		/// Every hotspot with the ID is updated, but only the first interactive area whose UID
		/// matches.
		/// </summary>
		public void SetActiveStateForHotspotWithID(string gID, bool gState)
		{
			for (int i = 0; i < hotSpotArray.Count; i++)
			{
				Hotspot hotspot = hotSpotArray[i];
				if (hotspot.interactiveAreaID == gID)
				{
					hotspot.SetActiveState(gState);
				}
			}
			for (int j = 0; j < interactiveZoneList.Count; j++)
			{
				InteractiveArea interactiveArea = interactiveZoneList[j];
				if (interactiveArea.UID == gID)
				{
					interactiveArea.SetActiveStateTo(gState);
					break;
				}
			}
		}

		/// <summary>
		/// With the visited check on, the state changes only while the area is still LS_GS_FRESH in
		/// this location's saved state; with it off, it always changes.
		/// </summary>
		public void SetActiveStateForHotspotWithIDAndCheck(string gID, bool _setStatus, bool _checkVisitedTA = true)
		{
			if (!_checkVisitedTA)
			{
				SetActiveStateForHotspotWithID(gID, _setStatus);
			}
			else if (GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).CheckStatusOfObject(GameStateLSSet.LS_OBJ_IA, gID) == GameStateGeneralObject.LS_GS_FRESH)
			{
				SetActiveStateForHotspotWithID(gID, _setStatus);
			}
		}

		public void CancelPlayerWalk()
		{
			if (actWalkContainer != null)
			{
				actWalkContainer.StopCharacter(actPlayer.objectID);
			}
		}

		/// <summary>
		/// Taps are ignored for a blocked player, in close-up, in sequence mode or while a dialog
		/// runs. Otherwise the player walks, a walk marker appears and any running script is
		/// cancelled.
		/// </summary>
		public void HandleTapOnWalkAreaImmedeately(Vector2 pos)
		{
			if (disabledChars.Contains(actPlayer.objectID))
			{
				return;
			}
			if (GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp || ActScriptHandler.SeqModeOn)
			{
				return;
			}
			if (GameContainer.GetGC().ActLS.actDI.IsDialog)
			{
				return;
			}
			WalkToTouch(pos);
			actInterfaceManager.ShowFeedbackWithTypeAtPos(Feedback.WALK_FEEDBACK, pos, null, 1f);
			ActScriptHandler.CancelScript();
			if (actInterfaceManager.actActFeed != null)
			{
				// The marker is turned by Atan2 of its offset from the player plus 1.57079637; a
				// marker straight to the right (dy 0, dx positive) gives Atan2 0, so z is
				// 1.57079637.
				float z = Mathf.Atan2(actInterfaceManager.actActFeed.y - actPlayer.y, actInterfaceManager.actActFeed.x - actPlayer.x) + 1.57079637f;
				actInterfaceManager.actActFeed.GetComponent<RectTransform>().Rotate(new Vector3(0f, 0f, z));
			}
		}

		/// <summary>
		/// A new target is only issued when the player is not already walking, so holding the stick
		/// feeds one step at a time. Only the first input after the stick was at rest cancels the
		/// running script.
		/// </summary>
		public void HandleWalkToDirection(Vector2 direction)
		{
			if (disabledChars.Contains(actPlayer.objectID))
			{
				return;
			}
			bool flag = actWalkContainer.IsCharacterMoving(actPlayer.objectID);
			if (!flag)
			{
				Vector2 pos = (Vector2)(actPlayer.transform.localPosition + new Vector3(direction.x * CONTROLLER_MOVE_RANGE, direction.y * CONTROLLER_MOVE_RANGE, 0f));
				WalkToAxis(pos);
				if (firstDirectionInput)
				{
					ActScriptHandler.CancelScript();
				}
			}
		}

		/// <summary>
		/// Polls until the build is no longer a controller version. A poll is skipped in sequence
		/// mode, while pauseControllerUpdate is set, or when the current Rewired element has no
		/// "Walk" map; axes 0 and 1 give x and y.
		/// </summary>
		private IEnumerator CheckForJoystickMovement()
		{
			while (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
			{
				if (!SeldevexContainer.GetTheSeldevex().SeqModeON && !pauseControllerUpdate && stack != null && stack.GetCurrentElement() != null && stack.GetCurrentElement().ContainsMap("Walk"))
				{
					Player rewiredPlayer = stack.GetPlayer();
					Vector2 dir = new Vector2(rewiredPlayer.GetAxis(0), rewiredPlayer.GetAxis(1));
					HandleAxisMovement(dir);
				}
				yield return new WaitForSeconds(updateControllerRate);
			}
			yield break;
		}

		/// <summary>
		/// Magnitude 0.5 lies in the turn zone, so the player stops if walking; 0.9 walks; 0.2 is
		/// neither and only resets firstDirectionInput. The bounds are strict: exactly 0.3 or 0.7
		/// are outside the zone and walk.
		/// </summary>
		public void HandleAxisMovement(Vector2 direction)
		{
			bool flag = false;
			if (direction != Vector2.zero && direction.magnitude < maxTurnAroundMagnitude && direction.magnitude > minTurnAroundMagnitude)
			{
				flag = true;
			}
			if (!flag && IsAxisMovementAllowed(direction))
			{
				if (currentAxisDirection != direction)
				{
					// Directions are compared exactly, so any small stick change updates
					// currentAxisDirection; firstDirectionInput is true only when the previous
					// direction was zero.
					firstDirectionInput = IsFirstDirectionInput();
					currentAxisDirection = direction;
				}
				actWalkContainer.ChangeCharacterDirection();
				HandleWalkToDirection(direction);
			}
			else
			{
				// Releasing the stick stops the player once and sends a synthetic arrival event,
				// which clears the controller pause and the delayed tap flags.
				if (!SeldevexContainer.GetTheSeldevex().SeqModeON && direction == Vector2.zero)
				{
					if (actWalkContainer != null && currentAxisDirection != direction)
					{
						CancelPlayerWalk();
						currentAxisDirection = direction;
						RecieveArrivedEvent(new WalkEvent("walkArrived", true, actPlayer.objectID));
					}
				}
				else if (flag && actWalkContainer.IsCharacterMoving(actPlayer.objectID))
				{
					CancelPlayerWalk();
					RecieveArrivedEvent(new WalkEvent("walkArrived", true, actPlayer.objectID));
				}
				firstDirectionInput = false;
			}
		}

		/// <summary>
		/// Rejects a zero vector and any magnitude below minTurnAroundMagnitude.
		/// </summary>
		private bool IsAxisMovementAllowed(Vector2 direction)
		{
			bool result = true;
			if (direction == Vector2.zero || direction.magnitude < minTurnAroundMagnitude)
			{
				result = false;
			}
			return result;
		}

		private bool IsFirstDirectionInput()
		{
			bool result = false;
			if (currentAxisDirection == Vector2.zero)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns false while the inventory, a context menu, a help screen, dialogue mode or
		/// either sequence mode is active.
		/// </summary>
		private bool IsMovementAllowedByInterface()
		{
			bool result = true;
			if (gameContainer.ActInterface.inventoryIsUp || gameContainer.ActLS.actInterfaceManager.actCM != null || (gameContainer.ActLS.ActScriptHandler != null && gameContainer.ActLS.ActScriptHandler.SeqModeOn) || gameContainer.ActInterface.dialogeModeOn || SeldevexContainer.GetTheSeldevex().SeqModeON || gameContainer.ActInterface.actHelpScreen != null)
			{
				result = false;
			}
			return result;
		}

		private void CheckCMPosition(RaltaVan.Interface.TouchInterface.ContextMenu gCM)
		{
		}

		/// <summary>
		/// Look and exit count as single taps, use and the exit variant EXIT_FF as double taps, and
		/// give opens the inventory if it is closed. The context menu is removed in every case.
		/// </summary>
		public void RcvCMEvent(Feedback feed)
		{
			switch (feed)
			{
			case Feedback.LOOK_FEEDBACK:
				HandleFoundInteractiveArea(TouchedIA, TapType.Single);
				break;
			case Feedback.USE_FEEDBACK:
				HandleFoundInteractiveArea(TouchedIA, TapType.Double);
				break;
			case Feedback.EXIT_FEEDBACK:
				HandleFoundInteractiveArea(TouchedIA, TapType.Single);
				break;
			case Feedback.EXIT_FF_FEEDBACK:
				HandleFoundInteractiveArea(TouchedIA, TapType.Double);
				break;
			case Feedback.GIVE_FEEDBACK:
				if (!GameContainer.GetGC().ActInterface.inventoryIsUp)
				{
					GameContainer.GetGC().ActInterface.ShowInventory(new Event());
				}
				break;
			}
			actInterfaceManager.RemoveActCM();
		}

		/// <summary>
		/// Needs both the dialog manager and the handler from StartDialogueModeWithFileName. The
		/// dialogue advances once, is force-exited, the bubble-finished listener is dropped, and
		/// the handler exits with 1 when the exit should be handled, otherwise -1.
		/// </summary>
		public void QuitDialogueAndHandleExit(bool gHandleExit)
		{
			if (DialogManager == null || tempDH == null)
			{
				Debug.Log("LocationScreen: ERROR-> no dialoginterface to quit");
				return;
			}
			tempDH.AdvanceDialogue();
			DialogManager.ForceExit();
			RemoveListener<ScriptEvent>("stepActionDone", DialogManager.BubbleFinished);
			if (gHandleExit)
			{
				tempDH.ForceExit(1);
			}
			else
			{
				tempDH.ForceExit(-1);
			}
		}

		public InteractiveArea HandleItemTouches(Vector2 pos)
		{
			Debug.LogError("Method Not Implemented Yet!");
			return null;
		}

		public void StopWalkForSpeech()
		{
			if (actWalkContainer.IsCharacterMoving(actPlayer.objectID))
			{
				CancelPlayerWalk();
			}
		}

		/// <summary>
		/// Returns 2 when the acting area's hotspot x is at or right of the player, else 1; a
		/// hotspot at x 500 with the player at 400 gives 2. Without an acting area, or while
		/// ignoreOrientation is set, the player's own orientation is returned.
		/// </summary>
		public int CheckOrientation()
		{
			if (ActingIA != null && !ignoreOrientation)
			{
				return (ActingIA.hotspotPoint.x >= actPlayer.x) ? 2 : 1;
			}
			return actPlayer.orientation;
		}

		private Hotspot CheckForGlowSpot(Vector2 givenPoint)
		{
			Hotspot result = null;
			for (int i = 0; i < hotSpotArray.Count; i++)
			{
				Hotspot hotspot = hotSpotArray[i];
				Rect rect = new Rect(new Vector2(0f, 0f), new Vector2(0f, 0f));
				rect.x += gfxContainer.x;
				rect.y += gfxContainer.y;
				if (rect.Contains(givenPoint))
				{
					result = hotspot;
					return result;
				}
			}
			return result;
		}

		/// <summary>
		/// The touch is moved into scene space by subtracting the middle container offset: (300,
		/// 200) with the container at (-100, 0) gives (400, 200). The first active area containing
		/// the point is returned; inactive areas that contain it are skipped.
		/// </summary>
		private InteractiveArea CheckTouchForInteractiveArea(Vector2 givenPoint)
		{
			InteractiveArea interactiveArea = null;
			if (interactiveZoneList.Count < 1)
			{
				return null;
			}
			Vector2 vector = givenPoint - new Vector2(gfxContainer.x, gfxContainer.y);
			for (int i = 0; i < interactiveZoneList.Count; i++)
			{
				InteractiveArea interactiveArea2 = interactiveZoneList[i];
				if (interactiveArea2.ContainsPoint(vector))
				{
					interactiveArea = interactiveArea2;
					if (interactiveArea.isActive)
					{
						return interactiveArea;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// An unknown or empty ID, or one whose sprite is null, falls back to actPlayer. hack is
		/// not scaled and gets the fixed child index -2001; the others are scaled for their y and
		/// take y as child index, so draw order follows vertical position.
		/// </summary>
		public void SetCharacterScaleAtCharacterPos(string characterID = "")
		{
			PlayerSprite playerSprite = null;
			if (characterID == "CH_00" && robert != null)
			{
				playerSprite = robert;
			}
			else if (characterID == "CH_10" && laura != null)
			{
				playerSprite = laura;
			}
			else if (characterID == "CH_20" && hack != null)
			{
				playerSprite = hack;
			}
			else
			{
				playerSprite = actPlayer;
			}
			actWalkContainer.CheckForScaleBounds(playerSprite.objectID);
			if (playerSprite == hack)
			{
				playerSprite.SetChildIndex(playerSprite.gameObject, -2001);
				return;
			}
			playerSprite.SetScaleToValue(actWalkContainer.CalculateCharacterScaleAtGivenY(playerSprite.y, playerSprite.objectID));
			playerSprite.SetChildIndex(playerSprite.gameObject, (int)playerSprite.y);
		}

		/// <summary>
		/// A double tap shows walk feedback and a single tap use feedback, both at the area's
		/// centre: a rect at x 100, y 20 of size 50 by 30 gives (125, 35). The player walks to the
		/// area's first walk-to position, and the area UID must parse as an int or int.Parse
		/// throws.
		/// </summary>
		private void ExecuteTapCommandAtPoint(Vector2 givenPoint)
		{
			if (doubleTapExecute)
			{
				doubleTapExecute = false;
				InteractiveArea interactiveArea = CheckTouchForInteractiveArea(givenPoint);
				if (interactiveArea != null)
				{
					Feedback feedback = Feedback.WALK_FEEDBACK;
					Rect actRect = interactiveArea.actRect;
					Vector2 pos = new Vector2(actRect.x + actRect.width / 2f, actRect.y + actRect.height / 2f);
					actInterfaceManager.ShowFeedbackWithTypeAtPos(feedback, pos, null, 1f);
					Vector2 pos2 = interactiveArea.walkToPosArray[0];
					actWalkContainer.MoveCharacterToLocation(pos2, actPlayer.objectID);
					actScrollHandler.AddScrollingToEnterFrameEvent();
					actWalkContainer.AddEventListener<WalkEvent>("walkArrived", RecieveArrivedEvent);
					delayedActionDoubleTap = true;
					delayedActionID = int.Parse(interactiveArea.UID);
				}
				return;
			}
			InteractiveArea interactiveArea2 = CheckTouchForInteractiveArea(givenPoint);
			if (interactiveArea2 != null)
			{
				Rect actRect2 = interactiveArea2.actRect;
				Vector2 pos3 = new Vector2(actRect2.x + actRect2.width / 2f, actRect2.y + actRect2.height / 2f);
				actInterfaceManager.ShowFeedbackWithTypeAtPos(Feedback.USE_FEEDBACK, pos3, null, 1f);
				Vector2 pos4 = interactiveArea2.walkToPosArray[0];
				actWalkContainer.MoveCharacterToLocation(pos4, actPlayer.objectID);
				actScrollHandler.AddScrollingToEnterFrameEvent();
				actWalkContainer.AddEventListener<WalkEvent>("walkArrived", RecieveArrivedEvent);
				delayedAction = true;
				delayedActionID = int.Parse(interactiveArea2.UID);
			}
		}

		/// <summary>
		/// Each matching object is hidden and saved as off-screen. Its layer is taken from the
		/// container it is found in, "MG" when none matches.
		/// </summary>
		public void RemoveLSObjectWithGivenID(string gID)
		{
			for (int i = 0; i < objectArray.Count; i++)
			{
				LocationScreenObject locationScreenObject = (LocationScreenObject)objectArray[i];
				if (locationScreenObject.objectID == gID)
				{
					string gLayerName = "MG";
					if (gfxContainer.Contains(locationScreenObject.gameObject))
					{
						gLayerName = "MG";
					}
					else if (fgContainer.Contains(locationScreenObject.gameObject))
					{
						gLayerName = "FG";
					}
					else if (bgContainer.Contains(locationScreenObject.gameObject))
					{
						gLayerName = "BG";
					}
					locationScreenObject.Visible = false;
					GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetLSObjectWithID(locationScreenObject.objectID, new Vector2(locationScreenObject.x, locationScreenObject.y), gLayerName, locationScreenObject.ActStateID, false);
				}
			}
		}

		/// <summary>
		/// Removes itself first so it runs once per StartTalk. Player sprites use the right anchor
		/// with a left spike; other characters use the right anchor when DefaultBubblePos is below
		/// 2, else the left anchor with a right spike. Anchors scale with ActScale: x 400,
		/// container -100, anchor 30, scale 0.5 give Floor(315) = 315.
		/// </summary>
		public void ShowSpeechBubbleAfterAnim(Event e)
		{
			e.target.RemoveListener<Event>(PlayerSprite.EVENT_TYPE_READY_TO_TALK, ShowSpeechBubbleAfterAnim);
			if (e.target is PlayerSprite)
			{
				PlayerSprite playerSprite = (PlayerSprite)e.target;
				Vector2 vector = Vector2.zero;
				vector.x = Mathf.Floor(playerSprite.x + gfxContainer.x + playerSprite.charBubbleAnchorPointR.x * playerSprite.ActScale);
				vector.y = Mathf.Floor(playerSprite.y + gfxContainer.y + playerSprite.charBubbleAnchorPointR.y * playerSprite.ActScale);
				if (!savedMute)
				{
					playerSprite.StartTalkingWithKey(savedMouth);
				}
				playerSprite.StartMood(savedMood, true);
				if (!GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp)
				{
					playerSprite.StartTransFor(savedtalkPos);
				}
				BubbleManager.ShowSpeechBubble(savedText, SpikeType.Left, vector, savedSpeechID);
			}
			else
			{
				CharacterObject characterObject = (CharacterObject)e.target;
				if (characterObject.DefaultBubblePos < 2)
				{
					Vector3 currentPosition = characterObject.GetCurrentPosition();
					Vector2 pointInBubbleBounds = Vector2.zero;
					pointInBubbleBounds.x = Mathf.Floor(gfxContainer.x + characterObject.BubbleAnchorPointR.x * characterObject.ActScale + currentPosition.x);
					pointInBubbleBounds.y = Mathf.Floor(gfxContainer.y + characterObject.BubbleAnchorPointR.y * characterObject.ActScale + currentPosition.y);
					BubbleManager.ShowSpeechBubble(savedText, SpikeType.Left, pointInBubbleBounds, savedSpeechID);
				}
				else
				{
					Vector3 currentPosition2 = characterObject.GetCurrentPosition();
					Vector2 pointInBubbleBounds2 = Vector2.zero;
					pointInBubbleBounds2.x = Mathf.Floor(gfxContainer.x + characterObject.BubbleAnchorPointL.x * characterObject.ActScale + currentPosition2.x);
					pointInBubbleBounds2.y = Mathf.Floor(gfxContainer.y + characterObject.BubbleAnchorPointL.y * characterObject.ActScale + currentPosition2.y);
					BubbleManager.ShowSpeechBubble(savedText, SpikeType.Right, pointInBubbleBounds2, savedSpeechID);
				}
				if (!savedMute)
				{
					characterObject.StartTalkingWithKey(savedMouth);
				}
				characterObject.StartMood(savedMood, true);
			}
			// Bubble removal ends the step, skipping is allowed, and lipsync is restarted for the
			// saved line unless it is muted or MoveLipSync returns false.
			BubbleManager.AddEventListener<SpeechBubbleEvent>("removeSpeechBubble", RemoveSpeechBubble);
			GameContainer.GetGC().ActInterface.AllowSkip = true;
			actLipsyncHandler.StopLipSync();
			talkingCharacterID = savedCharID;
			if (!savedMute && actLipsyncHandler.MoveLipSync(savedSpeechID))
			{
				StartLipSyncTimer();
			}
		}

		/// <summary>
		/// The position arrives in scene space and is moved to screen space by adding the middle
		/// container offset, then floored.
		/// </summary>
		public bool ShowSoundBubbleWithGivenTextAndLastOne(string gText, string gSoundID, Vector2 gPos, int gSID, bool gLastOne)
		{
			bubbleWasLastOneSwitch = gLastOne;
			gPos.x = Mathf.Floor(gPos.x + gfxContainer.x);
			gPos.y = Mathf.Floor(gPos.y + gfxContainer.y);
			return ShowSoundBubbleWithGivenText(gText, gSoundID, gSID, gPos);
		}

		/// <summary>
		/// Shows a spikeless bubble keyed by the sound ID and always returns true; removing the
		/// bubble dispatches stepActionDone like a speech line.
		/// </summary>
		public bool ShowSoundBubbleWithGivenText(string gText, string gSoundID, int gSID, Vector2 pos)
		{
			savedText = gText;
			savedSID = gSID;
			BubbleManager.ShowSpeechBubble(gText, SpikeType.None, pos, gSoundID);
			BubbleManager.AddEventListener<SpeechBubbleEvent>("removeSpeechBubble", RemoveSpeechBubble);
			GameContainer.GetGC().ActInterface.AllowSkip = true;
			return true;
		}

		/// <summary>
		/// Stops the previous lipsync and speech file, saves the line, then picks the speaker.
		/// "CH_00" and "CH_10" (not "CH_20") go through GetPlayerObjectByID, falling back to
		/// actPlayer; other IDs are searched in characterArray. A speaker not yet in talking pose
		/// starts its talk animation and the bubble waits for ShowSpeechBubbleAfterAnim. Returns
		/// false only when no character matches.
		/// </summary>
		public virtual bool ShowSpeechBubbleWithGivenTextAndPos(string gText, string gCID, string gPos, string gMouth, string gMood, int gSID, bool gAT, bool gLastOne = false, string gSpeechID = "none")
		{
			if (gLastOne)
			{
				bubbleWasLastOneSwitch = gLastOne;
			}
			actLipsyncHandler.StopLipSync();
			SoundManager.GetSharedSoundManager().StopSpeechFile();
			savedText = gText;
			savedMood = gMood;
			savedMouth = gMouth;
			savedtalkPos = gPos;
			savedCharID = gCID;
			savedSID = gSID;
			savedSpeechID = gSpeechID;
			// The lip sync data file is chosen by the first letter of the speech ID, or for "D"
			// lines by the part before the first underscore, and reloaded only when that key
			// differs from the last line's. Two "D" lines from different dialogues therefore load
			// their own files. A gSpeechID that is empty makes Substring
			// throw, and one with an unlisted first letter keeps the file that was loaded before.
			string lipsyncKey = gSpeechID.Substring(0, 1).Equals("D") ? gSpeechID.Split('_')[0] : gSpeechID.Substring(0, 1);
			if (letters == null || !letters.Equals(lipsyncKey))
			{
				letters = lipsyncKey;
				switch (gSpeechID.Substring(0, 1))
				{
				case "L":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_" + lsID);
					break;
				case "D":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_" + gSpeechID.Split('_')[0]);
					break;
				case "S":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_StandardQuotes");
					break;
				case "s":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_sq");
					break;
				case "I":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_IT_Speech");
					break;
				case "G":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_GO");
					break;
				case "B":
					actLipsyncHandler.ExecuteLipsyncHandlerWithFile("LSD_fakeids");
					break;
				}
				Debug.Log("lipsynchandler executes " + actLipsyncHandler.filename);
			}
			// Exactly "..." marks a mute line: the bubble and mood still show but mouth animation
			// and lipsync stay off.
			savedMute = false;
			if (savedText == "...")
			{
				savedMute = true;
			}
			if (gCID == "CH_00" || gCID == "CH_10")
			{
				PlayerSprite playerObjectByID = GetPlayerObjectByID(savedCharID);
				if (playerObjectByID == null)
				{
					playerObjectByID = actPlayer;
				}
				// Empty players and players already in talking pose get the bubble at once, as in
				// ShowSpeechBubbleAfterAnim; the pose transition is skipped in close-up.
				if (!playerObjectByID.isEmpty && !playerObjectByID.inTalkingPos)
				{
					playerObjectByID.AddEventListener<Event>(PlayerSprite.EVENT_TYPE_READY_TO_TALK, ShowSpeechBubbleAfterAnim);
					playerObjectByID.StartTalk();
				}
				else
				{
					GameContainer.GetGC().ActInterface.AllowSkip = true;
					Vector2 pointInBubbleBounds = Vector2.zero;
					pointInBubbleBounds.x = Mathf.Floor(playerObjectByID.x + gfxContainer.x + playerObjectByID.charBubbleAnchorPointR.x * playerObjectByID.ActScale);
					pointInBubbleBounds.y = Mathf.Floor(playerObjectByID.y + gfxContainer.y + playerObjectByID.charBubbleAnchorPointR.y * playerObjectByID.ActScale);
					BubbleManager.ShowSpeechBubble(savedText, SpikeType.Left, pointInBubbleBounds, gSpeechID);
					BubbleManager.AddEventListener<SpeechBubbleEvent>("removeSpeechBubble", RemoveSpeechBubble);
					GameContainer.GetGC().ActInterface.AllowSkip = true;
					if (!savedMute)
					{
						playerObjectByID.StartTalkingWithKey(savedMouth);
					}
					playerObjectByID.StartMood(savedMood, true);
					if (!GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp)
					{
						playerObjectByID.StartTransFor(savedtalkPos);
					}
					actLipsyncHandler.StopLipSync();
					talkingCharacterID = gCID;
					if (!savedMute && actLipsyncHandler.MoveLipSync(gSpeechID))
					{
						StartLipSyncTimer();
					}
				}
				return true;
			}
			// Entries that are not CharacterObject are skipped, so player sprites listed in
			// characterArray cannot be reached here.
			for (int i = 0; i < characterArray.Count; i++)
			{
				if (!(characterArray[i] is CharacterObject))
				{
					continue;
				}
				CharacterObject characterObject = characterArray[i] as CharacterObject;
				if (gCID == characterObject.objectID)
				{
					if (!characterObject.InTalkingPos)
					{
						characterObject.AddEventListener<Event>(PlayerSprite.EVENT_TYPE_READY_TO_TALK, ShowSpeechBubbleAfterAnim);
						characterObject.StartTalk();
					}
					else
					{
						if (characterObject.DefaultBubblePos < 2)
						{
							Vector3 currentPosition = characterObject.GetCurrentPosition();
							Vector2 pointInBubbleBounds2 = Vector2.zero;
							pointInBubbleBounds2.x = Mathf.Floor(gfxContainer.x + characterObject.BubbleAnchorPointR.x * characterObject.ActScale + currentPosition.x);
							pointInBubbleBounds2.y = Mathf.Floor(gfxContainer.y + characterObject.BubbleAnchorPointR.y * characterObject.ActScale + currentPosition.y);
							BubbleManager.ShowSpeechBubble(gText, SpikeType.Left, pointInBubbleBounds2, gSpeechID);
						}
						else
						{
							Vector3 currentPosition2 = characterObject.GetCurrentPosition();
							Vector2 pointInBubbleBounds3 = Vector2.zero;
							pointInBubbleBounds3.x = Mathf.Floor(gfxContainer.x + characterObject.BubbleAnchorPointL.x * characterObject.ActScale + currentPosition2.x);
							pointInBubbleBounds3.y = Mathf.Floor(gfxContainer.y + characterObject.BubbleAnchorPointL.y * characterObject.ActScale + currentPosition2.y);
							BubbleManager.ShowSpeechBubble(gText, SpikeType.Right, pointInBubbleBounds3, gSpeechID);
						}
						if (!savedMute)
						{
							characterObject.StartTalkingWithKey(savedMouth);
						}
						characterObject.StartMood(savedMood, true);
						// Unlike the player branch, non-player characters always get the pose
						// transition, even in close-up.
						characterObject.StartTransFor(savedtalkPos);
						BubbleManager.AddEventListener<SpeechBubbleEvent>("removeSpeechBubble", RemoveSpeechBubble);
						GameContainer.GetGC().ActInterface.AllowSkip = true;
						actLipsyncHandler.StopLipSync();
						talkingCharacterID = gCID;
						if (!savedMute && actLipsyncHandler.MoveLipSync(gSpeechID))
						{
							StartLipSyncTimer();
						}
					}
					return true;
				}
			}
			Debug.Log("Char with id " + gCID + " not found!");
			return false;
		}

		/// <summary>
		/// Detaches the pending ready-to-talk handler from the current speaker, so a talk animation
		/// still running does not show the bubble afterwards.
		/// </summary>
		public void RemoveAfterAnimListener()
		{
			if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
			{
				if (GetPlayerObjectByID(talkingCharacterID) != null)
				{
					GetPlayerObjectByID(talkingCharacterID).RemoveListener<Event>(PlayerSprite.EVENT_TYPE_READY_TO_TALK, ShowSpeechBubbleAfterAnim);
				}
			}
			else if (GetCharacterByID(talkingCharacterID) != null)
			{
				GetCharacterByID(talkingCharacterID).RemoveListener<Event>(PlayerSprite.EVENT_TYPE_READY_TO_TALK, ShowSpeechBubbleAfterAnim);
			}
		}

		private void CheckBubblePosForBubble(BubbleManager gBubble)
		{
		}

		/// <summary>
		/// Stops lipsync; on the last line of a sequence it also stops every character still in
		/// talking pose. It removes itself and dispatches stepActionDone to listeners such as
		/// DialogManager.BubbleFinished.
		/// </summary>
		protected void RemoveSpeechBubble(SpeechBubbleEvent gEvent)
		{
			StopLipSyncTriggered();
			if (bubbleWasLastOneSwitch)
			{
				if (robert != null && robert.inTalkingPos)
				{
					robert.StopTalk();
				}
				if (laura != null && laura.inTalkingPos)
				{
					laura.StopTalk();
				}
				bubbleWasLastOneSwitch = false;
				// A null characterArray ends the method here, before the listener removal and
				// stepActionDone below.
				if (characterArray == null)
				{
					return;
				}
				for (int i = 0; i < characterArray.Count; i++)
				{
					if (characterArray[i] is CharacterObject)
					{
						if ((characterArray[i] as CharacterObject).InTalkingPos)
						{
							(characterArray[i] as CharacterObject).StopTalk();
						}
					}
					else if (characterArray[i] is PlayerSprite && (characterArray[i] as PlayerSprite).inTalkingPos)
					{
						(characterArray[i] as PlayerSprite).StopTalk();
					}
				}
			}
			BubbleManager.RemoveListener<SpeechBubbleEvent>("removeSpeechBubble", RemoveSpeechBubble);
			ScriptEvent evt = new ScriptEvent("stepActionDone");
			DispatchEvent(evt);
		}

		/// <summary>
		/// Same cleanup as RemoveSpeechBubble, triggered once by the sound manager's
		/// "speechCompleted" event, which it unsubscribes from first.
		/// </summary>
		protected virtual void RemoveSpeechBubbleAfterSpeech(SoundManagerEvent gEvent)
		{
			SoundManager.GetSharedSoundManager().RemoveListener<SoundManagerEvent>("speechCompleted", RemoveSpeechBubbleAfterSpeech);
			StopLipSyncTriggered();
			if (bubbleWasLastOneSwitch)
			{
				if (robert != null && robert.inTalkingPos)
				{
					robert.StopTalk();
				}
				if (laura != null && laura.inTalkingPos)
				{
					laura.StopTalk();
				}
				bubbleWasLastOneSwitch = false;
				for (int i = 0; i < characterArray.Count; i++)
				{
					if (characterArray[i] is CharacterObject)
					{
						if ((characterArray[i] as CharacterObject).InTalkingPos)
						{
							(characterArray[i] as CharacterObject).StopTalk();
						}
					}
					else if (characterArray[i] is PlayerSprite && (characterArray[i] as PlayerSprite).inTalkingPos)
					{
						(characterArray[i] as PlayerSprite).StopTalk();
					}
				}
			}
			ScriptEvent evt = new ScriptEvent("stepActionDone");
			DispatchEvent(evt);
		}

		private void RemoveSpeechBubbleTimers()
		{
			for (int i = 0; i < NumChildren; i++)
			{
			}
		}

		/// <summary>
		/// Same cleanup as RemoveSpeechBubble, but without removing listeners or dispatching
		/// stepActionDone.
		/// </summary>
		public virtual void RemoveSpeechBubbleTriggered(RaltaVan.SpeechBubble.SpeechBubble gBubble = null)
		{
			StopLipSyncTriggered();
			if (bubbleWasLastOneSwitch)
			{
				if (robert != null && robert.inTalkingPos)
				{
					robert.StopTalk();
				}
				if (laura != null && laura.inTalkingPos)
				{
					laura.StopTalk();
				}
				bubbleWasLastOneSwitch = false;
				for (int i = 0; i < characterArray.Count; i++)
				{
					if (characterArray[i] is CharacterObject)
					{
						if ((characterArray[i] as CharacterObject).InTalkingPos)
						{
							(characterArray[i] as CharacterObject).StopTalk();
						}
					}
					else if (characterArray[i] is PlayerSprite && (characterArray[i] as PlayerSprite).inTalkingPos)
					{
						(characterArray[i] as PlayerSprite).StopTalk();
					}
				}
			}
		}

		private void StopPlayerTalk()
		{
			actPlayer.StopTalk();
		}

		/// <summary>
		/// Plays the closing animation, clears the talking pose and dynamics counter, then advances
		/// a running dialogue.
		/// </summary>
		public void EndCharTalkWithAnim(CharacterObject obj, string animationName)
		{
			if (obj != null)
			{
				obj.PlayAnimationWithGivenKey(animationName, true);
				obj.InTalkingPos = false;
				obj.RemoveDynamicsCounter();
			}
			if (CheckIfDialogueIsRunning())
			{
				actDI.HandleAdvanceDialogue(false);
			}
		}

		/// <summary>
		/// Stops the character's talk, then advances a running dialogue.
		/// </summary>
		public void EndCharTalk(CharacterObject obj)
		{
			if (obj != null)
			{
				obj.StopTalk();
			}
			if (CheckIfDialogueIsRunning())
			{
				actDI.HandleAdvanceDialogue(false);
			}
		}

		/// <summary>
		/// Needs a LocationScreenBGFX component on the found object. With setZ the z becomes minus
		/// the child count after adding, so the third child gets -3; otherwise the world z it had
		/// before reparenting is kept as local z.
		/// </summary>
		public void AddBGLayerWithGivenName(string givenTexName, float gScrollFactor, float gX, float gY, bool setZ = true)
		{
			GameObject gameObject = GameObject.Find(givenTexName);
			if (gameObject == null)
			{
				for (int i = 0; i < _localizedGFX.Count; i++)
				{
					if(_localizedGFX[i].name == givenTexName)
                    {
						gameObject = _localizedGFX[i];
						break;
                    }
				}
			}
			// A layer is added only if the named object is found, first in the scene and then in
			// the localized graphics list, and has a SeldevexSprite.
			if (!(gameObject != null) || !(gameObject.GetComponent<SeldevexSprite>() != null))
			{
				return;
			}
			float z = gameObject.transform.position.z;
			bgContainer.AddChild(gameObject, false);
			gameObject.GetComponent<LocationScreenBGFX>().ScrollFactor = gScrollFactor;
			if (setZ)
			{
				gameObject.transform.localPosition = new Vector3(gX, gY, -bgContainer.NumChildren);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(gX, gY, z);
			}
		}

		/// <summary>
		/// Same lookup and z rule as AddBGLayerWithGivenName, parented to the middle container, and
		/// needs a LocationScreenMGFX component.
		/// </summary>
		public void AddMGLayerWithGivenName(string givenTexName, float gScrollFactor, float gX, float gY, bool setZ = true)
		{
			GameObject gameObject = GameObject.Find(givenTexName);
			if (gameObject == null)
			{
				for (int i = 0; i < _localizedGFX.Count; i++)
				{
					if (_localizedGFX[i].name == givenTexName)
					{
						gameObject = _localizedGFX[i];
						break;
					}
				}
			}
			if (!(gameObject != null) || !(gameObject.GetComponent<SeldevexSprite>() != null))
			{
				return;
			}
			float z = gameObject.transform.position.z;
			gfxContainer.AddChild(gameObject, false);
			gameObject.GetComponent<LocationScreenMGFX>().ScrollFactor = gScrollFactor;
			if (setZ)
			{
				gameObject.transform.localPosition = new Vector3(gX, gY, -gfxContainer.NumChildren);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(gX, gY, z);
			}
		}

		/// <summary>
		/// Same lookup and z rule as AddBGLayerWithGivenName, parented to the foreground container,
		/// and needs a LocationScreenFGFX component.
		/// </summary>
		public void AddFGLayerWithGivenName(string givenTexName, float gScrollFactor, float gX, float gY, bool setZ = true)
		{
			GameObject gameObject = GameObject.Find(givenTexName);
			if (gameObject == null)
			{
				for (int i = 0; i < _localizedGFX.Count; i++)
				{
					if (_localizedGFX[i].name == givenTexName)
					{
						gameObject = _localizedGFX[i];
						break;
					}
				}
			}
			if (!(gameObject != null) || !(gameObject.GetComponent<SeldevexSprite>() != null))
			{
				return;
			}
			float z = gameObject.transform.position.z;
			fgContainer.AddChild(gameObject, false);
			gameObject.GetComponent<LocationScreenFGFX>().ScrollFactor = gScrollFactor;
			if (setZ)
			{
				gameObject.transform.localPosition = new Vector3(gX, gY, -fgContainer.NumChildren);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(gX, gY, z);
			}
		}

		/// <summary>
		/// Coordinates are scaled by DeviceMultiplier and rounded: (10.3, 5) at multiplier 2 gives
		/// (21, 10). FG and BG objects go into their lists, MG objects only into the container.
		/// Characters are recorded in game state with the unscaled gX, gY, location objects with
		/// their scaled x, y.
		/// </summary>
		public void AddObject(GeneralGameObject gObject, string gLayerName, float gScrollFactor, float gX, float gY)
		{
			gObject.x = Mathf.Round(gX * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
			gObject.y = Mathf.Round(gY * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
			gObject.ScrollFactor = gScrollFactor;
			if (gLayerName == "FG")
			{
				fgGfxArray.Add(gObject);
				fgContainer.AddChild(gObject.gameObject, false);
			}
			else if (gLayerName == "BG")
			{
				bgGfxArray.Add(gObject);
				bgContainer.AddChild(gObject.gameObject, false);
			}
			else if (gLayerName == "MG")
			{
				gfxContainer.AddChild(gObject.gameObject, false);
			}
			else
			{
				Debug.LogError("ERROR: AFLocationScreen => try to add object to not recognized layer: " + gLayerName);
			}
			if (gObject is CharacterObject)
			{
				CharacterObject characterObject = (CharacterObject)gObject;
				if (characterObject.ActAnimationHandler == null)
				{
					GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetCharObjectWithID(characterObject.objectID, new Vector2(gX, gY), gLayerName, string.Empty, characterObject.Visible, string.Empty);
				}
				else
				{
					GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetCharObjectWithID(characterObject.objectID, new Vector2(gX, gY), gLayerName, characterObject.GetActAnimationHandler().GetCurrentPlayingAnim(), characterObject.Visible, characterObject.GetActAnimationHandler().GetCurrentSkin());
				}
				GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetCharObjectWithID(characterObject.objectID).ScrollFactor = gScrollFactor;
			}
			else if (gObject is LocationScreenObject)
			{
				LocationScreenObject locationScreenObject = (LocationScreenObject)gObject;
				GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetLSObjectWithID(locationScreenObject.objectID, new Vector2(gObject.x, gObject.y), gLayerName, locationScreenObject.ActStateID, locationScreenObject.Visible);
				GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetLSObjectObjectWithID(locationScreenObject.objectID).ScrollFactor = gScrollFactor;
			}
		}

		/// <summary>
		/// Same layer rule as AddObject. The object's own ScrollFactor is left alone and game state
		/// records 1.
		/// </summary>
		private void AddPlayerObject(PlayerSprite gObject, string gLayerName, float gScrollFactor, float gX, float gY)
		{
			gObject.x = Mathf.Round(gX * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
			gObject.y = Mathf.Round(gY * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
			if (gLayerName == "FG")
			{
				fgGfxArray.Add(gObject);
				fgContainer.AddChild(gObject.gameObject, false);
			}
			else if (gLayerName == "BG")
			{
				bgGfxArray.Add(gObject);
				bgContainer.AddChild(gObject.gameObject, false);
			}
			else if (gLayerName == "MG")
			{
				gfxContainer.AddChild(gObject.gameObject, false);
			}
			else
			{
				Debug.LogError("ERROR: AFLocationScreen => try to add object to not recognized layer: " + gLayerName);
			}
			if (gObject != null)
			{
				PlayerSprite playerSprite = gObject;
				GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetCharObjectWithID(playerSprite.objectID, new Vector2(playerSprite.x, playerSprite.y), gLayerName, playerSprite.GetActAnimationHandler().GetCurrentPlayingAnim(), playerSprite.Visible, string.Empty);
				GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetCharObjectWithID(playerSprite.objectID).ScrollFactor = 1f;
			}
		}

		/// <summary>
		/// Returns the first match or null; a matching entry that is not a CharacterObject makes
		/// the cast throw.
		/// </summary>
		public CharacterObject GetCharacterByID(string gID)
		{
			CharacterObject result = null;
			for (int i = 0; i < characterArray.Count; i++)
			{
				GeneralGameObject generalGameObject = characterArray[i];
				if (generalGameObject.objectID == gID)
				{
					result = (CharacterObject)generalGameObject;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Looks at actPlayer first, then the fixed player fields by ID, then player sprites in
		/// characterArray; null if none match.
		/// </summary>
		public PlayerSprite GetPlayerObjectByID(string gID)
		{
			PlayerSprite playerSprite = null;
			if (actPlayer != null && actPlayer.objectID == gID)
			{
				playerSprite = actPlayer;
			}
			else
			{
				switch (gID)
				{
				case "CH_00":
					playerSprite = robert;
					break;
				case "CH_10":
					playerSprite = laura;
					break;
				case "CH_20":
					playerSprite = hack;
					break;
				}
			}
			if (playerSprite == null)
			{
				for (int i = 0; i < characterArray.Count; i++)
				{
					GeneralGameObject generalGameObject = characterArray[i];
					if (generalGameObject is PlayerSprite && generalGameObject.objectID == gID)
					{
						playerSprite = (PlayerSprite)generalGameObject;
						break;
					}
				}
			}
			return playerSprite;
		}

		/// <summary>
		/// Every entry in objectArray is cast to LocationScreenObject during the search.
		/// </summary>
		public LocationScreenObject GetObjectByID(string gID)
		{
			for (int i = 0; i < objectArray.Count; i++)
			{
				LocationScreenObject locationScreenObject = (LocationScreenObject)objectArray[i];
				if (locationScreenObject.objectID == gID)
				{
					return locationScreenObject;
				}
			}
			return null;
		}

		public void SetIADesc(string gDesc, string gID)
		{
			actInteractiveAreaContainer.SetDescription(gDesc, gID);
		}

		/// <summary>
		/// A null layer is saved as "MG"; the character is muted, hidden and stored as off-screen
		/// with its current animation and skin.
		/// </summary>
		public void RemoveCharacter(CharacterObject gCO, string gLayer)
		{
			if (gLayer == null)
			{
				gLayer = "MG";
			}
			gCO.ActAnimationHandler.Mute = true;
			gCO.Visible = false;
			GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetCharObjectWithID(gCO.objectID, new Vector2(gCO.x, gCO.y), gLayer, gCO.GetActAnimationHandler().GetCurrentPlayingAnim(), false, gCO.ActAnimationHandler.GetCurrentSkin());
		}

		/// <summary>
		/// Asks listeners for a scene change to location gLSID, entering at entry point gEID.
		/// </summary>
		public void RequestChangeScreenToID(string gLSID, string gEID)
		{
			ChangeSceneEvent evt = new ChangeSceneEvent(ChangeSceneEvent.EVENT_TYPE_CHANGE_SCENE, gLSID, gEID, true);
			DispatchEvent(evt);
		}

		/// <summary>
		/// Subscribes to the per-frame dispatcher only while the queue is not working;
		/// StopWorkingScriptQueue unsubscribes only while it is.
		/// </summary>
		public void StartWorkingScriptQueue()
		{
			if (!ActScriptHandler.WorkingQueue)
			{
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += WorkingScriptQueue;
			}
		}

		public void StopWorkingScriptQueue()
		{
			if (ActScriptHandler != null && ActScriptHandler.WorkingQueue)
			{
				GameObject gameObject = GameObject.FindGameObjectWithTag("EnterFrameDispatcher");
				if (gameObject != null && gameObject.GetComponent<DispatchEnterFrame>() != null)
				{
					gameObject.GetComponent<DispatchEnterFrame>().EnterFrameEvent -= WorkingScriptQueue;
				}
			}
		}

		/// <summary>
		/// Each start adds one more subscription to the frame dispatcher; StopFosfosTimer removes
		/// one.
		/// </summary>
		public void StartFosfosTimer()
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += FosFosTimer;
		}

		public void StopFosfosTimer()
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= FosFosTimer;
		}

		private void FosFosTimer(EnterFrameEvent gEvent)
		{
			if (!SeldevexContainer.GetTheSeldevex().isPaused)
			{
				ActScriptHandler.FosFosTimer();
			}
		}

		public bool CheckIfDialogueIsRunning()
		{
			return _dialogManager.IsDialog;
		}

		/// <summary>
		/// Keeps the returned handler in tempDH, which QuitDialogueAndHandleExit and
		/// UpdateDialogState need.
		/// </summary>
		public void StartDialogueModeWithFileName(string gFileName, int gDID)
		{
			tempDH = _dialogManager.StartDialog(gFileName, gDID, this);
		}

		protected void CustomDialogScriptEventFinished(ScriptEvent e)
		{
			ActScriptHandler.RemoveListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			actDI.HandleAdvanceDialogue(false);
			actDI.HandleGreetings();
		}
		/// <summary>
		/// Clears the dialog-script flag, detaches itself and advances the dialogue one step.
		/// </summary>
		protected virtual void DialogScriptEventFinished(ScriptEvent e)
		{
			inDialogScript = false;
			ActScriptHandler.RemoveListener<ScriptEvent>("scriptFinished", DialogScriptEventFinished);
			_dialogManager.HandleAdvanceDialogue(false);
		}

		/// <summary>
		/// Needs a dialogue started through StartDialogueModeWithFileName; otherwise it only logs a
		/// warning.
		/// </summary>
		public void UpdateDialogState(string gTopicID, bool gState)
		{
			if (tempDH != null)
			{
				tempDH.SetTopicState(gTopicID, gState);
			}
			else
			{
				Debug.LogWarning("LocationScreen: updateDialogState => Dialogue is NOT AVAILIBLE");
			}
		}

		private void WorkingScriptQueue(EnterFrameEvent gEvent)
		{
			if (!SeldevexContainer.GetTheSeldevex().isPaused)
			{
				ActScriptHandler.AdvanceTime(gEvent.PassedTime);
			}
		}

		/// <summary>
		/// "CH_00" and "CH_10" stop directly; any other ID stops every matching CharacterObject or
		/// PCLaura in characterArray.
		/// </summary>
		public void StopLipSyncEvent(LipSyncEvent gEvent)
		{
			if (talkingCharacterID == "CH_00")
			{
				robert.StopTalking();
			}
			else if (talkingCharacterID == "CH_10")
			{
				laura.StopTalking();
			}
			else
			{
				for (int i = 0; i < characterArray.Count; i++)
				{
					if (characterArray[i] is CharacterObject && characterArray[i].objectID == talkingCharacterID)
					{
						CharacterObject characterObject = characterArray[i] as CharacterObject;
						characterObject.StopTalking();
					}
					else if (characterArray[i] is PCLaura && characterArray[i].objectID == talkingCharacterID)
					{
						PCLaura pCLaura = characterArray[i] as PCLaura;
						pCLaura.StopTalking();
					}
				}
			}
		}

		/// <summary>
		/// Also used by the bubble removal methods; unlike StopLipSyncEvent it checks both the
		/// lipsync handler and characterArray for null first.
		/// </summary>
		public void StopLipSyncTriggered()
		{
			if (actLipsyncHandler != null)
			{
				actLipsyncHandler.StopLipSync();
			}
			if (talkingCharacterID == "CH_00")
			{
				robert.StopTalking();
			}
			else if (talkingCharacterID == "CH_10")
			{
				laura.StopTalking();
			}
			else if (characterArray != null)
			{
				for (int i = 0; i < characterArray.Count; i++)
				{
					if (characterArray[i] is CharacterObject && characterArray[i].objectID == talkingCharacterID)
					{
						CharacterObject characterObject = characterArray[i] as CharacterObject;
						characterObject.StopTalking();
					}
				}
			}
		}

		/// <summary>
		/// Restarts the mouth with the saved mouth key. If the talking ID is not found, lipsync is
		/// stopped so later events have no target.
		/// </summary>
		public void StartLipSyncEvent(LipSyncEvent gEvent)
		{
			if (talkingCharacterID == "CH_00")
			{
				robert.StartTalkingWithKey(savedMouth);
				return;
			}
			if (talkingCharacterID == "CH_10")
			{
				laura.StartTalkingWithKey(savedMouth);
				return;
			}
			CharacterObject characterByID = GetCharacterByID(talkingCharacterID);
			if (characterByID)
			{
				characterByID.StartTalkingWithKey(savedMouth);
			}
			else
			{
				actLipsyncHandler.StopLipSync();
			}
		}

		/// <summary>
		/// Creates a new object from the description file. Without saved state it takes gState and
		/// goes in at (0, 0), hidden unless gVisible; with saved state it restores state and layer,
		/// hidden when saved off-screen. Its z is then set to minus the middle container's child
		/// count and the Unity layer "LS" is applied to it and every descendant.
		/// </summary>
		public void AddGOObject(string descFile, string goID, string gLayer, string gState, bool gVisible = false, bool _generateColliderMask = true)
		{
			LocationScreenObject locationScreenObject = null;
			locationScreenObject = LocationScreenObject.CreateAndAddLocationScreenObject(new GameObject(goID), descFile, actAtlasMgr);
			objectArray.Add(locationScreenObject);
			if (GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).CheckStatusOfObject(GameStateLSSet.LS_OBJ_GO, goID) == GameStateLSSet.LS_GS_UNDEFINED)
			{
				locationScreenObject.SetStateWithKey(gState);
				if (gVisible)
				{
					AddObject(locationScreenObject, gLayer, 1f, 0f, 0f);
				}
				else
				{
					locationScreenObject.Visible = false;
					AddObject(locationScreenObject, gLayer, 1f, 0f, 0f);
				}
			}
			else
			{
				LocScreenObjectObject lSObjectObjectWithID = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetLSObjectObjectWithID(goID);
				locationScreenObject.SetStateWithKey(lSObjectObjectWithID.State);
				if (GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetLSObjectObjectWithID(goID).OnScreen)
				{
					AddObject(locationScreenObject, gLayer, 1f, locationScreenObject.x, locationScreenObject.y);
				}
				else
				{
					locationScreenObject.Visible = false;
					AddObject(locationScreenObject, lSObjectObjectWithID.CurrLayer, 1f, locationScreenObject.x, locationScreenObject.y);
				}
			}
			locationScreenObject.transform.localPosition = new Vector3(locationScreenObject.x, locationScreenObject.y, -gfxContainer.NumChildren);
			ChangeGOLayerTo(locationScreenObject, "LS");
		}

		/// <summary>
		/// Without saved state it applies the given animation and skin and goes in at (0, 0), muted
		/// and hidden unless gVisible. With saved state, animation, skin and position are restored;
		/// a character saved off-screen is muted, hidden and placed at (0, 0).
		/// </summary>
		public void AddCharObject(CharacterObject gCharObj, string charID, string gLayer, string gAnim, bool gVisible = true, string initialSkinName = "", float gScrollFactor = 1f, bool _useNamedAnimation = true)
		{
			characterArray.Add(gCharObj);
			if (GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).CheckStatusOfObject(GameStateLSSet.LS_OBJ_CHAR, charID) == GameStateLSSet.LS_GS_UNDEFINED)
			{
				if (!string.IsNullOrEmpty(gAnim))
				{
					gCharObj.PlayAnimationWithGivenKey(gAnim, true);
				}
				if (!string.IsNullOrEmpty(initialSkinName))
				{
					gCharObj.SetSkin(initialSkinName, false);
				}
				if (gVisible)
				{
					AddObject(gCharObj, gLayer, gScrollFactor, 0f, 0f);
				}
				else
				{
					gCharObj.ActAnimationHandler.Mute = true;
					gCharObj.Visible = false;
					AddObject(gCharObj, gLayer, gScrollFactor, 0f, 0f);
				}
			}
			else
			{
				CharObject charObjectWithID = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetCharObjectWithID(charID);
				gCharObj.PlayAnimationWithGivenKey(charObjectWithID.PlayingAnim, true);
				gCharObj.SetSkin(charObjectWithID.currentSkin, false);
				if (GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetCharObjectWithID(charID).OnScreen)
				{
					AddObject(gCharObj, gLayer, gScrollFactor, charObjectWithID.Position.x, charObjectWithID.Position.y);
				}
				else
				{
					gCharObj.ActAnimationHandler.Mute = true;
					gCharObj.Visible = false;
					AddObject(gCharObj, gLayer, gScrollFactor, 0f, 0f);
				}
			}
		}

		/// <summary>
		/// The undefined check reads the game state set for "LS01", while the restore path reads
		/// this location's set. A character saved off-screen is listed in characterArray but not
		/// added to any layer.
		/// </summary>
		private void AddPlayerCharObject(PlayerSprite gCharObj, string charID, string gLayer, string gAnim, bool gVisible, Vector2 gPos)
		{
			characterArray.Add(gCharObj);
			if (GameStates.GetSharedGameDataInstance().GetLSSetForID("LS01").CheckStatusOfObject(GameStateLSSet.LS_OBJ_CHAR, charID) == GameStateLSSet.LS_GS_UNDEFINED)
			{
				gCharObj.PlayAnimationWithGivenKey(gAnim, true);
				if (gVisible)
				{
					AddPlayerObject(gCharObj, gLayer, 1f, gPos.x, gPos.y);
				}
				else
				{
					gCharObj.Visible = false;
					AddPlayerObject(gCharObj, gLayer, 1f, gPos.x, gPos.y);
				}
			}
			else
			{
				CharObject charObjectWithID = GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetCharObjectWithID(charID);
				gCharObj.PlayAnimationWithGivenKey(charObjectWithID.PlayingAnim, true);
				if (GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetCharObjectWithID(charID).OnScreen)
				{
					AddPlayerObject(gCharObj, gLayer, 1f, gPos.x, gPos.y);
				}
			}
		}

		/// <summary>
		/// The world position is scaled and rounded before the sprite is parented to its layer; an
		/// unknown layer name leaves it unparented and logs an error.
		/// </summary>
		protected void AddParticleEffectWithFileName(string gFileName, float gScrollFactor, float gX, float gY, string gLayerName)
		{
			GameObject gameObject = ParticleSprite.AddParticleSprite(gFileName, gScrollFactor);
			gameObject.transform.position = new Vector3(Mathf.Round(gX * SeldevexContainer.GetTheSeldevex().DeviceMultiplier), Mathf.Round(gY * SeldevexContainer.GetTheSeldevex().DeviceMultiplier), 0f);
			if (gLayerName == "BG")
			{
				bgContainer.AddChild(gameObject, false);
				bgGfxArray.Add(gameObject.GetComponent<GeneralGameObject>());
			}
			else if (gLayerName == "MG")
			{
				gfxContainer.AddChild(gameObject, false);
				mgGfxArray.Add(gameObject.GetComponent<GeneralGameObject>());
			}
			else if (gLayerName == "FG")
			{
				fgContainer.AddChild(gameObject, false);
				fgGfxArray.Add(gameObject.GetComponent<GeneralGameObject>());
			}
			else
			{
				Debug.Log("ERROR: AFLocationScreen => ParticleEffect could not be added to Layer, wrong Layer NAME");
			}
		}

		/// <summary>
		/// Every fosfos gets the note. When glowing, a nonzero note first starts
		/// "&lt;lsID&gt;-FluteNose_Any" if no script is running, then
		/// "&lt;lsID&gt;-FluteNose_&lt;note&gt;" is started in any case, e.g. "LS10-FluteNose_3".
		/// </summary>
		public virtual void HandleFlute(int gNote, bool gGlow)
		{
			for (int i = 0; i < fosfosArray.Count; i++)
			{
				CHFosFos cHFosFos = fosfosArray[i];
				cHFosFos.HandleFluteNotes(gNote, gGlow);
			}
			if (gGlow)
			{
				if (gNote != 0 && !ActScriptHandler.HandlingScript)
				{
					ActScriptHandler.StartScriptBlockWithID(lsID + "-FluteNose_Any");
				}
				ActScriptHandler.StartScriptBlockWithID(lsID + "-FluteNose_" + gNote);
			}
		}

		/// <summary>
		/// Only "windsong" makes them dance with true; any other song passes false.
		/// </summary>
		public virtual void StartFosfosDancingToSong(string song)
		{
			bool gStarting = false;
			if (song == "windsong")
			{
				gStarting = true;
			}
			for (int i = 0; i < fosfosArray.Count; i++)
			{
				fosfosArray[i].Dance(gStarting);
			}
		}

		public virtual void StopFosfosDancingToSong()
		{
			for (int i = 0; i < fosfosArray.Count; i++)
			{
				fosfosArray[i].StopDancing();
			}
		}

		/// <summary>
		/// Copies each area's interaction type from its script object and marks areas of type EXIT
		/// as exits; areas without a script object keep their values. The highlight glows are
		/// rebuilt afterwards.
		/// </summary>
		public void SetIAInteractionModes()
		{
			for (int i = 0; i < interactiveZoneList.Count; i++)
			{
				InteractiveArea interactiveArea = interactiveZoneList[i];
				ScriptGameObjectContainer goObjectForID = ActScriptHandler.GetGoObjectForID(interactiveArea.UID);
				if (goObjectForID != null)
				{
					interactiveArea.iaInteractionType = goObjectForID.InteractionType;
					interactiveArea.isAnExit = (interactiveArea.iaInteractionType == Feedback.EXIT_FEEDBACK);
				}
			}
			actInterfaceManager.SetupHighlightGlows();
		}

		/// <summary>
		/// Same copy as SetIAInteractionModes, but context menus are refreshed instead of glows.
		/// </summary>
		public void UpdateIAInteractionModes()
		{
			for (int i = 0; i < interactiveZoneList.Count; i++)
			{
				InteractiveArea interactiveArea = interactiveZoneList[i];
				ScriptGameObjectContainer goObjectForID = ActScriptHandler.GetGoObjectForID(interactiveArea.UID);
				if (goObjectForID != null)
				{
					interactiveArea.iaInteractionType = goObjectForID.InteractionType;
					interactiveArea.isAnExit = (interactiveArea.iaInteractionType == Feedback.EXIT_FEEDBACK);
				}
			}
			actInterfaceManager.UpdateContextMenus();
		}

		/// <summary>
		/// Trigger listeners are removed while the old data applies and set up again if the new
		/// data has trigger areas for the active player. The walk container is taken out of the
		/// middle container during the data swap and added back afterwards.
		/// </summary>
		public void SwitchWalkContainer(string gFileName, string charId)
		{
			if (actPlayer.objectID == charId && actWalkContainer.HasTriggerAreas(charId))
			{
				actWalkContainer.RemoveListener<WalkEvent>("enter", RecieveEnterAreaEvent);
				actWalkContainer.RemoveListener<WalkEvent>("leave", RecieveLeaveAreaEvent);
			}
			gfxContainer.RemoveChild(actWalkContainer.gameObject, true);
			WalkContainerComponent component = actWalkContainer.gameObject.GetComponent<WalkContainerComponent>();
			if (component != null)
			{
				component.SetWalkAreaData(gFileName, charId);
			}
			if (actPlayer.objectID == charId && actWalkContainer.HasTriggerAreas(charId))
			{
				SetupTriggerAreas();
			}
			gfxContainer.AddChild(actWalkContainer.gameObject, false);
			actWalkContainer.SetActCharacter(actPlayer);
		}

		/// <summary>
		/// Loads walk area data for a character without the listener and reparenting steps of
		/// SwitchWalkContainer; does nothing when there is no walk container.
		/// </summary>
		public void SetInitialWalkContainer(string gFileName, string charId)
		{
			if ((bool)actWalkContainer)
			{
				WalkContainerComponent component = actWalkContainer.gameObject.GetComponent<WalkContainerComponent>();
				component.SetWalkAreaData(gFileName, charId);
			}
		}

		/// <summary>
		/// Item use starts the script block "&lt;area UID&gt;-&lt;itemID&gt;", e.g. "12-IT_05", and
		/// waits for feedback; inactive areas ignore the item.
		/// </summary>
		public void HandleInteractiveArea(InteractiveArea gArea, RaltaVan.Interface.Inventory.Item gItem)
		{
			string gID = "-" + gItem.itemID;
			if (gArea.isActive)
			{
				TouchedIA = gArea;
				ActingIA = gArea;
				actInterfaceManager.ShowFeedbackWithType(Feedback.USE_FEEDBACK, gArea);
				ActScriptHandler.StartScriptBlockWithIDAndWaitForFeedback(gArea.UID + gID);
				feedbackshowing = true;
			}
		}

		public virtual void StartScriptWithID(string gID)
		{
			ActScriptHandler.StartScriptBlockWithIDAndInteract(gID, true);
		}

		/// <summary>
		/// The base version logs a warning and returns null.
		/// </summary>
		public virtual List<string> GetConroyIDs()
		{
			Debug.LogWarning("Method should be overriden by implementation of LS");
			return null;
		}

		public virtual List<string> GetAsposerIDs()
		{
			Debug.LogWarning("Method should be overriden by implementation of LS");
			return null;
		}

		public virtual List<string> GetBGIDs()
		{
			Debug.LogWarning("Method should be overriden by implementation of LS");
			return null;
		}

		public virtual List<string> GetBasylenIDs()
		{
			Debug.LogWarning("Method should be overriden by implementation of LS");
			return null;
		}

		public virtual void HandleMechAnim(string gMechAnimID)
		{
			Debug.LogWarning("Method should be overriden by implementation of LS");
		}

		/// <summary>
		/// A double tap counts as use, anything else as look; inactive or null areas do nothing.
		/// </summary>
		public virtual void HandleFoundInteractiveArea(InteractiveArea gArea, TapType gTapCount)
		{
			if (gArea == null)
			{
				return;
			}
			if (gArea.isActive)
			{
				bool gIsUse = false;
				if (gTapCount == TapType.Double)
				{
					gIsUse = true;
				}
				ActScriptHandler.StartScriptBlockWithIDAndInteract(gArea.UID, gIsUse);
			}
		}

		public virtual void OnRCVDHEvent(DialogHandlerEvent gEvent)
		{
			Debug.LogWarning("Method should be overriden by implementation of LS");
		}

		public virtual void OnRcvDHScriptEvent(DialogHandlerEvent gEvent)
		{
			if (CheckIfDialogueIsRunning())
			{
				actDI.HandleAdvanceDialogue(false);
			}
		}

		/// <summary>
		/// Arguments are passed through to the scroll handler, with speed moved to the last
		/// position.
		/// </summary>
		public void ScrollToPos(int gScrollToPos, int gScrollSpeed, bool gAnimated, bool lockScreen)
		{
			actScrollHandler.ScrollToAligned(gScrollToPos, gAnimated, lockScreen, gScrollSpeed);
		}

		public void SetLockScreen(bool lockScreen)
		{
			actScrollHandler.SetLockScreen(lockScreen);
		}

		/// <summary>
		/// Sets isInCameraSequence and, optionally, ignoreOrientation, then lets the scroll handler
		/// lock and save the camera.
		/// </summary>
		public void CameraLockAndSave(bool gIgnoreOrientation)
		{
			ignoreOrientation = gIgnoreOrientation;
			isInCameraSequence = true;
			actScrollHandler.LockAndSave();
		}

		/// <summary>
		/// Clears both camera flags, releases the camera and resets the idle pose of robert and
		/// laura.
		/// </summary>
		public void CameraFreeAndReset(bool reset, float duration)
		{
			ignoreOrientation = false;
			isInCameraSequence = false;
			actScrollHandler.FreeAndReset(reset, duration);
			if (robert != null)
			{
				robert.ResetIdlePose();
			}
			if (laura != null)
			{
				laura.ResetIdlePose();
			}
		}

		public void CameraZoomTo(float size, float duration)
		{
			actScrollHandler.ZoomTo(size, duration);
		}

		public void CameraScrollTo(Vector2 position, float duration)
		{
			actScrollHandler.ScrollTo(position, duration);
		}

		/// <summary>
		/// Subscribes the start, stop and finish lipsync events and a per-frame tick;
		/// StopLipsyncTimer, called on STOP_LIPSYNC, removes all four.
		/// </summary>
		public void StartLipSyncTimer()
		{
			if (!lipsyncIsOnEnterFrame)
			{
				lipsyncIsOnEnterFrame = true;
				actLipsyncHandler.AddEventListener<LipSyncEvent>(LipSyncEvent.STOP_TALKING, StopLipSyncEvent);
				actLipsyncHandler.AddEventListener<LipSyncEvent>(LipSyncEvent.START_TALKING, StartLipSyncEvent);
				actLipsyncHandler.AddEventListener<LipSyncEvent>(LipSyncEvent.STOP_LIPSYNC, StopLipsyncTimer);
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += OnEnterFrameHandler;
			}
		}

		public virtual void StopLipsyncTimer(LipSyncEvent gEvent)
		{
			if (lipsyncIsOnEnterFrame)
			{
				lipsyncIsOnEnterFrame = false;
				actLipsyncHandler.RemoveListener<LipSyncEvent>(LipSyncEvent.STOP_TALKING, StopLipSyncEvent);
				actLipsyncHandler.RemoveListener<LipSyncEvent>(LipSyncEvent.START_TALKING, StartLipSyncEvent);
				actLipsyncHandler.RemoveListener<LipSyncEvent>(LipSyncEvent.STOP_LIPSYNC, StopLipsyncTimer);
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= OnEnterFrameHandler;
			}
		}

		/// <summary>
		/// Advances lipsync by the frame's passed time, only while not paused.
		/// </summary>
		public virtual void OnEnterFrameHandler(EnterFrameEvent gEvent)
		{
			if (!SeldevexContainer.GetTheSeldevex().isPaused && actLipsyncHandler != null)
			{
				actLipsyncHandler.AdvanceTime(gEvent.PassedTime);
			}
		}

		public void RestartFluteNose()
		{ 
			Debug.LogWarning("Method should be overriden by implementation of LS");
		}

		/// <summary>
		/// Silences animation sounds of every CharacterObject in characterArray and every
		/// LocationScreenObject in objectArray that has an animation handler.
		/// </summary>
		public void StopAllAnimationSounds()
		{
			for (int i = 0; i < characterArray.Count; i++)
			{
				GeneralGameObject generalGameObject = characterArray[i];
				if (generalGameObject is CharacterObject)
				{
					CharacterObject characterObject = (CharacterObject)generalGameObject;
					if (characterObject.ActAnimationHandler != null)
					{
						characterObject.ActAnimationHandler.StopSoundsOnAllAnimations();
					}
				}
			}
			for (int j = 0; j < objectArray.Count; j++)
			{
				GeneralGameObject generalGameObject2 = objectArray[j];
				if (generalGameObject2 is LocationScreenObject)
				{
					LocationScreenObject locationScreenObject = (LocationScreenObject)generalGameObject2;
					if (locationScreenObject.ActAnimationHandler != null)
					{
						locationScreenObject.ActAnimationHandler.StopSoundsOnAllAnimations();
					}
				}
			}
		}

		/// <summary>
		/// Activates the screen hider object; UnhideScreen deactivates it.
		/// </summary>
		public void HideScreen()
        {
			_screenHider.SetActive(true);
        }

		public void UnhideScreen()
        {
			_screenHider.SetActive(false);
		}

		public virtual void ExecuteCustomCodeWithID(string gCodeID)
		{
			Debug.LogError("Method Not Implemented Yet!");
		}

		public virtual void ExecuteWachenPuppetCodeWithID(string gCodeID)
		{
		}

		public void StartTutorialScreen(string screenID)
		{
			if (SeldevexContainer.GetTheSeldevex().actTutorialHandler != null)
			{
				SeldevexContainer.GetTheSeldevex().actTutorialHandler.ShowScreenWithID(screenID);
			}
		}

		/// <summary>
		/// An empty ID is ignored. Script calls are always allowed; player calls only while none of
		/// the three is walking and no sequence mode runs. A target whose activeLS is another
		/// location triggers a screen change; otherwise the current player is optionally parked and
		/// the target activated unless locked.
		/// </summary>
		public void ChangePlayerCharacter(string charId, bool setCharToParkPos = true, bool fromScript = true)
		{
			if (charId == string.Empty)
			{
				return;
			}
			if (!charIsChanging)
			{
				bool flag = false;
				if (fromScript)
				{
					flag = true;
				}
				else if (actPlayer != null && !actWalkContainer.IsCharacterMoving("CH_00") && !actWalkContainer.IsCharacterMoving("CH_10") && !actWalkContainer.IsCharacterMoving("CH_20") && !SeldevexContainer.GetTheSeldevex().SeqModeON)
				{
					flag = true;
				}
				else
				{
					charIsChanging = false;
					return;
				}
				PlayerSprite playerObjectByID = GetPlayerObjectByID(charId);
				if (playerObjectByID != null)
				{
					if (playerObjectByID.activeLS != string.Empty && playerObjectByID.activeLS != lsID && flag)
					{
						// Records which character the next screen should activate and saves the
						// current player's position before leaving.
						GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("changedScreenWithChar", charId);
						GameStates.GetSharedGameDataInstance().UpdateCurrentPlayerPosX((int)actPlayer.x, (int)actPlayer.y, actPlayer.objectID);
						RewiredStack.GetStack().Reset();
						Debug.Log(playerObjectByID.activeLS);
						// "LS110" and "LS120" enter at the saved position as "Pos_x:y". Other
						// locations use "EN_" plus activeLS without its first two characters plus
						// ".10": "LS45" gives "EN_45.10". For "LS120" a zero saved position also
						// uses that form.
						if (playerObjectByID.activeLS == "LS110")
						{
							Vector2 zero = Vector2.zero;
							if (playerObjectByID.objectID == "CH_00")
							{
								zero = GameStates.GetSharedGameDataInstance().CurrentRobertPos;
							}
							else if (playerObjectByID.objectID == "CH_20")
							{
								zero = GameStates.GetSharedGameDataInstance().CurrentHackPos;
							}
							GameContainer.GetGC().ActLS.RequestChangeScreenToID(playerObjectByID.activeLS, "Pos_" + zero.x + ":" + zero.y);
						}
						else if (playerObjectByID.activeLS == "LS120")
						{
							Vector2 zero2 = Vector2.zero;
							if (playerObjectByID.objectID == "CH_10")
							{
								zero2 = GameStates.GetSharedGameDataInstance().CurrentLauraPos;
							}
							else if (playerObjectByID.objectID == "CH_20")
							{
								zero2 = GameStates.GetSharedGameDataInstance().CurrentHackPos;
							}
							if (zero2 == Vector2.zero)
							{
								GameContainer.GetGC().ActLS.RequestChangeScreenToID(playerObjectByID.activeLS, "EN_" + playerObjectByID.activeLS.Substring(2) + ".10");
							}
							else
							{
								GameContainer.GetGC().ActLS.RequestChangeScreenToID(playerObjectByID.activeLS, "Pos_" + zero2.x + ":" + zero2.y);
							}
						}
						else
						{
							GameContainer.GetGC().ActLS.RequestChangeScreenToID(playerObjectByID.activeLS, "EN_" + playerObjectByID.activeLS.Substring(2) + ".10");
						}
						SetActiveChar(playerObjectByID);
					}
					else
					{
						pauseControllerUpdate = true;
						if (playerObjectByID != null && !playerObjectByID.ActivationLocked && flag)
						{
							if (actPlayer != null && setCharToParkPos)
							{
								SetCharToParkPosition(actPlayer.objectID, false);
							}
							SetActiveChar(playerObjectByID);
						}
						else
						{
							Debug.LogWarning("Char switch not possible.");
							pauseControllerUpdate = false;
							charIsChanging = false;
						}
						GameContainer.GetGC().ActLS.actInterfaceManager.SetCharacterButton();
					}
				}
			}
		}

		/// <summary>
		/// Walking speed is Time.deltaTime times 400, so at 60 frames per second about 6.67.
		/// Running scripts are cancelled, character and item scripts switch to the new ID, and item
		/// ownership is not changed for "CH_20".
		/// </summary>
		private void SetActiveChar(PlayerSprite player)
		{
			actScrollHandler.AddScrollingToEnterFrameEvent();
			actPlayer = player;
			actPlayer.actXSpeed = Time.deltaTime * 400f;
			actPlayer.actYSpeed = Time.deltaTime * 400f;
			actWalkContainer.SetActCharacter(player);
			ActScriptHandler.CancelScript();
			ActScriptHandler.SetActiveCharScripts(player.objectID);
			GameObjectDataContainer.GetSharedDataInstance().itemScriptHandler.SetActiveItemScripts(player.objectID);
			if (player.objectID != "CH_20")
			{
				gameContainer.ActInterface.actItemCont.Owner = player.objectID;
			}
			DeactivateParkPos(player.objectID);
			OnChangePlayerCharacter(player);
			OnCHChangeFinished();
		}

		public void LockCharacter(string charId, bool lockChar = true)
		{
			PlayerSprite playerObjectByID = GetPlayerObjectByID(charId);
			if (playerObjectByID != null)
			{
				playerObjectByID.ActivationLocked = lockChar;
			}
		}

		/// <summary>
		/// When hack becomes active without arriving by screen change, is on the ground and the
		/// location is not LS30 or LS110, a three-step script starts a sequence, plays "P_liftoff"
		/// and walks 300 in y from the player, divided by DeviceMultiplier: (800, 600) at
		/// multiplier 2 gives (400, 450). Otherwise hack just stands still. hack always gets child
		/// index -2001.
		/// </summary>
		protected virtual void OnChangePlayerCharacter(PlayerSprite player)
		{
			if (player == hack)
			{
				if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("changedScreenWithChar") != "CH_20" && ((PCHack)hack).IsOnGround && lsID != "LS30" && lsID != "LS110")
				{
					((PCHack)hack).IsOnGround = false;
					RaltaVan.Script.Script script = RaltaVan.Script.Script.CreateAndAddScript(ActScriptHandler.gameObject, "customCode");
					RaltaVan.Script.ScriptType.ScriptStep gObject = RaltaVan.Script.ScriptType.ScriptSeqModeChange.CreateAndAddScriptSeqModeChange(script.gameObject, "start");
					script.AddScriptStep(gObject);
					gObject = RaltaVan.Script.ScriptType.ScriptPlayAnim.CreateAnddAddScriptPlayAnim(script.gameObject, "CH_20", "P_liftoff");
					script.AddScriptStep(gObject);
					gObject = RaltaVan.Script.ScriptType.ScriptWalkto.CreateAndAddScriptWalkto(script.gameObject, (new Vector2(actPlayer.x, actPlayer.y) + new Vector2(0f, 300f)) / SeldevexContainer.GetTheSeldevex().DeviceMultiplier, "CH_20");
					script.AddScriptStep(gObject);
					AuxiliaryScriptHandler.HandleScript(script);
				}
				else
				{
					((PCHack)hack).IsOnGround = false;
					hack.StandStill();
				}
				hack.SetChildIndex(hack.gameObject, -2001);
			}
		}

		/// <summary>
		/// Ends a switch: hides the lower interface on mobile, resumes controller input, clears
		/// charIsChanging and refreshes the area interaction modes.
		/// </summary>
		protected virtual void OnCHChangeFinished()
		{
			if (SeldevexContainer.GetTheSeldevex().IsMobile)
			{
				actInterfaceManager.HideLowerInterface();
			}
			pauseControllerUpdate = false;
			charIsChanging = false;
			UpdateIAInteractionModes();
		}

		/// <summary>
		/// Parks every player character except exceptionId by enqueuing its park script.
		/// </summary>
		protected void SetAllCharsToParkPosition(string exceptionId = "", bool warp = true)
		{
			if (exceptionId != "CH_00")
			{
				SetCharToParkPosition("CH_00", warp);
			}
			if (exceptionId != "CH_10")
			{
				SetCharToParkPosition("CH_10", warp);
			}
			if (exceptionId != "CH_20")
			{
				SetCharToParkPosition("CH_20", warp);
			}
		}

		/// <summary>
		/// Does nothing when "CH_00" is already active; otherwise the others walk to park and the
		/// switch runs as a player request.
		/// </summary>
		public void ChangePlayerToRobert()
		{
			if (!(actPlayer.objectID == "CH_00"))
			{
				SetAllCharsToParkPosition("CH_00", false);
				ChangePlayerCharacter("CH_00", true, false);
			}
		}

		/// <summary>
		/// Enqueues "&lt;lsID&gt;-activate" plus the character's name, e.g. "LS10-activatePeck" for
		/// "CH_20"; unknown IDs enqueue nothing.
		/// </summary>
		private void DeactivateParkPos(string charId)
		{
			string text = string.Empty;
			switch (charId)
			{
			case "CH_00":
				text = "Robert";
				break;
			case "CH_10":
				text = "Laura";
				break;
			case "CH_20":
				text = "Peck";
				break;
			}
			if (text != string.Empty)
			{
				ActScriptHandler.EnqueueScript(lsID + "-activate" + text);
			}
		}

		/// <summary>
		/// Builds "&lt;lsID&gt;-&lt;warp|walk&gt;_&lt;name&gt;_parkpos", e.g.
		/// "LS10-warp_laura_parkpos". Parking "CH_20" also marks hack as on the ground, which
		/// OnChangePlayerCharacter reads.
		/// </summary>
		private void SetCharToParkPosition(string charId, bool warp)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			switch (charId)
			{
			case "CH_00":
				text = "robert";
				break;
			case "CH_10":
				text = "laura";
				break;
			case "CH_20":
				text = "peck";
				if (hack != null)
				{
					((PCHack)hack).IsOnGround = true;
				}
				break;
			}
			if (warp)
			{
				text2 = "warp";
			}
			else
			{
				text2 = "walk";
			}
			string gScriptID = lsID + "-" + text2 + "_" + text + "_parkpos";
			ActScriptHandler.EnqueueScript(gScriptID);
		}

		public virtual void ExitCloseUp()
		{
		}

		/// <summary>
		/// Dispatches "cc_scriptFinished" carrying the code ID.
		/// </summary>
		protected virtual void SendCustomCodeFinishedEvent(string gCodeID)
		{
			CustomCodeEvent customCodeEvent = new CustomCodeEvent("cc_scriptFinished", true);
			customCodeEvent.CodeId = gCodeID;
			DispatchEvent(customCodeEvent);
		}

		/// <summary>
		/// Reports the finish with the ID prefixed "cc_invalid_", e.g. "cc_invalid_42".
		/// </summary>
		protected virtual void SendCustomCodeInvalidFinishedEvent(string gCodeID)
		{
			SendCustomCodeFinishedEvent("cc_invalid_" + gCodeID);
		}

		/// <summary>
		/// Sets the Unity layer on the object and recursively on every descendant.
		/// </summary>
		public void ChangeGOLayerTo(LocationScreenObject lsObject, string layerName)
		{
			lsObject.gameObject.layer = LayerMask.NameToLayer(layerName);
			if (lsObject.gameObject.transform.childCount > 0)
			{
				ChangeGoChildrenLayerTo(lsObject.gameObject, layerName);
			}
		}

		private void ChangeGoChildrenLayerTo(GameObject lsObject, string layerName)
		{
			foreach (Transform item in lsObject.transform)
			{
				item.gameObject.layer = LayerMask.NameToLayer(layerName);
				if (item.transform.childCount > 0)
				{
					ChangeGoChildrenLayerTo(item.gameObject, layerName);
				}
			}
		}

		/// <summary>
		/// Returns the speaker of the last requested line, which can differ from talkingCharacterID
		/// until that line's bubble is shown.
		/// </summary>
		public string GetTalkingCharacter()
		{
			return savedCharID;
		}

		/// <summary>
		/// Stops coroutines and the script queue, then unsubscribes the scroll handler from the
		/// frame dispatcher before disposing and nulling it, since the unsubscription reads
		/// actScrollHandler. Containers, lists, sprites, handlers and the juggler are disposed or
		/// cleared and nulled afterwards.
		/// </summary>
		public override void Dispose()
		{
			StopAllCoroutines();
			StopWorkingScriptQueue();
			SoundManager.GetSharedSoundManager().RemoveListener<SoundManagerEvent>("speechCompleted", RemoveSpeechBubbleAfterSpeech);
			GameObject gameObject = GameObject.FindGameObjectWithTag("EnterFrameDispatcher");
			if (gameObject != null)
			{
				DispatchEnterFrame component = gameObject.GetComponent<DispatchEnterFrame>();
				if (component != null)
				{
					component.EnterFrameEvent -= actScrollHandler.SendScrollingEvent;
					component.EnterFrameEvent -= actScrollHandler.OnEnterFrameEventScrolling;
				}
			}
			if (actScrollHandler != null)
			{
				actScrollHandler.Dispose();
				actScrollHandler = null;
			}
			actAtlasMgr = null;
			RemoveChildren();
			if (bubbleContainer != null)
			{
				bubbleContainer.RemoveChildren();
				bubbleContainer.Dispose();
				bubbleContainer = null;
			}
			if (bgContainer != null)
			{
				bgContainer.RemoveChildren();
				bgContainer.Dispose();
				bgContainer = null;
			}
			if (gfxContainer != null)
			{
				gfxContainer.RemoveChildren();
				gfxContainer.Dispose();
				gfxContainer = null;
			}
			if (fgContainer != null)
			{
				fgContainer.RemoveChildren();
				fgContainer.Dispose();
				fgContainer = null;
			}
			if (hotspotContainer != null)
			{
				hotspotContainer.RemoveChildren();
				hotspotContainer.Dispose();
				hotspotContainer = null;
			}
			if (screenHiderContainer != null)
			{
				screenHiderContainer.RemoveChildren();
				screenHiderContainer.Dispose();
				screenHiderContainer = null;
			}
			foreach (Hotspot hotSpot in hotSpotArray)
			{
			}
			hotSpotArray.Clear();
			if (gfxAtlas != null)
			{
				gfxAtlas.Dispose();
				gfxAtlas = null;
			}
			if (bgGfxArray != null)
			{
				bgGfxArray.Clear();
				bgGfxArray = null;
			}
			if (mgGfxArray != null)
			{
				mgGfxArray.Clear();
				mgGfxArray = null;
			}
			if (fgGfxArray != null)
			{
				fgGfxArray.Clear();
				fgGfxArray = null;
			}
			if (actPlayer != null)
			{
				actPlayer.Dispose();
				actPlayer = null;
			}
			foreach (GeneralGameObject character in characterArray)
			{
				character.Dispose();
			}
			if (characterArray != null)
			{
				characterArray.Clear();
				characterArray = null;
			}
			foreach (GeneralGameObject @object in objectArray)
			{
				@object.Dispose();
			}
			if (objectArray != null)
			{
				objectArray.Clear();
				objectArray = null;
			}
			if (actWalkContainer != null)
			{
				actWalkContainer.Dispose();
				actWalkContainer = null;
			}
			if (bgGraphics != null)
			{
				bgGraphics.Dispose();
				bgGraphics = null;
			}
			if (actInteractiveAreaContainer != null)
			{
				actInteractiveAreaContainer.ClearData();
				actInteractiveAreaContainer = null;
			}
			if (actWalkContainer != null)
			{
				actWalkContainer.Dispose();
				actWalkContainer = null;
			}
			if (ActScriptHandler != null)
			{
				ActScriptHandler.Dispose();
				ActScriptHandler = null;
			}
			actLipsyncHandler = null;
			if (lsJuggler != null)
			{
				lsJuggler.Purge();
				lsJuggler = null;
			}
		}
	}
}
