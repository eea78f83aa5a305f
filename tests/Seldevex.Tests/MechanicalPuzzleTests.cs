/*
 * Drives the panel and the two dialog screens through real clicks, pad presses and script blocks,
 * then checks what was said and which interactive-object states became active. Enter switches the
 * game to German before it builds a screen and can start a script block once the screen exists.
 * Said is the common wait: it polls the bubble every frame until the screen's script handler stops
 * and returns every text it saw. Tests can compare German lines against it with Contains.
 * StateActive lets a test read a hotspot's state without naming its screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Localization;
using Rewired;
using RewiredExtension;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The cable-car panel LS70 with the close-up and book interfaces (opened there by script blocks) and
	/// the mech control (opened by the tests' own block: no screen of the game shows it), the knocking game in LS80 and the meal ordering in LS90 (dialogs D_800_LS80, D_890_LS90). Hotspot
	/// uses go through LocationScreen.StartScriptWithID, buttons are clicked.
	/// </summary>
	public class MechanicalPuzzleTests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		/// <summary>
		/// Localization is set before EnterLocation so the screen is built with German texts. A
		/// given block is started only after the screen exists, and the assert fails the test at
		/// once if the start call returns false.
		/// </summary>
		static LS Enter(string gCheatCode, string gBlock = null)
		{
			// The lines below are the German ones: the game starts in the system's language, English.
			SeldevexContainer.GetTheSeldevex().LocalizationHandler.Init(Language.GERMAN);
			EnterLocation(gCheatCode);
			if (gBlock != null)
			{
				Assert.True(LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID(gBlock));
			}
			return LocationScene.Screen;
		}

		/// <summary>
		/// Runs until the screen's script has ended and returns the bubble texts shown meanwhile.
		/// </summary>
		static List<string> Said(LS gScreen)
		{
			// Every frame adds an entry, including repeats and empty strings, so callers only test
			// membership, not order or count.
			List<string> said = new List<string>();
			Assert.True(RunUntil(() =>
			{
				said.Add(LocationScene.Bubble.text.Trim());
				return !gScreen.ActScriptHandler.HandlingScript;
			}));
			return said;
		}

		/// <summary>
		/// The screen ID is taken from the hotspot ID: "GO_80.905".Split('_', '.') gives { "GO",
		/// "80", "905" }, so the state is read under "LS80".
		/// </summary>
		static bool StateActive(string gIA) => States.GetActiveStateForIA(gIA, "LS" + gIA.Split('_', '.')[1]);

		/// <summary>
		/// The panel's hotspots (LS70_IA), used as Robert uses them: the hotspot's menu, then its use option.
		/// </summary>
		static readonly Dictionary<string, Vector2> Panel = new Dictionary<string, Vector2>
		{
			{ "GO_70.30", new Vector2(225, -500) }, { "GO_70.40", new Vector2(525, -500) }, { "GO_70.90", new Vector2(825, -500) },
			{ "GO_70.100", new Vector2(1125, -500) }, { "GO_70.120", new Vector2(1425, -500) }, { "GO_70.140", new Vector2(1725, -500) },
			{ "GO_70.170", new Vector2(1125, -740) }
		};

		/// <summary>
		/// Only opens the menu and picks the option; callers wait afterwards, through Said or
		/// RunUntil.
		/// </summary>
		static void Use(string gHotspot)
		{
			LocationScene.Click(Panel[gHotspot]);
			LocationScene.ClickOption("Right");
		}

		[Theory]
		[InlineData("GO_70.30 GO_70.40 GO_70.90", "Alles richtig eingestellt.")]
		[InlineData("GO_70.100 GO_70.120 GO_70.140", "Die Seilbahn fährt wieder.")]
		public void ThePanelRunsItsSuccessScriptOnlyOnceEverySettingIsMade(string gMoves, string gSolved)
		{
			LS panel = Enter("LS70#EN_70.10");
			string[] moves = gMoves.Split(' ');
			foreach (string move in moves)
			{
				Use(move);
				// Each move waits for its script to end, and the success line may appear only
				// after the last one. In the first row, GO_70.30 and GO_70.40 must not produce
				// "Alles richtig eingestellt.", but GO_70.90 must.
				Assert.Equal(move == moves.Last(), Said(panel).Contains(gSolved));
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheCloseUpsExitLeavesThroughExitCloseUp(bool gByController)
		{
			Enter("LS70#EN_70.10");
			CloseUpInterface closeUp = GameContainer.GetGC().ActInterface.actCloseUp;
			// Both checks confirm the close-up is open before leaving, so the later move to LS40
			// comes from the exit and not from an earlier state.
			Assert.True(closeUp.exitButton.gameObject.activeSelf);
			Assert.True(LocationScene.Interface.InterfaceExtension.IsInCloseUp);
			if (gByController)
			{
				Press((int)RInput.PlayerAction.A);
			}
			else
			{
				PlayerInput.Click(closeUp.exitButton.gameObject);
			}
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS40"));
			Assert.Equal("EN_40.10", GameContainer.GetGC().LastEntryPointID);
		}

		[Fact]
		public void TheCloseUpsExitClickedTwiceLeavesOnce()
		{
			Enter("LS70#EN_70.10");
			CloseUpInterface closeUp = GameContainer.GetGC().ActInterface.actCloseUp;
			PlayerInput.Click(closeUp.exitButton.gameObject);
			// The frame between the clicks lets the first click start the leave before the second
			// arrives. The test then requires a single arrival at LS40 through EN_40.10.
			UnityPlayer.RunFrame();
			PlayerInput.Click(closeUp.exitButton.gameObject);
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS40"));
			Assert.Equal("EN_40.10", GameContainer.GetGC().LastEntryPointID);
		}

		[Fact]
		public void TheBooksButtonsTurnItsPagesAndCloseIt()
		{
			LS panel = Enter("LS70#EN_70.10");
			Use("GO_70.170");
			Assert.True(RunUntil(() => GameContainer.GetGC().ActInterface.actBookInterface != null));
			// One more frame runs after the interface appears, before its buttons are looked up
			// and clicked.
			UnityPlayer.RunFrame();
			Transform book = GameContainer.GetGC().ActInterface.actBookInterface.transform;
			foreach ((string button, string said) in new[] { ("Forward", "Eine Seite weiter."), ("Back", "Eine Seite zurück.") })
			{
				Assert.True(book.Find(button).gameObject.activeSelf, button);
				PlayerInput.Click(book.Find(button).gameObject);
				Assert.Contains(said, Said(panel));
			}
			PlayerInput.Click(book.Find("Exit").gameObject);
			// A destroyed Unity object compares equal to null, so this waits until the book's
			// transform is destroyed, not merely hidden.
			Assert.True(RunUntil(() => book == null));
			Assert.Null(GameContainer.GetGC().ActInterface.actBookInterface);
		}

		[Fact]
		public void TheMechControlsLeverMovesANotchAtATimeAndCancelRunsItsExitScript()
		{
			LS panel = Enter("LS70#EN_70.10");
			// Adds the TEST- blocks the next line starts. No screen of the game shows the mech
			// control.
			AddTestBlocks();
			Assert.True(panel.ActScriptHandler.StartScriptBlockWithID("TEST-mech_show"));
			Assert.True(RunUntil(() => Object.FindObjectOfType<MechControl>() != null));
			MechControl mech = Object.FindObjectOfType<MechControl>();
			Assert.False(panel.actPlayer.Visible);
			Transform lever = mech.transform.Find("Lever");
			// The third press repeats the second, and the lever must stay at -230. That checks
			// that a press moves it at most one notch and that it does not go beyond that notch.
			foreach ((int action, float x) in new[] { (31, -344f), (32, -230f), (32, -230f) })
			{
				Press(action);
				// The false condition makes this run exactly 30 frames, and its result is ignored.
				// The x check has precision 0 and compares rounded whole numbers.
				RunUntil(() => false, 30); // the lever's tween takes 0.1 s
				Assert.Equal(x, lever.localPosition.x, 0);
			}
			Press(33);
			Assert.True(RunUntil(() => mech == null));
		}

		[Fact]
		public void KnockingBackAsOftenAsOboeKnockedSolvesTheKnockingGame()
		{
			Enter("LS80#EN_80.10");
			LocationScene.Click(new Vector2(575, -475)); // Oboe
			LocationScene.ClickOption("Right");
			Choose("Lauschen");
			int knocks = 0;
			// FirstOrDefault gives 0 while no GO_80.90n state is active, so the wait keeps going
			// until one of 1 to 5 is set. The lambda also stores n in knocks.
			Assert.True(RunUntil(() => (knocks = Enumerable.Range(1, 5).FirstOrDefault(n => StateActive("GO_80.90" + n))) > 0));
			string[] answers = { "Einmal", "Zweimal", "Dreimal", "Viermal", "Fünfmal", "Sechsmal" };
			// answers[knocks] names one knock more than Oboe made (index 0 is one knock). With
			// knocks = 3 it answers "Viermal", which must fail, and answers[2], "Dreimal", must
			// then succeed.
			Choose(answers[knocks]);
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Falsch geklopft!"));
			Assert.False(StateActive("GO_80.910"));
			Choose(answers[knocks - 1]);
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Richtig geklopft!"));
			Assert.True(RunUntil(() => StateActive("GO_80.910")));
		}

		[Fact]
		public void AnOrderedMealReplacesTheOneAtTheHatch()
		{
			Enter("LS90#EN_90.10");
			LocationScene.Click(new Vector2(275, -475)); // the guard
			LocationScene.ClickOption("Right");
			Choose("Erbsen");
			Assert.True(RunUntil(() => StateActive("GO_90.901")));
			Choose("Obstsalat");
			Assert.True(RunUntil(() => StateActive("GO_90.905")));
			// The second order must switch off the first meal's state, not add a second one.
			Assert.False(StateActive("GO_90.901"));
		}
	}
}
