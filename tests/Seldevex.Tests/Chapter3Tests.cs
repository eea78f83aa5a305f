using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 3 (LS110 station, LS120 storage, LS130 plugboard): Robert and Hack at the station, Hack through
	/// the vent to Laura's crate in the storage, Laura at the plugboard, whose lit board leads on to chapter 4 (LS140).
	/// </summary>
	public class Chapter3Tests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		/// <summary>
		/// Enters a screen as its entry does when the hero gHero comes there (as a switch or an ExitScreen step leaves it),
		/// in a game that has had its first dialog (chapter 2's) and so shows no dialog tutorial.
		/// </summary>
		static LS Enter(string gCheatCode, string gHero)
		{
			States.SetCustomDataSetEntry("changedScreenWithChar", gHero);
			States.SetCustomDataSetEntry("firstDialog", "done");
			return EnterLocation(gCheatCode);
		}

		/// <summary>
		/// The heroes the character buttons offer.
		/// </summary>
		static void SwitchTo(string gHero)
		{
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find(gHero).gameObject);
		}

		/// <summary>
		/// A click on a hotspot, then on a circle of its menu; returns once the hero has walked there, gDone holds and the
		/// block is over.
		/// </summary>
		static void Use(Vector2 gAt, string gCircle, Func<bool> gDone)
		{
			LS screen = LocationScene.Screen;
			LocationScene.Click(gAt);
			LocationScene.ClickOption(gCircle);
			Assert.True(RunUntil(gDone), "after the click on " + gAt);
			Assert.True(RunUntil(() => !screen.ActScriptHandler.HandlingScript && !SeldevexContainer.GetTheSeldevex().SeqModeON));
		}

		static string Bubble => Regex.Replace(LocationScene.Bubble.text, @"\s+", " ").Trim();

		static void Say(string gText)
		{
			Assert.True(RunUntil(() => Bubble == gText), gText);
		}

		[Fact]
		public void HackFliesIntoTheVentAndHisButtonThenTakesThePlayerToTheStorage()
		{
			LS station = Enter("LS110#EN_110.10", "CH_00");
			Assert.Same(station.robert, station.actPlayer);
			Assert.Equal("Hack", Offered());
			SwitchTo("Hack");
			Assert.Same(station.hack, station.actPlayer);
			Use(new Vector2(1775, -1800), "Left", () => station.actPlayer == station.robert);
			Assert.Equal("LS120", station.hack.activeLS);
			Assert.False(station.hack.Visible);
			Assert.Null(station.ActingIA);
			Assert.Equal("Hack", Offered());

			SwitchTo("Hack");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS120", 600));
			LS storage = LocationScene.Screen;
			Assert.Same(storage.hack, storage.actPlayer);
			Assert.Equal("", Offered());
			Assert.False(storage.robert.Visible);
		}

		[Fact]
		public void HackSetsTheDrillBugsOnLaurasCrateAndSheClimbsOutToThePlugboard()
		{
			LS storage = Enter("LS120#EN_120.10", "CH_20");
			Assert.Same(storage.hack, storage.actPlayer);
			Assert.Equal("", Offered());
			Assert.Equal(new Vector2(-300, 250), storage.laura.charBubbleAnchorPointR);
			Assert.False(Active("GO_120.20"));

			Use(new Vector2(725, -615), "Left", () => Bubble == "Caramel and sawdust everywhere! But the crate has holes now, I can get out.");
			Assert.Equal("sawdust", States.GetCustomDataSetEntry("lauraCloud"));
			Assert.Equal("LS120", storage.hack.activeLS);
			Assert.Equal("Laura", Offered());

			SwitchTo("Laura");
			Assert.Same(storage.laura, storage.actPlayer);
			Assert.Equal("Hack", Offered());
			Use(new Vector2(1475, -615), "Right", () => Active("GO_120.20"));
			Assert.Equal(new Vector2(56, 619), storage.laura.charBubbleAnchorPointR);
			LocationScene.Click(new Vector2(1725, -375));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS130", 1200));
			Assert.Same(LocationScene.Screen.laura, LocationScene.Screen.actPlayer);
		}

		/// <summary>
		/// The kettle and ventilation codes share the hamstilator: its first use turns it round to blow the kettle's lemon
		/// steam (kept for the station's next entry), every later one lemon and herbs, which cheer Mr Klein up.
		/// </summary>
		[Fact]
		public void TheHamstilatorBlowsTheKettlesLemonSteamThenLemonAndHerbsAndMrKleinCheersUp()
		{
			LS station = Enter("LS110#EN_110.10", "CH_00");
			Use(new Vector2(1775, -1800), "Right", () => States.GetCustomDataSetEntry("kettleCloud") == "lemon");
			Assert.Equal("ANI_110.170", station.GetCharacterByID("ACT_110.160").ActAnimationHandler.GetCurrentPlayingAnim());
			Assert.Equal("ANI_110.80", station.GetCharacterByID("CH_180").ActAnimationHandler.GetCurrentPlayingAnim());

			Use(new Vector2(1775, -1800), "Right", () => States.GetCustomDataSetEntry("kettleCloud") == "lemonHerb");
			Assert.True(RunUntil(() => station.GetCharacterByID("CH_180").ActAnimationHandler.GetCurrentPlayingAnim() == "ANI_110.85"));
		}

		/// <summary>
		/// The upper floor is upside down: the stairs turn Robert over in a camera sequence, and an entry while he stands
		/// upstairs turns him over again.
		/// </summary>
		[Fact]
		public void TheStairsTurnRobertOverOntoTheUpperFloorAndBack()
		{
			LS station = Enter("LS110#EN_110.10", "CH_00");
			Vector2 anchor = station.robert.charBubbleAnchorPointL;
			Use(new Vector2(1775, -1350), "Right", () => Active("GO_110.20"));
			Assert.True(PCRobert.isFlipped);
			Assert.True(station.robert.actAnimationHandler.transform.localScale.y < 0);
			Assert.Equal(0, station.robert.charBubbleAnchorPointL.y);
			Assert.False(station.ignoreOrientation);

			SeldevexContainer.GetTheSeldevex().CheatGameWithGivenID("LS110#EN_110.10");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen != station, 600));
			station = LocationScene.Screen;
			Assert.True(station.robert.actAnimationHandler.transform.localScale.y < 0);
			Use(new Vector2(1775, -800), "Right", () => Active("GO_110.10"));
			Assert.False(PCRobert.isFlipped);
			Assert.True(station.robert.actAnimationHandler.transform.localScale.y > 0);
			Assert.Equal(anchor, station.robert.charBubbleAnchorPointL);
		}

		[Fact]
		public void HackSnatchesTheInspectorsSweet()
		{
			LS station = Enter("LS110#EN_110.10", "CH_00");
			SwitchTo("Hack");
			Use(new Vector2(525, -1800), "Left", () => station.GetCharacterByID("CH_160").ActAnimationHandler.GetCurrentPlayingAnim() == "ANI_110.195");
		}

		/// <summary>
		/// Without his sweet the inspector rests in his third idle (ANI_110.195); a talk with him then starts from it, he
		/// speaks in his talk clip and goes back to that idle when the talk ends.
		/// </summary>
		[Fact]
		public void WithoutHisSweetTheInspectorTalksAndReturnsToHisIdle()
		{
			LS station = Enter("LS110#EN_110.10", "CH_00");
			RaltaVan.Animation.AnimationHandler guard = station.GetCharacterByID("CH_160").ActAnimationHandler;
			SwitchTo("Hack");
			Use(new Vector2(525, -1800), "Left", () => guard.GetCurrentPlayingAnim() == "ANI_110.195");
			SwitchTo("Robert");
			LocationScene.Click(new Vector2(525, -1800));
			LocationScene.ClickOption("Right");
			Say("Ticket inspection! Your ticket, please.");
			Assert.Equal("talk01_pos1", guard.GetCurrentPlayingAnim());
			Assert.True(RunUntil(() => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && DialogElements.Length > 0));
			PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => !station.CheckIfDialogueIsRunning() && !station.ActScriptHandler.HandlingScript));
			Assert.True(RunUntil(() => guard.GetCurrentPlayingAnim() == "ANI_110.195", 300), guard.GetCurrentPlayingAnim());
		}

		/// <summary>
		/// Each first topic opens the next one of its talk; the third of these finds everyone asked. The inspector's second
		/// topic inspects Robert again.
		/// </summary>
		[Fact]
		public void TalkingToMrKleinTheInspectorAndKuschelOpensTheirNextTopics()
		{
			LS station = Enter("LS110#EN_110.10", "CH_00");
			void Choose(string gTopic, string gLine)
			{
				Assert.True(RunUntil(() => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && DialogElements.Any(e => e.descText == gTopic)), gTopic);
				PlayerInput.Click(DialogElements.Single(e => e.descText == gTopic).gameObject);
				Say(gLine);
			}
			void Talk(int gX, string gTopic, string gLine, string gNext, string gNextLine)
			{
				LocationScene.Click(new Vector2(gX, -1800));
				LocationScene.ClickOption("Right");
				Choose(gTopic, gLine);
				Choose(gNext, gNextLine);
				Assert.True(RunUntil(() => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && DialogElements.Length > 0));
				PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
				Assert.True(RunUntil(() => !station.CheckIfDialogueIsRunning() && !station.ActScriptHandler.HandlingScript));
			}
			Talk(1025, "Why so sad?", "I had better ask him more about that.", "The smell", "Of lemon and herbs. Like the tea at home.");
			Talk(525, "Tickets", "Maybe he will inspect me again.", "security check", "Another inspection.");
			Talk(775, "Waiting", "Now I have talked to everyone at the station.", "The storage", "Behind the vent. But only something small fits through.");
		}

		[Fact]
		public void TalkingToMysteriosaEndsWithHerSound()
		{
			LS board = Enter("LS130#EN_130.10", "CH_10");
			Assert.Equal("", Offered());
			LocationScene.Click(new Vector2(1650, -300));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && DialogElements.Length > 0));
			PlayerInput.Click(DialogElements.Single(e => e.descText == "The plugs").gameObject);
			Say("Red goes at the very end, the other red at plus or at minus.");
			Assert.True(RunUntil(() => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && DialogElements.Length > 0));
			PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
			Say("Thank you, Mysteriosa.");
			Assert.True(RunUntil(() => !board.CheckIfDialogueIsRunning() && States.GetLSSetForID("LS130").GetScriptCountStateForID("LS130-playSound") == 1));
		}

		/// <summary>
		/// The join, from a save made at chapter 3's last step: nine plugs on the board, the last red one in Laura's hands.
		/// </summary>
		[Fact]
		public void TheLastPlugOfChapterThreeLoadsTheCityGateAtItsEntryWithTheThreeHeroes()
		{
			string[] sockets = { "GO_130.10", "GO_130.20", "GO_130.30", "GO_130.40", "GO_130.50", "GO_130.60", "GO_130.70", "GO_130.80", "GO_130.100" };
			string[] colours = { "blue", "white", "white", "orange", "orange", "yellow", "blue", "yellow", "red" };
			GameStateLSSet board = States.GetLSSetForID("LS130");
			for (int i = 0; i < sockets.Length; i++)
			{
				States.SetCustomDataSetEntry(sockets[i], colours[i]);
				board.SetIAWithID(sockets[i], false);
				board.SetIAWithID(sockets[i].Substring(0, sockets[i].Length - 1) + "5", true);
			}
			board.SetIAWithID("GO_130.340", false);
			States.UpdateItemData("IT_790", ItemDataType.Got, 1, "CH_10");
			States.SetItemInInventoryStatFor("IT_790", true);
			Enter("LS130#EN_130.10", "CH_10");
			FreshStart();
			LocationScene.Add();
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			Assert.Equal("LS130", LocationScene.Screen.lsID);

			PlayerInput.Run("drag IT_790 1420 -500");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS140", 1200));
			Assert.Equal("EN_140.30", GameContainer.GetGC().LastEntryPointID);
			Assert.Same(LocationScene.Screen.robert, LocationScene.Screen.actPlayer);
			Assert.Equal("Laura Hack", Offered());
		}
	}
}
