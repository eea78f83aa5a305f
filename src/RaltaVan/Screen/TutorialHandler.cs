/*
 * Loads platform-specific tutorial and help screens from Resources prefabs and reports through
 * events when they close. ShowScreenWithID finds or instantiates a tutorial screen, fades it in
 * and listens for its end event, which leads to HideScreenWithID. The "Intro" screen can also open
 * the help screen through ShowExplainScreen. HideExplainScreen removes that help screen, then
 * either chains a "HelpAgain" tutorial on the first intro run or returns control to the open
 * settings or in-game menu. Both hide paths dispatch EVENT_TYPE_TUTORIALSCREEN_COMPLETE and clear
 * isScreenActive, which the show paths set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Events;
using DG.Tweening;

namespace RaltaVan.Screen {
	/// <summary>
	/// EVENT_TYPE_TUTORIALSCREEN_COMPLETE is dispatched on the handler itself, while the end and
	/// start events are listened for on the screen objects.
	/// </summary>
	public class TutorialHandler : EventDispatcher {
		
		public static string EVENT_TYPE_END_TUTORIAL = "EVENT_TYPE_END_TUTORIAL";

		public static string EVENT_TYPE_END_EXPLAINSCREEN = "EVENT_TYPE_END_EXPLAINSCREEN";
		public static string EVENT_TYPE_START_EXPLAINSCREEN = "EVENT_TYPE_START_EXPLAINSCREEN";
		
		public static string EVENT_TYPE_TUTORIALSCREEN_COMPLETE = "EVENT_TYPE_TUTORIALSCREEN_COMPLETE";

	
		/// <summary>
		/// Set at the start of either show method, even when no prefab could be loaded, and cleared
		/// only at the end of a hide method.
		/// </summary>
		public bool isScreenActive;
		
		/// <summary>
		/// Unity's overloaded equality makes a destroyed object compare equal to null, so after a
		/// destroy these fields read as empty and the screen is looked up or instantiated again.
		/// </summary>
		private TutorialScreen actTutorialScreen;
		private HelpScreen actExplainScreen;
		
		public TutorialHandler () { }
		
		public void ShowScreenWithID(string gScreenID) {
			isScreenActive = true;
			
			// A screen already present in the scene is reused before any prefab is loaded.
			if (actTutorialScreen == null) {
				actTutorialScreen = GameObject.FindObjectOfType<TutorialScreen>();
			}
			if (actTutorialScreen == null) {
				GameObject goTutorialScreen = null;
				GameObject gPrefabTutorial = null;
				// Controller builds on Desktop use the _XBox prefab, so "Intro" loads
				// "Prefabs/TutorialScreens/Intro_XBox"; without a controller it loads
				// "Intro_Desktop".
				if (SeldevexContainer.GetTheSeldevex().Platform.Equals("Desktop") && SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
					gPrefabTutorial = Resources.Load("Prefabs/TutorialScreens/" + gScreenID + "_XBox") as GameObject;
				} else {
					gPrefabTutorial = Resources.Load("Prefabs/TutorialScreens/" + gScreenID + "_" + SeldevexContainer.GetTheSeldevex().Platform) as GameObject;
				}
				
				// On a missing prefab the error is logged and every step after this block is
				// skipped, leaving no screen shown.
				if (gPrefabTutorial == null) {
					Debug.LogError(string.Format("No prefab with id {0} found for platform {1}", gScreenID, SeldevexContainer.GetTheSeldevex().Platform));
				} else {
					goTutorialScreen = (GameObject.Instantiate(gPrefabTutorial));
				}
				
				if (goTutorialScreen != null) {
					actTutorialScreen = goTutorialScreen.GetComponent<TutorialScreen>();
				}
			}
			
			if (actTutorialScreen != null) {
				actTutorialScreen.Setup(gScreenID);
				actTutorialScreen.gameObject.SetActive(true);
				
				actTutorialScreen.AddEventListener<RaltaVan.Events.Event>(EVENT_TYPE_END_TUTORIAL, HideScreenWithID);
				// Only the "Intro" screen can request the help screen.
				if (gScreenID.Equals("Intro")) {
					actTutorialScreen.AddEventListener<RaltaVan.Events.Event>(EVENT_TYPE_START_EXPLAINSCREEN, ShowExplainScreen);
				}
				
				IngameMenuContainer gIngameMenuContainer = GameObject.FindObjectOfType<IngameMenuContainer>();
				
				// With no in-game menu open, the screen fades from alpha 0 to 1 over 0.5 seconds
				// and accepts input only when the fade completes; inside the menu, input is
				// enabled at once.
				if (gIngameMenuContainer == null) {
					actTutorialScreen.canvasGroup.alpha = 0;
					actTutorialScreen.canvasGroup.DOFade(1, 0.5f).SetEase(Ease.InQuad).OnComplete(actTutorialScreen.EnableInput);
				} else {
					actTutorialScreen.EnableInput();
				}
			}
		}
		
		public void HideScreenWithID(RaltaVan.Events.Event e) {
			// Both listeners are removed before the object is destroyed.
			actTutorialScreen.RemoveListener<RaltaVan.Events.Event>(EVENT_TYPE_END_TUTORIAL, HideScreenWithID);			
			actTutorialScreen.RemoveListener<RaltaVan.Events.Event>(EVENT_TYPE_START_EXPLAINSCREEN, ShowExplainScreen);	
			actTutorialScreen.RemoveContent();
			actTutorialScreen.CleanUp();
			
			// Removed at once rather than at frame end, before the completion event is dispatched.
			GameObject.DestroyImmediate(actTutorialScreen.gameObject);
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event(TutorialHandler.EVENT_TYPE_TUTORIALSCREEN_COMPLETE, true);
			
			DispatchEvent(evt);
			
			isScreenActive = false;
		}
		
		
		public void ShowExplainScreen(RaltaVan.Events.Event e = null) {
			isScreenActive = true;
			
			// The tutorial screen is destroyed when help opens, so HideExplainScreen's later check
			// on it normally sees null.
			if (actTutorialScreen != null) {
				GameObject.DestroyImmediate(actTutorialScreen.gameObject);
			}
			
			if (actExplainScreen == null) {
				actExplainScreen = GameObject.FindObjectOfType<HelpScreen>();
			}
			
			
			// Prefab choice: "fluteNoseEnabled" equal to "YES" gives Help_, else
			// "characterSwitchEnabled" equal to "EMPTY" gives Help_NoCharacterSwitch_, otherwise
			// Help_NoFlute_; each takes the _XBox or platform suffix as in ShowScreenWithID.
			if (actExplainScreen == null) {
				if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("fluteNoseEnabled") == "YES") {
					if (SeldevexContainer.GetTheSeldevex().Platform.Equals("Desktop") && SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
						GameObject goExplainScreen = GameObject.Instantiate(Resources.Load("Prefabs/HelpCanvas/Help_XBox") as GameObject);
						actExplainScreen = goExplainScreen.GetComponent<HelpScreen>();
					} else {
						GameObject goExplainScreen = GameObject.Instantiate(Resources.Load("Prefabs/HelpCanvas/Help_" + SeldevexContainer.GetTheSeldevex().Platform) as GameObject);
						actExplainScreen = goExplainScreen.GetComponent<HelpScreen>();
					}
				} else if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("characterSwitchEnabled") ==  "EMPTY") {
					if (SeldevexContainer.GetTheSeldevex().Platform.Equals("Desktop") && SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
						GameObject goExplainScreen = GameObject.Instantiate(Resources.Load("Prefabs/HelpCanvas/Help_NoCharacterSwitch_XBox") as GameObject);
						actExplainScreen = goExplainScreen.GetComponent<HelpScreen>();
					} else {
						GameObject goExplainScreen = GameObject.Instantiate(Resources.Load("Prefabs/HelpCanvas/Help_NoCharacterSwitch_" + SeldevexContainer.GetTheSeldevex().Platform) as GameObject);
						actExplainScreen = goExplainScreen.GetComponent<HelpScreen>();
					}
				} else {
					if (SeldevexContainer.GetTheSeldevex().Platform.Equals("Desktop") && SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
						GameObject goExplainScreen = GameObject.Instantiate(Resources.Load("Prefabs/HelpCanvas/Help_NoFlute_XBox") as GameObject);
						actExplainScreen = goExplainScreen.GetComponent<HelpScreen>();
					} else {
						GameObject goExplainScreen = GameObject.Instantiate(Resources.Load("Prefabs/HelpCanvas/Help_NoFlute_" + SeldevexContainer.GetTheSeldevex().Platform) as GameObject);
						actExplainScreen = goExplainScreen.GetComponent<HelpScreen>();
					}	
				}
			}
			
			actExplainScreen.gameObject.SetActive(true);
			RemoveListener<RaltaVan.Events.Event>(EVENT_TYPE_START_EXPLAINSCREEN, ShowExplainScreen);	
			actExplainScreen.AddEventListener<RaltaVan.Events.Event>(EVENT_TYPE_END_EXPLAINSCREEN, HideExplainScreen);	
			
			IngameMenuContainer gIngameMenuContainer = GameObject.FindObjectOfType<IngameMenuContainer>();
			
			// Same fade rule as the tutorial screen; inside the in-game menu, interaction is
			// enabled through the delayed call instead.
			if (gIngameMenuContainer == null) {
				actExplainScreen.canvasGroup.alpha = 0;
				actExplainScreen.canvasGroup.DOFade(1, 0.5f).SetEase(Ease.InQuad).OnComplete(actExplainScreen.EnableInteraction);
			} else {
				actExplainScreen.EnableInteractionDelayed();
			}
	
		}
		
		public void HideExplainScreen(RaltaVan.Events.Event e) {
			actExplainScreen.RemoveListener<RaltaVan.Events.Event>(EVENT_TYPE_END_EXPLAINSCREEN, HideExplainScreen);
			// Dispose runs before the object is destroyed.
			actExplainScreen.Dispose();
			Object.Destroy(actExplainScreen.gameObject);
			
			if (actTutorialScreen != null) {
				GameObject.DestroyImmediate(actTutorialScreen.gameObject);
			}
			
			// Both menus are looked up before the completion event is dispatched; their presence
			// decides what follows.
			IngameMenuContainer gIngameMenuContainer = GameObject.FindObjectOfType<IngameMenuContainer>();
			SettingsMenuContainer gSettingsMenuContainer = GameObject.FindObjectOfType<SettingsMenuContainer>();
			
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event(TutorialHandler.EVENT_TYPE_TUTORIALSCREEN_COMPLETE, true);
			DispatchEvent(evt);
			
			isScreenActive = false;
			
			// On the first intro run outside any menu, a "HelpAgain" tutorial follows the help
			// screen and sets isScreenActive back to true.
			if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("firstTimeIntro") == "EMPTY" &&
			   gSettingsMenuContainer == null &&
			   gIngameMenuContainer == null) {
				ShowScreenWithID("HelpAgain");
				
				// Writing "false" makes the "EMPTY" test fail afterwards, so "HelpAgain" appears
				// once.
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("firstTimeIntro", "false");
			} else {
				// The settings menu takes precedence when both menus exist.
				if (gSettingsMenuContainer != null) {
					gSettingsMenuContainer.ReturnFromTutorial();
				} else if (gIngameMenuContainer != null) {
				    gIngameMenuContainer.UpdateMenu();
				 }
			}
		}
	
	}

}
