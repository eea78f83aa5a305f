using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RewiredExtension;
using RaltaVan.GameState;
using RaltaVan.Interface.FluteNose;
using RaltaVan.Interface.Inventory;
using RaltaVan.Screen;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Interface
{
	/// <summary>
	/// Root of the in-game interface, on the location scene's "InterfaceCanvas". It holds the
	/// inventory, the flute nose, the skip button and the pause overlay, and opens the close-up,
	/// book, mech control, help and in-game menu screens from their prefabs. An act... field is
	/// null while that screen is closed.
	/// </summary>
	public class InterfaceContainer : SeldevexSprite
	{
		public ItemContainer actItemCont;
		public FluteNoseInterface actFluteNoseInterface;
		public Button skipButton;
		[SerializeField]
		private Button fluteNoseButton;
		[SerializeField]
		private PauseContainer pauseContainer;

		[SerializeField]
		private CloseUpInterface closeUpPrefab;
		[SerializeField]
		private DrehbuchInterface bookPrefab;
		[SerializeField]
		private MechControl mechControlPrefab;
		[SerializeField]
		private HelpSystemScreen helpScreenPrefab;
		[SerializeField]
		private IngameMenuContainer ingameMenuPrefab;

		public CloseUpInterface actCloseUp;
		public DrehbuchInterface actBookInterface;
		private MechControl actMechControl;
		public HelpSystemScreen actHelpScreen;
		public IngameMenuContainer actIngameMenuContainer;
		public RaltaVan.LocationScreen.LocationScreen actLocScreen;

		public bool inventoryIsUp;
		public bool InventoryBusy;
		public bool UserActivatedInverntory;
		/// <summary>
		/// True while a speech bubble is shown; only then does the skip button skip a step.
		/// </summary>
		public bool AllowSkip;
		public bool dialogeModeOn;
		/// <summary>
		/// Set during sequences; the player cannot open the inventory or the help screen then.
		/// </summary>
		public bool noMoreInterfaces;
		/// <summary>
		/// True for the rest of the frame in which an interface was shown.
		/// </summary>
		public bool interfaceJustOpened;
		private int actDevice;
		private int inventoryShows;

		public void SetDevice(int gDevice)
		{
			actDevice = gDevice;
		}

		public void SetupSprite()
		{
			actLocScreen = GameContainer.GetGC().ActLS;
			skipButton.onClick.AddListener(SkipPressed);
			fluteNoseButton.onClick.AddListener(() => ShowFluteNoseInterface(false));
		}

		private void LateUpdate()
		{
			interfaceJustOpened = false;
		}

		/// <summary>
		/// Refreshes what follows the saved state, after a location is built or the input device
		/// changes.
		/// </summary>
		public void UpdateInterface()
		{
			EnableFluteNoseButton(true);
		}

		/// <summary>
		/// The flute nose button shows only while "fluteNoseEnabled" is "YES".
		/// </summary>
		public void EnableFluteNoseButton(bool gEnable)
		{
			fluteNoseButton.gameObject.SetActive(gEnable && GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("fluteNoseEnabled") == "YES");
		}

		/// <summary>
		/// A shown inventory that the player did not open (gUserActivated false) closes again by
		/// itself through HideInventoryDelayed.
		/// </summary>
		public void ShowInterfaceWithID(InterfaceType gType, bool gUserActivated)
		{
			switch (gType)
			{
				case InterfaceType.INVENTORY:
					UserActivatedInverntory = gUserActivated;
					actLocScreen.actInterfaceManager.ShowLowerInterfaceForInventory();
					break;
				case InterfaceType.FLUTE_NOSE:
					ShowFluteNoseInterface(true);
					break;
				case InterfaceType.CLOSE_UP:
					actCloseUp = Instantiate(closeUpPrefab);
					break;
				case InterfaceType.BOOK:
					actBookInterface = Instantiate(bookPrefab);
					break;
				case InterfaceType.MECH_CTRL:
					actMechControl = Instantiate(mechControlPrefab);
					break;
			}
			interfaceJustOpened = true;
		}

		public void HideInterfaceWithID(InterfaceType gType)
		{
			switch (gType)
			{
				case InterfaceType.INVENTORY:
					actLocScreen.actInterfaceManager.HideLowerInterfaceForInventory();
					break;
				case InterfaceType.FLUTE_NOSE:
					HideFluteNoseInterface(true);
					break;
				case InterfaceType.CLOSE_UP:
					CloseScreen(actCloseUp);
					actCloseUp = null;
					break;
				case InterfaceType.BOOK:
					CloseScreen(actBookInterface);
					actBookInterface = null;
					break;
				case InterfaceType.MECH_CTRL:
					CloseScreen(actMechControl);
					actMechControl = null;
					break;
			}
		}

		private void CloseScreen(Component gScreen)
		{
			if (gScreen != null)
			{
				Destroy(gScreen.gameObject);
			}
		}

		/// <summary>
		/// Toggles the inventory: it closes an open one, and opens it for the player outside
		/// sequences.
		/// </summary>
		public void ShowInventory(Event gEvent = null)
		{
			if (inventoryIsUp)
			{
				HideInterfaceWithID(InterfaceType.INVENTORY);
			}
			else if (!noMoreInterfaces)
			{
				ShowInterfaceWithID(InterfaceType.INVENTORY, true);
			}
		}

		/// <summary>
		/// Hides an inventory that a script opened once a new item's tag has been shown, unless the
		/// player has opened it or a script has opened it again meanwhile.
		/// </summary>
		public IEnumerator HideInventoryDelayed()
		{
			int lShow = ++inventoryShows;
			yield return new WaitForSeconds(ItemContainer.SHOW_TAG_TIME);
			if (!UserActivatedInverntory && lShow == inventoryShows)
			{
				HideInterfaceWithID(InterfaceType.INVENTORY);
			}
		}

		public void AddItemToInv(ItemEvent gEvent)
		{
			AddItemToInvByItemID(gEvent.itemID);
		}

		public void RemoveItemFromInv(ItemEvent gEvent)
		{
			RemoveItemFromInvByItemID(gEvent.itemID);
		}

		public void AddItemToInvByItemID(string gItemID)
		{
			actItemCont.AddItem(gItemID);
		}

		public void RemoveItemFromInvByItemID(string gItemID)
		{
			actItemCont.AddItemsToDelete(gItemID);
			actItemCont.RemoveItemsWithID();
		}

		public int RecieveItemCountForID(int gItemID)
		{
			return actItemCont.GetItemCountForID(gItemID);
		}

		/// <summary>
		/// Starts the merge animation of items gAID and gBID into gRID; false when either item is
		/// not in the inventory.
		/// </summary>
		public bool HandleItemCombA(string gAID, string gBID, string gRID)
		{
			if (actItemCont.GetSlotByID(gAID) == null || actItemCont.GetSlotByID(gBID) == null)
			{
				return false;
			}
			actItemCont.HandleCombinationOf(gAID, gBID, gRID);
			return true;
		}

		public void DeselectAll()
		{
			EventSystem.current.SetSelectedGameObject(null);
		}

		/// <summary>
		/// Closes the open context menus of the scene and of the inventory.
		/// </summary>
		public void DisableOpenInterfaces()
		{
			actLocScreen.actInterfaceManager.RemoveActCM();
			actItemCont.RemoveActCM();
		}

		public void PrepareForDialog()
		{
			dialogeModeOn = true;
		}

		/// <summary>
		/// gFromScript only mirrors HideFluteNoseInterface; showing is the same either way.
		/// </summary>
		public void ShowFluteNoseInterface(bool gFromScript)
		{
			actLocScreen.actInterfaceManager.flutenoseActive = true;
			actLocScreen.pauseControllerUpdate = true;
			actFluteNoseInterface.gameObject.SetActive(true);
			actFluteNoseInterface.Show();
		}

		public void HideFluteNoseInterface(bool gFromScript = false)
		{
			if (actFluteNoseInterface.gameObject.activeSelf)
			{
				actLocScreen.actInterfaceManager.flutenoseActive = false;
				actFluteNoseInterface.Hide(gFromScript);
			}
		}

		/// <summary>
		/// The skip button shows for sequences, whose input runs in the stack's skip mode.
		/// </summary>
		public void ShowSkriptSkipButton()
		{
			skipButton.gameObject.SetActive(true);
			RewiredStack.GetStack().ActivateSkipMode();
		}

		public void HideSkriptSkipButton()
		{
			skipButton.gameObject.SetActive(false);
			RewiredStack.GetStack().DeactivateSkipMode();
		}

		private void SkipPressed()
		{
			if (AllowSkip)
			{
				actLocScreen.ActScriptHandler.SkipScriptStep();
				GameObjectDataContainer.GetSharedDataInstance().itemScriptHandler.SkipScriptStep();
			}
		}

		public void ShowHelpScreen(Rewired.InputActionEventData gData)
		{
			if (actHelpScreen == null && !noMoreInterfaces)
			{
				actHelpScreen = Instantiate(helpScreenPrefab);
			}
		}

		/// <summary>
		/// Opens the in-game menu and pauses the game; SeldevexContainer.TriggerUnpause resumes it
		/// and closes the menu.
		/// </summary>
		public void TriggerShowSettings()
		{
			SeldevexContainer.GetTheSeldevex().isPaused = true;
			SoundManager.GetSharedSoundManager().PauseEverything();
			actIngameMenuContainer = Instantiate(ingameMenuPrefab);
		}

		public void TriggerCloseIngameMenu()
		{
			CloseScreen(actIngameMenuContainer);
			actIngameMenuContainer = null;
		}

		/// <summary>
		/// Shows or hides the pause overlay used while focus is lost during a sequence, the flute
		/// nose or a dialogue.
		/// </summary>
		public void TriggerShowPause(bool gShow)
		{
			pauseContainer.gameObject.SetActive(gShow);
			if (gShow)
			{
				SeldevexContainer.GetTheSeldevex().isPaused = true;
				SoundManager.GetSharedSoundManager().PauseEverythingOnFocusChange();
			}
			else
			{
				SeldevexContainer.GetTheSeldevex().TriggerUnpause();
			}
		}
	}
}
