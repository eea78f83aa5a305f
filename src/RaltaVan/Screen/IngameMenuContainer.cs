using UnityEngine;
using RaltaVan.Interface;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Screen
{
	/// <summary>
	/// The in-game pause menu, opened by InterfaceContainer.TriggerShowSettings: a MenuContainer in
	/// its in-game form, whose continue, options, main-menu and cheat events are handled here.
	/// </summary>
	public class IngameMenuContainer : SeldevexSprite
	{
		[SerializeField]
		private MenuContainer actMenu;
		[SerializeField]
		private CheatSheet cheatSheetPrefab;
		private SettingsMenuContainer actOptionMenu;
		private CheatSheet actCheatSheet;

		private void Awake()
		{
			actMenu.isIngame = true;
			actMenu.AddEventListener<Event>(MenuEvent.MENU_EVENT_CONTINUE, RcvContinue);
			actMenu.AddEventListener<Event>(MenuEvent.MENU_EVENT_OPTIONS, RcvOptions);
			actMenu.AddEventListener<Event>(MenuEvent.MENU_EVENT_MAINMENU, RcvMainMenu);
			actMenu.AddEventListener<Event>(MenuEvent.MENU_EVENT_CHEAT, RcvCheat);
		}

		public void UpdateMenu()
		{
			actMenu.UpdateMenu();
			if (actOptionMenu != null)
			{
				actOptionMenu.UpdateMenu();
			}
		}

		/// <summary>
		/// Unpausing also closes this menu through InterfaceContainer.TriggerCloseIngameMenu.
		/// </summary>
		private void RcvContinue(Event gEvent)
		{
			SeldevexContainer.GetTheSeldevex().TriggerUnpause();
		}

		private void RcvOptions(Event gEvent)
		{
			GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Screens/SettingsCanvas"));
			actOptionMenu = go.GetComponent<SettingsMenuContainer>();
			actOptionMenu.AddEventListener<Event>(SettingsMenuContainer.EXIT_MEMU, RcvCloseSettings);
			actMenu.gameObject.SetActive(false);
		}

		private void RcvCloseSettings(Event gEvent)
		{
			actMenu.gameObject.SetActive(true);
			actMenu.UpdateMenu();
		}

		/// <summary>
		/// The game is unpaused first, because BackToMainMenu leaves the pause flag set.
		/// </summary>
		private void RcvMainMenu(Event gEvent)
		{
			SeldevexContainer.GetTheSeldevex().TriggerUnpause();
			SeldevexContainer.GetTheSeldevex().BackToMainMenu();
		}

		/// <summary>
		/// The cheat sheet goes under this menu, so it closes with it.
		/// </summary>
		private void RcvCheat(Event gEvent)
		{
			actCheatSheet = Instantiate(cheatSheetPrefab);
			actCheatSheet.transform.SetParent(transform, false);
			actCheatSheet.AddEventListener<Event>(CheatSheet.EVENT_TYPE_CHEAT_SHEET, RcvCheatSelected);
		}

		/// <summary>
		/// A location ("LS20-EN_20.10") starts the game there, as the debug start does; an item ("IT-IT_120") goes into
		/// the active hero's inventory; a flute song (no pressed thing) has done its part already. The location left
		/// takes no input while the new one loads, as on a scene change.
		/// </summary>
		private void RcvCheatSelected(Event gEvent)
		{
			string pressed = actCheatSheet.pressedThing;
			if (pressed == null)
			{
				return;
			}
			if (pressed.StartsWith("IT-"))
			{
				GameContainer.GetGC().ActInterface.AddItemToInvByItemID(pressed.Substring(3));
				return;
			}
			SeldevexContainer.GetTheSeldevex().TriggerUnpause();
			GameContainer.GetGC().IsLoading = true;
			Destroy(GameContainer.GetGC().gameObject);
			SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID(pressed.Replace('-', '#'));
		}
	}
}
