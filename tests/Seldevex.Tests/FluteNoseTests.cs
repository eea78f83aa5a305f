using UnityEngine;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Interface.FluteNose;
using RaltaVan.Sound;
using Rewired;
using RewiredExtension;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	public class FluteNoseTests : GameTest
	{
		static InterfaceContainer Container => GameContainer.GetGC().ActInterface;

		static FluteNoseInterface Flute => Container.actFluteNoseInterface;

		/// <summary>
		/// Enters the wind fountain (LS160), whose scene holds a fosfos in the screen's fosfosArray.
		/// </summary>
		static CHFosFos EnterFountain()
		{
			LocationScene.Enter("LS160#EN_160.10");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			return LocationScene.Screen.fosfosArray[0];
		}

		static void RunBlock(string gID)
		{
			Assert.True(LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID("LS160-" + gID));
			Assert.True(RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript));
		}

		[Fact]
		public void ALearnedSongShowsAndPlayingItRunsTheFluteBlocksAndMovesTheFosfos()
		{
			CHFosFos fosfos = EnterFountain();
			GameObject button = Container.transform.Find("FluteNoseButton").gameObject;
			Assert.False(button.activeSelf);
			RunBlock("learnUpsong");
			Assert.Equal("YES", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(FluteNoseInterface.UPSONG));
			Assert.True(RunUntil(() => !Flute.gameObject.activeSelf));
			Assert.True(button.activeSelf);

			button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.True(LocationScene.Interface.flutenoseActive);
			Assert.True(RunUntil(() => !Flute.animationPlaying));
			Transform up = Flute.transform.Find("Up");
			Assert.True(up.gameObject.activeSelf);
			Assert.NotEqual(0f, up.GetComponent<UnityEngine.UI.Image>().color.a);
			Assert.False(Flute.transform.Find("Down").gameObject.activeSelf);

			PlayerInput.Click(up.gameObject);
			Assert.Equal(CHFosFos.DANCE, fosfos.ActAnimationHandler.GetCurrentPlayingAnim());
			Assert.True(RunUntil(() => LocationScene.Screen.GetCharacterByID("ACT_160.20").z == 110));
		}

		/// <summary>
		/// A note with glow runs that note's block, and the "-FluteNose_Any" block only when no script is running (a
		/// note played through the sound manager); a note without glow runs neither, and the fosfos timer ends its step.
		/// </summary>
		[Theory]
		[InlineData("glowNote", 1, 200)]
		[InlineData("quietNote", 350, 200)]
		[InlineData(null, 1, 1)]
		public void AFluteNoteRunsItsBlocks(string gBlock, float gNoteZ, float gAnyZ)
		{
			EnterFountain();
			if (gBlock == null)
			{
				SoundManager.GetSharedSoundManager().PlayFluteNote(1);
				RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript);
			}
			else
			{
				RunBlock(gBlock);
			}
			Assert.Equal(gNoteZ, LocationScene.Screen.GetCharacterByID("ACT_160.20").z);
			Assert.Equal(gAnyZ, LocationScene.Screen.GetCharacterByID("ACT_160.40").z);
		}

		/// <summary>
		/// A first show reads the learned songs from the game state. The player's close action is ignored while the
		/// buttons rise; either way the interface closes and the flute map goes off the input stack.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheInterfaceShowsTheSavedSongsAndHidingClosesIt(bool gByScript)
		{
			EnterFountain();
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(FluteNoseInterface.UPSONG, "YES");
			Container.ShowInterfaceWithID(InterfaceType.FLUTE_NOSE, true);
			Assert.True(Flute.transform.Find("Up").gameObject.activeSelf);
			Assert.True(RewiredStack.GetStack().GetCurrentElement().ContainsMap("FluteNose"));
			if (gByScript)
			{
				RunBlock("hideFlutenose");
			}
			else
			{
				Player player = ReInput.players.GetPlayer(0);
				player.SetButton(43, true);
				UnityPlayer.RunFrame();
				player.SetButton(43, false);
				Assert.True(LocationScene.Interface.flutenoseActive);
				RunUntil(() => !Flute.animationPlaying);
				player.SetButton(43, true);
				UnityPlayer.RunFrame();
			}
			Assert.False(LocationScene.Interface.flutenoseActive);
			Assert.True(RunUntil(() => !Flute.gameObject.activeSelf));
			Assert.False(LocationScene.Screen.pauseControllerUpdate);
			Assert.False(RewiredStack.GetStack().GetCurrentElement().ContainsMap("FluteNose"));
		}
	}
}
