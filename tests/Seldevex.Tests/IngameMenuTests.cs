/*
 * Exercises the in-game menu, the tutorial and help screens, the credits scene, the debug start
 * menu and the cheat sheet. It sends keys, clicks and focus changes through the test player and
 * then checks the resulting objects, pause flag and shared game data. Scene switches are tracked
 * through the loaded field, which is filled by sceneLoaded handlers added before the scene is
 * entered or created. Button presses go through Click, so objects they destroy are gone when the
 * assertions run. Tests that need a language or the debug environment variable set it before the
 * glade is entered or the first scene is created.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Localization;
using RaltaVan.SaveSystem;
using RaltaVan.Screen;
using RewiredExtension;
using Xunit;
using Object = UnityEngine.Object;

namespace Seldevex.Tests
{
	/// <summary>
	/// The in-game menu, tutorials and the explain screen, credits and the debug start.
	/// </summary>
	public class IngameMenuTests : GameTest
	{
		/// <summary>
		/// Name of the most recently loaded scene, written by the sceneLoaded handlers the tests
		/// add. It stays null until a scene loads after such a handler is added.
		/// </summary>
		string loaded;

		static InterfaceContainer Interface => GameContainer.GetGC().ActInterface;

		static SeldevexContainer Seldevex => SeldevexContainer.GetTheSeldevex();

		void EnterGlade()
		{
			// Subscribed before EnterLocation so that the glade's own load also sets loaded.
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			EnterLocation("LS10#EN_10.10");
		}

		static void PressEscape()
		{
			// The press and the release each get a frame, so the key is down for one whole frame
			// and up in the next.
			Input.PressKey(KeyCode.Escape);
			UnityPlayer.RunFrame();
			Input.ReleaseKey(KeyCode.Escape);
			UnityPlayer.RunFrame();
		}

		/// <summary>
		/// Hack's first use of the anthill frees Robert: the character-switch tutorial shows.
		/// </summary>
		static void FreeRobert()
		{
			LocationScene.Click(new Vector2(1400, -1090));
			LocationScene.ClickOption("Left");
			// The tutorial may take up to 1200 frames to appear. The second wait has a condition
			// that never holds, so it just runs 40 frames and lets the tutorial settle;
			// ATutorialShows… then expects its canvas alpha to be 1.
			Assert.True(RunUntil(() => Object.FindObjectOfType<TutorialScreen>() != null, 1200));
			RunUntil(() => false, 40);
		}

		/// <summary>
		/// Finds buttons by name under Menu/Group of the current menu container, so the menu must
		/// already be open.
		/// </summary>
		static Button MenuButton(string gName) => Interface.actIngameMenuContainer.transform.Find("Menu/Group/" + gName).GetComponent<Button>();

		/// <summary>
		/// A click inside a frame, where the EventSystem's Update sends it (what it destroys is gone before the next frame).
		/// </summary>
		static void Click(Button gButton)
		{
			PlayerInput.InFrame(gButton.onClick.Invoke);
			UnityPlayer.RunFrame();
		}

		[Theory]
		[InlineData("Continue")]
		[InlineData("Save")]
		public void EscapeOpensTheMenuAndContinueOrSaveClosesIt(string gButton)
		{
			EnterGlade();
			// Slot 2 keeps the file the Save button writes apart from saveFile-1, which entering a
			// location writes (see the glade entry test in LocationTests).
			GlobalSettings.GetSharedSettings().CurrentSaveSlot = "2";
			PressEscape();
			Assert.NotNull(Interface.actIngameMenuContainer);
			Assert.True(Seldevex.isPaused);
			Assert.Equal("Continue", MenuButton("Continue").GetComponent<Text>().text);
			Assert.False(MenuButton("NewGame").gameObject.activeSelf);
			Click(MenuButton(gButton));
			Assert.Null(Object.FindObjectOfType<IngameMenuContainer>());
			Assert.False(Seldevex.isPaused);
			// Only Save writes saveFile-2.tiw2, and Continue must leave it absent, so the expected
			// existence equals whether the button was Save.
			Assert.Equal(gButton == "Save", File.Exists(Path.Combine(Application.persistentDataPath, "TheInnerWorld2", "savegames", "saveFile-2.tiw2")));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void LosingFocusOpensTheMenuOrDuringADialogueThePause(bool gDialogue)
		{
			EnterGlade();
			// The flag is set directly, with no dialogue running, only to choose which response
			// losing focus gets.
			Interface.dialogeModeOn = gDialogue;
			UnityPlayer.SetApplicationFocus(false);
			Assert.True(Seldevex.isPaused);
			Assert.Equal(!gDialogue, Interface.actIngameMenuContainer != null);
			Assert.Equal(gDialogue, Interface.transform.Find("Pause").gameObject.activeSelf);
			UnityPlayer.SetApplicationFocus(true);
			// Without a dialogue, the menu opened on focus loss is still open, so the game stays
			// paused after focus returns. With a dialogue, only the Pause object was shown, and
			// the pause ends with focus.
			Assert.Equal(!gDialogue, Seldevex.isPaused);
			Assert.False(Interface.transform.Find("Pause").gameObject.activeSelf);
		}

		[Fact]
		public void MainMenuFromTheMenuLoadsStartUpWithAClearedGameState()
		{
			EnterGlade();
			// Registers the StartUp scene so the MainMenu button has a scene to load.
			StartUpScene.Add();
			PressEscape();
			Click(MenuButton("MainMenu"));
			Assert.True(RunUntil(() => Seldevex.actStartScreen != null, 60));
			Assert.Equal("StartUp", loaded);
			// The game container is gone, and both the current location and the
			// changedScreenWithChar entry read "EMPTY" again.
			Assert.True(GameContainer.GetGC() == null);
			Assert.False(Seldevex.isPaused);
			Assert.Equal("EMPTY", GameStates.GetSharedGameDataInstance().CurrentLSID);
			Assert.Equal("EMPTY", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("changedScreenWithChar"));
		}

		[Fact]
		public void SettingsAndHelpOpenTheirScreensOverTheMenu()
		{
			EnterGlade();
			PressEscape();
			// Options' grandparent is the Menu object, which the settings screen hides and its
			// Back button shows again.
			GameObject menu = MenuButton("Options").transform.parent.parent.gameObject;
			Click(MenuButton("Options"));
			Assert.False(menu.activeSelf);
			Click(Object.FindObjectOfType<SettingsMenuContainer>().transform.Find("Back").GetComponent<Button>());
			Assert.True(menu.activeSelf);
			Assert.Null(Object.FindObjectOfType<SettingsMenuContainer>());

			Click(MenuButton("Help"));
			// Runs 20 frames so the help screen exists before it is looked up.
			RunUntil(() => false, 20);
			HelpScreen help = Object.FindObjectOfType<HelpScreen>();
			Assert.StartsWith("Click on the scene", help.transform.Find("Page/help_text").GetComponent<Text>().text);
			// The help screen counts as an active tutorial-handler screen until its Exit is
			// clicked.
			Assert.True(Seldevex.actTutorialHandler.isScreenActive);
			PlayerInput.Click(help.transform.Find("Exit").gameObject);
			UnityPlayer.RunFrame();
			Assert.Null(Object.FindObjectOfType<HelpScreen>());
			Assert.False(Seldevex.actTutorialHandler.isScreenActive);
			Assert.NotNull(Interface.actIngameMenuContainer);
		}

		[Fact]
		public void ATutorialShowsItsTextBlocksTheMenuAndHidesOnItsButton()
		{
			EnterGlade();
			FreeRobert();
			TutorialScreen tutorial = Object.FindObjectOfType<TutorialScreen>();
			Assert.Equal("Click a portrait to switch to that character.", tutorial.transform.Find("switch_text").GetComponent<Text>().text);
			Assert.Equal(1f, tutorial.canvasGroup.alpha);
			PressEscape();
			// While the tutorial is up, Escape opens no menu. After its button hides the tutorial,
			// the same key does open the menu.
			Assert.Null(Interface.actIngameMenuContainer);
			PlayerInput.Click(tutorial.transform.Find("Button").gameObject);
			UnityPlayer.RunFrame();
			Assert.Null(Object.FindObjectOfType<TutorialScreen>());
			Assert.False(Seldevex.actTutorialHandler.isScreenActive);
			PressEscape();
			Assert.NotNull(Interface.actIngameMenuContainer);
		}

		/// <summary>
		/// In Russian the tutorial and help texts are 5 points smaller than the prefabs' (Unity's default, 14).
		/// </summary>
		[Fact]
		public void RussianTutorialAndHelpTextsAreFivePointsSmaller()
		{
			// Set before entering so that the tutorial and help texts load in Russian. The
			// expected 9 is 14 minus 5.
			Seldevex.LocalizationHandler.Init(Language.RUSSIAN);
			EnterGlade();
			FreeRobert();
			Transform tutorial = Object.FindObjectOfType<TutorialScreen>().transform;
			Assert.Equal(9, tutorial.Find("switch_text").GetComponent<Text>().fontSize);
			PlayerInput.Click(tutorial.Find("Button").gameObject);
			UnityPlayer.RunFrame();
			PressEscape();
			Click(MenuButton("Help"));
			RunUntil(() => false, 20);
			Text help = Object.FindObjectOfType<HelpScreen>().transform.Find("Page/help_text").GetComponent<Text>();
			Assert.StartsWith("Нажмите на сцену", help.text);
			Assert.Equal(9, help.fontSize);
		}

		/// <summary>
		/// In Spanish a standard quote (Robert uses an item nothing is written for) and the help text come from
		/// their Spanish files.
		/// </summary>
		[Fact]
		public void ASpanishGameShowsAStandardQuoteAndTheHelpText()
		{
			Seldevex.LocalizationHandler.Init(Language.SPANISH);
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			// The item is given to CH_00 and placed in the inventory before the glade loads, so
			// its slot exists to be clicked.
			GameStates.GetSharedGameDataInstance().UpdateItemData("IT_830", ItemDataType.Got, 1, "CH_00");
			GameStates.GetSharedGameDataInstance().SetItemInInventoryStatFor("IT_830", true);
			EnterGlade();
			PlayerInput.Click(Interface.actItemCont.GetSlotByID("IT_830").gameObject);
			// Right is the use option. The test waits for the Spanish standard quote, and its
			// failure message shows the bubble's actual text. It then runs 300 more frames before
			// opening the menu.
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Eso no funciona.", 600), LocationScene.Bubble.text);
			RunUntil(() => false, 300);
			PressEscape();
			Click(MenuButton("Help"));
			RunUntil(() => false, 20);
			Assert.StartsWith("Haz clic en la escena", Object.FindObjectOfType<HelpScreen>().transform.Find("Page/help_text").GetComponent<Text>().text);
		}

		[Fact]
		public void TheFirstDialogueShowsTheDialogTutorialAndTheMenuOpensAgainAfterIt()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			// Both entries are set before entering. The test then waits for Robert to walk past x
			// 1750 and stop before it clicks the second point and chooses Right, which starts the
			// first dialogue.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fossilizedRobert", "NO");
			EnterGlade();
			LocationScene.Click(new Vector2(1800, -700));
			Assert.True(RunUntil(() => LocationScene.Screen.robert.x > 1750 && !LocationScene.Screen.actWalkContainer.IsCharacterMoving("CH_00"), 600));
			LocationScene.Click(new Vector2(2413, -317));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => Object.FindObjectOfType<TutorialScreen>() != null));
			RunUntil(() => false, 40);
			TutorialScreen tutorial = Object.FindObjectOfType<TutorialScreen>();
			Assert.Equal("Choose from the options what to say.", tutorial.transform.Find("dialog_text").GetComponent<Text>().text);
			// Interact closes the dialog tutorial at once. The dialogue's Exit button then ends
			// the dialogue, and only after that does Escape open the menu again.
			Press((int)RInput.PlayerAction.Interact);
			Assert.Null(Object.FindObjectOfType<TutorialScreen>());
			PlayerInput.Click(GameObject.FindGameObjectWithTag("DialogCanvas").transform.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => !LocationScene.Screen.CheckIfDialogueIsRunning()));
			PressEscape();
			Assert.NotNull(Interface.actIngameMenuContainer);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CreditsRunToTheEndOrAreSkippedAndReturnToStartUp(bool gSkip)
		{
			StartUpScene.Add();
			CreditsScene.Add();
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			// Builds the first scene as the program start does, with StartUp and Credits
			// registered beforehand.
			Program.CreateFirstScene();
			Assert.True(RunUntil(() => SeldevexContainer.theSeldevex != null && SeldevexContainer.theSeldevex.actStartScreen != null));
			UnityPlayer.RunFrame();
			Click(StartUpScene.MenuButton("creditsButton"));
			// The Credits scene must load within 5 frames of the click.
			Assert.True(RunUntil(() => loaded == "Credits", 5));
			Transform layer = CreditsScene.Layer;
			// A named entry in the layer shows that the credits were filled in.
			Assert.NotNull(layer.Find("Bruno  Feldkamp"));
			if (gSkip)
			{
				PressEscape();
			}
			// top keeps the layer's y from the last frame in which Credits was still the loaded
			// scene.
			float top = 0;
			Assert.True(RunUntil(() =>
			{
				top = loaded == "Credits" ? layer.localPosition.y : top;
				return loaded == "StartUp";
			}, 1200));
			// A skip must stop the credits below CreditsScene.End, and a full run must reach it or
			// pass it.
			Assert.Equal(gSkip, top < CreditsScene.End);
		}

		/// <summary>
		/// A development build's StartUp holds the debug start menu, whose buttons start the game at their
		/// location and entry point.
		/// </summary>
		[Fact]
		public void ADebugStartButtonLoadsItsLocationAtItsEntryPoint()
		{
			// Set before the first scene is created, so StartUp is built as a development build
			// with the debug start buttons.
			Environment.SetEnvironmentVariable("SELDEVEX_DEBUG_BUILD", "1");
			StartUpScene.Add();
			LocationScene.Add();
			Program.CreateFirstScene();
			Assert.True(RunUntil(() => GameObject.Find("ls10") != null));
			UnityPlayer.RunFrame();
			Click(GameObject.Find("ls10").GetComponent<Button>());
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			Assert.IsType<LS10Glade>(LocationScene.Screen);
			// (375, -844) is where the glade entry test expects Hack at EN_10.10, so the ls10
			// button enters at that entry point.
			Assert.Equal(new Vector2(375, -844), (Vector2)LocationScene.Screen.hack.transform.localPosition);
		}

		/// <summary>
		/// In a development build the in-game menu's cheat sheet puts an item into the active hero's
		/// inventory and starts the game at a location's entry point. Its flute buttons teach what their
		/// argument says and repeat no item; the location loads with no exception logged.
		/// </summary>
		[Fact]
		public void TheCheatSheetGivesAnItemAndLoadsALocationAtItsEntryPoint()
		{
			Environment.SetEnvironmentVariable("SELDEVEX_DEBUG_BUILD", "1");
			EnterGlade();
			PressEscape();
			Click(MenuButton("Cheat"));
			UnityPlayer.RunFrame();
			Transform sheet = Object.FindObjectOfType<CheatSheet>().transform;
			Click(sheet.Find("Canvas/IT_790").GetComponent<Button>());
			Assert.NotNull(Interface.actItemCont.GetSlotByID("IT_790"));
			Assert.Equal(1, GameStates.GetSharedGameDataInstance().GetItemData("IT_790", ItemDataType.Got));

			// The flute buttons set fluteNoseEnabled and upsong to YES and show the flute nose
			// button, but leave downsong at "EMPTY".
			Click(sheet.Find("Canvas/Flute").GetComponent<Button>());
			Click(sheet.Find("Canvas/UpSong").GetComponent<Button>());
			Assert.Equal("YES", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("fluteNoseEnabled"));
			Assert.True(Interface.transform.Find("FluteNoseButton").gameObject.activeSelf);
			Assert.Equal("YES", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("upsong"));
			Assert.Equal("EMPTY", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("downsong"));
			// Got is still 1 for IT_790, so the flute buttons added no second copy.
			Assert.Equal(1, GameStates.GetSharedGameDataInstance().GetItemData("IT_790", ItemDataType.Got));

			// Console output is captured only around the location load. finally restores it even
			// when the wait fails, and any captured line starting with "Exception:" fails the
			// test.
			TextWriter output = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				Click(sheet.Find("Canvas/LS20").GetComponent<Button>());
				Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS20", 600));
			}
			finally
			{
				Console.SetOut(output);
			}
			Assert.DoesNotContain(log.ToString().Split(Environment.NewLine), l => l.StartsWith("Exception:"));
			// The location must load at its entry point, and the pause set by the menu must end.
			Assert.Equal("EN_20.10", GameContainer.GetGC().LastEntryPointID);
			Assert.False(Seldevex.isPaused);
		}
	}
}
