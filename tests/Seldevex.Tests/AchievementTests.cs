/*
 * Checks that achievements unlock in Steam's recorded list, both from a test script step and from
 * play, and that quitting from the main menu shuts Steam down. Glade enters LS10 and adds the test
 * blocks, and Run then starts a "TEST-" block on that screen's handler and waits for it to finish.
 */
using Steamworks;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Script;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The tests' block "media_ach" (UnlockAch Achie_01: no step on a player's path unlocks one), and the drowning of
	/// Lurchi (LS10: Robert's use of Lurchi's door, CustomCode checkDrownAchievement).
	/// </summary>
	public class AchievementTests : GameTest
	{
		/// <summary>
		/// Enters LS10 first and adds the test blocks afterwards, returning the handler of the
		/// screen just entered.
		/// </summary>
		static ScriptHandler Glade()
		{
			EnterLocation("LS10#EN_10.10");
			AddTestBlocks();
			return LocationScene.Screen.ActScriptHandler;
		}

		/// <summary>
		/// The block's ID gets the "TEST-" prefix; both the start and the end of handling, within a
		/// limit of 60, are asserted.
		/// </summary>
		static void Run(ScriptHandler gHandler, string gBlock)
		{
			Assert.True(gHandler.StartScriptBlockWithID("TEST-" + gBlock));
			Assert.True(RunUntil(() => !gHandler.HandlingScript, 60));
		}

		[Fact]
		public void AnUnlockAchStepUnlocksItsIdInSteam()
		{
			Run(Glade(), "media_ach");
			Assert.Equal(new[] { "Achie_01" }, SteamUserStats.Achievements);
		}

		[Fact]
		public void TheThirdDrowningOfLurchiUnlocksItsAchievementAndNotBefore()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			LS glade = EnterLocation("LS10#EN_10.10");
			// Each of the three rounds first asserts that nothing is unlocked yet, so the unlock
			// is shown to come only with the third.
			for (int i = 0; i < 3; i++)
			{
				Assert.Empty(SteamUserStats.Achievements);
				LocationScene.Click(new Vector2(760, -640));
				LocationScene.ClickOption("Right");
				// Waits for the script to start before waiting for its end, so the second wait
				// cannot pass before the click's script begins.
				Assert.True(RunUntil(() => glade.ActScriptHandler.HandlingScript, 600));
				Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript, 600));
				Assert.True(GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_10.160", "LS10"), "the puddle");
			}
			Assert.Equal(new[] { "Achie_10" }, SteamUserStats.Achievements);
		}

		[Fact]
		public void QuittingFromTheMainMenuShutsSteamDown()
		{
			StartUpScene.Add();
			Program.CreateFirstScene();
			Assert.True(RunUntil(() => SeldevexContainer.theSeldevex != null && SeldevexContainer.theSeldevex.actStartScreen != null));
			UnityPlayer.RunFrame();
			Assert.False(SteamAPI.IsShutDown);
			// A frame runs after the click before Steam's state is checked.
			StartUpScene.MenuButton("exitButton").onClick.Invoke();
			UnityPlayer.RunFrame();
			Assert.True(SteamAPI.IsShutDown);
		}
	}
}
