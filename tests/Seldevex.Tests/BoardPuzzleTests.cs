using System.Linq;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using UnityEngine;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The board puzzles played by custom codes and their own input: LS130's plugboard, LS190's monolith,
	/// LS195's tableaus, LS205's look-look. Each starts from its location's set-up.
	/// </summary>
	public class BoardPuzzleTests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static LS Enter(string gCheatCode, string gOwner = "", string gItems = "")
		{
			foreach (string item in gItems.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
			{
				States.UpdateItemData(item, ItemDataType.Got, 1, gOwner);
				States.SetItemInInventoryStatFor(item, true);
			}
			return EnterLocation(gCheatCode);
		}

		static void Run(string gBlocks)
		{
			foreach (string block in gBlocks.Split(' '))
			{
				Assert.True(LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID(block), block);
				Assert.True(RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript), block);
				Wait(0.1f);
			}
		}

		/// <summary>
		/// The pause between two moves (a player's next move comes some frames after a script's end).
		/// </summary>
		static void Wait(float gSeconds)
		{
			float end = Time.time + gSeconds;
			RunUntil(() => Time.time >= end);
		}

		static int Runs(string gBlock) => States.GetLSSetForID(gBlock.Split('-')[0]).GetScriptCountStateForID(gBlock);

		static string Items => string.Join(" ", GameContainer.GetGC().ActInterface.actItemCont.inventoryItems.Select(s => s.actItem.itemID).OrderBy(s => s));

		static bool Shown(LS gScreen, string gIDs) => gIDs.Split(' ').All(id => gScreen.GetObjectByID(id).gameObject.activeSelf);

		/// <summary>
		/// Laura takes the pile of plugs (pairs) beside the board and drags them into the sockets (a pair leaves a single);
		/// a plug taken back returns to its pair and unlights the board. The plus layout lights every plug and runs
		/// activatePlus.
		/// </summary>
		[Fact]
		public void ThePlugsFromThePileLightTheBoardInThePlusLayoutAndATakenPlugReturnsToItsPair()
		{
			LS board = Enter("LS130#EN_130.10");
			LocationScene.Click(new Vector2(1650, -700));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => Items == "IT_795 IT_805 IT_815 IT_825 IT_835"));
			Assert.True(RunUntil(() => !board.ActScriptHandler.HandlingScript));
			void Place(string gItem, int gX)
			{
				PlayerInput.Run("drag " + gItem + " " + gX + " -500");
				Assert.True(RunUntil(() => !board.ActScriptHandler.HandlingScript), gItem);
				Wait(0.1f);
			}
			Place("IT_815", 100);
			Assert.Equal("IT_795 IT_805 IT_810 IT_825 IT_835", Items);
			Assert.True(Shown(board, "GO_130.130"));
			int off = Runs("LS130-deactivateBoth");
			LocationScene.Click(new Vector2(160, -500));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => Runs("LS130-deactivateBoth") == off + 1 && Items == "IT_795 IT_805 IT_815 IT_825 IT_835"));
			Assert.Equal("EMPTY", States.GetCustomDataSetEntry("GO_130.10"));
			Assert.False(board.GetObjectByID("GO_130.130").gameObject.activeSelf);
			Wait(0.1f);

			Place("IT_815", 100);
			Place("IT_805", 220);
			Place("IT_800", 340);
			Place("IT_835", 460);
			Place("IT_830", 580);
			Place("IT_825", 700);
			Place("IT_810", 820);
			Place("IT_820", 940);
			Place("IT_795", 1180);
			Assert.Equal(0, Runs("LS130-activatePlus"));
			PlayerInput.Run("drag IT_790 1420 -500");
			Assert.True(RunUntil(() => Runs("LS130-activatePlus") == 1));
			Assert.Equal("", Items);
			Assert.True(Shown(board, "GO_130.230 GO_130.240 GO_130.310 GO_130.320"));
			Assert.False(board.GetObjectByID("GO_130.210").gameObject.activeSelf);
		}

		/// <summary>
		/// The valley as a game has it once the wind song blew its fog away and the wall's tableaus show the symbol: the
		/// entry wakes the stone column at its start (height 1, the stones turned 1 3 2 0 2). The flute's songs raise, lower
		/// and turn the stones; a turn at height h leaves stone h still. Every symbol back melts the column into one, which
		/// rises and breaks a hole into the monastery's window: the way into the entrance hall.
		/// </summary>
		[Fact]
		public void TurningEveryStoneBackToItsSymbolMeltsTheMonolith()
		{
			foreach (string learned in "fluteNoseEnabled upsong downsong rotatesong".Split(' '))
			{
				States.SetCustomDataSetEntry(learned, "YES");
			}
			States.GetLSSetForID("LS190").SetIAWithID("GO_190.20", true);
			States.GetLSSetForID("LS190").SetLSObjectWithID("GO_190.570", Vector3.zero, "MG", "startState", true);
			LS valley = Enter("LS190#EN_190.10");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry("MonolithHeight") == "1" && !valley.ActScriptHandler.HandlingScript));
			WalkContainerComponent walk = valley.actWalkContainer.GetComponent<WalkContainerComponent>();
			Assert.Equal("LS190_WA_Robert_4", walk.robertWalkData.name);
			PlaySongs("Rotate");
			Assert.Equal("2 3 3 1 3", string.Join(" ", Enumerable.Range(1, 5).Select(i => States.GetCustomDataSetEntry("Monolith" + i))));
			Assert.DoesNotContain(new[] { "GO_190.80", "GO_190.85", "GO_190.90", "GO_190.95", "GO_190.100" }, id => valley.GetObjectByID(id).Visible);

			PlaySongs("Rotate Rotate Up Rotate Rotate Up Up Rotate Rotate Down Down Down Down");
			Assert.Equal("LS190_WA_Robert_3", walk.robertWalkData.name);
			Assert.Equal(0, Runs("LS190-correctCombination"));
			Assert.False(Active("GO_190.35"));
			PlaySongs("Rotate");
			Assert.Equal(1, Runs("LS190-correctCombination"));
			Assert.True(RunUntil(() => Runs("LS190-reachedTop") == 1 && !valley.ActScriptHandler.HandlingScript));
			Assert.Equal("true", States.GetCustomDataSetEntry("MonolithMelted"));
			Assert.Equal("5", States.GetCustomDataSetEntry("MonolithHeight"));
			Assert.True(valley.transform.Find("holeInWindow").gameObject.activeSelf);

			LocationScene.Click(new Vector2(1790, -1575));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS200", 1200));
		}

		/// <summary>
		/// Entered from the valley with the four tableaus found there, the wall starts with tableau 4 in the first slot and the
		/// others empty; each tableau dropped on a holder moves to its slot, and the check refuses every arrangement but
		/// tableau n in slot n, which shows the symbol once and leaves the valley its sign.
		/// </summary>
		[Fact]
		public void HangingEachTableauInItsOwnSlotShowsTheSymbol()
		{
			Enter("LS190#EN_190.10", "CH_00", "IT_1310 IT_1320 IT_1330 IT_1350");
			LocationScene.Click(new Vector2(940, -1175));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS195", 1200));
			LS wall = LocationScene.Screen;
			LocationScene.Click(new Vector2(162, -684));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => Items.Contains("IT_1340") && !wall.ActScriptHandler.HandlingScript));
			foreach (string drop in new[] { "IT_1310 162 -684", "IT_1320 531 -203", "IT_1330 968 -712", "IT_1350 1705 -686" })
			{
				PlayerInput.Run("drag " + drop);
				Assert.True(RunUntil(() => !wall.ActScriptHandler.HandlingScript && !Items.Contains(drop.Split(' ')[0])), drop);
			}
			Assert.Equal((381f, -53f), (wall.GetObjectByID("GO_195.320").x, wall.GetObjectByID("GO_195.320").y));
			Assert.Equal("EMPTY", States.GetCustomDataSetEntry("tableausCorrect"));
			Assert.False(wall.GetObjectByID("GO_195.370").Visible);

			PlayerInput.Run("drag IT_1340 1326 -220");
			Assert.True(RunUntil(() => !wall.ActScriptHandler.HandlingScript && Items == ""));
			Assert.Equal((1176f, -70f), (wall.GetObjectByID("GO_195.340").x, wall.GetObjectByID("GO_195.340").y));
			Assert.Equal("YES", States.GetCustomDataSetEntry("tableausCorrect"));
			Assert.Equal(1, Runs("LS195-correctCombination"));
			Assert.True(wall.GetObjectByID("GO_195.370").Visible);
			Assert.True(States.CheckIfLS("LS190", "GO_190.570"));
		}

		/// <summary>
		/// Wheel moves: "n_right" as the mouse click on wheel n does (MoveWheel), "next" and "left" by the controller
		/// (select the next wheel, turn the selected one counterclockwise). Each waits for the turn to end.
		/// </summary>
		static void Turn(LS205LookLook gProjector, string gMoves)
		{
			Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
			foreach (string move in gMoves.Split(' '))
			{
				if (move.Contains('_'))
				{
					gProjector.MoveWheel(move);
				}
				else
				{
					player.SetButton(move == "next" ? 85 : 87, true);
					UnityPlayer.RunFrame();
					player.SetButton(move == "next" ? 85 : 87, false);
				}
				Wait(0.5f);
			}
		}

		/// <summary>
		/// The look-look of the entrance hall opens the projector, whose four wheels show a word when their positions match one;
		/// a first look runs its block, and the third of WindFountain, Strawbear and Asposian runs learntAllWords, which opens
		/// the Viehs' word game. A move while a wheel turns is dropped; a shape that is no word is not kept.
		/// </summary>
		[Fact]
		public void ShowingTheThreeWordsOnTheProjectorLearnsThem()
		{
			Enter("LS200#EN_200.10");
			LocationScene.Click(new Vector2(980, -560));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS205", 1200));
			LS205LookLook projector = (LS205LookLook)LocationScene.Screen;
			projector.MoveWheel("0_right");
			Turn(projector, "0_right 1_right");
			Assert.Equal("1 1 0 0", string.Join(" ", Enumerable.Range(0, 4).Select(i => States.GetCustomDataSetEntry("wheelState_" + i).Replace("EMPTY", "0"))));
			Assert.Equal("EMPTY", States.GetCustomDataSetEntry("seenProjections"));

			Turn(projector, "2_right 2_right");
			Assert.Equal(1, Runs("LS205-first_WindFountain"));
			Turn(projector, "left next left left next left 3_right 3_right next next left next left 2_right");
			Assert.Equal(0, Runs("LS205-learntAllWords"));
			Turn(projector, "2_right");
			Assert.Equal("WindFountain-Strawbear-Asposian-", States.GetCustomDataSetEntry("seenProjections"));
			Assert.Equal(1, Runs("LS205-first_Asposian"));
			Assert.Equal(1, Runs("LS205-learntAllWords"));
			Assert.True(RunUntil(() => States.GetTopicState("D_920_0_0", "D_920") == TopicState.Enabled));
		}
	}
}
