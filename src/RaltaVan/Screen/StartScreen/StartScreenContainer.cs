/*
 * Runs the start screen. Start swaps in the scene's MenuContainer, registers this screen with the
 * Seldevex container, starts two character animations and the menu music, and fades the darken
 * layer away. Menu events open the save canvas or the settings canvas and hide the menu until they
 * close. Picking a save slot fades to black and then starts a new game or loads the chosen file.
 */
using System;
using RaltaVanCore.Seldevex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RaltaVan.Starling;
using RaltaVan.Events;
using DG.Tweening;
using RaltaVan.LocationScreen;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;

namespace RaltaVan.Screen.StartScreen
{
	public class StartScreenContainer : SeldevexSprite
	{
		
		public static String EVENT_TYPE_START_GAME = "startNEWGame";
		/*=============================================*/
		
		[SerializeField]
		private CanvasGroup loadingLayer;
		
		[SerializeField]
		private Image darkenLayer;
		
		/*=============================================*/
		
		[SerializeField]
		private SeldevexSprite actMenu;
		private SaveMenuContainer actSaveMenu;
		private SettingsMenuContainer actOptionMenu;
		
		private String toLoadID;
		
		[SerializeField]
		private CharacterObject gondel;
		
		[SerializeField]
		private CharacterObject windmesser;
		
		public StartScreenContainer() : base()
		{
		}

		private void Start()
		{
			// Replaces any serialized actMenu, and the casts to MenuContainer in this class depend
			// on it being one.
			actMenu = GameObject.FindObjectOfType<MenuContainer>();
			SeldevexContainer.GetTheSeldevex().actStartScreen = this;
			Setup();
			
		}
		
		/*==============================*/
		
		private void Setup()
		{
			gondel.PlayAnimationWithGivenKey("ANI_40.30", true);
			windmesser.PlayAnimationWithGivenKey("ANI_40.25", true);
			
			InitStartMenu();
			// Fades the darken layer to alpha 0 over 0.5 s, revealing the screen.
			darkenLayer.DOFade(0, 0.5f);
		}
		
		private void InitStartMenu()
		{
			SoundManager.GetSharedSoundManager().PlayMusicWithFileName("Menu_BGM", true);
			actMenu.AddEventListener<RaltaVan.Events.Event>(MenuEvent.MENU_EVENT_CREDITS, RcvCredits);
			actMenu.AddEventListener<RaltaVan.Events.Event>(MenuEvent.MENU_EVENT_FLUTENOSEGAME, RcvFluteNoseGame);
			actMenu.AddEventListener<RaltaVan.Events.Event>(MenuEvent.MENU_EVENT_START, RcvStartEvent);
			actMenu.AddEventListener<RaltaVan.Events.Event>(MenuEvent.MENU_EVENT_OPTIONS, RcvOptions);
		}
		
		private void RcvFluteNoseGame(RaltaVan.Events.Event gEvent)
		{
			UnityEngine.Debug.LogError("RcvFluteNoseGame Not Implemented Yet!");
		}
		
		
		private void RcvStartEvent(RaltaVan.Events.Event gEven)
		{
			actMenu.gameObject.SetActive(false);
			// A new SaveCanvas instance is created on every start press, and RcvCloseSaveEvent or
			// FadeOutComplete destroys it.
			GameObject go = GameObject.Instantiate(Resources.Load<GameObject> ("Prefabs/Screens/SaveCanvas"));
			actSaveMenu = go.GetComponent<SaveMenuContainer>();
			actSaveMenu.AddEventListener<RaltaVan.Events.Event>(SaveMenuContainer.EVENT_TYPE_CLOSE_SAVESCREEN, RcvCloseSaveEvent);
			actSaveMenu.AddEventListener<SaveMenuEvent>(SaveMenuEvent.EVENT_TYPE_LOAD_FILE, RcvLoadGameEvent);
		}

		private void RcvCloseSaveEvent(RaltaVan.Events.Event gEvent)
		{
			// Listeners are removed before the canvas is destroyed, and the menu is shown and
			// refreshed in between.
			actSaveMenu.RemoveListener<RaltaVan.Events.Event>(SaveMenuContainer.EVENT_TYPE_CLOSE_SAVESCREEN, RcvCloseSaveEvent);
			actSaveMenu.RemoveListener<SaveMenuEvent>(SaveMenuEvent.EVENT_TYPE_LOAD_FILE, RcvLoadGameEvent);
			actMenu.gameObject.SetActive(true);
			((MenuContainer)actMenu).UpdateMenu();
			GameObject.Destroy(actSaveMenu.gameObject);
		}
		
		private void RcvOptions(RaltaVan.Events.Event gEvent)
		{
			GameObject go = GameObject.Instantiate(Resources.Load<GameObject> ("Prefabs/Screens/SettingsCanvas"));
			actOptionMenu = go.GetComponent<SettingsMenuContainer>();
			// Only the "exitMenu" event is handled; RcvCloseSettingsEvent shows the menu again and
			// leaves actOptionMenu set.
			actOptionMenu.AddEventListener<RaltaVan.Events.Event>("exitMenu", RcvCloseSettingsEvent);
			actMenu.gameObject.SetActive(false);
		}
		
		private void RcvCredits(RaltaVan.Events.Event gEvent)
		{
			SoundManager.GetSharedSoundManager().StopMusic();
			SeldevexContainer.GetTheSeldevex().TriggerCredits();
		}
		
		private void RcvCloseSettingsEvent(RaltaVan.Events.Event gEvent)
		{
			actMenu.gameObject.SetActive(true);

			((MenuContainer)actMenu).UpdateMenu();
		}
		
		public void UpdateMenu()
		{
			((MenuContainer)actMenu).UpdateMenu();
			// Unity's == treats a destroyed object as null, so a save canvas that has already been
			// destroyed is skipped here.
			if(actSaveMenu != null)
			{
				actSaveMenu.Setup();
			}
			if(actOptionMenu != null)
			{
				actOptionMenu.UpdateMenu();
			}
		}
		
		public void StartTutorialHandler(String gString)
		{
			UnityEngine.Debug.LogError("StartTutorialHandler Not Implemented Yet!");
		}

		public void RcvLoadGameEvent(SaveMenuEvent gEvent)
		{
			toLoadID = gEvent.chosenFileID;
			// Slots are deactivated so that no second file can be picked during the 1 s fade to
			// black.
			actSaveMenu.DeactivateAllSaveSlots();
			SeldevexContainer.GetTheSeldevex().IsLoading = true;
			
			darkenLayer.DOFade(1, 1).OnComplete(FadeOutComplete);
		}
		
		
		private void FadeOutComplete()
		{
			actSaveMenu.RemoveListener<RaltaVan.Events.Event>(SaveMenuContainer.EVENT_TYPE_CLOSE_SAVESCREEN, RcvCloseSaveEvent);
			actSaveMenu.RemoveListener<SaveMenuEvent>(SaveMenuEvent.EVENT_TYPE_LOAD_FILE, RcvLoadGameEvent);
			actMenu.gameObject.SetActive(true);
			SoundManager.GetSharedSoundManager().StopMusic();
			
			// The ID "-1" starts a new game, and any other ID is passed to LoadGameWithGivenFile.
			if(toLoadID == "-1")
			{
				SeldevexContainer.GetTheSeldevex().StartGame();
			}else{
				SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile(toLoadID.ToString());
			}
			GameObject.Destroy(actSaveMenu.gameObject);
		}
		
		public void ChangeLanguageToEN(RaltaVan.Events.Event gEvent)
		{
			UnityEngine.Debug.LogError("ChangeLanguageToEN Not Implemented Yet!");
		}
		
		public void ChangeLanguageToDE(RaltaVan.Events.Event gEvent)
		{
			UnityEngine.Debug.LogError("ChangeLanguageToDE Not Implemented Yet!");
		}
		
		public void Dispose()
		{
			UnityEngine.Debug.LogError("Dispose Not Implemented Yet!");
			
		}
		
		private void OnDestroy() 
		{
			// KillAll stops every DOTween tween in the game, not only this screen's, so a pending
			// darkenLayer fade never reaches its OnComplete.
			DOTween.KillAll();
		}
	}
}
