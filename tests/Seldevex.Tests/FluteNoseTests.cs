using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Interface.FluteNose;
using Rewired;
using RewiredExtension;
using Xunit;

namespace Seldevex.Tests
{
	public class FluteNoseTests : GameTest
	{
		static InterfaceContainer Container => GameContainer.GetGC().ActInterface;

		static FluteNoseInterface Flute => Container.actFluteNoseInterface;

		/// <summary>
		/// Enters the wind fountain (LS160), whose scene holds a fosfos in the screen's fosfosArray, as a save made after
		/// Robert learned the flute and the upsong there has it, and opens the flute with its button.
		/// </summary>
		static CHFosFos OpenTheFluteAtTheFountain()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fluteNoseEnabled", "YES");
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(FluteNoseInterface.UPSONG, "YES");
			EnterLocation("LS160#EN_160.10");
			GameObject button = Container.transform.Find("FluteNoseButton").gameObject;
			Assert.True(button.activeSelf);
			PlayerInput.Click(button);
			Assert.True(LocationScene.Interface.flutenoseActive);
			return LocationScene.Screen.fosfosArray[0];
		}

		/// <summary>
		/// A first show reads the learned songs from the game state; the wind button plays the screen's "-windsong" block,
		/// the fosfos dances to it until the block stops the dance, and the flute stays open for the next song.
		/// </summary>
		[Fact]
		public void TheFluteShowsTheSavedSongsAndTheWindsongMakesTheFosfosDanceUntilItsBlockStopsIt()
		{
			CHFosFos fosfos = OpenTheFluteAtTheFountain();
			Assert.True(RunUntil(() => !Flute.animationPlaying));
			Transform up = Flute.transform.Find("Up");
			Assert.True(up.gameObject.activeSelf);
			Assert.NotEqual(0f, up.GetComponent<UnityEngine.UI.Image>().color.a);
			Assert.False(Flute.transform.Find("Down").gameObject.activeSelf);

			PlayerInput.Click(Flute.transform.Find("Wind").gameObject);
			Assert.Equal(CHFosFos.DANCE, fosfos.ActAnimationHandler.GetCurrentPlayingAnim());
			Assert.True(LocationScene.Screen.ActScriptHandler.HandlingScript);
			Assert.True(RunUntil(() => fosfos.ActAnimationHandler.GetCurrentPlayingAnim() == CHFosFos.IDLE, 150));
			Assert.False(LocationScene.Screen.ActScriptHandler.HandlingScript);
			Assert.True(LocationScene.Interface.flutenoseActive);
		}

		/// <summary>
		/// The player's close action is ignored while the buttons rise; then it closes the flute, and the flute map goes off
		/// the input stack.
		/// </summary>
		[Fact]
		public void ThePlayersCloseActionWaitsForTheRisingButtonsAndThenClosesTheFlute()
		{
			OpenTheFluteAtTheFountain();
			Assert.True(RewiredStack.GetStack().GetCurrentElement().ContainsMap("FluteNose"));
			Player player = ReInput.players.GetPlayer(0);
			player.SetButton(43, true);
			UnityPlayer.RunFrame();
			player.SetButton(43, false);
			Assert.True(LocationScene.Interface.flutenoseActive);
			RunUntil(() => !Flute.animationPlaying);
			player.SetButton(43, true);
			UnityPlayer.RunFrame();
			Assert.False(LocationScene.Interface.flutenoseActive);
			Assert.True(RunUntil(() => !Flute.gameObject.activeSelf));
			Assert.False(LocationScene.Screen.pauseControllerUpdate);
			Assert.False(RewiredStack.GetStack().GetCurrentElement().ContainsMap("FluteNose"));
		}
	}
}
