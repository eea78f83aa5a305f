using Steamworks;
using UnityEngine;
using RaltaVan;
using RaltaVan.Script;
using Xunit;

namespace Seldevex.Tests
{
	/// <summary>
	/// LS10's blocks "media_ach" (UnlockAch Achie_01) and "media_drown" (CustomCode checkDrownAchievement).
	/// </summary>
	public class AchievementTests : GameTest
	{
		static ScriptHandler Glade()
		{
			LocationScene.Enter("LS10#EN_10.10");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			AddTestBlocks();
			return LocationScene.Screen.ActScriptHandler;
		}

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
		public void TheThirdDrowningUnlocksItsAchievementAndNotBefore()
		{
			ScriptHandler handler = Glade();
			for (int i = 0; i < 3; i++)
			{
				Assert.Empty(SteamUserStats.Achievements);
				Run(handler, "media_drown");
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
			StartUpScene.MenuButton("exitButton").onClick.Invoke();
			UnityPlayer.RunFrame();
			Assert.True(SteamAPI.IsShutDown);
		}
	}
}
