using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;
using Object = UnityEngine.Object;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 1 (LS20-LS70): the market's postcards and Robert's cart ride to the scissory (robertActive) once
	/// Hempernickel's talk has opened the market, the roof's scrolls and hidden Molly once Molly's talk has opened the roof,
	/// and the join into chapter 2 from a save made at the cable car's last lever (after a use of the control lever).
	/// </summary>
	public class Chapter1Tests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static Transform Canvas => GameObject.FindGameObjectWithTag("DialogCanvas").transform;

		/// <summary>
		/// Enters a screen after the chapter's switch tutorial and its first dialog, with the given hotspots of the screens
		/// already active (as a saved game holds them).
		/// </summary>
		static LS Enter(string gCheatCode, params string[] gActive)
		{
			States.SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			States.SetCustomDataSetEntry("firstDialog", "done");
			foreach (string area in gActive)
			{
				// Written twice: a visited screen's areas are written states, which its first-visit set-up keeps.
				GameStateLSSet areas = States.GetLSSetForID("LS" + area.Split('_', '.')[1]);
				areas.SetIAWithID(area, false);
				areas.SetIAWithID(area, true);
			}
			return EnterLocation(gCheatCode);
		}

		/// <summary>
		/// A hotspot's menu, then one of its options.
		/// </summary>
		static void Use(Vector2 gHotspot, string gOption = "Right")
		{
			LocationScene.Click(gHotspot);
			LocationScene.ClickOption(gOption);
		}

		/// <summary>
		/// Robert talks to Hempernickel and leaves the talk at once: the market opens.
		/// </summary>
		static void OpenTheMarket(LS gMarket)
		{
			Use(new Vector2(1450, -140));
			Assert.True(RunUntil(() => Canvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && Canvas.Find("Elements").childCount > 0));
			PlayerInput.Click(Canvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => Idle(gMarket) && !gMarket.CheckIfDialogueIsRunning()));
		}

		static void Switch(string gButton)
		{
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find(gButton).gameObject);
		}

		[Fact]
		public void TheCableCarsLastLeverEndsTheChapterInEmilsHQWithLaura()
		{
			Enter("LS70#EN_70.10", "GO_70.110", "GO_70.130");
			FreshStart();
			LocationScene.Add();
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS70", 600));
			Use(new Vector2(825, -740)); // the control lever
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "The wheel won't turn."));
			Assert.True(RunUntil(() => Idle(LocationScene.Screen)));
			Use(new Vector2(1725, -500));
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS75"));
			Assert.Equal("EN_75.01", GameContainer.GetGC().LastEntryPointID);
			Assert.Equal("CH_10", LocationScene.Screen.actPlayer.objectID);
			Assert.Equal("", Offered());
		}

		[Fact]
		public void ThePostcardStandShowsItsCardsOneAfterTheOtherAndPutsThemAway()
		{
			LS market = Enter("LS20#EN_20.10");
			OpenTheMarket(market);
			List<string> shown = new List<string>();
			Use(new Vector2(350, -140));
			Assert.True(RunUntil(() =>
			{
				string cards = string.Join(" ", Object.FindObjectsOfType<Canvas>().Select(c => c.name).Where(n => n.StartsWith("Postcard")).OrderBy(n => n));
				if (cards != "" && (shown.Count == 0 || shown.Last() != cards))
				{
					shown.Add(cards);
				}
				return Idle(market);
			}));
			Assert.Equal(new[] { "Postcard01(Clone)", "Postcard02(Clone)" }, shown);
			Assert.True(RunUntil(() => !Object.FindObjectsOfType<Canvas>().Any(c => c.name.StartsWith("Postcard")), 120));
		}

		/// <summary>
		/// Robert climbs into the cart, Hack lures three dust bunnies in after him (the first active of GO_20.131-134 is
		/// what checkRobertLore counts) and checks the cart.
		/// </summary>
		[Fact]
		public void RobertsCartWithThreeDustBunniesTakesHimToTheScissoryWhereHeStays()
		{
			LS market = Enter("LS20#EN_20.10");
			OpenTheMarket(market);
			Use(new Vector2(1550, -140));
			Assert.True(RunUntil(() => Idle(market) && market.actPlayer == market.hack));
			for (int bunny = 1; bunny <= 3; bunny++)
			{
				Use(new Vector2(450 + bunny * 100, -140), "Left"); // Hack's menu has the one option
				string next = "GO_20.13" + (bunny + 1);
				Assert.True(RunUntil(() => Idle(market) && GameStates.GetSharedGameDataInstance().GetActiveStateForIA(next, "LS20")), next);
			}
			Use(new Vector2(1250, -140), "Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS60"));
			LS scissory = LocationScene.Screen;
			Assert.True(RunUntil(() => Idle(scissory)));
			Assert.False(GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_20.242", "LS20"));
			Switch("Hack");
			Assert.True(RunUntil(() => Idle(scissory) && scissory.actPlayer == scissory.hack));
			Assert.Equal("Robert", Offered());
			Switch("Robert");
			Assert.True(RunUntil(() => Idle(scissory) && scissory.actPlayer == scissory.robert));
			Assert.Same(scissory, LocationScene.Screen);
		}

		[Fact]
		public void OnTheRoofTheViewFollowsTheHeroSwitchedTo()
		{
			LS roof = Enter("LS30#EN_30.10");
			// Robert stands on the lower roof, Hack flies at the top: the view rests at the screen's lower or upper border
			// (a scroll ends the frame after it arrives).
			Assert.True(RunUntil(() => Idle(roof) && roof.gfxContainer.y == 1080));
			UnityPlayer.RunFrame();
			Switch("Hack");
			Assert.True(RunUntil(() => Idle(roof) && roof.gfxContainer.y == 0));
			UnityPlayer.RunFrame();
			Switch("Robert");
			Assert.True(RunUntil(() => Idle(roof) && roof.gfxContainer.y == 1080));
		}

		[Fact]
		public void MollyScoldsFromBehindTheRattlingShutterWithoutShowingHerself()
		{
			States.SetRealTopicCount("D_600_0_0", 1, "D_600"); // Robert has asked Molly about the cable car
			LS roof = Enter("LS30#EN_30.10");
			LS30Molly molly = (LS30Molly)roof.GetCharacterByID("CH_110");
			List<string> played = new List<string>();
			molly.ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>("animHandlerAnimREnd", e => played.Add(e.AnimName));
			Use(new Vector2(950, -140));
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Hands off my shutter!"));
			Assert.Equal(new Vector2(1520, 450), molly.BubbleAnchorPointR);
			Assert.True(RunUntil(() => Idle(roof)));
			Assert.DoesNotContain(LS30Molly.TRANS_IDLE_TALK03, played);
			Assert.False(molly.hide);
		}
	}
}
