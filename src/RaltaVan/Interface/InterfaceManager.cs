/*
 * Runs the scene's pointer and hotspot interface. It builds a hotspot marker, a context menu and a
 * tag bubble for each interactive area, tests the pointer against those areas, and slides the
 * upper and lower interface containers in and out. SetUp must run after Awake has created
 * InterfaceExtension: it links the location screen to the scene's interactive areas and subscribes
 * the extension's hotspot events, through which controller input reaches SelectHotspot,
 * ShowCMForHotspot and the highlight methods. On non-controller builds, Update shows a tag bubble
 * for the area under the mouse, while TouchBegan, TouchEnded and OnDrop turn presses into
 * long-press highlights, walks, context menus or item uses. These paths share three pieces of
 * state: the open context menu actCM, the shown tag bubble with its hotspot, and the animating
 * flag for visible highlights.
 */
using DG.Tweening;
using RewiredExtension;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RaltaVan.Events;
using RaltaVan.Extension;
using RaltaVan.Interface.TouchInterface;
using RaltaVan.LocationScreen;
using ContextMenu = RaltaVan.Interface.TouchInterface.ContextMenu;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Interface
{
    public class InterfaceManager : SeldevexSprite, SetUpAble
    {
        /// <summary>
        /// Created in Awake with the game container. SetUp and the listener methods need it to
        /// exist already, and it relays input back here as hotspot selection, activation, highlight
        /// and character change events.
        /// </summary>
        public Extension.GExtensionInterfaceManager InterfaceExtension { get; set; }
        //Events
        public static string EVENT_TYPE_FEEDBACK_REMOVED = "feedbackWasRemovedFromLS";
        //Animation variables
        public static float FADE_TOBLACK_SPEED = 0.25f;
        public float hotspotButtonPressUpdateTime = 0.1f;
        //Configuration
        public static float DOUBLETAP_SPEED = 0.23f;

        //Array
        [HideInInspector]
        public List<ContextMenu> ContextMenuArray = new List<ContextMenu>();
        //Scene canvas for orthogonal layers
        public Canvas OverlayCanvas;
        /// <summary>
        /// Hotspots, context menus, tag bubbles and feedback icons are parented to this canvas.
        /// HandleItemHotspotCombination and ShowTagBubbleAtGivenHotspot convert world positions
        /// into its local space before hit-testing.
        /// </summary>
        public Canvas SceneCanvas;
        public ChangeCharacterButton changeCharacterButton;
        //Gameobjects used to create the interface
        [SerializeField]
        private GameObject hotSpotGO;
        [SerializeField]
        private GameObject contextMenuGO;
        [SerializeField]
        private GameObject tagGO;
        [SerializeField]
        private GameObject actionFeedbackGo;
        [SerializeField]
        private GameObject walkFeedbackGO;
        /// <summary>
        /// Update converts the mouse position into this transform's local space every frame, so
        /// touchPos is in the space that CheckTouchForInteractiveArea tests against.
        /// </summary>
        [SerializeField]
        private Transform MGcontainer;
        public CanvasGroup ScreenHider;
        [HideInInspector]
        public List<Hotspot> hotSpotArray;
        [HideInInspector]
        public List<TagBubble> tagsArray;
        /// <summary>
        /// The one context menu currently open, or null. Update shows no hover bubble while it is
        /// set, and TouchBegan closes it and lets that press do nothing else.
        /// </summary>
        public ContextMenu actCM;
        /// <summary>
        /// The tag bubble currently shown, cleared by RemoveActTagBubble and
        /// RemoveActTagBubbleWithoutHotspot.
        /// </summary>
        private TagBubble ActTagBubble;
        /// <summary>
        /// UID of the area whose bubble was last shown. It is not reset when the bubble is removed,
        /// so Update can tell that the pointer is still over the same area and bring the bubble
        /// back.
        /// </summary>
        private string ActTagBubbleID;
        /// <summary>
        /// A single reused action feedback icon, created on first use by ShowFeedbackWithTypeAtPos
        /// or ShowFeedbackPreviewWithType and moved for each later feedback.
        /// </summary>
        public ActionFeedback actActFeed;
        /// <summary>
        /// At most one walk marker exists, because each new walk feedback destroys the previous one
        /// first.
        /// </summary>
        private GameObject actWalkFeedback;
        [SerializeField]
        private Button openUpperContainer;
        [SerializeField]
        private Button openLowerContainer;
        /// <summary>
        /// Set by TouchBegan and cleared by TouchEnded or OnDrop. Both of those return early unless
        /// it is set, so each press is finished only once.
        /// </summary>
        public bool touching;
        /// <summary>
        /// True while hotspot highlights are shown. GlowCheck, ShowHighlights and
        /// ShowCertainHighlights set it, and RemoveAllHotspots clears it. A touch that ends while
        /// it is set counts as a long press, not a tap.
        /// </summary>
        public bool animating;
        private bool areHotspotsHidden = true;
        //Interface references
        public RectTransform UpperContainer;
        public RectTransform UpperContainerTrigger;
        public RectTransform LowerContainer;
        public RectTransform LowerContainerTrigger;
        public Image lowerBlackBar;
        public Image upperBlackbar;
        public Button inventoryButton;
        public Button helpButton;
        [SerializeField]
        private GameObject upperHideButton;
        [SerializeField]
        private GameObject lowerHideButton;
        //Misc vars
        [HideInInspector]
        public bool upperInterfaceShows;
        [HideInInspector]
        public bool lowerInterfaceShows;
        [HideInInspector]
        bool feedbackshowing;
        /// <summary>
        /// The hotspot that belongs to the shown tag bubble. Its highlight, and unless an item is
        /// being dragged its animation, ends when the bubble is removed.
        /// </summary>
        private Hotspot foundHotspot;
        private GameContainer GC;
        /// <summary>
        /// Pointer position in MGcontainer space, refreshed only by Update. TouchEnded and OnDrop
        /// reuse the last value instead of reading the mouse themselves.
        /// </summary>
        private Vector3 touchPos;
        /// <summary>
        /// Set when a press closes an open context menu, so the matching TouchEnded only clears the
        /// flag and neither walks nor opens a new menu.
        /// </summary>
        private bool exitCM;
        public bool changeCharacterMode;
        public InteractiveArea activeIA;
        private int device;
        /// <summary>
        /// Passed to InterfaceExtension as the hotspot detection range: 400 units horizontally and
        /// 1000 vertically.
        /// </summary>
        private const float DEFAULT_DETECT_RANGE_X = 400;
        private const float DEFAULT_DETECT_RANGE_Y = 1000;
        private bool nearestHotspotsDetected;
        private List<Hotspot> nearestHotspots;
        private bool isHotspotButtonPressed;
        private bool isCheckingHotspotButton;
        private bool hideHotspots;
        private float hotspotButtonPressedDuration;
        private float currentHotspotCheckTime;
        private ActionFeedback feedbackPreview;
        private bool allHotspotsShown;
        /// <summary>
        /// Rewired input map stack, taken in AddHotspotEventListeners and set to null in
        /// RemoveHotspotEventListeners. The inventory show and hide methods push and pop on it, so
        /// they need the listeners to have been added.
        /// </summary>
        private RewiredStack stack;
        public bool flutenoseActive;

        //SETUPABLE
        public void SetUp()
        {
            // Links the location screen to the scene's interactive area container and its zone
            // list, which every hit test and SetupHighlightGlows read, before subscribing input
            // and applying the mobile layout. FindObjectOfType returns a single component, so only
            // one container per scene is used.
            GC = GameContainer.GetGC();
            InteractiveAreaContainerComponent iaCont = (InteractiveAreaContainerComponent)FindObjectOfType(typeof(InteractiveAreaContainerComponent));
            GC.ActLS.actInteractiveAreaContainer = iaCont.iaContainer;
            GC.ActLS.interactiveZoneList = iaCont.iaContainer.interactiveZoneList;
            AddHotspotEventListeners();
            SetMobileControls();
        }
        /// <summary>
        /// The inventory and help buttons appear only on mobile when showMobileButtons is set. On
        /// mobile the container triggers are also switched off through SetTouchTriggers(false).
        /// </summary>
        private void SetMobileControls()
        {
            if (SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                SetTouchTriggers(false);
                if (!SeldevexContainer.GetTheSeldevex().showMobileButtons)
                {
                    inventoryButton.gameObject.SetActive(false);
                    helpButton.gameObject.SetActive(false);
                }
                else
                {
                    inventoryButton.gameObject.SetActive(true);
                    helpButton.gameObject.SetActive(true);
                }
            }
            else
            {
                inventoryButton.gameObject.SetActive(false);
                helpButton.gameObject.SetActive(false);
            }
        }
        public void EnableInput()
        {
            InterfaceExtension.EnableInput();
        }
        void Awake()
        {
            // Created in Awake so the extension exists before SetUp calls
            // AddHotspotEventListeners.
            InterfaceExtension = new Extension.GExtensionInterfaceManager(GameContainer.GetGC());
        }
        void OnDestroy()
        {
            // Unsubscribing keeps the extension from calling handlers on a destroyed object, and
            // stopping coroutines ends a pending GlowCheck.
            RemoveHotspotEventListeners();
            StopAllCoroutines();
        }
        /// <summary>
        /// Each handler added here has a matching removal in RemoveHotspotEventListeners. Calling
        /// this twice without removing in between registers every handler twice, since C# events
        /// keep duplicate subscriptions.
        /// </summary>
        public void AddHotspotEventListeners()
        {
            InterfaceExtension.SubscribeInput();
            InterfaceExtension.OnSelectHotspot += SelectHotspot;
            InterfaceExtension.OnDeselectHotspot += DeselectHotspot;
            InterfaceExtension.OnActivateHotspot += ShowCMForHotspot;
            InterfaceExtension.OnDeactivateHotspot += CloseCMForHotspot;
            InterfaceExtension.OnShowAllHotspots += ShowHighlights;
            InterfaceExtension.OnHideAllHotspots += HideHighlights;
            InterfaceExtension.OnShowProvidedHotspots += ShowCertainHighlights;
            // The extension reads the list through this delegate when it calls it, so it sees
            // whatever list SetupHighlightGlows last assigned, even if that happens after
            // subscribing.
            InterfaceExtension.GetHotspotsFromInterfaceManager = () =>
            {
                return hotSpotArray;
            };
            InterfaceExtension.HotspotDetectionRangeX = DEFAULT_DETECT_RANGE_X;
            InterfaceExtension.HotspotDetectionRangeY = DEFAULT_DETECT_RANGE_Y;
            InterfaceExtension.OnChangeCharacter += ChangeCharacter;
            stack = RewiredStack.GetStack();
        }
        public void RemoveHotspotEventListeners()
        {
            InterfaceExtension.UnsubscribeInput();
            InterfaceExtension.OnSelectHotspot -= SelectHotspot;
            InterfaceExtension.OnDeselectHotspot -= DeselectHotspot;
            InterfaceExtension.OnActivateHotspot -= ShowCMForHotspot;
            InterfaceExtension.OnDeactivateHotspot -= CloseCMForHotspot;
            InterfaceExtension.OnShowAllHotspots -= ShowHighlights;
            InterfaceExtension.OnHideAllHotspots -= HideHighlights;
            InterfaceExtension.OnShowProvidedHotspots -= ShowCertainHighlights;
            InterfaceExtension.OnChangeCharacter -= ChangeCharacter;
            // After this, the inventory show and hide methods can use the stack again only once
            // AddHotspotEventListeners has run again.
            InterfaceExtension.GetHotspotsFromInterfaceManager = null;
            stack = null;
        }

        // Update is called once per frame
        void Update()
        {
            // Mouse hover handling runs only on non-controller builds, and only when sequence
            // mode, flutenoseActive, the tutorial screen and loading are all off. When any of
            // those is on, a non-controller build just hides the tag bubble. Controller builds
            // leave bubbles to the extension's selection events.
            if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion &&
                !SeldevexContainer.GetTheSeldevex().SeqModeON &&
                !flutenoseActive &&
                !SeldevexContainer.GetTheSeldevex().actTutorialHandler.isScreenActive &&
                !GC.IsLoading)
            {
                OnMouseMove();
                // The screen mouse position goes through the main camera into world space, then
                // into MGcontainer's local space, where the interactive areas are tested.
                touchPos = MGcontainer.InverseTransformPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                // Hover bubbles appear only when no context menu is open, the skip button is
                // hidden and dialogue mode is off. Otherwise the bubble is removed.
                if (actCM == null && !GC.ActInterface.skipButton.gameObject.activeSelf && !GC.ActInterface.dialogeModeOn)
                {
                    // While the long-press highlights are shown and no item is dragged, hovering
                    // shows no single bubble.
                    if (animating && !GC.ActInterface.actItemCont.dragging)
                    {
                        RemoveActTagBubble();
                    }
                    else
                    {
                        //Get info about current mouse position
                        if (GC.ActLS != null && GC.ActLS.ActScriptHandler != null)
                        {
                            if (GC.ActLS.ActScriptHandler.SeqModeOn)
                            {
                                GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActTagBubble();
                            }
                            // While a script runs, or while the lower interface is open and no
                            // item is dragged, hovering shows nothing and the frame ends early.
                            if (GC.ActLS.ActScriptHandler.HandlingScript || (lowerInterfaceShows && !GC.ActInterface.actItemCont.dragging))
                            {
                                RemoveActTagBubble();
                                return;
                            }
                        }

                        // CheckTouchForInteractiveArea returns only active areas, so a non-null
                        // result here is always active.
                        InteractiveArea iA = CheckTouchForInteractiveArea(touchPos);
                        if (iA != null)
                        {
                            // The area stored as the location screen's TouchedIA, set when a tap
                            // or controller opens its context menu, gets no hover bubble.
                            if (iA != GC.ActLS.TouchedIA && iA.isActive)
                            {
                                //Is there a active area
                                if (iA.isActive)
                                {
                                    //Is the tag for the touched area visible?
                                    if (iA.UID == ActTagBubbleID)
                                    {
                                        //Show hotspots if the hotspot are not visible
                                        if (!ActTagBubble)
                                        {
                                            RemoveActTagBubble();
                                            ShowTagBubbleAtGivenIA(iA);
                                        }
                                    }
                                    else
                                    {
                                        //remove old bubble
                                        RemoveActTagBubble();
                                        //Get the correct tagbubble to show
                                        ShowTagBubbleAtGivenIA(iA);
                                    }
                                }
                                else
                                {
                                    RemoveActTagBubble();
                                    GC.ActLS.TouchedIA = null;
                                }
                            }
                        }
                        else
                        {
                            // The pointer is over no active area. Highlight animations end unless
                            // an item is being dragged, so hotspots stay visible during a drag.
                            if (!GC.ActInterface.actItemCont.dragging)
                            {
                                RemoveAllHotspots();
                            }
                            RemoveActTagBubble();
                        }
                    }
                }
                else
                {
                    RemoveActTagBubble();
                }
            }
            else if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                RemoveActTagBubble();
            }
        }
        private void ShowSettings(Event e)
        {
            GC.ActInterface.TriggerShowSettings();
        }
        //Mouse move
        public void OnMouseMove()
        {
            if (Input.mousePosition.x == 0 && Input.mousePosition.y == 0)
            {
                return;
            }
            //Dont run mousemove if a text is animating
            if (GameContainer.GetGC().ActInterface.skipButton.gameObject.activeSelf)
            {
                return;
            }
        }
        // Input MGMT
        public void TouchBegan()
        {
            // A press is ignored on controller builds, in sequence mode or while flutenoseActive.
            // Otherwise it closes any open context menu and marks through exitCM that this press
            // only closed it.
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion || SeldevexContainer.GetTheSeldevex().SeqModeON || flutenoseActive)
            {
                return;
            }
            touching = true;
            GC.ActInterface.actItemCont.dragging = false;
            if (actCM != null)
            {
                RemoveActCM();
                exitCM = true;
                GameContainer.GetGC().ActLS.TouchedIA = null;
            }
            // Started by name so TouchEnded can stop it with StopCoroutine("GlowCheck"). If the
            // press lasts 0.5 seconds, the coroutine shows all active hotspots and the press
            // becomes a long press.
            StartCoroutine("GlowCheck");
        }
        public void TouchEnded()
        {
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                return;
            }
            if (!touching)
            {
                return;
            }
            touching = false;
            // Stopping GlowCheck before its wait ends means a short tap never shows the
            // highlights.
            StopCoroutine("GlowCheck");
            // Highlights are up, so this was a long press: only the highlights are hidden, and no
            // walk or menu follows.
            if (animating)
            {
                RemoveAllHotspots();
                return;
            }
            // This press only closed a context menu in TouchBegan, so it ends here.
            if (exitCM)
            {
                exitCM = false;
                return;
            }
            if (GC.ActLS.ActScriptHandler.HandlingScript)
            {
                return;
            }
            // Uses touchPos from the last Update rather than reading the mouse again. All bubbles,
            // menus and highlights are cleared before the tap is acted on.
            InteractiveArea touchedIA = CheckTouchForInteractiveArea(touchPos);
            activeIA = touchedIA;
            RemoveActTagBubble();
            RemoveActCM();
            RemoveAllHotspots();
            // No area under the tap means a walk to the tapped point. The area check returns only
            // active areas and animating was handled above, so exactly one of this walk or the
            // context menu below happens.
            if (touchedIA == null || !touchedIA.isActive || animating)
            {
                GC.ActLS.HandleTapOnWalkAreaImmedeately(touchPos);
            }

            if (touchedIA != null)
            {
                AddNewCMForGivenIA(touchedIA);
                // Setting TouchedIA stops Update from showing a hover bubble over this area while
                // its menu is open.
                GC.ActLS.TouchedIA = touchedIA;
                GC.ActLS.ActingIA = touchedIA;
            }
        }
        /// <summary>
        /// Ends a press that dropped a dragged item. The item is used on the active area under the
        /// last touchPos, and TouchedIA is cleared in every case. Clearing touching makes a
        /// following TouchEnded return early, so the drop is not also handled as a tap.
        /// </summary>
        public void OnDrop()
        {
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                return;
            }
            if (!touching)
            {
                return;
            }
            touching = false;
            InteractiveArea _iA = CheckTouchForInteractiveArea(touchPos);
            //And if that Iarea exists and is active, launch the reaction to it
            if (_iA != null && _iA.isActive)
            {
                GC.ActLS.HandleInteractiveArea(_iA, GC.ActInterface.actItemCont.itemA.actItem);
            }
            if (animating)
            {
                RemoveAllHotspots();
            }
            GameContainer.GetGC().ActLS.TouchedIA = null;
        }
        public void HandleItemHotspotCombination(Vector2 pos)
        {
            // pos is a world position, converted into SceneCanvas local space before the hit test.
            InteractiveArea _iA = CheckTouchForInteractiveArea(SceneCanvas.transform.InverseTransformPoint(pos));

            if (_iA != null && _iA.isActive)
            {
                // The item is used unless both the global sequence mode and the script handler's
                // sequence mode are on.
                if (!SeldevexContainer.GetTheSeldevex().SeqModeON || !GC.ActLS.ActScriptHandler.SeqModeOn)
                {
                    GC.ActLS.HandleInteractiveArea(_iA, GC.ActInterface.actItemCont.itemA.actItem);
                }
            }
        }
        //New interface shit
        public void ToggleUpperInterface()
        {
            // Toggling does nothing during a dialogue or while flutenoseActive. Otherwise it
            // switches between HideUpperInterface and ShowUpperInterface based on
            // upperInterfaceShows.
            Debug.Log("Toggle Upper Called");
            //IF THE DIALOG BUTTON IS SHOWN we don't want to see the the Upper UP!->
            if (GameContainer.GetGC().ActLS.DialogManager.IsDialog)
            {
                return;
            }
            //IF FLUTENOSE TIMER IS ON WE CANT ACTIVATE STUFF
            if (flutenoseActive)
            {
                return;
            }
            //New Mechanismn for showing buttons
            if (upperInterfaceShows)
            {
                HideUpperInterface();
            }
            else
            {
                ShowUpperInterface();
            }
        }

        /// <summary>
        /// Mirrors ToggleUpperInterface for the lower container. ShowLowerInterface adds its own
        /// location and flutenoseActive checks on top.
        /// </summary>
        public void ToggleLowerInterface()
        {
            //IF THE DIALOG BUTTON IS SHOWN we don't want to see the the Lower UP!->
            if (GameContainer.GetGC().ActLS.DialogManager.IsDialog)
            {
                return;
            }
            //IF FLUTENOSE TIMER IS ON WE CANT ACTIVATE STUFF
            if (flutenoseActive){
                return;
            }
            //New Mechanismn for showing buttons
            if (lowerInterfaceShows){
                HideLowerInterface();
            }
            else{ 
                ShowLowerInterface();
            }
        }

        /// <summary>
        /// Slides the upper container back to its rest position (0, 0) and lets the black bar catch
        /// raycasts again. On non-mobile the trigger object is re-enabled. Calling it while already
        /// hidden does nothing.
        /// </summary>
        public void HideUpperInterface()
        {
            Debug.Log("HideUpper called");
            if (upperInterfaceShows)
            {
                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    UpperContainerTrigger.gameObject.SetActive(true);
                }
                upperInterfaceShows = false;
                UpperContainer.anchoredPosition = new Vector2(0, 0);
                upperBlackbar.raycastTarget = true;
            }
        }
        /// <summary>
        /// Moves the upper container 126 units down from rest and stops the black bar from taking
        /// raycasts. On non-mobile the trigger is disabled while the container shows. Calling it
        /// while already shown does nothing.
        /// </summary>
        public void ShowUpperInterface()
        {
            Debug.Log("ShowUpper called");
            if (!upperInterfaceShows)
            {
                if(!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    UpperContainerTrigger.gameObject.SetActive(false);
                }
                upperInterfaceShows = true;
                UpperContainer.anchoredPosition = new Vector2(0, -126f);
                upperBlackbar.raycastTarget = false;
            }
        }
        public void DeactivateLowerInterfaceHider()
        {
        } 
        public void ActivateLowerInterfaceHider ()
        {
        }
        /// <summary>
        /// Returns without change in the location with lsID "LS205" and while flutenoseActive. When
        /// shown, the container sits 126 units up, the inventory is marked as up, any context menu
        /// closes and TouchedIA is cleared.
        /// </summary>
        public void ShowLowerInterface()
        {
            Debug.Log("show lower interface called:" + lowerInterfaceShows);
            if (GameContainer.GetGC().ActLS.lsID == "LS205")
            {
                return;
            }
            //IF FLUTENOSE TIMER IS ON WE CANT ACTIVATE STUFF
            if (flutenoseActive){
                return;
            }
            if (!lowerInterfaceShows)
            {
                Debug.Log("try to show lower interface");
                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    LowerContainerTrigger.gameObject.SetActive(false);
                }
                lowerInterfaceShows = true;
                LowerContainer.anchoredPosition = new Vector2(0f, 126f);
                lowerBlackBar.raycastTarget = false;
                Debug.Log("loweInterfaceShows:" + lowerInterfaceShows);
                GC.ActInterface.inventoryIsUp = true;
                RemoveActCM();
                GameContainer.GetGC().ActLS.TouchedIA = null;
            }
        }
        //Lower container is up for the Inventory
        public void ShowLowerInterfaceForInventory()
        {
            // Besides the slide-up, this zeroes axis movement, selects the first item and pushes
            // the inventory input map. The whole block runs only while the inventory is not up, so
            // the map is pushed once per opening. When the user did not open the inventory,
            // InterfaceContainer's HideInventoryDelayed runs as a coroutine on this object.
            if (GameContainer.GetGC().ActLS.lsID == "LS205"){
                return;
            }
            GameContainer.GetGC().ActLS.HandleAxisMovement(Vector2.zero);
            InterfaceContainer iC = GC.ActInterface;
            if (!iC.inventoryIsUp)
            {
                if (!iC.UserActivatedInverntory)
                {
                    StartCoroutine(iC.HideInventoryDelayed());
                }
                LowerContainer.anchoredPosition = new Vector2(0f, 126f);
                lowerBlackBar.raycastTarget = false;
                iC.actItemCont.SelectFirstItem();

                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    LowerContainerTrigger.gameObject.SetActive(false);
                }
                iC.inventoryIsUp = true;
                lowerInterfaceShows = true;
                RemoveActCM();
                stack.Push(InputMaps.INVENTORY_CONTROLS);
            }
        }

        //Lower container is up for the Hotspots
        public void ShowLowerInterfaceForHotspots()
        {
            // Same slide-up as the inventory variant, but with no item selection, axis reset or
            // input map push.
            InterfaceContainer iC = GC.ActInterface;

            if (!iC.inventoryIsUp)
            {
                LowerContainer.anchoredPosition = new Vector2(0f, 126f);
                lowerBlackBar.raycastTarget = false;
                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    LowerContainerTrigger.gameObject.SetActive(false);
                }
                iC.inventoryIsUp = true;
                lowerInterfaceShows = true;
                RemoveActCM();
            }
        }
        /// <summary>
        /// All three hide variants do nothing while InventoryBusy is set. Otherwise they return the
        /// container to (0, 0) and let the black bar take raycasts again. This one also closes any
        /// context menu.
        /// </summary>
        public void HideLowerInterface()
        {
            Debug.Log("HideLowerInterface!");
            InterfaceContainer iC = GameContainer.GetGC().ActInterface;

            if (iC != null && !iC.InventoryBusy)
            {
                LowerContainer.anchoredPosition = new Vector2(0f, 0f);
                lowerBlackBar.raycastTarget = true;
                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    LowerContainerTrigger.gameObject.SetActive(true);
                }
                iC.inventoryIsUp = false;
                lowerInterfaceShows = false;
                RemoveActCM();
            }
        }
        public void HideLowerInterfaceForInventory()
        {
            Debug.Log("HideLowerInterface for inventory");
            InterfaceContainer iC = GameContainer.GetGC().ActInterface;

            if (iC != null && !iC.InventoryBusy)
            {
                LowerContainer.anchoredPosition = new Vector2(0f, 0f);
                lowerBlackBar.raycastTarget = true;
                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    LowerContainerTrigger.gameObject.SetActive(true);
                }
                iC.inventoryIsUp = false;
                lowerInterfaceShows = false;
                // Pops only when the top map set contains the Inventory map, so it removes the map
                // pushed by ShowLowerInterfaceForInventory and leaves any other map on top in
                // place.
                if (stack.HasElements() && stack.GetCurrentElement().ContainsMap("Inventory"))
                {
                    stack.Pop();
                }
            }
        }
        /// <summary>
        /// Leaves the context menu and the input stack unchanged.
        /// </summary>
        public void HideLowerInterfaceForHotspots()
        {
            Debug.Log("HideLowerInterface for hotspots");
            InterfaceContainer iC = GameContainer.GetGC().ActInterface;

            if (iC != null && !iC.InventoryBusy)
            {
                LowerContainer.anchoredPosition = new Vector2(0f, 0f);
                lowerBlackBar.raycastTarget = true;
                if (!SeldevexContainer.GetTheSeldevex().IsMobile)
                {
                    LowerContainerTrigger.gameObject.SetActive(true);
                }
                iC.inventoryIsUp = false;
                lowerInterfaceShows = false;
            }
        }
        public void ShowMobileButtons()
        {
        }
        public void HideMobileButtons()
        {
        }
        /// <summary>
        /// Returns null while paused, without a location screen, or with no interactive areas.
        /// Otherwise the areas are scanned in list order and the first active one that contains the
        /// point, or whose hotspotPoint equals it exactly, is returned; inactive matches are passed
        /// over. Example: with an inactive area at index 0 and an active one at index 1 both under
        /// the point, the area at index 1 is returned.
        /// </summary>
        public InteractiveArea CheckTouchForInteractiveArea(Vector2 givenPoint)
        {
            //Check if game is paused
            if (SeldevexContainer.GetTheSeldevex().isPaused)
            {
                return null;
            }
            if (GC.ActLS == null)
            {
                return null;
            }
            InteractiveArea returnIA = null;
            if (GC.ActLS.interactiveZoneList.Count < 1)
            {
                return null;
            }
            Vector2 touchPoint = givenPoint;
            for (int i = 0; i < GC.ActLS.interactiveZoneList.Count; i++)
            {
                InteractiveArea _iA = GC.ActLS.interactiveZoneList[i];
                // The exact hotspotPoint match finds an area from its hotspot's own coordinates,
                // even if that point lies outside the area's shape.
                if (_iA.ContainsPoint(touchPoint) || _iA.hotspotPoint == givenPoint)
                {
                    returnIA = _iA;
                    if (returnIA.isActive)
                    {
                        return returnIA;
                    }
                }
            }
            return null;
        }
        //check for Activ interaction
        public bool CheckForActCM()
        {
            if (actCM != null)
            {
                return true;
            }
            return false;
        }

        //Highlight setup
        public void SetupHighlightGlows()
        {
            // Creates new hotspot and tag lists and, for each interactive area, a hotspot, a
            // context menu and a tag bubble, all parented to SceneCanvas and left inactive.
            // ContextMenuArray gains one menu per area in the same order, which UpdateContextMenus
            // relies on.
            hotSpotArray = new List<Hotspot>();
            tagsArray = new List<TagBubble>();
            for (int i = 0; i < GC.ActLS.interactiveZoneList.Count; i++)
            {
                InteractiveArea iA = GC.ActLS.interactiveZoneList[i];
                //Create and position the hotspot
                Vector2 pos = iA.hotspotPoint;
                // A zero hotspot point is only logged, and the objects are still created at the
                // origin.
                if (pos == Vector2.zero)
                {
                    Debug.Log("CRITICAL ERROR! hotspot has no point! id " + iA.UID);
                    pos = Vector2.zero;
                }
                // Instantiated at pos and then parented to SceneCanvas; SetHotspot then receives
                // the same pos.
                GameObject newHotSpot = Instantiate(hotSpotGO, pos, Quaternion.identity);
                newHotSpot.transform.SetParent(SceneCanvas.transform);
                newHotSpot.name = "HotSpot-" + iA.UID;
                Hotspot hs = newHotSpot.GetComponent<Hotspot>();
                //Check if it's an exit
                if (iA.isAnExit)
                {
                    hs.SetHotspot(pos, device, HotspotType.EXIT);
                }
                else
                {
                    hs.SetHotspot(pos, device, HotspotType.NORMAL);
                }
                hs.SetInteractiveAreaID(iA.UID);
                // Hotspots start hidden. Only highlights, GlowCheck or a tag bubble show them
                // later.
                hs.gameObject.SetActive(false);
                hotSpotArray.Add(hs);
                hs.SetActiveState(iA.isActive);
                ////Set up the context menu
                GameObject contextMenu = Instantiate(contextMenuGO, Vector3.zero, Quaternion.identity);

                contextMenu.transform.SetParent(SceneCanvas.transform);
                TouchInterface.ContextMenu cM = contextMenu.GetComponent<TouchInterface.ContextMenu>();
                // The menu is placed at the hotspot point and set up with the area's description,
                // UID and interaction type. AddNewCMForGivenIA later finds it by that UID.
                contextMenu.GetComponent<RectTransform>().anchoredPosition = pos;
                cM.SetContextMenu(iA.description, iA.UID, iA.iaInteractionType);
                contextMenu.name = "CM-" + iA.description;
                contextMenu.SetActive(false);
                ContextMenuArray.Add(cM);
                //TAG
                contextMenu = Instantiate(tagGO, Vector3.zero, Quaternion.identity);
                contextMenu.transform.SetParent(SceneCanvas.transform);
                contextMenu.name = "HS-" + iA.description;
                TagBubble tag = contextMenu.GetComponent<TagBubble>();
                // The tag sits 60 units above the hotspot, and moves to 60 below when its world y
                // is zero or more. For a hotspot at (100, -20), the tag first goes to (100, 40),
                // then to (100, -80) if that check applies.
                tag.GetComponent<RectTransform>().anchoredPosition = pos + new Vector2(0, 60f);
                //Place tag beneath the Hotspot if tag goes outsid the screensizet
                if (tag.GetComponent<RectTransform>().position.y >= 0)
                {
                    tag.GetComponent<RectTransform>().anchoredPosition = pos + new Vector2(0, -60f);
                }
                tag.SetTagBubble(iA.description);
                contextMenu.SetActive(false);
                tagsArray.Add(tag);
            }
            // The location screen gets this same list object, not a copy.
            GC.ActLS.hotSpotArray = hotSpotArray;
        }
        //stuff for contextmenus
        public void UpdateContextMenus()
        {
            // Refreshes each menu's interaction type from the area at the same index, so menus and
            // areas must share one order. With no menus, nothing happens.
            if (ContextMenuArray.Count > 0)
            {
                for (int i = 0; i < GC.ActLS.interactiveZoneList.Count; i++)
                {
                    InteractiveArea iA = GC.ActLS.interactiveZoneList[i];
                    ContextMenuArray[i].UpdateContextMenu(iA.iaInteractionType);
                }
            }
        }
        //highlights for all hotspots
        IEnumerator GlowCheck()
        {
            // Waits 0.5 seconds, unless an item is dragged, in which case highlights appear at
            // once. Each hotspot's activated flag is first copied from the area with the matching
            // UID, and ShowHighlights later reuses these copied values.
            if (!GC.ActInterface.actItemCont.dragging)
            {
                yield return new WaitForSeconds(0.5f);
            }
            // If highlights are already up, nothing is shown again.
            if (!animating)
            {
                for (int i = 0; i < hotSpotArray.Count; i++)
                {
                    for (int j = 0; j < GC.ActLS.interactiveZoneList.Count; j++)
                    {
                        if (GC.ActLS.interactiveZoneList[j].UID == hotSpotArray[i].interactiveAreaID)
                        {
                            hotSpotArray[i].activated = GC.ActLS.interactiveZoneList[j].isActive;
                        }
                    }
                    if (hotSpotArray[i].activated)
                    {
                        hotSpotArray[i].gameObject.SetActive(true);
                        hotSpotArray[i].StartAnimation();
                    }
                }
                animating = true;
            }
            yield return null;
        }
        public void AddNewCMForGivenIA(InteractiveArea gIA)
        {
            // Scans every menu without stopping, so if several menus share one UID the last one
            // wins. If none matches, an error is logged and actCM keeps its previous value.
            bool contextMenuFound = false;
            for (int i = 0; i < ContextMenuArray.Count; i++)
            {
                if (ContextMenuArray[i].ID == gIA.UID)
                {
                    actCM = ContextMenuArray[i];
                    contextMenuFound = true;
                }
            }
            if (contextMenuFound)
            {
                actCM.gameObject.SetActive(true);
                actCM.StartFadeIn();
                CheckCMPosition(actCM);
            }
            else
            {
                Debug.LogError("Can't find the context menu for the given interactive area");
            }
        }

        public void CheckCMPosition(ContextMenu gCM)
        {
        }
        /// <summary>
        /// Ends the animation of every hotspot only while highlights are up, then clears animating.
        /// The hotspot objects themselves stay active.
        /// </summary>
        public void RemoveAllHotspots()
        {
            for (int i = 0; i < hotSpotArray.Count; i++)
            {
                if (animating)
                {
                    hotSpotArray[i].EndAnimation();
                }
            }
            animating = false;
        }
        public void RemoveActCM()
        {
            // Closing a menu also ends any highlights. With no open menu, nothing happens.
            if (actCM != null)
            {
                actCM.gameObject.SetActive(false);
                actCM = null;
                RemoveAllHotspots();
            }
        }
        //TAGBUBBLES
        public void ShowTagBubbleAtGivenIA(InteractiveArea gIA)
        {
            // Null or inactive areas show nothing. Otherwise the current bubble is removed first.
            // The tag and hotspot whose index matches the area's UID are then shown, with alpha
            // reset to 1 in case a smooth fade left it at 0, and recorded as the current bubble.
            if (gIA != null && gIA.isActive)
            {
                RemoveActTagBubble();
                for (int i = 0; i < hotSpotArray.Count; i++)
                {
                    if (hotSpotArray[i].interactiveAreaID == gIA.UID)
                    {
                        tagsArray[i].gameObject.SetActive(true);
                        tagsArray[i].canvasGroup.alpha = 1f;
                        hotSpotArray[i].gameObject.SetActive(true);
                        hotSpotArray[i].StartAnimation();
                        foundHotspot = hotSpotArray[i];
                        ActTagBubble = tagsArray[i];
                        ActTagBubbleID = gIA.UID;
                    }
                }
            }
        }
        /// <summary>
        /// Same as ShowTagBubbleAtGivenIA, except the previous hotspot only loses its highlight and
        /// keeps animating, because RemoveActTagBubbleWithoutHotspot is used.
        /// </summary>
        public void ShowTagBubbleAtGivenIAWithoutRemovingHotspot(InteractiveArea gIA)
        {
            if (gIA.isActive)
            {
                RemoveActTagBubbleWithoutHotspot();
                for (int i = 0; i < hotSpotArray.Count; i++)
                {
                    if (hotSpotArray[i].interactiveAreaID == gIA.UID)
                    {
                        tagsArray[i].gameObject.SetActive(true);
                        tagsArray[i].canvasGroup.alpha = 1f;
                        hotSpotArray[i].gameObject.SetActive(true);
                        hotSpotArray[i].StartAnimation();
                        foundHotspot = hotSpotArray[i];
                        ActTagBubble = tagsArray[i];
                        ActTagBubbleID = gIA.UID;
                    }
                }
            }
        }
        //Controls
        public void ShowTagBubbleAtGivenHotspot(Vector2 pos)
        {
            // pos is converted from world into SceneCanvas space before the hit test.
            // ShowTagBubbleAtGivenIA then shows nothing for a null result.
            InteractiveArea _iA = CheckTouchForInteractiveArea(SceneCanvas.transform.InverseTransformPoint(pos));
            ShowTagBubbleAtGivenIA(_iA);
        }
        public void RemoveActTagBubble()
        {
            // While an item is dragged, the found hotspot keeps its highlight, animation and
            // reference, so a later call after the drag still ends them.
            if (ActTagBubble != null)
            {
                if (ActTagBubble.gameObject.activeSelf)
                {
                    ActTagBubble.gameObject.SetActive(false);
                }
                if (foundHotspot != null && !GC.ActInterface.actItemCont.dragging)
                {
                    foundHotspot.EndHighlight();
                    foundHotspot.EndAnimation();
                    foundHotspot = null;
                }
                ActTagBubble = null;
            }
        }
        /// <summary>
        /// Keeps foundHotspot and its animation; only its highlight ends.
        /// </summary>
        public void RemoveActTagBubbleWithoutHotspot()
        {
            if (ActTagBubble != null)
            {
                if (ActTagBubble.gameObject.activeSelf)
                {
                    ActTagBubble.gameObject.SetActive(false);
                }
                if (foundHotspot != null)
                {
                    foundHotspot.EndHighlight();
                }
                ActTagBubble = null;
            }
        }
        public void RemoveActTagBubbleSmooth()
        {
            // Fades the bubble's CanvasGroup to 0 over 0.25 seconds with DOTween and deactivates
            // it on completion. ActTagBubble is not cleared, and the show methods set alpha back
            // to 1.
            if (ActTagBubble != null && ActTagBubble.gameObject.activeSelf)
            {
                ActTagBubble.GetComponent<CanvasGroup>().DOFade(0f, 0.25f).OnComplete(FadeOutComplete);
            }
        }
        private void FadeOutComplete()
        {
            // Deactivates whichever bubble is current when the fade ends, which may be a bubble
            // shown after the fade began.
            if (ActTagBubble == null)
            {
                return;
            }
            ActTagBubble.gameObject.SetActive(false);
        }
        //FEEDBACK ICONS
        public void ShowFeedbackWithType(Feedback gFeedbackType, InteractiveArea gArea) {
            ShowFeedbackWithTypeAtPos(gFeedbackType, gArea.hotspotPoint);
        }
        public void ShowFeedbackWithTypeAtPos(Feedback gType, Vector2 gPos, GameObject parent = null, float destroyAfter = 1) {
            //Handle walk feedback
            if (gType == Feedback.WALK_FEEDBACK) {
                if (actWalkFeedback != null) {
                    Destroy(actWalkFeedback);
                    actWalkFeedback = null;
                }
                actWalkFeedback = Instantiate(walkFeedbackGO, gPos, Quaternion.identity);
                actWalkFeedback.transform.SetParent(SceneCanvas.transform);
                actWalkFeedback.transform.SetAsLastSibling();
                actWalkFeedback.transform.localPosition = new Vector3(gPos.x, gPos.y, -2001);
            }
            else {
                //Handle other feedback
                if (actActFeed == null) {
                    GameObject actionFeedback = Instantiate(actionFeedbackGo, Vector3.zero, Quaternion.identity);
                    actActFeed = actionFeedback.GetComponent<ActionFeedback>();
                }
                if (parent)
                {
                    actActFeed.transform.SetParent(parent.transform);
                    actActFeed.transform.position = Vector2.zero;
                    actActFeed.x = 50;
                    actActFeed.y = 0;
                }
                else
                {
                    actActFeed.transform.SetParent(SceneCanvas.transform);
                    actActFeed.transform.position = gPos;
                    actActFeed.x = gPos.x;
                    actActFeed.y = gPos.y;
                }
                actActFeed.destroyAfter = destroyAfter;
                actActFeed.gameObject.SetActive(true);
                actActFeed.SetActionFeedback(gType, false, false);
                // The icon's iconCanBeKilled event calls DestroyIcon, which removes this listener
                // again.
                actActFeed.AddEventListener<Event>("iconCanBeKilled", DestroyIcon);
                actActFeed.transform.SetAsLastSibling();
            }
        }
        /// <summary>
        /// The preview places the icon by anchoredPosition at the area's hotspot point and
        /// initialises it with InitPreviewWithID instead of SetActionFeedback.
        /// </summary>
        private void ShowFeedbackPreviewWithType(Feedback gFeedbackType, InteractiveArea gArea) {
            if (actActFeed == null) {
                GameObject actionFeedback = Instantiate(actionFeedbackGo, Vector3.zero, Quaternion.identity);
                actionFeedback.transform.SetParent(SceneCanvas.transform);
                actActFeed = actionFeedback.GetComponent<ActionFeedback>();
            }
            actActFeed.gameObject.SetActive(true);
            actActFeed.InitPreviewWithID(gFeedbackType);
            actActFeed.GetComponent<RectTransform>().anchoredPosition = gArea.hotspotPoint;
            actActFeed.AddEventListener<Event>("iconCanBeKilled", DestroyIcon);
        }
        /// <summary>
        /// Removes the listener, fades out the current tag bubble, clears feedbackshowing and
        /// dispatches EVENT_TYPE_FEEDBACK_REMOVED to this object's listeners.
        /// </summary>
        public void DestroyIcon(Event e) {
            actActFeed.RemoveListener<Event>("iconCanBeKilled", DestroyIcon);
            RemoveActTagBubbleSmooth();
            feedbackshowing = false;
            Event newEvent = new Event(EVENT_TYPE_FEEDBACK_REMOVED, false, null);
            DispatchEvent(newEvent);
        }
        //SELECTION HIGHLIGHTS
        public void ShowHighlights()
        {
            // Uses each hotspot's activated flag as GlowCheck last copied it, without reading the
            // areas again. Does nothing while highlights are already up.
            if (!animating)
            {
                for (int i = 0; i < hotSpotArray.Count; i++)
                {
                    Hotspot hotspot = hotSpotArray[i];
                    if (hotspot.activated)
                    {
                        hotspot.gameObject.SetActive(true);
                        hotspot.StartAnimation();
                    }
                }
                animating = true;
            }
        }
        /// <summary>
        /// Shows only the given hotspots, but sets animating just like ShowHighlights, so
        /// RemoveAllHotspots later ends the animation on every hotspot in hotSpotArray.
        /// </summary>
        public void ShowCertainHighlights(List<Hotspot> hotspots)
        {
            if (!animating) {
                for (int i = 0; i < hotspots.Count; i++) {
                    Hotspot hotspot = hotspots[i];
                    if (hotspot.activated) {
                        hotspot.gameObject.SetActive(true);
                        hotspot.StartAnimation();
                    }
                }
                animating = true;
            }
        }
        public void HideHighlights()
        {
            if (animating)
            {
                RemoveAllHotspots();
            }
        }
        /// <summary>
        /// If a hotspot is already tied to the bubble, that one keeps animating and only loses its
        /// highlight. Otherwise the full show path runs.
        /// </summary>
        public void SelectHotspot(Hotspot hotspot) {
            hotspot.StartHighlight();
            if (foundHotspot) {
                ShowTagBubbleAtGivenIAWithoutRemovingHotspot(
                    GetInteractiveAreaOfHotspot(hotspot));
            } else {
                ShowTagBubbleAtGivenIA(
                    GetInteractiveAreaOfHotspot(hotspot));
            }

        }
        /// <summary>
        /// Removing the bubble also ends the found hotspot's highlight and animation, unless an
        /// item is dragged.
        /// </summary>
        public void DeselectHotspot(Hotspot hotspot) {
            hotspot.EndHighlight();
            RemoveActTagBubble();
        }
        /// <summary>
        /// Controller counterpart of the tap path in TouchEnded. For a hotspot with a known area,
        /// it removes the bubble, opens that area's menu and records the area on the location
        /// screen. A hotspot with no matching area does nothing.
        /// </summary>
        public void ShowCMForHotspot(Hotspot hotspot) {
            InteractiveArea touchedIA = GetInteractiveAreaOfHotspot(hotspot);

            if (touchedIA != null) {
                //Hide the tag bubble
                RemoveActTagBubble();

                //Show the CM for this iA
                activeIA = touchedIA;
                AddNewCMForGivenIA(touchedIA);
                GC.ActLS.TouchedIA = touchedIA;
                GC.ActLS.ActingIA = touchedIA;
                GC.ActLS.actInterfaceManager.activeIA = touchedIA;
            }
        }
        public void CloseCMForHotspot(Hotspot hotspot) {
            RemoveActCM();
        }
        /// <summary>
        /// Returns the first area whose UID equals the hotspot's interactiveAreaID. Returns null
        /// for a missing or empty list, or when nothing matches.
        /// </summary>
        private InteractiveArea GetInteractiveAreaOfHotspot(Hotspot hotspot) {
            InteractiveArea interactiveArea = null;
            List<InteractiveArea> iaList = GC.ActLS.interactiveZoneList;
            if (iaList != null && iaList.Count > 0) {
                for (int i = 0; i < iaList.Count; i++) {
                    InteractiveArea iA = iaList[i];
                    if (hotspot.interactiveAreaID == iA.UID) {
                        interactiveArea = iA;
                        break;
                    }
                }
            }
            return interactiveArea;
        }

        /// <summary>
        /// Nothing happens in a close-up or in sequence mode. When StartSelection returns false,
        /// the next character is picked directly. When it returns true, the current character stops
        /// walking, hotspots are hidden, changeCharacterMode is set and the lower interface is
        /// shown.
        /// </summary>
        public void ChangeCharacter() {
            if (GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp || SeldevexContainer.GetTheSeldevex().SeqModeON) {
                return;
            }
            if (!changeCharacterButton.StartSelection()) {
                string newCharacterId = string.Empty;

                PlayerSprite robert = GameContainer.GetGC().ActLS.robert;
                PlayerSprite laura = GameContainer.GetGC().ActLS.laura;
                PlayerSprite hack = GameContainer.GetGC().ActLS.hack;

                // A character is available when its sprite exists and ActivationLocked is false.
                // From CH_00 the order tried is CH_20 then CH_10; from CH_10 it is CH_20 then
                // CH_00; from any other ID it is CH_00 then CH_10. Example: from CH_10, with CH_20
                // locked and CH_00 available, CH_00 is chosen. If none is available,
                // newCharacterId stays empty and is still passed on.
                switch (GC.ActLS.actPlayer.objectID)
                {
                    case "CH_00":
                        if (hack != null && hack.ActivationLocked == false)
                        {
                            newCharacterId = "CH_20";
                        }
                        else if (laura != null && laura.ActivationLocked == false)
                        {
                            newCharacterId = "CH_10";
                        }
                        break;
                    case "CH_10":
                        if (hack != null && hack.ActivationLocked == false)
                        {
                            newCharacterId = "CH_20";
                        }
                        else if (robert != null && robert.ActivationLocked == false)
                        {
                            newCharacterId = "CH_00";
                        }
                        break;
                    default:
                        if (robert != null && robert.ActivationLocked == false)
                        {
                            newCharacterId = "CH_00";
                        }
                        else if (laura != null && laura.ActivationLocked == false)
                        {
                            newCharacterId = "CH_10";
                        }
                        break;
                }
                InterfaceExtension.HideAllHotspots();
                GC.ActLS.ChangePlayerCharacter(newCharacterId, true, false);
            }
            else
            {
                GC.ActLS.actWalkContainer.StopCharacter(GC.ActLS.actPlayer.objectID);
                InterfaceExtension.HideAllHotspots();
                changeCharacterMode = true;
                ShowLowerInterface();
            }
        }
        public void StopCharacterChange() {
            changeCharacterButton.StopCharacterChange();
        }
        public void SetCharacterButton()
        {
            changeCharacterButton.SetCharacterButtons();
        }

        /// <summary>
        /// Both trigger objects follow on. On mobile, the EventTrigger components on both
        /// containers are also destroyed, and nothing here adds them back.
        /// </summary>
        public void SetTouchTriggers(bool on)
        {
            LowerContainerTrigger.gameObject.SetActive(on);
            UpperContainerTrigger.gameObject.SetActive(on);

            if (SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                if (UpperContainer.GetComponent<EventTrigger>())
                {
                    Destroy(UpperContainer.GetComponent<EventTrigger>());
                }

                if (LowerContainer.GetComponent<EventTrigger>())
                {
                    Destroy(LowerContainer.GetComponent<EventTrigger>());
                }
            }
        }
    }
}
