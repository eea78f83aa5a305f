/*
 * Loads a location screen's texture atlases from asset bundles under StreamingAssets, stores each
 * one as a TextureAtlas keyed by atlas name, and dispatches EVENT_TYPE_ATLASMGR_LOADED when
 * loading ends. LoadAtlas turns lsID into bundle paths, which LoadAtlassesWithAsyncBundles opens
 * concurrently; once every bundle has reported, one coroutine per atlas starts. Those coroutines
 * take turns through isLoadingAssets, because each shares loadedTextureList and numTexturesToLoad
 * while its images load in parallel. Counters reaching zero, not coroutine ends, drive each stage
 * change. Lookups read atlasDictionary, which CleartAtlasMgr disposes and sets to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.LocationScreen
{
	public class LSAtlasManager : EventDispatcher
	{
		/// <summary>
		/// Dispatched by AtlasLoaded; this also happens when nothing was queued, so listeners
		/// always get it after LoadAtlas.
		/// </summary>
		public static string EVENT_TYPE_ATLASMGR_LOADED = "mgrLoaded";

		public static string EVENT_TYPE_LS_LOADED = "lsLoaded";

		/// <summary>
		/// Screen id read by the switch in LoadAtlas; an id without a case queues nothing.
		/// </summary>
		private int lsID;

		/// <summary>
		/// Bundle name under graphics/locationscreens, such as "ls10"; it is reset to empty once
		/// the texture stage starts, so each LoadAtlas call must set it again.
		/// </summary>
		private string lsIDstring;

		/// <summary>
		/// Keyed by the last '/' segment of each atlas name, such as "LS10_GO_GFX_HD"; created in
		/// LoadAtlas, set to null by CleartAtlasMgr.
		/// </summary>
		private Dictionary<string, TextureAtlas> atlasDictionary;

		/// <summary>
		/// Counts every AddLoadOp call, including PFX names that are not queued.
		/// </summary>
		private int atlasCount;

		private static LSAtlasManager sharedAtlasMgr;

		private Dictionary<string, GameObject> pfxXMLDictionary;

		private Dictionary<string, GameObject> pfxTEXDictionary;

		private int _curProccessedAtlas;

		private string assetBundleFolder;

		/// <summary>
		/// Stays null until a non-PFX name is added; null tells LoadAtlassesWithAsyncBundles there
		/// is nothing to load.
		/// </summary>
		private List<string> toLoadAtlasnames;

		private bool loadTutorial;

		public bool alreadyLoadedTutorial;

		/// <summary>
		/// Images still pending for the atlas being filled; one counter for all atlases, so only
		/// one atlas may be in progress at a time.
		/// </summary>
		private int numTexturesToLoad;

		/// <summary>
		/// Image requests in flight across all atlases, checked against numAllowedTextureLoads for
		/// throttling.
		/// </summary>
		private int numCurrentTextureLoads;

		private int numAssetBundlesToLoad;

		/// <summary>
		/// Atlases not yet built; reaching zero triggers OnAllTexturesLoaded.
		/// </summary>
		private int numBundlesToLoadAssets;

		/// <summary>
		/// Gate that serializes the per-atlas coroutines; it is released only when an atlas is
		/// built or its bundle turns out missing.
		/// </summary>
		private bool isLoadingAssets;

		/// <summary>
		/// Polled only before a coroutine issues its request, so requests already issued still
		/// finish while paused.
		/// </summary>
		private bool pauseLoading;

		private bool isStopping;

		private List<AssetBundle> loadedAssetBundles = new List<AssetBundle>();

		/// <summary>
		/// Keys mix bundle paths, "f" plus atlas name, atlas ids and image file names; Add throws
		/// on a repeated key, so these must stay distinct.
		/// </summary>
		private Dictionary<string, Coroutine> activeCoroutines = new Dictionary<string, Coroutine>();

		private List<StarlingImageSO> loadedTextureList = new List<StarlingImageSO>();

		/// <summary>
		/// Bundle path to bundle; a null value means the bundle has not loaded yet or failed to
		/// load.
		/// </summary>
		private Dictionary<string, AssetBundle> loadedAssetBundlesDict = new Dictionary<string, AssetBundle>();

		private int numAllowedTextureLoads = 1000;

		/// <summary>
		/// Measures from the start of a load until all textures are in.
		/// </summary>
		private System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

		/// <summary>
		/// Not the usual route: CreateAndAddLSAtlasManager sets up the component and also sets
		/// assetBundleFolder.
		/// </summary>
		private LSAtlasManager(int gID)
		{
			LSAtlasManager.sharedAtlasMgr = this;
			this.lsID = gID;
			this.pfxTEXDictionary = new Dictionary<string, GameObject>();
			this.pfxXMLDictionary = new Dictionary<string, GameObject>();
		}

		private LSAtlasManager()
		{
		}

		/// <summary>
		/// Reuses an existing component on the owner or adds one, then registers it as the shared
		/// instance; assetBundleFolder is set only here, so bundle paths gain the "AssetBundles/"
		/// prefix only for instances made this way.
		/// </summary>
		public static LSAtlasManager CreateAndAddLSAtlasManager(GameObject owner, int gID)
		{
			LSAtlasManager lsatlasManager = owner.GetComponent<LSAtlasManager>();
			if (lsatlasManager == null)
			{
				lsatlasManager = owner.AddComponent<LSAtlasManager>();
			}
			lsatlasManager.lsID = gID;
			LSAtlasManager.sharedAtlasMgr = lsatlasManager;
			lsatlasManager.pfxTEXDictionary = new Dictionary<string, GameObject>();
			lsatlasManager.pfxXMLDictionary = new Dictionary<string, GameObject>();
			lsatlasManager.assetBundleFolder = "AssetBundles/";
			return lsatlasManager;
		}

		/// <summary>
		/// Logs an error and returns null until CreateAndAddLSAtlasManager has run.
		/// </summary>
		public static LSAtlasManager GetSharedAtlasManager()
		{
			if (LSAtlasManager.sharedAtlasMgr == null)
			{
				Debug.LogError("LSAtlasMgr was null!");
				return null;
			}
			return LSAtlasManager.sharedAtlasMgr;
		}

		/// <summary>
		/// Uses the last '/' segment and its first '_' token: "X/PFX_Glow" gives "PFX", so only
		/// atlasCount rises, while "LS10_GO_GFX_HD" is also queued for loading.
		/// </summary>
		public void AddLoadOp(string atlasFolderName)
		{
			string[] array = atlasFolderName.Split(new char[]
			{
				'/'
			});
			string name = array[array.Length - 1];
			bool flag = false;
			string[] array2 = name.Split(new char[]
			{
				'_'
			});
			if (array2[0] == "PFX")
			{
				flag = true;
			}
			if (!flag)
			{
				if (this.toLoadAtlasnames == null)
				{
					this.toLoadAtlasnames = new List<string>();
				}
				this.toLoadAtlasnames.Add(atlasFolderName);
			}
			this.atlasCount++;
		}

		/// <summary>
		/// Waits for each request in order, keeps non-null assets cast to T, then reports them;
		/// when the callback has raised _curProccessedAtlas to atlasCount, the loaded event fires.
		/// </summary>
		private IEnumerator LoadAssets<T>(List<ResourceRequest> assetsRequests, string atlasId, Action<string, List<T>> onComplete) where T : UnityEngine.Object
		{
			List<T> assets = new List<T>();
			foreach (ResourceRequest request in assetsRequests)
			{
				yield return request;
				if (request.asset)
				{
					assets.Add(request.asset as T);
				}
			}
			onComplete(atlasId, assets);
			if (this._curProccessedAtlas == this.atlasCount)
			{
				this.AtlasLoaded();
			}
			yield break;
		}

		/// <summary>
		/// Reads folder + "/contents" from Resources and starts one async load per ';' entry: "a;b"
		/// gives folder/a and folder/b.
		/// </summary>
		private List<ResourceRequest> LoadAllAsync<T>(string folder) where T : UnityEngine.Object
		{
			List<ResourceRequest> list = new List<ResourceRequest>();
			foreach (string folder2 in Resources.Load<TextAsset>(folder + "/contents").text.Split(new char[]
			{
				';'
			}))
			{
				list.Add(Resources.LoadAsync<T>(folder + "/" + folder2));
			}
			return list;
		}

		/// <summary>
		/// Builds the atlas under atlasId, replacing an earlier one with that id, and advances the
		/// count that LoadAssets compares.
		/// </summary>
		public void CompleteHandler(string atlasId, List<StarlingImageSO> atlas)
		{
			this.atlasDictionary[atlasId] = new TextureAtlas(atlas);
			this._curProccessedAtlas++;
		}

		public void PauseLoading()
		{
			this.pauseLoading = true;
		}

		public void ResumeLoading()
		{
			this.pauseLoading = false;
		}

		/// <summary>
		/// Stops every coroutine on this component and clears their tracking; counters,
		/// isLoadingAssets and loadedAssetBundlesDict keep their values.
		/// </summary>
		public void StopLoading()
		{
			base.StopAllCoroutines();
			this.activeCoroutines.Clear();
		}

		/// <summary>
		/// With no queued atlas names, the loaded event fires at once and no bundle is opened.
		/// </summary>
		private void LoadAtlassesWithAsyncBundles()
		{
			this.watch.Reset();
			this.watch.Start();
			if (this.loadedAssetBundles == null)
			{
				this.loadedAssetBundles = new List<AssetBundle>();
			}
			if (this.toLoadAtlasnames != null)
			{
				this.PrepareAssetBundlesToLoad();
				this.LoadPreparedAssetBundles();
			}
			else
			{
				this.AtlasLoaded();
			}
		}

		private void PrepareAssetBundlesToLoad()
		{
			// Screens "ls0" and "ls240" get no bundle of their own; their atlases come only from
			// texture/imported.
			if (this.lsIDstring != "ls0" && this.lsIDstring != "ls240")
			{
				// Value null until OnAssetBundleLoaded fills it; Add throws on a path already
				// present, which is why LoadAtlas clears the dictionary first.
				this.loadedAssetBundlesDict.Add(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "graphics/locationscreens/" + this.lsIDstring), null);
			}
			if (this.loadTutorial)
			{
				this.loadedAssetBundlesDict.Add(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "graphics/tutorials/tutorial"), null);
			}
			for (int i = 0; i < this.toLoadAtlasnames.Count; i++)
			{
				// Names are lowercased for the file: "LS10_GO_GFX_HD" becomes
				// texture/imported/ls10_go_gfx_hd; LoadAtlasFromPreloadedAssetBundles rebuilds
				// this same key.
				this.loadedAssetBundlesDict.Add(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "texture/imported/" + this.toLoadAtlasnames[i].ToLower()), null);
			}
		}

		private void LoadPreparedAssetBundles()
		{
			// The count is set before any coroutine starts, so it equals the number of paths that
			// will report back.
			this.numAssetBundlesToLoad = this.loadedAssetBundlesDict.Keys.Count;
			foreach (KeyValuePair<string, AssetBundle> keyValuePair in this.loadedAssetBundlesDict)
			{
				Coroutine value = base.StartCoroutine(this.LoadAssetBundleAsync(keyValuePair.Key));
				this.activeCoroutines.Add(keyValuePair.Key, value);
			}
		}

		private IEnumerator LoadAssetBundleAsync(string path)
		{
			// Returns control to LoadPreparedAssetBundles before anything writes to
			// loadedAssetBundlesDict, so its foreach over that dictionary finishes without the
			// collection changing under it.
			yield return new WaitForEndOfFrame();
			while (this.pauseLoading)
			{
				yield return null;
			}
			AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
			yield return request;
			// A failed bundle leaves its path mapped to null but still lowers the count, so the
			// texture stage starts anyway.
			if (request.assetBundle)
			{
				this.OnAssetBundleLoaded(request.assetBundle, path);
			}
			else
			{
				Debug.Log("Failed to load asset bundle " + path);
				this.activeCoroutines.Remove(path);
				this.numAssetBundlesToLoad--;
				this.CheckAndProceedAllAssetBundlesLoaded();
			}
			yield break;
		}

		private void OnAssetBundleLoaded(AssetBundle bundle, string path)
		{
			Debug.Log("loaded assetbundle " + path);
			this.loadedAssetBundles.Add(bundle);
			this.loadedAssetBundlesDict[path] = bundle;
			this.activeCoroutines.Remove(path);
			this.numAssetBundlesToLoad--;
			this.CheckAndProceedAllAssetBundlesLoaded();
		}

		/// <summary>
		/// Runs after each bundle reports, success or failure; only the last report reaches zero
		/// and starts the texture stage.
		/// </summary>
		private void CheckAndProceedAllAssetBundlesLoaded()
		{
			if (this.numAssetBundlesToLoad == 0)
			{
				this.LoadTexturesFromBundles();
			}
		}

		/// <summary>
		/// Starts one coroutine per atlas, keyed "f" plus the name so it cannot clash with the
		/// bundle paths and atlas ids held in the same dictionary.
		/// </summary>
		private void LoadTexturesFromBundles()
		{
			this.numBundlesToLoadAssets = this.toLoadAtlasnames.Count;
			for (int i = 0; i < this.toLoadAtlasnames.Count; i++)
			{
				Coroutine value = base.StartCoroutine(this.LoadAtlasFromPreloadedAssetBundles(this.toLoadAtlasnames[i]));
				this.activeCoroutines.Add("f" + this.toLoadAtlasnames[i], value);
			}
			this.lsIDstring = string.Empty;
			// Cleared so a later LoadAtlas only loads the tutorial if its case sets the flag
			// again.
			this.loadTutorial = false;
		}

		private IEnumerator LoadAtlasFromPreloadedAssetBundles(string atlasName)
		{
			yield return new WaitForEndOfFrame();
			while (this.pauseLoading)
			{
				yield return null;
			}
			// Waits while another atlas holds the gate, which OnAllTexturesFromBundleLoaded or the
			// missing-bundle branch releases.
			if (this.isLoadingAssets)
			{
				yield return new WaitUntil(() => this.isLoadingAssets == false);
			}
			this.isLoadingAssets = true;
			// The list is shared, so it must be empty before this atlas's images arrive.
			this.loadedTextureList.Clear();
			string[] components = atlasName.Split(new char[]
			{
				'/'
			});
			string atlasID = components[components.Length - 1];
			AssetBundle assetBundle = this.loadedAssetBundlesDict[Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "texture/imported/" + atlasName.ToLower())];
			// If the bundle failed, this releases isLoadingAssets and counts the atlas as done.
			if (assetBundle == null)
			{
				Debug.Log("Preloaded asset bundle with name " + atlasName + " not found!");
				this.activeCoroutines.Remove("f" + atlasName);
				this.numBundlesToLoadAssets--;
				this.isLoadingAssets = false;
				if (this.numBundlesToLoadAssets == 0)
				{
					this.OnAllTexturesLoaded();
				}
				yield break;
			}
			// The bundle's "contents" text lists its image names separated by ';'.
			string[] imageFileNames = assetBundle.LoadAsset<TextAsset>("contents").text.Split(new char[]
			{
				';'
			});
			// The gate stays held; it passes to the image coroutines and is released only when
			// their count reaches zero.
			Coroutine value = base.StartCoroutine(this.LoadAllImagesInAssetBundle(assetBundle, imageFileNames, atlasID));
			this.activeCoroutines.Add(atlasID, value);
			this.activeCoroutines.Remove("f" + atlasName);
			yield break;
		}

		/// <summary>
		/// Opens the screen and tutorial bundles synchronously, then starts one coroutine per atlas
		/// that opens its own bundle.
		/// </summary>
		private void LoadAtlassesAsync()
		{
			this.watch.Reset();
			this.watch.Start();
			if (this.loadedAssetBundles == null)
			{
				this.loadedAssetBundles = new List<AssetBundle>();
			}
			AssetBundle item = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "graphics/locationscreens/" + this.lsIDstring));
			this.loadedAssetBundles.Add(item);
			if (this.loadTutorial)
			{
				this.alreadyLoadedTutorial = true;
				item = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "graphics/tutorials/tutorial"));
				this.loadedAssetBundles.Add(item);
			}
			this.numBundlesToLoadAssets = this.toLoadAtlasnames.Count;
			for (int i = 0; i < this.toLoadAtlasnames.Count; i++)
			{
				Coroutine value = base.StartCoroutine(this.LoadAtlasFromAssetBundles(this.toLoadAtlasnames[i]));
				this.activeCoroutines.Add(this.toLoadAtlasnames[i], value);
			}
			this.lsIDstring = string.Empty;
			this.loadTutorial = false;
		}

		/// <summary>
		/// Like LoadAtlasFromPreloadedAssetBundles, but opens the atlas bundle itself with a
		/// blocking LoadFromFile and adds it to loadedAssetBundles.
		/// </summary>
		private IEnumerator LoadAtlasFromAssetBundles(string atlasName)
		{
			yield return new WaitForEndOfFrame();
			while (this.pauseLoading)
			{
				yield return null;
			}
			if (this.isLoadingAssets)
			{
				yield return new WaitUntil(() => this.isLoadingAssets == false);
			}
			this.isLoadingAssets = true;
			string[] components = atlasName.Split(new char[]
			{
				'/'
			});
			string atlasID = components[components.Length - 1];
			AssetBundle assetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "texture/imported/" + atlasName.ToLower()));
			Debug.Log("Loading Atlas with name: " + atlasName);
			if (assetBundle == null)
			{
				Debug.Log("Failed to load AssetBundle!");
				this.activeCoroutines.Remove(atlasName);
				yield break;
			}
			this.loadedAssetBundles.Add(assetBundle);
			string[] imageFileNames = assetBundle.LoadAsset<TextAsset>("contents").text.Split(new char[]
			{
				';'
			});
			Coroutine value = base.StartCoroutine(this.LoadAllImagesInAssetBundle(assetBundle, imageFileNames, atlasID));
			this.activeCoroutines.Add(atlasID, value);
			this.activeCoroutines.Remove(atlasName);
			yield break;
		}

		/// <summary>
		/// Sets numTexturesToLoad to the file count and starts one coroutine per image: with 3
		/// names the counter goes 3, 2, 1, 0, and the reply that brings it to 0 builds the atlas.
		/// </summary>
		private IEnumerator LoadAllImagesInAssetBundle(AssetBundle bundle, string[] fileNames, string atlasID)
		{
			yield return new WaitForEndOfFrame();
			while (this.pauseLoading)
			{
				yield return null;
			}
			Debug.Log("Adding " + fileNames.Length + " load operations for atlas " + atlasID);
			int i = 0;
			this.numTexturesToLoad = fileNames.Length;
			while (i < fileNames.Length)
			{
				// numCurrentTextureLoads rises only when a started coroutine passes its first
				// yield, so loads started earlier in this same loop are not yet counted here.
				if (this.numCurrentTextureLoads > this.numAllowedTextureLoads)
				{
					yield return new WaitUntil(() => this.numCurrentTextureLoads < this.numAllowedTextureLoads);
				}
				Coroutine routine = base.StartCoroutine(this.LoadImageAsyncFromAssetBundle(bundle, fileNames[i], atlasID));
				this.activeCoroutines.Add(fileNames[i], routine);
				i++;
			}
			this.activeCoroutines.Remove(atlasID);
			yield break;
		}

		/// <summary>
		/// Loads "&lt;name&gt;.asset" as a StarlingImageSO; the pending count drops on success and
		/// failure alike, so a failed image is left out of the atlas without stalling it.
		/// </summary>
		private IEnumerator LoadImageAsyncFromAssetBundle(AssetBundle bundle, string assetName, string atlasID)
		{
			yield return new WaitForEndOfFrame();
			while (this.pauseLoading)
			{
				yield return null;
			}
			this.numCurrentTextureLoads++;
			AssetBundleRequest request = bundle.LoadAssetAsync<StarlingImageSO>(assetName + ".asset");
			yield return request;
			this.numTexturesToLoad--;
			if (this.numTexturesToLoad < 0)
			{
				Debug.LogError("somethings wrong here...");
			}
			if (request.asset == null)
			{
				Debug.LogError("Failed to load asset " + assetName + " from atlas " + atlasID);
				this.activeCoroutines.Remove(assetName);
				this.CheckAndProceedAllTexturesFromBundleLoaded(atlasID);
				this.numCurrentTextureLoads--;
				yield break;
			}
			this.activeCoroutines.Remove(assetName);
			this.OnImageLoaded((StarlingImageSO)request.asset, atlasID);
			yield break;
		}

		/// <summary>
		/// Adds the image before the check, so the image that brings the count to zero is part of
		/// the atlas it completes.
		/// </summary>
		private void OnImageLoaded(StarlingImageSO image, string atlasID)
		{
			this.loadedTextureList.Add(image);
			this.CheckAndProceedAllTexturesFromBundleLoaded(atlasID);
			this.numCurrentTextureLoads--;
		}

		private void CheckAndProceedAllTexturesFromBundleLoaded(string atlasID)
		{
			if (this.numTexturesToLoad == 0)
			{
				this.OnAllTexturesFromBundleLoaded(atlasID);
			}
		}

		/// <summary>
		/// Builds the atlas from the shared list, empties the list for the next atlas, releases the
		/// gate and fires the final step after the last atlas.
		/// </summary>
		private void OnAllTexturesFromBundleLoaded(string atlasID)
		{
			this.atlasDictionary[atlasID] = new TextureAtlas(this.loadedTextureList);
			this.loadedTextureList.Clear();
			this.numBundlesToLoadAssets--;
			this.isLoadingAssets = false;
			if (this.numBundlesToLoadAssets == 0)
			{
				this.OnAllTexturesLoaded();
			}
		}

		/// <summary>
		/// Any tracked coroutine still listed here is logged as an error, but the loaded event is
		/// sent anyway.
		/// </summary>
		private void OnAllTexturesLoaded()
		{
			if (this.activeCoroutines.Count != 0)
			{
				Debug.LogError("Fatal: Loading coroutine still running, but all textures have been loaded!");
			}
			this.watch.Stop();
			Debug.Log("All assets loaded. Needed time for loading: " + this.watch.Elapsed);
			this.AtlasLoaded();
		}

		/// <summary>
		/// Loads everything in one blocking call: the screen bundle, the tutorial bundle if
		/// flagged, then each atlas image by image, with null images still added to the list; a
		/// missing atlas bundle returns without sending the loaded event.
		/// </summary>
		private void LoadAtlassesSync()
		{
			this.watch.Reset();
			this.watch.Start();
			if (this.loadedAssetBundles == null)
			{
				this.loadedAssetBundles = new List<AssetBundle>();
			}
			AssetBundle assetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "graphics/locationscreens/" + this.lsIDstring));
			string[] allAssetNames = assetBundle.GetAllAssetNames();
			for (int i = 0; i < allAssetNames.Length; i++)
			{
				Debug.Log("trying to load asset from assetbundle:" + this.lsIDstring + " with name:" + allAssetNames[i]);
				Texture2D texture = assetBundle.LoadAsset<Texture2D>(allAssetNames[i]);
			}
			this.loadedAssetBundles.Add(assetBundle);
			if (this.loadTutorial)
			{
				this.alreadyLoadedTutorial = true;
				assetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "graphics/tutorials/tutorial"));
				allAssetNames = assetBundle.GetAllAssetNames();
				for (int j = 0; j < allAssetNames.Length; j++)
				{
					Debug.Log("trying to load asset from assetbundle:" + this.lsIDstring + " with name:" + allAssetNames[j]);
					Texture2D texture2 = assetBundle.LoadAsset<Texture2D>(allAssetNames[j]);
				}
				this.loadedAssetBundles.Add(assetBundle);
			}
			for (int k = 0; k < this.toLoadAtlasnames.Count; k++)
			{
				string[] array = this.toLoadAtlasnames[k].Split(new char[]
				{
					'/'
				});
				string text = array[array.Length - 1];
				List<StarlingImageSO> list = new List<StarlingImageSO>();
				Debug.Log("Loading Atlas with name: " + this.toLoadAtlasnames[k]);
				AssetBundle assetBundle2 = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, this.assetBundleFolder + "texture/imported/" + this.toLoadAtlasnames[k].ToLower()));
				if (assetBundle2 == null)
				{
					Debug.Log("Failed to load AssetBundle!");
					return;
				}
				this.loadedAssetBundles.Add(assetBundle2);
				string[] array2 = assetBundle2.LoadAsset<TextAsset>("contents").text.Split(new char[]
				{
					';'
				});
				for (int l = 0; l < array2.Length; l++)
				{
					StarlingImageSO starlingImageSO = assetBundle2.LoadAsset<StarlingImageSO>(array2[l] + ".asset");
					if (starlingImageSO == null)
					{
						Debug.LogError("error loading file with name:" + array2[l] + ".asset");
					}
					if (array2[l] == "GFX_01_100C")
					{
						Debug.Log("in async not loadable? atlas: " + text);
					}
					list.Add(starlingImageSO);
				}
				this.atlasDictionary[text] = new TextureAtlas(list);
			}
			this.AtlasLoaded();
			this.watch.Stop();
			Debug.Log("needed time for loading: " + this.watch.Elapsed);
			this.lsIDstring = string.Empty;
			this.loadTutorial = false;
		}

		/// <summary>
		/// Resets per-load state, maps lsID to its screen bundle and atlas names, then starts
		/// asynchronous bundle loading; only id 20 loads the tutorial, and ids 0 and 240 reuse the
		/// LS220 and LS230 atlases.
		/// </summary>
		public void LoadAtlas(bool editorMode = false)
		{
			this.atlasCount = 0;
			this.toLoadAtlasnames = null;
			// Cleared because PrepareAssetBundlesToLoad uses Add, which throws on a path left over
			// from an earlier load.
			this.loadedAssetBundlesDict.Clear();
			if (this.atlasDictionary == null)
			{
				this.atlasDictionary = new Dictionary<string, TextureAtlas>();
			}
			this.lsIDstring = string.Empty;
			switch (this.lsID)
			{
			case 0:
				this.lsIDstring = "ls0";
				this.AddLoadOp("LS220_GO_GFX_HD");
				break;
			case 10:
				this.lsIDstring = "ls10";
				this.AddLoadOp("LS10_GO_GFX_HD");
				break;
			case 20:
				this.AddLoadOp("LS20_GO_GFX_HD");
				this.lsIDstring = "ls20";
				this.loadTutorial = true;
				break;
			case 30:
				this.lsIDstring = "ls30";
				this.AddLoadOp("LS30_GO_GFX_HD");
				break;
			case 40:
				this.lsIDstring = "ls40";
				this.AddLoadOp("LS40_GO_GFX_HD");
				break;
			case 50:
				this.lsIDstring = "ls50";
				this.AddLoadOp("LS50_GO_GFX_HD");
				break;
			case 60:
				this.lsIDstring = "ls60";
				this.AddLoadOp("LS60_GO_GFX_HD");
				break;
			case 70:
				this.lsIDstring = "ls70";
				this.AddLoadOp("LS70_GO_GFX_HD");
				break;
			case 80:
				this.lsIDstring = "ls80";
				this.AddLoadOp("LS80_GO_GFX_HD");
				break;
			case 90:
				this.lsIDstring = "ls90";
				this.AddLoadOp("LS90_GO_GFX_HD");
				break;
			case 110:
				this.lsIDstring = "ls110";
				this.AddLoadOp("LS110_GO_GFX_HD");
				break;
			case 120:
				this.lsIDstring = "ls120";
				this.AddLoadOp("LS120_GO_GFX_HD");
				break;
			case 130:
				this.lsIDstring = "ls130";
				this.AddLoadOp("LS130_GO_GFX_HD");
				break;
			case 140:
				this.lsIDstring = "ls140";
				this.AddLoadOp("LS140_GO_GFX_HD");
				break;
			case 150:
				this.lsIDstring = "ls150";
				this.AddLoadOp("LS150_GO_GFX_HD");
				break;
			case 160:
				this.lsIDstring = "ls160";
				this.AddLoadOp("LS160_GO_GFX_HD");
				break;
			case 170:
				this.lsIDstring = "ls170";
				this.AddLoadOp("LS170_GO_GFX_HD");
				break;
			case 180:
				this.lsIDstring = "ls180";
				this.AddLoadOp("LS180_GO_GFX_HD");
				break;
			case 190:
				this.lsIDstring = "ls190";
				this.AddLoadOp("LS190_GO_GFX_HD");
				break;
			case 195:
				this.lsIDstring = "ls195";
				this.AddLoadOp("LS195_GO_GFX_HD");
				break;
			case 200:
				this.lsIDstring = "ls200";
				this.AddLoadOp("LS200_GO_GFX_HD");
				break;
			case 210:
				this.lsIDstring = "ls210";
				this.AddLoadOp("LS210_GO_GFX_HD");
				break;
			case 220:
				this.lsIDstring = "ls220";
				this.AddLoadOp("LS220_GO_GFX_HD");
				break;
			case 230:
				this.lsIDstring = "ls230";
				this.AddLoadOp("LS230_GO_GFX_HD");
				break;
			case 240:
				this.lsIDstring = "ls240";
				this.AddLoadOp("LS220_GO_GFX_HD");
				this.AddLoadOp("LS230_GO_GFX_HD");
				break;
			// An unknown id queues nothing, so LoadAtlassesWithAsyncBundles sends the loaded event
			// straight away.
			default:
				Debug.LogWarning("AFLSAtlasManager: LSID not found!");
				break;
			}
			this.LoadAtlassesWithAsyncBundles();
		}

		/// <summary>
		/// Sends a non-bubbling event to listeners of this dispatcher.
		/// </summary>
		public void AtlasLoaded()
		{
			Debug.Log("Sending AtlasMgr Loaded Event.");
			RaltaVan.Events.Event eventToDispatch = new RaltaVan.Events.Event(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, false, null);
			this.DispatchEvent(eventToDispatch);
		}

		public void StorePFXSet(List<GameObject> gPFX)
		{
			Debug.LogError("not yet implemented!");
		}

		/// <summary>
		/// Appends "_HD" to the name: "LS10_GO_GFX" looks up "LS10_GO_GFX_HD". It needs a LoadAtlas
		/// since the last CleartAtlasMgr, as the dictionary is null otherwise.
		/// </summary>
		public TextureAtlas GetAtlasByName(string gName)
		{
			TextureAtlas textureAtlas;
			string key = gName + "_HD";
			if (this.atlasDictionary.TryGetValue(key, out textureAtlas))
			{
				return textureAtlas;
			}
			Debug.LogError("ERROR on AFLSAtlasManager: Atlas " + gName + "Not Found!");
			return null;
		}

		public Texture GetPFXTEXByName(string name)
		{
			Debug.LogError("not yet implemented!");
			return null;
		}

		/// <summary>
		/// Returns the first match in dictionary enumeration order, which Dictionary does not
		/// define, or null if no atlas has the name.
		/// </summary>
		public StarlingImageSO TextureWithName(string gTexName)
		{
			using (Dictionary<string, TextureAtlas>.Enumerator enumerator = this.atlasDictionary.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, TextureAtlas> keyValuePair = enumerator.Current;
					StarlingImageSO texture = keyValuePair.Value.GetTexture(gTexName);
					if (texture != null)
					{
						return texture;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// With no atlas name, returns the first non-empty result across atlases, or an empty list;
		/// with a name, the key is used as given, with no "_HD" added, and an unknown name throws
		/// KeyNotFoundException.
		/// </summary>
		public List<StarlingImageSO> TexturesStartingWith(string gTexName, string gAtlasName = "")
		{
			List<StarlingImageSO> list = new List<StarlingImageSO>();
			if (string.IsNullOrEmpty(gAtlasName))
			{
				foreach (KeyValuePair<string, TextureAtlas> keyValuePair in this.atlasDictionary)
				{
					List<StarlingImageSO> textures = keyValuePair.Value.GetTextures(gTexName);
					if (textures.Count != 0)
					{
						return textures;
					}
				}
				return list;
			}
			return this.atlasDictionary[gAtlasName].GetTextures(gTexName);
		}

		/// <summary>
		/// Unloads every tracked bundle with Unload(false), so assets already loaded stay in
		/// memory, then disposes each atlas and drops the dictionary for LoadAtlas to recreate.
		/// </summary>
		public void CleartAtlasMgr()
		{
			Debug.Log("ClearAtlasMgr called!");
			if (this.loadedAssetBundles != null)
			{
				foreach (AssetBundle assetBundle in this.loadedAssetBundles)
				{
					Debug.Log("unloading asset bunddle: " + assetBundle.name);
					assetBundle.Unload(false);
				}
				this.loadedAssetBundles.Clear();
			}
			if (this.atlasDictionary != null)
			{
				foreach (KeyValuePair<string, TextureAtlas> keyValuePair in this.atlasDictionary)
				{
					TextureAtlas value = keyValuePair.Value;
					value.Dispose();
				}
			}
			this.atlasDictionary = null;
			this.alreadyLoadedTutorial = false;
		}
	}
}
