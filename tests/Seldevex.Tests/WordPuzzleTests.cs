using System.Linq;
using Steamworks;
using UnityEngine;
using RaltaVan.GameState;
using RaltaVan.Interface;
using Xunit;

namespace Seldevex.Tests
{
	/// <summary>
	/// The puzzles played in dialogs, whose script sentences the screen turns into script blocks and game state:
	/// LS160's bingo (activateBingoOptions1/2), LS200's word game (correctWord, incorrectWord, lastWordCorrect), LS220's
	/// adventure (startAdventure, adventureFailure, adventureSuccess). Each talk starts from the partner's "talk" block.
	/// </summary>
	public class WordPuzzleTests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static void Talk(string gCheatCode, string gPartner)
		{
			EnterLocation(gCheatCode);
			Assert.True(LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID(gPartner + "-talk"));
		}

		[Fact]
		public void TheBingoOpensItsOptionsInTwoStepsAndAWrongNumberOnlyGetsAQuote()
		{
			EnterLocation("LS160#EN_160.10");
			LocationScene.Click(new Vector2(1025, -135));
			LocationScene.ClickOption("Right");
			Assert.Equal("Play", Options());
			Choose("Play");
			Assert.Equal("Seven,Three", Options());
			Choose("Three");
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Not on my card."));
			Assert.Equal("Seven,Three", Options());
			Choose("Seven");
			Assert.Equal("Three,Bingo", Options());
		}

		/// <summary>
		/// With the words learned on the look-look, talking to Viehfa in the entrance hall opens the word game; a wrong word
		/// gets the Viehs' answer and starts the row again, a right one goes on to the next word.
		/// </summary>
		[Fact]
		public void TheLearnedWordsOpenTheGameAndAWrongWordStartsTheRowAgain()
		{
			States.SetCustomDataSetEntry("firstDialog", "done");
			States.SetTopicEnabled("D_920_0_0", true, "D_920");
			EnterLocation("LS200#EN_200.10");
			LocationScene.Click(new Vector2(1310, -700));
			LocationScene.ClickOption("Right");
			Choose("Words Wind Rain");
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Wrong word."));
			Assert.Equal("Wind,Rain", Options());
			Choose("Wind");
			Assert.Equal("Fountain,Rain", Options());
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheAdventureWonWithoutAFailureUnlocksItsAchievement(bool gFailFirst)
		{
			EnterLocation("LS220#EN_220.10");
			LocationScene.Click(new Vector2(560, -700));
			LocationScene.ClickOption("Right");
			if (gFailFirst)
			{
				Choose("Adventure Fight");
				Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "That went wrong."));
				Assert.Equal("fail", States.GetCustomDataSetEntry("LS220_OboeAdventure"));
			}
			Choose("Adventure Sneak");
			Assert.Equal("Adventure,Music", Options());
			Assert.Equal(!gFailFirst, SteamUserStats.Achievements.Contains("Achie_24"));
		}
	}
}
