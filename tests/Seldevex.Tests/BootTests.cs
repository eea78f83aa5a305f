using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.Achievements;
using RaltaVan.Localization;
using RaltaVan.SaveSystem;
using Xunit;

namespace Seldevex.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void BootShowsTheSplashAndLoadsStartUpInTheSavedLanguage()
		{
			GlobalSettings saved = new GlobalSettings();
			saved.TheLanguage = "FR";
			SaveFileSerializer.WriteSettings(saved);
			string loaded = null;
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;

			Program.CreateFirstScene();
			RunUntil(() => SeldevexContainer.theSeldevex != null);
			Assert.NotEqual("StartUp", loaded);

			Assert.True(RunUntil(() => loaded == "StartUp"));
			SeldevexContainer seldevex = SeldevexContainer.GetTheSeldevex();
			Assert.Equal(Language.FRENCH, seldevex.LocalizationHandler.CurrentLanguage);
			Assert.Equal("Commencer", seldevex.LocalizationHandler.GetLocalizedTextForMenu("start_game"));
			Assert.True(((SteamAchievementManager)seldevex.achievementManager).Initialized);
			Assert.True(Time.time >= 2f);
		}

		/// <summary>
		/// The program started with the player's lines on standard input shows the main menu on "look" and
		/// starts a new game from a slot clicked by name.
		/// </summary>
		[Fact]
		public void ThePlayersLinesOnStandardInputStartANewGameFromTheMainMenu()
		{
			TextReader input = Console.In;
			TextWriter output = Console.Out;
			StringWriter screen = new StringWriter();
			Console.SetIn(new StringReader("wait 300\nlook\nclick newGameButton\nwait 5\nlook\nclick Slot2\n"));
			Console.SetOut(screen);
			try
			{
				Program.Main(new[] { "400" });
			}
			finally
			{
				Console.SetIn(input);
				Console.SetOut(output);
			}
			string[] lines = screen.ToString().Split(Environment.NewLine);
			Assert.Contains("newGameButton: Start game", lines);
			Assert.Contains("buttons: [Slot1] [Slot2] [Slot3] [Back]", lines);
			Assert.Contains("Scene LS00 loaded (Single)", lines);
		}

		/// <summary>
		/// The program's "action" lines are pressed on a pad plugged in at the first of them, which switches
		/// the game to controller mode; "stick" holds the left stick, and the pad picks a hero from the portraits.
		/// </summary>
		[Fact]
		public void ThePlayersStickLineWalksAndActionLinesSwitchTheHero()
		{
			Environment.SetEnvironmentVariable("SELDEVEX_DEBUG_BUILD", "1");
			TextReader input = Console.In;
			TextWriter output = Console.Out;
			Console.SetIn(new StringReader("wait 250\nclick ls140\nwait 150\naction CancelButton\nstick 1 0\nwait 60\nstick 0 0\naction ChangeCharacter\nwait 5\naction UISubmit\n"));
			Console.SetOut(new StringWriter());
			try
			{
				Program.Main(new[] { "500" });
			}
			finally
			{
				Console.SetIn(input);
				Console.SetOut(output);
			}
			Assert.True(SeldevexContainer.GetTheSeldevex().IsControllerVersion);
			Assert.True(LocationScene.Screen.robert.x > 1500 + 150);
			Assert.Equal("CH_10", LocationScene.Screen.actPlayer.objectID);
		}
	}
}
