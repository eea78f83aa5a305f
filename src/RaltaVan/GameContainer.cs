/*
 * Keeps one persistent game container that loads location screens as Unity scenes and runs the
 * fade-to-black handover between them. CreateAndAddGameContainer registers the instance in TheGC.
 * CompleteHandler runs Setup, which loads the first screen unless restoring from a file, and then
 * announces readiness. OnLevelWasLoaded binds each newly loaded scene's screen and interface. A
 * scene change starts in RecieveChangeSceneEvent, which fades the screen to black. SwitchScene
 * then shows a loading screen and loads the target, and OnLSLoaded fades back in until
 * FadeFromBlackFinished clears IsLoading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Interface.Inventory;
using RaltaVan.LocationScreen;
using RaltaVan.Screen;
using RaltaVan.Sound;
using Object = UnityEngine.Object;
using Event = RaltaVan.Events.Event;

namespace RaltaVan
{
    public class GameContainer : SeldevexSprite
    {
        /// <summary>
        /// Device codes; new containers start as DEVICE_IPAD, and SetDevice may overwrite Device.
        /// </summary>
        public const int DEVICE_IPAD = 3;
        public const int DEVICE_RETINA = 2;
        public const int DEVICE_IPHONE = 1;
        public const int DEVICE_4INCH = 4;

        public const string EVENT_TYPE_REQUEST_SAVESTATE = "plsSaveState";
        /// <summary>
        /// Dispatched by CompleteHandler once Setup has run.
        /// </summary>
        public const string EVENT_TYPE_LOADED_STUFF = "engineReady";
        public const string EVENT_TYPE_AFTER_FADE_SCRIPT_FINISHED = "afterfadescriptfinished";

        /// <summary>
        /// Set by CreateAndAddGameContainer, so each new container replaces the previous reference;
        /// GetGC returns it.
        /// </summary>
        public static GameContainer TheGC;
        private SeldevexSprite lsHolder;
        /// <summary>
        /// The location screen of the current scene, found in OnLevelWasLoaded. It is null after
        /// CleanUpActLS until the next scene binds, and stays null if a loaded scene has no object
        /// tagged LocationScreen.
        /// </summary>
        public RaltaVan.LocationScreen.LocationScreen ActLS;
        public RaltaVan.Interface.InterfaceContainer ActInterface;
        /// <summary>
        /// Target chosen in RecieveChangeSceneEvent and loaded later by SwitchScene; "lastLS" has
        /// already been resolved to LastLSID when stored here.
        /// </summary>
        private string toLoadScene;
        /// <summary>
        /// Id of the screen left by the most recent switch, so a change-scene request for "lastLS"
        /// returns there. On the very first load it equals the id being loaded.
        /// </summary>
        public string LastLSID;
        /// <summary>
        /// Entry point handed to ActLS.SaveEntryPoint after loading: either a named point or a
        /// "Pos_x:y" string built by SetLastEntryPointID.
        /// </summary>
        public string LastEntryPointID;
        private Vector2 lastPlayerPos;
        public int Device;
        public int ActHintStep;
        private Vector2 loadedPlayerPos;
        /// <summary>
        /// Id of the screen being loaded, applied to the new LocationScreen in OnLevelWasLoaded.
        /// </summary>
        private string ActLSID;
        public StandardQuoteHandler ActStandardQuoteHandler;
        private bool loadingFromFile;
        /// <summary>
        /// True from creation, and from each change-scene request, until FadeFromBlackFinished ends
        /// the fade-in.
        /// </summary>
        public bool IsLoading;
        public LoadingScreen actLoadingScreen;
        /// <summary>
        /// Holds the single screen fade; every new fade kills the previous tween first so two
        /// tweens never drive ScreenHider.alpha together.
        /// </summary>
        Tweener screenHideTweener;
        int touchCatcherCount;
        GameObject _loadingScreenPrefab;

        private GameContainer(bool gFromFile = false)
        {
        }

        private GameContainer()
        {
        }

        /// <summary>
        /// Unity components must come from AddComponent, not the private constructors. The prefab
        /// passed here is instantiated by LoadLSWithIDAndEntryPointID, LoadLSWithIDAndLastPoint and
        /// SwitchScene. The instance becomes TheGC and starts with IsLoading true.
        /// </summary>
        public static GameContainer CreateAndAddGameContainer(GameObject owner, GameObject locationScreenPrefab, bool gFromFile = false)
        {
            GameContainer gc = owner.AddComponent<GameContainer>();
            gc.InitContainer();
            gc.loadingFromFile = gFromFile;
            gc.Device = DEVICE_IPAD;
            gc.ActHintStep = -1;
            gc._loadingScreenPrefab = locationScreenPrefab;
            TheGC = gc;
            gc.IsLoading = true;
            return gc;
        }

        /// <summary>
        /// Waits on each request in list order, so onComplete runs once, after all have finished.
        /// Requests that produced no asset are left out, and the elapsed time is logged.
        /// </summary>
        IEnumerator LoadAssets<T>(List<ResourceRequest> assetsRequests, Action<List<T>> onComplete) where T : UnityEngine.Object
        {
            var starttime = Time.time;
            var assets = new List<T>();

            foreach (var request in assetsRequests)
            {
                yield return request;
                if (request.asset)
                {
                    assets.Add(request.asset as T);
                }
            }
            print(Extensions.F("Loaded assetsin {0}s", Time.time - starttime));
            onComplete(assets);
        }

        /// <summary>
        /// Reads the folder's "contents" text asset as a ';'-separated list of names and starts one
        /// async load per name without waiting. For "a;b" in folder "UI" it requests "UI/a" and
        /// "UI/b"; LoadAssets collects the results.
        /// </summary>
        List<ResourceRequest> LoadAllAsync<T>(string folder) where T : UnityEngine.Object
        {
            var result = new List<ResourceRequest>();
            TextAsset mapping = Resources.Load<TextAsset>(folder + "/contents");
            foreach (string line in mapping.text.Split(';'))
            {
                result.Add(Resources.LoadAsync<T>(folder + "/" + line));
            }

            return result;
        }

        /// <summary>
        /// Shared data singletons are fetched before any screen loads. When loadingFromFile is true
        /// no screen is loaded here; otherwise a fresh game starts at LS00, entry point EN_00.10.
        /// </summary>
        private void Setup()
        {
            InterfaceGlobalData.GetSharedGameDataInstance();
            GameObjectDataContainer.GetSharedDataInstance();
            if (!loadingFromFile)
            {
                LoadLSWithIDAndEntryPointID("LS00", "EN_00.10");
            }

            ActStandardQuoteHandler = StandardQuoteHandler.CreateAndAddStandardQuoteHandler(
                new GameObject("StandardQuoteHandler"), null);
            ActStandardQuoteHandler.gameObject.transform.parent = gameObject.transform;
        }

        /// <summary>
        /// Unity calls this after every scene load. Because the container persists, it rebinds to
        /// the new scene's LocationScreen and InterfaceContainer each time. Scenes without a
        /// LocationScreen-tagged object leave ActLS null and skip the rest. The atlas-loaded
        /// listener leads to OnLSLoaded, and the scene's SetUp object is run last.
        /// </summary>
        void OnLevelWasLoaded(int n)
        {
            ActLS = null;
            GameObject lsObj = GameObject.FindGameObjectWithTag("LocationScreen");
            if (lsObj == null)
                return;
            ActLS = lsObj.GetComponent(typeof(RaltaVan.LocationScreen.LocationScreen)) as
                RaltaVan.LocationScreen.LocationScreen;
            Debug.Log("OnLevelWas loaded in GameContainer " + ActLSID);
            ActInterface = null;
            ActInterface =
                FindObjectOfType(typeof(RaltaVan.Interface.InterfaceContainer)) as
                    RaltaVan.Interface.InterfaceContainer;
            ActInterface.SetDevice(SeldevexContainer.GetTheSeldevex().actDevice);
            ActInterface.SetupSprite();
            // The scene was loaded by this id, so the screen receives the same id recorded in
            // LoadLSWithIDAndSwitchScene.
            ActLS.SetLSIDWithString(ActLSID);
            ActLS.AddEventListener<ChangeSceneEvent>(ChangeSceneEvent.EVENT_TYPE_CHANGE_SCENE, RecieveChangeSceneEvent);
            ActLS.AddEventListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLSLoaded);
            GameObject.FindGameObjectWithTag("SetUp").GetComponent<SetUp>().SetUpAll(null);
        }

        public List<StarlingImageSO> LoadAtlas(string atlasName)
        {
            return Resources.LoadAll<StarlingImageSO>(atlasName).ToList();
        }

        /// <summary>
        /// Setup runs before EVENT_TYPE_LOADED_STUFF goes out, so listeners find the shared data
        /// and quote handler already in place.
        /// </summary>
        public void CompleteHandler()
        {
            Setup();
            Event ev = new Event(EVENT_TYPE_LOADED_STUFF, false, null);
            DispatchEvent(ev);
        }

        public static GameContainer GetGC()
        {
            return TheGC;
        }

        public void SetDevice(int gDevice)
        {
            Device = gDevice;
        }

        public void HandleAddItemEventsFromLS(ItemEvent gEvent)
        {
            ActInterface.AddItemToInv(gEvent);
        }

        public void HandleRemItemEventsFromLS(ItemEvent gEvent)
        {
            ActInterface.RemoveItemFromInv(gEvent);
        }

        public void LoadLSWithID(string gID)
        {
            LoadLSWithIDAndSwitchScene(gID, false);
        }

        /// <summary>
        /// Sets the entry point and shows a loading screen first, both of which LoadLSWithID skips;
        /// OnLSLoaded later uses the entry point and removes the loading screen.
        /// </summary>
        public void LoadLSWithIDAndEntryPointID(string gID, string gEPID)
        {
            SetLastEntryPointID(gEPID);
            actLoadingScreen = Instantiate(_loadingScreenPrefab).GetComponent<LoadingScreen>();
            actLoadingScreen.transform.SetParent(SeldevexContainer.GetTheSeldevex().transform);
            actLoadingScreen.StartLoad();
            LoadLSWithIDAndSwitchScene(gID, false);
        }

        /// <summary>
        /// loadedPlayerPos must be set before SetLastEntryPointID("loadedPos") formats it; for
        /// example, (3.5, -2) gives "Pos_3.5:-2".
        /// </summary>
        public void LoadLSWithIDAndLastPoint(string gID, Vector2 gPoint)
        {
            loadedPlayerPos = gPoint;
            SetLastEntryPointID("loadedPos");
            actLoadingScreen = Instantiate(_loadingScreenPrefab).GetComponent<LoadingScreen>();
            actLoadingScreen.transform.SetParent(SeldevexContainer.GetTheSeldevex().transform);
            actLoadingScreen.StartLoad();
            LoadLSWithIDAndSwitchScene(gID, false);
        }

        /// <summary>
        /// LoadSceneAsync replaces the whole scene, so without this the container and its state
        /// would be destroyed on the first screen switch.
        /// </summary>
        protected void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Records the id of the screen being left as LastLSID, then detaches this container's
        /// handlers and disposes the screen.
        /// </summary>
        private void CleanUpActLS()
        {
            LastLSID = ActLS.lsID;
            ActLS.RemoveListener<ItemEvent>("addItemToInventory", HandleAddItemEventsFromLS);
            ActLS.RemoveListener<ItemEvent>("removeItemFromInv", HandleRemItemEventsFromLS);
            ActLS.RemoveListener<ChangeSceneEvent>(ChangeSceneEvent.EVENT_TYPE_CHANGE_SCENE, RecieveChangeSceneEvent);
            ActLS.Dispose();
            ActLS = null;
        }

        /// <summary>
        /// The new id goes to GameStates first. The old screen is torn down before the scene load
        /// starts, and OnLevelWasLoaded finishes the binding once the load completes.
        /// </summary>
        public void LoadLSWithIDAndSwitchScene(string gID, bool gSwitchScene)
        {
            GameStates.GetSharedGameDataInstance().UpdateCurentLSID(gID);
            if (ActLS != null)
            {
                CleanUpActLS();
            }
            else
            {
                LastLSID = gID;
            }

            ActLSID = gID;
            StartCoroutine(LoadLocationScreen(gID));
        }

        IEnumerator LoadLocationScreen(string locationScreenIdentifier)
        {
            Debug.Log(Extensions.F("LSIdentifier to load: {0}", locationScreenIdentifier));
            // The location screen id doubles as the Unity scene name. The load is started but not
            // awaited, so the coroutine ends immediately.
            SceneManager.LoadSceneAsync(locationScreenIdentifier);
            yield break;
        }

        /// <summary>
        /// ScreenHider starts transparent when the screen fades out, or already opaque otherwise,
        /// then tweens to opaque and calls FadeToBlackFinished. The player position is saved,
        /// except on LSXX, before the entry point is set, so "lastPos" formats the position just
        /// stored.
        /// </summary>
        public void RecieveChangeSceneEvent(ChangeSceneEvent gEvent)
        {
            IsLoading = true;
            Debug.Log("RecieveChangeSceneEvent");
            CanvasGroup canvas = ActLS.actInterfaceManager.ScreenHider;
            if (ActLS.FadeOut)
                canvas.alpha = 0;
            else
                canvas.alpha = 1;
            canvas.gameObject.SetActive(true);

            if (screenHideTweener != null)
                screenHideTweener.Kill();

            screenHideTweener = canvas.DOFade(1f, RaltaVan.LocationScreen.LocationScreen.FADE_TOBLACK_SPEED)
                .OnComplete(FadeToBlackFinished);

            toLoadScene = gEvent.SceneID == "lastLS" ? LastLSID : gEvent.SceneID;
            if (ActLS.lsID != "LSXX")
            {
                SaveLastPlayerPos((Vector2) ActLS.actPlayer.transform.localPosition);
            }

            SetLastEntryPointID(gEvent.EntryPointID);
            ActLS.HandleFadeOutScriptBefore(true);
        }

        /// <summary>
        /// Named entry points are stored unchanged; the two keywords become position strings. For
        /// example, "lastPos" with lastPlayerPos (120, 45.5) gives "Pos_120:45.5".
        /// </summary>
        public void SetLastEntryPointID(string gLastEntryPointID)
        {
            if (gLastEntryPointID == "lastPos")
            {
                string pos = "Pos_" + lastPlayerPos.x + ":" + lastPlayerPos.y;
                LastEntryPointID = pos;
            }
            else if (gLastEntryPointID == "loadedPos")
            {
                string pos = "Pos_" + loadedPlayerPos.x + ":" + loadedPlayerPos.y;
                LastEntryPointID = pos;
            }
            else
            {
                LastEntryPointID = gLastEntryPointID;
            }
        }

        public void SaveLastPlayerPos(Vector2 gLastPos)
        {
            lastPlayerPos = gLastPos;
        }

        /// <summary>
        /// Runs when the fade-to-black tween completes; calls the screen's fade-out handler with
        /// false, following the call with true in RecieveChangeSceneEvent.
        /// </summary>
        public void FadeToBlackFinished()
        {
            ActLS.HandleFadeOutScriptBefore(false);
        }

        /// <summary>
        /// Silences the old screen, disables touch and clears the atlas manager before loading. The
        /// loading screen is created even when ActLS is null, but only with a screen present is the
        /// fade cancelled, the hider reset and toLoadScene loaded.
        /// </summary>
        public void SwitchScene()
        {
            Debug.Log("SwitchScene ");
            SeldevexContainer.GetTheSeldevex().SetTouchable(false);
            ActLS.StopAllAnimationSounds();
            ActLS.BubbleManager.SkipBubble();
            SoundManager.GetSharedSoundManager().StopAllSFX();
            LSAtlasManager.GetSharedAtlasManager().CleartAtlasMgr();
            if (_loadingScreenPrefab == null)
            {
                Debug.LogError("_loadingScreen prefab was null");
            }
            actLoadingScreen = Instantiate(_loadingScreenPrefab).GetComponent<LoadingScreen>();
            actLoadingScreen.transform.SetParent(SeldevexContainer.GetTheSeldevex().transform);
            actLoadingScreen.StartLoad();

            if (ActLS == null)
                return;

            if (screenHideTweener != null)
                screenHideTweener.Kill();

            ActLS.actInterfaceManager.ScreenHider.alpha = 0;
            LoadLSWithIDAndSwitchScene(toLoadScene, true);
        }

        private void OnLoadScreenLoaded(Event gEvent)
        {
            actLoadingScreen.RemoveListener<Event>("loadingScreenLoaded", OnLoadScreenLoaded);
        }

        /// <summary>
        /// Runs when the new screen's atlases are loaded. It removes the loading screen and
        /// unsubscribes, so a later atlas load won't repeat this. After a 0.25 s delay it fades
        /// ScreenHider from opaque to transparent, ending in FadeFromBlackFinished. The entry point
        /// is passed on immediately, while the fade is still running.
        /// </summary>
        public void OnLSLoaded(Event gEvent)
        {
            Debug.Log("OnLSLoaded in GameContainer");
            ActLS.actInterfaceManager.ScreenHider.gameObject.SetActive(true);
            if (actLoadingScreen != null)
            {
                Destroy(actLoadingScreen.gameObject);
            }

            ActLS.RemoveListener<Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLSLoaded);

            if (screenHideTweener != null)
                screenHideTweener.Kill();
            ActLS.actInterfaceManager.ScreenHider.alpha = 1;
            screenHideTweener = ActLS.actInterfaceManager.ScreenHider
                .DOFade(0, RaltaVan.LocationScreen.LocationScreen.FADE_TOBLACK_SPEED).OnComplete(FadeFromBlackFinished).SetDelay(.25f);
            ActLS.SaveEntryPoint(LastEntryPointID);
        }

        /// <summary>
        /// Ends a load: hides the screen hider, runs the screen's fade-in handler, hands the screen
        /// to the interface and clears IsLoading.
        /// </summary>
        public void FadeFromBlackFinished()
        {
            if (screenHideTweener != null)
                screenHideTweener.Kill();
            ActLS.actInterfaceManager.ScreenHider.gameObject.SetActive(false);
            ActLS.HandleFadeInScriptBefore(false);
            ActInterface.actLocScreen = ActLS;
            IsLoading = false;

        }

        public void RemoveTouchCatcher()
        {
        }

        /// <summary>
        /// DOTween.KillAll stops every tween, not only this container's, so no pending OnComplete
        /// calls into the fields cleared below. Owned objects are then disposed, and ActLS is
        /// detached from all four handlers before its own disposal.
        /// </summary>
        public void OnDestroy()
        {
            DOTween.KillAll();
            RemoveChildren();
            if (LSAtlasManager.GetSharedAtlasManager() != null)
            {
                LSAtlasManager.GetSharedAtlasManager().CleartAtlasMgr();
            }
            toLoadScene = null;
            LastLSID = null;
            LastEntryPointID = null;
            lastPlayerPos = Vector2.zero;
            loadedPlayerPos = Vector2.zero;
            ActLSID = null;
            if (lsHolder != null)
            {
                lsHolder.RemoveChildren();
                lsHolder.Dispose();
                lsHolder = null;
            }

            if (ActInterface != null)
            {
                ActInterface.Dispose();
                ActInterface = null;
            }

            if (ActStandardQuoteHandler != null)
            {
                ActStandardQuoteHandler.Dispose();
                ActStandardQuoteHandler = null;
            }

            if (ActLS != null)
            {
                ActLS.RemoveListener<ItemEvent>("addItemToInventory", HandleAddItemEventsFromLS);

                ActLS.RemoveListener<ItemEvent>("removeItemFromInv", HandleRemItemEventsFromLS);

                ActLS.RemoveListener<ChangeSceneEvent>(ChangeSceneEvent.EVENT_TYPE_CHANGE_SCENE,
                    RecieveChangeSceneEvent);

                ActLS.RemoveListener<Event>(
                    LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLSLoaded);

                ActLS.Dispose();
                ActLS = null;
            }

            base.Dispose();
        }
    }
}
