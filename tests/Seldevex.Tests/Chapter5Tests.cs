using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Interface.FluteNose;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 5 (LS170–LS205): Robert alone on every screen, the songs the Schrofs and the flute noses teach,
	/// the foggy valley's monolith, the temple's songs and the join to chapter 6. Each starts where a player does.
	/// </summary>
	public class Chapter5Tests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static InterfaceContainer Container => GameContainer.GetGC().ActInterface;

		static FluteNoseInterface Flute => Container.actFluteNoseInterface;

		static string Items => string.Join(" ", Container.actItemCont.inventoryItems.Select(s => s.actItem.itemID).OrderBy(s => s));

		/// <summary>
		/// What a game in chapter 5 holds: the first dialog's tutorial seen (chapter 1), the flute nose learned on LS160 with
		/// its first song, and the songs given.
		/// </summary>
		static void Chapter5Game(string gSongs = "")
		{
			States.SetCustomDataSetEntry("firstDialog", "done");
			States.SetCustomDataSetEntry("fluteNoseEnabled", "YES");
			foreach (string song in ("upsong " + gSongs).Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
			{
				States.SetCustomDataSetEntry(song, "YES");
			}
		}

		/// <summary>
		/// A click on a hotspot, then on a circle of its menu ("Left" look or exit, "Right" use, talk or take).
		/// </summary>
		static void Click(float gX, float gY, string gCircle)
		{
			LocationScene.Click(new Vector2(gX, gY));
			LocationScene.ClickOption(gCircle);
		}

		/// <summary>
		/// Leaves by the exit at the point given and waits for the next screen's input.
		/// </summary>
		static LS Exit(float gX, float gY, string gNext)
		{
			Click(gX, gY, "Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == gNext, 1200), gNext);
			return LocationScene.Screen;
		}

		static void EndTalk()
		{
			Options();
			PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => !LocationScene.Screen.CheckIfDialogueIsRunning() && !LocationScene.Screen.ActScriptHandler.HandlingScript));
		}

		[Theory]
		[InlineData("LS170#EN_170.10")]
		[InlineData("LS180#EN_180.10")]
		[InlineData("LS200#EN_200.10")]
		public void OnlyRobertIsThereSoNoSwitchIsOfferedOrCarriedOut(string gCheatCode)
		{
			LS screen = EnterLocation(gCheatCode);
			Assert.Equal("", Offered());
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find("Laura").gameObject);
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find("Hack").gameObject);
			Assert.Same(screen.robert, screen.actPlayer);
		}

		/// <summary>
		/// The Schrofs' song on the Gorf rock teaches the down song; the flute noses on the vista, asked after it, teach the
		/// rotating song; the flute then offers both.
		/// </summary>
		[Fact]
		public void TheSchrofsAndTheFluteNosesTeachTheDownAndTheRotatingSong()
		{
			Chapter5Game();
			EnterLocation("LS170#EN_170.10");
			Click(880, -135, "Right");
			Assert.Equal("Hello", Options());
			Choose("Hello");
			Assert.Equal("Song", Options());
			Choose("Song");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry(FluteNoseInterface.DOWNSONG) == "YES"));
			EndTalk();
			Assert.True(Active("GO_170.100"));

			Exit(1800, -800, "LS180");
			Click(1605, -135, "Right");
			Choose("Song");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry(FluteNoseInterface.ROTATESONG) == "YES" && !LocationScene.Screen.ActScriptHandler.HandlingScript));
			Assert.Equal("Thanks", Options());
			EndTalk();
			Assert.True(Active("GO_180.140"));

			PlaySongs("Wind");
			Assert.True(Flute.transform.Find("Down").gameObject.activeSelf);
			Assert.True(Flute.transform.Find("Rotate").gameObject.activeSelf);
		}

		/// <summary>
		/// The wind song blows the valley's fog away: the monastery and the valley's spots come out (among them the tableaus
		/// for the wall, one of them taken here) and the shop is set up.
		/// </summary>
		[Fact]
		public void TheWindSongBlowsTheFogOutOfTheValleyAndSetsUpTheShop()
		{
			Chapter5Game("downsong rotatesong");
			LS valley = EnterLocation("LS190#EN_190.10");
			GameObject shop = valley.transform.Find("shop").gameObject;
			shop.SetActive(false);
			Assert.False(Active("GO_190.20"));
			PlaySongs("Wind");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry("FogRemoved") == "true"));
			Assert.True(Active("GO_190.20") && Active("GO_190.540"));
			Assert.True(shop.activeSelf);

			Click(1390, -375, "Right");
			Assert.True(RunUntil(() => Items == "IT_1310"));
			Assert.False(Active("GO_190.120"));
		}

		/// <summary>
		/// Once the wall's tableaus show the symbol, the next entry into the valley raises the stone column at its start
		/// (height 1, the stones turned 1 3 2 0 2); Robert climbs on at its foot and rides a step up; coming back, the column
		/// stands on the ground again.
		/// </summary>
		[Fact]
		public void TheTableausWakeTheMonolithRobertRidesItAndItStandsOnTheGroundWhenHeComesBack()
		{
			GameStateLSSet valleyState = States.GetLSSetForID("LS190");
			valleyState.SetIAWithID("GO_190.20", true);
			valleyState.SetLSObjectWithID("GO_190.570", Vector3.zero, "MG", "startState", true);
			LS valley = EnterLocation("LS190#EN_190.10");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry("MonolithHeight") == "1" && !valley.ActScriptHandler.HandlingScript));
			Assert.Equal("1 3 2 0 2", string.Join(" ", Enumerable.Range(1, 5).Select(i => States.GetCustomDataSetEntry("Monolith" + i))));

			Click(490, -375, "Right");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry("MonolithHeight") == "2"));
			Assert.Same(valley.GetCharacterByID("ACT_190.10").transform, valley.robert.transform.parent);

			Exit(130, -1575, "LS180");
			Assert.Equal("EN_180.20", GameContainer.GetGC().LastEntryPointID);
			Exit(1800, -800, "LS190");
			Assert.Equal("0", States.GetCustomDataSetEntry("MonolithHeight"));
			Assert.Equal("1 3 2 0 2", string.Join(" ", Enumerable.Range(1, 5).Select(i => States.GetCustomDataSetEntry("Monolith" + i))));
		}

		/// <summary>
		/// In the entrance hall the up song raises the temple (its hall's spots come out) and the down song lowers it.
		/// </summary>
		[Fact]
		public void TheUpAndDownSongsRaiseAndLowerTheTemple()
		{
			Chapter5Game("downsong rotatesong");
			EnterLocation("LS200#EN_200.10");
			Assert.False(Active("GO_200.130"));
			PlaySongs("Up");
			Assert.Equal("YES", States.GetCustomDataSetEntry("templeUP"));
			Assert.True(Active("GO_200.130"));
			PlaySongs("Down");
			Assert.Equal("NO", States.GetCustomDataSetEntry("templeUP"));
		}

		/// <summary>
		/// From a save made at chapter 5's last step (the words learned on the look-look, in the entrance hall), the last
		/// word of the Viehs' game loads Emil's HQ (LS210) at EN_210.10 with Robert, as chapter 6 starts.
		/// </summary>
		[Fact]
		public void TheLastWordOfTheViehsGameLeadsOnToChapterSix()
		{
			Chapter5Game("downsong rotatesong");
			States.SetTopicEnabled("D_920_0_0", true, "D_920");
			EnterLocation("LS200#EN_200.10");
			FreshStart();
			LocationScene.Add();
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS200", 600));

			Click(1310, -700, "Right");
			Choose("Words Wind Fountain");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS210", 1200));
			Assert.Equal("EN_210.10", GameContainer.GetGC().LastEntryPointID);
			LS hq = LocationScene.Screen;
			Assert.Same(hq.robert, hq.actPlayer);
			Assert.False(Container.dialogeModeOn);
			Assert.Equal("CH6", States.GetCustomDataSetEntry("currentChapter"));
			Assert.Equal("", Offered());
		}
	}
}
