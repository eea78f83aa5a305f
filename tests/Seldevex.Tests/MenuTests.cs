/*
 * Drives the start scene through the test harness and checks the results in texts, save files,
 * settings and shared game state. Each test boots the first scene, then presses menu buttons or
 * clicks save slots. It runs frames until the `loaded` field names the expected scene.
 * `OpenSaveSlots` must follow `Boot`, because it presses the menu's new-game button. Saves reach
 * disk in one of two ways: `WriteSave` writes them directly, or an autosave runs from a location
 * scene. `SecondBoot` then starts again, so a test sees only what was written to disk.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.LocationScreen;
using RaltaVan.Localization;
using RaltaVan.SaveSystem;
using RaltaVan.Screen;
using RaltaVan.Sound;
using Xunit;

namespace Seldevex.Tests
{
	/// <summary>
	/// The main menu, save slots, new game, load, saving, settings and language.
	/// </summary>
	public class MenuTests : GameTest
	{
		/// <summary>
		/// Name of the last scene loaded, set by the handler `Boot` adds. `RunUntil` polls it to
		/// wait for a scene change such as LS00.
		/// </summary>
		string loaded;

		void Boot()
		{
			StartUpScene.Add();
			// The handler is subscribed before `CreateFirstScene`, so a load that call triggers is
			// recorded as well.
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			Program.CreateFirstScene();
			// `Boot` waits for the shared container and its start screen, then runs one more frame
			// before a test reads the menu.
			Assert.True(RunUntil(() => SeldevexContainer.theSeldevex != null && SeldevexContainer.theSeldevex.actStartScreen != null));
			UnityPlayer.RunFrame();
		}

		/// <summary>
		/// Reads the `Text` on the named button's object. A button without one throws a
		/// `NullReferenceException`.
		/// </summary>
		static string Label(string gButton) => StartUpScene.MenuButton(gButton).GetComponent<Text>().text;

		/// <summary>
		/// The `AudioSource` on the shared sound manager's object. The tests read the menu clip and
		/// the music volume from it.
		/// </summary>
		static AudioSource Music => SoundManager.GetSharedSoundManager().GetComponent<AudioSource>();

		SaveMenuObject[] OpenSaveSlots()
		{
			StartUpScene.MenuButton("newGameButton").onClick.Invoke();
			UnityPlayer.RunFrame();
			// Slots come back in hierarchy order, and index i stands for file saveFile-(i+1). For
			// example, slots[1] is slot 2, and slots[2] reads saveFile-3.tiw2.
			return Object.FindObjectOfType<SaveMenuContainer>().GetComponentsInChildren<SaveMenuObject>();
		}

		/// <summary>
		/// Reads the text of a named child under a slot, such as Name or Desc.
		/// </summary>
		static string SlotText(SaveMenuObject gSlot, string gChild) => gSlot.transform.Find(gChild).GetComponent<Text>().text;

		static void WriteSave(string gSlot, string gLSID)
		{
			// Stores the current shared state with the location ID as its description and a
			// one-byte screenshot. The shared state is then cleared, so the next `Boot` starts
			// without it. For example, `WriteSave("1", "LS10")` fills slots[0], which shows "The
			// glade".
			SaveFileSerializer.WriteObjectToFile(new SaveFileDocument { Data = GameStates.GetSharedGameDataInstance(), SaveDescription = gLSID, screenShotByteArray = new byte[1] }, "saveFile-" + gSlot + ".tiw2");
			GameStates.ClearSharedGameDataInstance();
		}

		/// <summary>
		/// A program start after the first one ended: objects, settings, game state and sound manager are gone.
		/// </summary>
		void SecondBoot()
		{
			FreshStart();
			// Cleared before booting, so a wait for LS00 passes only on a load from this run.
			loaded = null;
			Boot();
		}

		/// <summary>
		/// What a location scene holds for a save: the camera, the interface, the set-up object and the tagged location
		/// screen with Robert as the active player.
		/// </summary>
		static void AddLocationForSave(Vector2 gRobertPos)
		{
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("SetUp") { tag = "SetUp" }.AddComponent<SetUp>();
			InterfaceContainer ui = new GameObject("InterfaceCanvas").AddComponent<InterfaceContainer>();
			ui.skipButton = new GameObject("Skip").AddComponent<Button>();
			// Set through `SetField`, unlike `skipButton`, which is assigned directly.
			SetField(ui, "fluteNoseButton", new GameObject("FluteNose").AddComponent<Button>());
			LocationScreen ls = new GameObject("LocationScreen") { tag = "LocationScreen" }.AddComponent<LocationScreen>();
			// One sprite is both `robert` and the active player, with object ID CH_00. Its
			// position is the place the save stores.
			ls.robert = ls.actPlayer = new GameObject("Robert").AddComponent<PlayerSprite>();
			ls.robert.objectID = "CH_00";
			ls.robert.transform.localPosition = gRobertPos;
		}

		[Fact]
		public void MainMenuShowsItsTextsAndVersionAndQuitEndsTheProgram()
		{
			Boot();
			Assert.Equal("Start game", Label("newGameButton"));
			Assert.Equal("Settings", Label("optionsButton"));
			Assert.Equal("ce5ac47    -    1.0.0", ((Text)StartUpScene.Get(StartUpScene.Menu, "versionText")).text);
			Assert.Equal("Menu_BGM", Music.clip.name);

			// The harness only records the quit request; the process does not end.
			StartUpScene.MenuButton("exitButton").onClick.Invoke();
			Assert.True(UnityPlayer.QuitRequested);
		}

		[Fact]
		public void NewGameFromAnEmptySlotLoadsLS00WithAFreshGameState()
		{
			Boot();
			SaveMenuObject[] slots = OpenSaveSlots();
			Assert.Equal(3, slots.Length);
			Assert.Equal("New game", SlotText(slots[1], "Name"));

			PlayerInput.Click(slots[1].gameObject);
			Assert.True(RunUntil(() => loaded == "LS00"));
			GameContainer gc = GameContainer.GetGC();
			Assert.Equal("EN_00.10", gc.LastEntryPointID);
			Assert.NotNull(gc.actLoadingScreen);
			// Clicking slots[1] makes slot 2 current, stored as the string "2".
			Assert.Equal("2", GlobalSettings.GetSharedSettings().CurrentSaveSlot);
			GameStates states = GameStates.GetSharedGameDataInstance();
			Assert.Equal("LS00", states.CurrentLSID);
			Assert.Empty(states.InventorySpecDataSets);
			// Unity's == null is also true for a destroyed object, so this checks the save menu is
			// gone after the scene change.
			Assert.True(Object.FindObjectOfType<SaveMenuContainer>() == null);
		}

		/// <summary>
		/// A nonzero position loads back as the entry point "Pos_120:340". Position 0,0 loads at
		/// the default entry EN_00.10.
		/// </summary>
		[Theory]
		[InlineData(120, 340, "Pos_120:340")]
		[InlineData(0, 0, "EN_00.10")]
		public void AGameSavedInASlotLoadsFromItWithItsDataAtTheSavedPlace(int gX, int gY, string gEntryPoint)
		{
			Boot();
			PlayerInput.Click(OpenSaveSlots()[0].gameObject);
			// Every later scene load gets the location objects the autosave reads, with the player
			// at the theory's position.
			SceneManager.sceneLoaded += (scene, mode) => AddLocationForSave(new Vector2(gX, gY));
			Assert.True(RunUntil(() => GameContainer.GetGC() != null && GameContainer.GetGC().ActLS != null));
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("metFosfos", "yes");
			GameStates.GetSharedGameDataInstance().SetItemInInventoryStatFor("IT_790", true);
			// The autosave goes to slot 1, the slot clicked above, together with the custom entry
			// and the inventory flag just set.
			SeldevexContainer.GetTheSeldevex().TriggerAutoSave();

			// Nothing from the first run is left in memory, so all of this must be read from the
			// slot's file.
			SecondBoot();
			SaveMenuObject slot = OpenSaveSlots()[0];
			Assert.Equal("Save 1", SlotText(slot, "Name"));
			Assert.Equal("Prologue", SlotText(slot, "Desc"));
			PlayerInput.Click(slot.gameObject);
			Assert.True(RunUntil(() => loaded == "LS00"));
			Assert.Equal(gEntryPoint, GameContainer.GetGC().LastEntryPointID);
			GameStates states = GameStates.GetSharedGameDataInstance();
			Assert.Equal("yes", states.GetCustomDataSetEntry("metFosfos"));
			// The inventory flag written as true reads back as 1.
			Assert.Equal(1, states.GetItemData("IT_790", ItemDataType.InInventory));
		}

		[Fact]
		public void DeletingASlotEmptiesItAndCancellingKeepsIt()
		{
			// Written before `Boot`, so the menu finds the file when it builds the slots.
			WriteSave("1", "LS10");
			Boot();
			SaveMenuObject slot = OpenSaveSlots()[0];
			Assert.Equal("The glade", SlotText(slot, "Desc"));
			Assert.True(slot.deleteButton.gameObject.activeSelf);

			Transform saveMenu = Object.FindObjectOfType<SaveMenuContainer>().transform;
			PlayerInput.Click(slot.deleteButton.gameObject);
			// Answering No keeps the file and puts the save-game controls back on top of the input
			// stack.
			PlayerInput.Click(saveMenu.Find("Popup/No").gameObject);
			Assert.Same(RewiredExtension.InputMaps.SAVEGAME_CONTROLS, RewiredExtension.RewiredStack.GetStack().GetCurrentElement());
			Assert.True(File.Exists(SaveFileSerializer.SavegamePath + "saveFile-1.tiw2"));
			PlayerInput.Click(slot.deleteButton.gameObject);
			// Yes removes the file, and the same slot object at once shows "New game" with an
			// empty description.
			PlayerInput.Click(saveMenu.Find("Popup/Yes").gameObject);
			Assert.False(File.Exists(SaveFileSerializer.SavegamePath + "saveFile-1.tiw2"));
			Assert.Equal("New game", SlotText(slot, "Name"));
			Assert.Equal("", SlotText(slot, "Desc"));
		}

		/// <summary>
		/// A slot file that holds another of the game's types, not a saved game, reads as an empty slot.
		/// </summary>
		[Fact]
		public void ASlotFileHoldingAnotherOfTheGamesTypesReadsAsEmpty()
		{
			// The file in slot 3 is a serialized object of another game type, not a
			// `SaveFileDocument`. slots[2] must still read as "New game".
			SaveFileSerializer.WriteObjectToFile(new RaltaVan.Animation.RestrictedFrameInterval(1, 2), "saveFile-3.tiw2");
			Boot();
			Assert.Equal("New game", SlotText(OpenSaveSlots()[2], "Name"));
		}

		[Theory]
		[InlineData("")]
		[InlineData("not a save game")]
		public void AnEmptyOrUnreadableSaveOrSettingsFileFallsBack(string gContent)
		{
			// `File.WriteAllText` does not create folders, so the savegame folder is made first.
			Directory.CreateDirectory(SaveFileSerializer.SavegamePath);
			File.WriteAllText(SaveFileSerializer.SavegamePath + "saveFile-3.tiw2", gContent);
			// The settings file gets the same content as the slot file. Both fall back: the
			// settings to a music volume of 0.5, and the slot to a new game at EN_00.10.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "TheInnerWorld2", "settings.tiw2"), gContent);
			Boot();
			Assert.Equal(0.5f, GlobalSettings.GetSharedSettings().MusicVol);
			SaveMenuObject slot = OpenSaveSlots()[2];
			Assert.Equal("New game", SlotText(slot, "Name"));

			PlayerInput.Click(slot.gameObject);
			Assert.True(RunUntil(() => loaded == "LS00"));
			Assert.Equal("EN_00.10", GameContainer.GetGC().LastEntryPointID);
		}

		[Theory]
		[InlineData(Language.FRENCH, "Commencer")]
		[InlineData(Language.CHINESE_SIMPLE, "Spiel starten")]
		public void SwitchingLanguageReloadsTheMenuTexts(Language gLanguage, string gStartText)
		{
			Boot();
			// The localization handler and the menu label change at once, without a reboot.
			StartUpScene.Menu.SetLanguageTo(gLanguage);
			Assert.Equal(gLanguage, SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage);
			Assert.Equal(gStartText, Label("newGameButton"));
		}

		[Fact]
		public void SettingsLeftAreReadBackByTheNextBoot()
		{
			Boot();
			StartUpScene.MenuButton("optionsButton").onClick.Invoke();
			UnityPlayer.RunFrame();
			SettingsMenuContainer settings = Object.FindObjectOfType<SettingsMenuContainer>();
			void Click(string gName) => PlayerInput.Click(settings.transform.Find(gName).gameObject);
			// Opening settings hides the main menu.
			Assert.False(StartUpScene.Menu.gameObject.activeSelf);
			// `PlayerInput.Run` takes a command string; "slide" sets the named slider to the given
			// value.
			PlayerInput.Run("slide MusicSlider 0.2");
			PlayerInput.Run("slide SfxSlider 0.3");
			Click("ShowSpeechCheck");
			Click("LowerRes");
			// One click on `NextLanguage` from English gives Español.
			Click("NextLanguage");
			Assert.Equal("Español", settings.transform.Find("LanguageText").GetComponent<Text>().text);
			// The music slider reaches the sound manager's `AudioSource` at once, before the
			// settings are left.
			Assert.Equal(0.2f, Music.volume);

			// Back shows the main menu again, now labelled in Spanish.
			Click("Back");
			Assert.True(StartUpScene.Menu.gameObject.activeSelf);
			Assert.Equal("Empezar partida", Label("newGameButton"));

			// `SecondBoot` clears the settings, so every value below comes from the settings file.
			// The expected values are: Spanish, music 0.2, effects 0.3, `ShowText` off after one
			// click on its check, and a 1600-wide windowed screen.
			SecondBoot();
			GlobalSettings read = GlobalSettings.GetSharedSettings();
			Assert.Equal(Language.SPANISH, SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage);
			Assert.Equal((0.2f, 0.3f, false), (read.MusicVol, read.SfxVol, read.ShowText));
			Assert.Equal(0.2f, Music.volume);
			Assert.Equal((1600, false), (UnityEngine.Screen.width, UnityEngine.Screen.fullScreen));
			Assert.Equal("Empezar partida", Label("newGameButton"));
		}
	}
}
