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
	/// Issue 21: the board puzzles played by custom codes and their own input: LS130's plugboard, LS190's monolith,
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
			LocationScene.Enter(gCheatCode);
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			return LocationScene.Screen;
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

		static void Play(string gSongs)
		{
			foreach (string song in gSongs.Split(' '))
			{
				GameContainer.GetGC().ActInterface.actFluteNoseInterface.PlaySong(song);
				Assert.True(RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript), song);
			}
		}

		/// <summary>
		/// The flute songs raise, lower and turn the stones; a turn at height h leaves stone h still. From the set-up (all
		/// stones on their symbol) one turn hides the turned stones' symbols; a turn at each of the next four heights brings
		/// every symbol back, which melts the column into one.
		/// </summary>
		[Fact]
		public void TurningEveryStoneBackToItsSymbolMeltsTheMonolith()
		{
			LS valley = Enter("LS190#EN_190.10");
			WalkContainerComponent walk = valley.actWalkContainer.GetComponent<WalkContainerComponent>();
			Assert.Equal("LS190_WA_Robert_4", walk.robertWalkData.name);
			Play("rotatesong");
			Assert.True(valley.GetObjectByID("GO_190.80").Visible);
			Assert.DoesNotContain(new[] { "GO_190.85", "GO_190.90", "GO_190.95", "GO_190.100" }, id => valley.GetObjectByID(id).Visible);
			Assert.Equal("0 1 1 1 1", string.Join(" ", Enumerable.Range(1, 5).Select(i => States.GetCustomDataSetEntry("Monolith" + i))));

			Play("upsong");
			Assert.Equal("LS190_WA_Robert_2", walk.robertWalkData.name);
			Play("rotatesong upsong rotatesong upsong rotatesong upsong");
			Assert.Equal(0, Runs("LS190-correctCombination"));
			Play("rotatesong");
			Assert.Equal(1, Runs("LS190-correctCombination"));
			Assert.True(RunUntil(() => Runs("LS190-reachedTop") == 1));
			Assert.Equal("true", States.GetCustomDataSetEntry("MonolithMelted"));
			Assert.Equal("5", States.GetCustomDataSetEntry("MonolithHeight"));
		}

		/// <summary>
		/// The wall starts with tableau 4 in the first slot and the others empty; each tableau hung from the inventory moves to
		/// its slot, and the check refuses every arrangement but tableau n in slot n, which shows the symbol once.
		/// </summary>
		[Fact]
		public void HangingEachTableauInItsOwnSlotShowsTheSymbol()
		{
			LS wall = Enter("LS195#EN_195.10", "CH_00", "IT_1310 IT_1320 IT_1330 IT_1350");
			Run("GO_195.50-take GO_195.10-IT_1310 GO_195.70-IT_1320 GO_195.130-IT_1330 GO_195.250-IT_1350");
			Assert.Equal((381f, -53f), (wall.GetObjectByID("GO_195.320").x, wall.GetObjectByID("GO_195.320").y));
			Assert.Equal("EMPTY", States.GetCustomDataSetEntry("tableausCorrect"));
			Assert.False(wall.GetObjectByID("GO_195.370").Visible);

			Run("GO_195.190-IT_1340");
			Assert.Equal((1176f, -70f), (wall.GetObjectByID("GO_195.340").x, wall.GetObjectByID("GO_195.340").y));
			Assert.Equal("YES", States.GetCustomDataSetEntry("tableausCorrect"));
			Assert.Equal(1, Runs("LS195-correctCombination"));
			Assert.True(wall.GetObjectByID("GO_195.370").Visible);
			Assert.Equal("", Items);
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
		/// The four projector wheels show a word when their positions match one; a first look runs its block, and the third
		/// of WindFountain, Strawbear and Asposian runs learntAllWords. A move while a wheel turns is dropped; a shape that
		/// is no word is not kept.
		/// </summary>
		[Fact]
		public void ShowingTheThreeWordsOnTheProjectorLearnsThem()
		{
			LS205LookLook projector = (LS205LookLook)Enter("LS205#EN_205.10");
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
		}
	}
}
