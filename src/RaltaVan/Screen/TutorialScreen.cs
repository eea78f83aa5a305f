/*
 * Shows a tutorial overlay for one id. Setup stores the id and, at the end of the frame, fills the
 * serialized Text fields from a localized XML file. BuildTutorialScreen is a separate coroutine
 * that adds atlas images under bgQuad and wires clicks and controller input for that id. Start
 * saves the input stack's skip mode and turns it off, and CleanUp restores it and pops the stack.
 * The handlers remove the delegates added by AddListeners and dispatch a bubbling END_TUTORIAL or
 * START_EXPLAINSCREEN event. RemoveContent destroys the built images and hides the quad.
 */
namespace RaltaVan.Screen
{
	using System;
	using System.Collections;
	using System.Xml.Linq;
	using Rewired;
	using RewiredExtension;
	using RaltaVan.Events;
	using RaltaVan.Localization;
	using RaltaVan.LocationScreen;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;
	using Image = UnityEngine.UI.Image;
	using Event = RaltaVan.Events.Event;

	public class TutorialScreen : SeldevexSprite
	{
		/// <summary>
		/// Resource path prefix; GetLocalization appends the localization handler's file suffix
		/// before loading it as a TextAsset.
		/// </summary>
		private const string DATA_PATH = "Data/Tutorial/Tutorial";
		private Button nextButton;
		private Button YesButton;
		private Button NoButton;
		private string lang;
		
		[SerializeField]
		private RectTransform bgQuad;
		
		public CanvasGroup canvasGroup;

		/// <summary>
		/// Fetched in Start and set to null by CleanUp, so AddListeners and RemoveListeners must
		/// run between those two calls.
		/// </summary>
		private RewiredStack stack;
		/// <summary>
		/// Saved in SubscribeInput so that UnsubscribeInput turns skip mode back on only if it was
		/// on before.
		/// </summary>
		private bool unsubscribeWithSkip;

		[SerializeField]
		private Text[] _textFields;

		/// <summary>
		/// Set by Setup; it picks the XML screen entry, the case in BuildTutorialScreen and the
		/// input branch in AddListeners.
		/// </summary>
		private string tutorialID = string.Empty;
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			canvasGroup = GetComponent<CanvasGroup>();
			// Camera.main is the first enabled camera tagged MainCamera, or null if there is none.
			GetComponent<Canvas>().worldCamera = Camera.main;
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			SubscribeInput();
		}

		public void EnableInput()
		{
			// Each call pushes another input map onto the stack and registers delegates for the
			// current id again.
			AddListeners(tutorialID);
		}

		public void Setup(string ID)
		{
			// The id must be set before the coroutine runs, because GetLocalization reads it to
			// pick the XML screen entry.
			tutorialID = ID;
			StartCoroutine(BuildScreen());
		}

	    /// <summary>
	    /// Builds the Tutorial
	    /// </summary>
	    private IEnumerator BuildScreen()
	    {
			// Defers the text lookup to the end of the current frame, after Setup has returned.
			yield return new WaitForEndOfFrame();

		    GetLocalization();
	    }

		private void GetLocalization()
		{
			// Resources.Load returns null when no asset matches the path, and data.text then
			// throws.
			var data = Resources.Load<TextAsset>(DATA_PATH + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix());
			var tutorialConfig = XElement.Parse(data.text);
			foreach (var screenElems in tutorialConfig.Elements("TutorialScreen"))
			{
				// Casting a missing attribute to string gives null, so entries without screenID
				// never match a non-empty id.
				if ((string)screenElems.Attribute("screenID") == tutorialID)
				{
					foreach (var textField in screenElems.Elements("TextField"))
					{
						var textID = (string)textField.Attribute("textID");
						foreach (var texttofield in _textFields)
						{
							// A missing textID is null and never equals a Text's name, so the
							// Contains calls below never see null.
							if (textID == texttofield.name)
							{
								var localizationHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;
								// Ids containing any of these four words get the help title font,
								// and every other matched field gets the help content font.
								if (textID.Contains("interaction") || textID.Contains("inventory") || textID.Contains("dialogue") || textID.Contains("charflute"))
								{
									// Assigns only when the font differs from the one already set.
									if (texttofield.font != localizationHandler.CurrentHelpTitleFont)
									{
										texttofield.font = localizationHandler.CurrentHelpTitleFont;
									}
								}
								else
								{
									if (texttofield.font != localizationHandler.CurrentHelpContentFont)
									{
										texttofield.font = localizationHandler.CurrentHelpContentFont;
									}
								}

								// Element returns null if the TextField has no text child, and
								// .Value then throws.
								texttofield.text = textField.Element("text").Value;
								// Russian texts are shrunk by 5, e.g. size 30 becomes 25.
								if (localizationHandler.CurrentLanguage == Language.RUSSIAN)
								{
									if (texttofield.fontSize == 30)
									{
										texttofield.fontSize = 25;
									}
									else
									{
										texttofield.fontSize -= 5;
									}
									
								}
							}
						}	
					}
				}
			}

		}

	    /// <summary>
	    /// Relies on tutorialID already being set by Setup. Unknown ids, and dialog or flute
	    /// tutorials outside LS01 or LS11, end the tutorial at once without registering input.
	    /// </summary>
	    public IEnumerator BuildTutorialScreen()
	    {
		    //build tutorial screen
		    yield return new WaitForEndOfFrame();
		    // The quad is shown before any images are added; RemoveContent hides it again.
		    bgQuad.gameObject.SetActive(true);
		    switch (tutorialID)
		    {
			    case "introTutorialA":
				    GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterface();
				    
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroA_01_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroA_02_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroA_03_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroA_04_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroA_05"), bgQuad);
				    var tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroBtnNO"),
					    bgQuad);
				    // With the top-left anchor and pivot from CreateUIFromStarling, this centers
				    // the image at x 1260 and 540 below the top edge; a 200x100 image gets (1160,
				    // -490).
				    tempRect.anchoredPosition = new Vector2(1260 - tempRect.sizeDelta.x * 0.5f,
					    -(540 - tempRect.sizeDelta.y * 0.5f));
				    // The NO image always takes clicks, but the YES image below gets a click
				    // listener only outside the controller version.
				    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
				    {
					    NObuttonPressed();
				    });
				    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroBtnYES"),
					    bgQuad);
				    tempRect.anchoredPosition = new Vector2(660 - tempRect.sizeDelta.x * 0.5f,
					    -(540 - tempRect.sizeDelta.y * 0.5f));
				    AddListeners(tutorialID);
				    if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
				    {
					    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
					    {
						    YESbuttonPressed();
					    });
				    }
				    break;
			    case "introTutorialB":
				    // Unlike intro A, this screen shows the upper interface, and ButtonPressed
				    // hides both bars again.
				    GameContainer.GetGC().ActLS.actInterfaceManager.ShowUpperInterface();
				    
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_01_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_02_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_03_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_04_" + lang), bgQuad);
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_05"), bgQuad);
				    // This rect is overwritten at once; only the arrow below is positioned and
				    // made clickable.
				    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_06"), bgQuad);
				    
				    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("arrow_wiggle_1"),
					    bgQuad);
				    // Same centering at x 960, so a 100x60 arrow gets (910, -510).
				    tempRect.anchoredPosition = new Vector2(960 - tempRect.sizeDelta.x * 0.5f,
					    -(540 - tempRect.sizeDelta.y * 0.5f));
				    AddListeners(tutorialID);
				    if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
				    {
					    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
					    {
						    ButtonPressed();
					    });
				    }
				    break;
			    case "dialogTutorial":
				    // The dialog tutorial is built only in LS01; in any other location it ends
				    // immediately.
				    if (GameContainer.GetGC().ActLS.lsID == "LS01")
				    {
					    GameContainer.GetGC().ActLS.actInterfaceManager.ShowLowerInterface();
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("Dialog_01_" + lang), bgQuad);
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("Dialog_02_" + lang), bgQuad);
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_01_" + lang), bgQuad);
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("Dialog_01_" + lang), bgQuad);
					    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("arrow_wiggle_1"),
						    bgQuad);
					    tempRect.anchoredPosition = new Vector2(960 - tempRect.sizeDelta.x * 0.5f,
						    -(540 - tempRect.sizeDelta.y * 0.5f));
					    AddListeners(tutorialID);
					    if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
					    {
						    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
						    {
							    ButtonPressed();
						    });
					    }
				    }
				    else
				    {
					    // This path never calls AddListeners, so there are no delegates to remove
					    // and no map to pop.
					    var endDialogTut = new Event(TutorialHandler.EVENT_TYPE_END_TUTORIAL, true);
					    DispatchEvent(endDialogTut);
				    }

				    break;
			    case "fluteTutorial":
				    // Same pattern for LS11, but a click ends the tutorial through
				    // ButtonPressedInterfaceStay, which leaves the interface bars shown.
				    if (GameContainer.GetGC().ActLS.lsID == "LS11")
				    {
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("FluteNose_01_" + lang), bgQuad);
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("FluteNose_02_" + lang), bgQuad);
					    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_01_" + lang), bgQuad);
					    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("arrow_wiggle_1"),
						    bgQuad);
					    tempRect.anchoredPosition = new Vector2(960 - tempRect.sizeDelta.x * 0.5f,
						    -(540 - tempRect.sizeDelta.y * 0.5f));
					    AddListeners(tutorialID);
					    if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
					    {
						    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
						    {
							    ButtonPressedInterfaceStay();
						    });
					    }
				    }
				    else
				    {
					    var endFluteTut = new Event(TutorialHandler.EVENT_TYPE_END_TUTORIAL, true);
					    DispatchEvent(endFluteTut);
				    }
				    break;
                case "lauraTutorial":
				    CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("laura_" + lang), bgQuad);
				    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_01_" + lang), bgQuad);
				    // Keeps the atlas x and moves the image to 210 below the top edge.
				    tempRect.anchoredPosition = new Vector2(tempRect.anchoredPosition.x,
					    -210);
				    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("arrow_wiggle_1"),
					    bgQuad);
				    // Centered 800 below the top instead of 540, so a 100x60 arrow gets (910,
				    // -770).
				    tempRect.anchoredPosition = new Vector2(960 - tempRect.sizeDelta.x * 0.5f,
					    -(800 - tempRect.sizeDelta.y * 0.5f));
				    AddListeners(tutorialID);
				    if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
				    {
					    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
					    {
						    ButtonPressed();
					    });
				    }
				    break;
			    case "mechaterTutorial":
				    // Only the last rect, the arrow, stays in tempRect.
				    tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("Mechater_01_" + lang), bgQuad);
					tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("Mechater_02_" + lang), bgQuad);
					tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("Mechater_03_" + lang), bgQuad);
					tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("IntroB_01_" + lang), bgQuad);
					tempRect = CreateUIFromStarling(LSAtlasManager.GetSharedAtlasManager().TextureWithName("arrow_wiggle_1"),
					    bgQuad);
				    tempRect.anchoredPosition = new Vector2(960 - tempRect.sizeDelta.x * 0.5f,
					    -(540 - tempRect.sizeDelta.y * 0.5f));
				    AddListeners(tutorialID);
				    if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
				    {
					    tempRect.gameObject.AddComponent<Button>().onClick.AddListener(delegate
					    {
						    ButtonPressed();
					    });
				    }
				    break;
			    default:
				    // Unrecognised ids end the tutorial at once, even though bgQuad was already
				    // activated above.
				    var toTheGame = new Event(TutorialHandler.EVENT_TYPE_END_TUTORIAL, true);
				    DispatchEvent(toTheGame);
				    break;
		    }
	    }

		/// <summary>
		/// Removes this id's delegates, hides both interface bars and ends the tutorial; the pushed
		/// input map stays on the stack until CleanUp pops it.
		/// </summary>
		public void ButtonPressed()
		{
			RemoveListeners(tutorialID);
			GameContainer.GetGC().ActLS.actInterfaceManager.HideUpperInterface();
			GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterface();
			Event toTheGame = new Event(TutorialHandler.EVENT_TYPE_END_TUTORIAL, true);
			DispatchEvent(toTheGame);
		}

		/// <summary>
		/// Same as ButtonPressed but leaves the upper and lower interfaces as they are.
		/// </summary>
		public void ButtonPressedInterfaceStay()
		{
			RemoveListeners(tutorialID);
			Event toTheGame = new Event(TutorialHandler.EVENT_TYPE_END_TUTORIAL, true);
			DispatchEvent(toTheGame);
		}

	    public void NObuttonPressed()
	    {
			// Ends this tutorial, then clears the handler's active-screen flag before asking the
			// location screen to start the HelpAgain tutorial.
			RemoveListeners(tutorialID);
			GameContainer.GetGC().ActLS.actInterfaceManager.HideUpperInterface();
			GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterface();
			Event helpIgain = new Event(TutorialHandler.EVENT_TYPE_END_TUTORIAL, true);
            DispatchEvent(helpIgain);
            SeldevexContainer.GetTheSeldevex().actTutorialHandler.isScreenActive = false;
            GameContainer.GetGC().ActLS.StartTutorialScreen("HelpAgain");
	    }
		
		public void YESbuttonPressed()
		{
			RemoveListeners(tutorialID);
			Event helpMe = new Event(TutorialHandler.EVENT_TYPE_START_EXPLAINSCREEN, true);
			// Pops the input map here, before the explain screen starts; ShowExplainScreen then
			// destroys this screen without CleanUp, so this is the only pop.
			RewiredStack.GetStack().Pop();
			DispatchEvent(helpMe);
		}

		/// <summary>
		/// Builds one Image child under parentObject from an atlas entry and returns its
		/// RectTransform so callers can move it or add a Button.
		/// </summary>
		public static RectTransform CreateUIFromStarling(StarlingImageSO pic, Transform parentObject)
	     {
	       var childObject = new GameObject();
	       childObject.transform.SetParent(parentObject);
	       childObject.name = pic.name;
	       var picRect = childObject.AddComponent<RectTransform>();
	       // Top-left anchors and pivot make pic.pos the offset of the image's top-left corner
	       // from the parent's top-left corner, with negative y going down.
	       picRect.anchorMax = new Vector2(0, 1);
	       picRect.anchorMin = new Vector2(0, 1);
	       picRect.pivot = new Vector2(0, 1);
	       picRect.anchoredPosition = pic.pos;
	       var picImage = childObject.AddComponent<Image>();
	       picImage.sprite = pic.sprite;
	       // Sizes the rect to the sprite's pixel size, which the centering math in
	       // BuildTutorialScreen reads through sizeDelta.
	       picImage.SetNativeSize();
	       // SetParent keeps world scale by default, so the local scale is reset to one after
	       // parenting.
	       picRect.localScale = Vector3.one;
	       return picRect;
	     }
		
		public void RemoveContent()
		{
			// GetComponentsInChildren includes bgQuad's own transform, which the instance id check
			// skips, and it also collects nested children.
			var allChilds = bgQuad.gameObject.GetComponentsInChildren<Transform>();
			for (int i = 0; i < allChilds.Length; i++)
			{
				if (allChilds[i].gameObject.GetInstanceID() != bgQuad.gameObject.GetInstanceID())
				{
					// Destroy is deferred to the end of the frame, so the children still exist
					// until then.
					Destroy(allChilds[i].gameObject);
				}
			}
			
			bgQuad.gameObject.SetActive(false);
		}
		
		private void SubscribeInput()
		{
			stack = RewiredStack.GetStack();

			unsubscribeWithSkip = stack.IsInSkipMode();
			stack.DeactivateSkipMode();
		}

		private void UnsubscribeInput()
		{
			if (unsubscribeWithSkip)
			{
				stack.ActivateSkipMode();
			}
			
			// Pops the map pushed by AddListeners and then drops the stack, so no listener calls
			// may follow.
			stack.Pop();
			stack = null;
		}
		
		private void AddListeners(string id)
		{
			switch (id)
			{
				// Only the exact id "Intro" binds Yes and No. Every other id, including all of
				// those BuildTutorialScreen handles, binds Interact to OnButtonPress.
				case "Intro":
					stack.Push(InputMaps.INGAME_TUTORIAL_CONTROLS);
					stack.AddInputEventDelegate(OnYes, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Yes);
					stack.AddInputEventDelegate(OnNo, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.No);
					break;
				default:
					stack.Push(InputMaps.TUTORIAL_CONTROLS);
					stack.AddInputEventDelegate(OnButtonPress, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Interact);
					break;
			}
		}
		
		/// <summary>
		/// Must get the same id as AddListeners so that the same delegates are removed; it does not
		/// pop the pushed map.
		/// </summary>
		private void RemoveListeners(string id)
		{
			switch (id)
			{
				case "Intro":
					stack.RemoveInputEventDelegate(OnYes, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Yes);
					stack.RemoveInputEventDelegate(OnNo, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.No);
					break;
				default:
					stack.RemoveInputEventDelegate(OnButtonPress, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Interact);
					break;
			}
		}

		/// <summary>
		/// The controller delegates forward to the same handlers as the clickable images.
		/// </summary>
		private void OnYes(Rewired.InputActionEventData data)
		{
			YESbuttonPressed();
		}
		
		private void OnNo(Rewired.InputActionEventData data)
		{
			NObuttonPressed();
		}
		
		private void OnButtonPress(Rewired.InputActionEventData data)
		{
			ButtonPressed();
		}

		private void OnButtonPressInterfaceStay(Rewired.InputActionEventData data)
		{
			ButtonPressedInterfaceStay();
		}
		
		public void CleanUp()
		{
			// Pops once, while each earlier AddListeners or EnableInput call pushed a map of its
			// own.
			UnsubscribeInput();
		}
		
	}
}
