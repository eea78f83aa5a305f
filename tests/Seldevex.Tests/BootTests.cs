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
	}
}
