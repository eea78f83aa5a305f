/*
 * Shows a paged help screen. Start localizes the serialized Text fields from a language-specific
 * XML file and opens page 1. Input subscribed through EnableInteraction or
 * EnableInteractionDelayed then drives PrevButtonPressed, NextButtonPressed and ExitButtonPressed.
 * pageNumber is 1-based and clamped to 1..pages.Length, and ShowPage activates only the matching
 * page. Exit restores the input stack and dispatches the tutorial end-explain-screen event, while
 * Dispose unloads the asset bundles that LoadAtlas collected.
 */
using System;
using UnityEngine;
using RaltaVan.Events;
using DG.Tweening;
using RaltaVan.Starling;
using Rewired;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using RewiredExtension;
using System.IO;
using RaltaVan.LocationScreen;
using RaltaVan.Localization;

namespace RaltaVan.Screen
{
	public class HelpScreen : SeldevexSprite
	{
		private const String DATA_PATH = "Data/Tutorial/Tutorial";
		
		private Button nextButton;
		private Button prevButton;
		private TextureAtlas textureAtlas1;
		private TextureAtlas textureAtlas2;
		
		private int pageNumber;
		private int maxPages;
		
		[SerializeField]
		private GameObject[] pages;
		[SerializeField]
		private Text[] _textFields;
		
		
		[SerializeField]
		private GameObject dialogueOptionsDE;
		[SerializeField]
		private GameObject dialogueOptionsEN;
		
		[SerializeField]
		public CanvasGroup canvasGroup;
		
		/// <summary>
		/// Set only by SubscribeInput and cleared by UnsubscribeInput, so an exit without a prior
		/// subscribe fails on a null stack.
		/// </summary>
		private RewiredStack stack;
		/// <summary>
		/// Records whether skip mode was on before this screen took input, so UnsubscribeInput can
		/// turn it back on.
		/// </summary>
		private bool unsubscribeWithSkip;

		private List<AssetBundle> loadedAssetBundles = new List<AssetBundle>();
		
		
		
		public HelpScreen() : base()
		{
		}

		private void Start()
		{
			// Requires at least one page: with an empty array, ShowPage would index pages[0] and
			// throw.
			maxPages = pages.Length;
			
			GetLocalization();
			
			pageNumber = 1;
			ShowPage();
			
		}

		public void EnableInteraction()
		{
			SubscribeInput();
		}
		
		public IEnumerator SubscribeDelayed()
		{
			// A realtime wait, so the 0.25 s delay still elapses when Time.timeScale is 0.
			yield return new WaitForSecondsRealtime(0.25f);
			
			SubscribeInput();
		}
		
		public void EnableInteractionDelayed()
		{
			StartCoroutine(SubscribeDelayed());
		}
		
		/*=========================*/
		
		private void GetLocalization()
		{
			string p = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
			TextAsset ta = Resources.Load<TextAsset>(DATA_PATH + p);
			XElement el = XElement.Parse(ta.text);

			// Only TutorialScreen elements with screenID "Help" are used, and each TextField is
			// matched to Text components by comparing its textID with the Text GameObject's name.
			foreach (XElement element in el.Elements("TutorialScreen"))
			{
				string screenID = (string)element.Attribute("screenID");
				if (screenID == "Help")
				{
					foreach (XElement tf in element.Elements("TextField"))
					{
						string textID = (string)tf.Attribute("textID");
						foreach (Text txt in _textFields)
						{
							if (textID == txt.name)
							{
								// Any textID containing one of the section words below gets the
								// title font, and every other matched field gets the content font.
								LocalizationHandler loc = SeldevexContainer.GetTheSeldevex().LocalizationHandler;	
								
								// Kursive Überschrift in der Hilfe
								if (textID.Contains("interaction") || textID.Contains("inventory") || textID.Contains("dialogue") || textID.Contains("charflute") || textID.Contains("interacting") || textID.Contains("general"))
								{	
									if (txt.font != loc.CurrentHelpTitleFont)
									{
										txt.font = loc.CurrentHelpTitleFont;
									}
								}
								else if (txt.font != loc.CurrentHelpContentFont)
								{
									txt.font = loc.CurrentHelpContentFont;
								}
								
								
								
								// A TextField without a text child element makes Element return
								// null, and this line then throws.
								txt.text = tf.Element("text").Value;
								
								// Russisch kleiner
								if (loc.CurrentLanguage == Localization.Language.RUSSIAN)
								{
									// For Russian, every size loses 5, e.g. 30 becomes 25.
									if (txt.fontSize == 30)
									{
										txt.fontSize = 25;
									}
									else
									{
										// The reduction happens once per matching TextField, so a
										// Text matched by two entries shrinks by 10.
										txt.fontSize -= 5;
									}
								}
							}
						}
					}
				}	
			}
		}
		
		private void SubscribeInput()
		{
			// Skip mode is recorded before it is turned off, and TUTORIAL_CONTROLS is pushed
			// before the previous, next and cancel delegates are registered.
			stack = RewiredStack.GetStack();
			unsubscribeWithSkip = stack.IsInSkipMode();
			stack.DeactivateSkipMode();
			stack.Push(InputMaps.TUTORIAL_CONTROLS);
			
			stack.AddInputEventDelegate(OnPreviousHelpButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressedDpadOK, 59);
			stack.AddInputEventDelegate(OnNextHelpButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressedDpadOK, 58);
			stack.AddInputEventDelegate(OnCancelButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressedDpadOK, 60);
		}
		
		/// <summary>
		/// Mirrors SubscribeInput: skip mode is restored only if it was on, the pushed map is
		/// popped, and each delegate is removed with the same arguments it was added with.
		/// </summary>
		private void UnsubscribeInput()
		{
			if (unsubscribeWithSkip)
			{
				stack.ActivateSkipMode();
			}
			
			stack.Pop();
			
			stack.RemoveInputEventDelegate(OnPreviousHelpButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressedDpadOK, 59);
			stack.RemoveInputEventDelegate(OnNextHelpButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressedDpadOK, 58);
			stack.RemoveInputEventDelegate(OnCancelButton, UpdateLoopType.Update, InputActionEventType.ButtonJustPressedDpadOK, 60);
			
			stack = null;
		}
		
		private void OnPreviousHelpButton(InputActionEventData data)
		{
			PrevButtonPressed();
		}
		
		private void OnNextHelpButton(InputActionEventData data)
		{
			NextButtonPressed();
		}

		private void OnCancelButton(InputActionEventData data)
		{
			ExitButtonPressed();
		}
		/*=========================*/


		public void LoadAtlas()
		{
			List<StarlingImageSO> list = new List<StarlingImageSO>();
			// The tutorial bundle is opened only when no shared LSAtlasManager exists or it has
			// not yet loaded the tutorial, and that bundle is kept so Dispose can unload it.
			if(LSAtlasManager.GetSharedAtlasManager() == null || !LSAtlasManager.GetSharedAtlasManager().alreadyLoadedTutorial)
			{
				Debug.Log("Loading Atlas with name: tutorial");
				AssetBundle assetBundle_tutorial = AssetBundle.LoadFromFile (Path.Combine (Application.streamingAssetsPath, "AssetBundles/graphics/tutorials/tutorial"));
				string[] test = assetBundle_tutorial.GetAllAssetNames();
				for(int i=0; i<test.Length; i++)
				{
					Debug.Log("trying to load asset from assetbundle: with name:" + test[i]);
					Texture2D testasset = assetBundle_tutorial.LoadAsset<Texture2D>(test[i]);
				}
				loadedAssetBundles.Add (assetBundle_tutorial);
			}
				
			Debug.Log("Loading Atlas with name: help_atlas_02_hd");
			AssetBundle assetbundle = AssetBundle.LoadFromFile (Path.Combine (Application.streamingAssetsPath, "AssetBundles/texture/imported/help_atlas_02_hd"));
            // Returning here leaves both textureAtlas2 and textureAtlas1 unbuilt.
            if (assetbundle == null)
            {
                Debug.Log("Failed to load AssetBundle!");
                return;
            }
            loadedAssetBundles.Add (assetbundle);
			// Each name from the ';'-separated contents list is loaded as name + ".asset", and a
			// name that fails to load is logged but still added to the list as null.
			string[] sttt = assetbundle.LoadAsset<TextAsset>("contents").text.Split(';');
			foreach(String key in sttt)
			{
				StarlingImageSO imgso = assetbundle.LoadAsset<StarlingImageSO>(key + ".asset");
				if(imgso == null)
				{
					Debug.LogError("error loading file with name:" + key + ".asset");
				}
				list.Add(imgso);
			}
			textureAtlas2 = new TextureAtlas(list);
				
				
			Debug.Log("Loading Atlas with name: help_atlas_hd");
			assetbundle = AssetBundle.LoadFromFile (Path.Combine (Application.streamingAssetsPath, "AssetBundles/texture/imported/help_atlas_hd"));
            if (assetbundle == null)
            {
                Debug.Log("Failed to load AssetBundle!");
                return;
            }
            loadedAssetBundles.Add (assetbundle);
			sttt = assetbundle.LoadAsset<TextAsset>("contents").text.Split(';');
			foreach(String key in sttt)
			{
				StarlingImageSO imgso = assetbundle.LoadAsset<StarlingImageSO>(key + ".asset");
				if(imgso == null)
				{
					Debug.LogError("error loading file with name:" + key + ".asset");
				}
				list.Add(imgso);
			}
			// list is not cleared after textureAtlas2 is built, so textureAtlas1 receives the
			// images of both bundles, with those from help_atlas_02_hd first.
			textureAtlas1 = new TextureAtlas(list);
		}
		
		public void ErrorHandler(RaltaVan.Events.Event e)
		{
			UnityEngine.Debug.LogError("Method Not Implemented Yet!");
		}
		
		public void PrevButtonPressed()
		{
			// Clamped at 1: on page 1, pageNumber drops to 0, is reset to 1, and ShowPage is
			// skipped because nothing changed.
			pageNumber--;
			if(pageNumber < 1)
			{
				pageNumber = 1;
			}else{
				ShowPage();
			}
		}


		public void NextButtonPressed()
		{
			// Clamped at maxPages the same way: with 3 pages, a press on page 3 gives 4, which is
			// reset to 3 with no redraw.
			pageNumber++;
			if(pageNumber > maxPages)
			{
				pageNumber = maxPages;
			}else{
				ShowPage();
			}
		}
		
		public void ExitButtonPressed()
		{
			// Input is released before the end event is dispatched, so listeners run with the
			// input stack already restored.
			UnsubscribeInput();
			
			RaltaVan.Events.Event e = new RaltaVan.Events.Event(TutorialHandler.EVENT_TYPE_END_EXPLAINSCREEN, true);
			this.DispatchEvent(e);
		}
		
		private void ShowPage()
		{
			for(int i=0; i<pages.Length; i++)
			{
				pages[i].SetActive(false);
			}
			pages[pageNumber-1].SetActive(true);
		}
		
		
		/*=========================================*/
		
		
		private void CreatePages(int pageID)
		{
			
		}
		
		/*=========================================*/
			
		public override void Dispose ()
		{
			// Unload(true) also unloads the objects loaded from each bundle, and clearing the list
			// keeps a second Dispose from unloading them again.
			foreach(AssetBundle ab in loadedAssetBundles)
			{
				Debug.Log("unloading asset bunddle: " + ab.name);
				ab.Unload(true);
			}
			loadedAssetBundles.Clear();
			base.Dispose();
		}
	}
}
