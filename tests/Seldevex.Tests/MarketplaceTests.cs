using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 1's middle (LS20 market, LS30 roof, LS40 cable car, LS50 general store, LS60 scissory): Hempernickel's
	/// talk opens the market, Robert's cart needs three dust bunnies to roll to the scissory, Molly's talk opens the roof,
	/// Querolatius's ticket opens the cable car's barrier and the station behind it, Emil's brother shows his wares.
	/// </summary>
	public class MarketplaceTests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static Transform Canvas => GameObject.FindGameObjectWithTag("DialogCanvas").transform;

		static DialogInterfaceElement[] Elements => Canvas.Find("Elements").GetComponentsInChildren<DialogInterfaceElement>();

		static string Bubble => Regex.Replace(LocationScene.Bubble.text, @"\s+", " ").Trim();

		static bool OptionsShown => Canvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && Elements.Length > 0;

		static string Topics => string.Join(" | ", Elements.Select(e => e.descText));

		/// <summary>
		/// Enters a screen as its entry does when gHero comes there, in a game past the switch tutorial and the first
		/// dialog's tutorial.
		/// </summary>
		static LS Enter(string gCheatCode, string gHero = "CH_00")
		{
			States.SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			States.SetCustomDataSetEntry("firstDialog", "done");
			States.SetCustomDataSetEntry("changedScreenWithChar", gHero);
			EnterLocation(gCheatCode);
			Assert.True(RunUntil(() => Idle(LocationScene.Screen)));
			return LocationScene.Screen;
		}

		/// <summary>
		/// The character's menu, its talk, the topics one after the other (each waits for the options to show), then the
		/// talk's exit.
		/// </summary>
		static void Talk(Vector2 gAt, params string[] gTopics)
		{
			LS screen = LocationScene.Screen;
			LocationScene.Click(gAt);
			LocationScene.ClickOption("Right");
			foreach (string topic in gTopics)
			{
				Assert.True(RunUntil(() => OptionsShown && Elements.Any(e => e.descText == topic)), topic);
				PlayerInput.Click(Elements.Single(e => e.descText == topic).gameObject);
			}
			Assert.True(RunUntil(() => OptionsShown));
			PlayerInput.Click(Canvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => Idle(screen)));
		}

		/// <summary>
		/// A hotspot's menu, then one of its options; returns once gDone holds and the block is over.
		/// </summary>
		static void Use(Vector2 gAt, string gOption, System.Func<bool> gDone)
		{
			LS screen = LocationScene.Screen;
			LocationScene.Click(gAt);
			LocationScene.ClickOption(gOption);
			Assert.True(RunUntil(gDone), "after the click on " + gAt);
			Assert.True(RunUntil(() => Idle(screen)));
		}

		static void Exit(Vector2 gAt, string gTo)
		{
			LocationScene.Click(gAt);
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == gTo, 1200));
			Assert.True(RunUntil(() => Idle(LocationScene.Screen)));
		}

		static readonly string[] Market = { "GO_20.02", "GO_20.05", "GO_20.70", "GO_20.130", "GO_20.160", "GO_20.220", "GO_20.245", "ACT_20.10" };

		[Fact]
		public void HempernickelsTalkOpensTheMarket()
		{
			Enter("LS20#EN_20.10");
			Assert.DoesNotContain(Market, Active);
			Talk(new Vector2(1450, -140), "The market");
			Assert.All(Market, a => Assert.True(Active(a), a));
			Assert.DoesNotContain(new[] { "GO_20.131", "GO_20.242", "GO_20.155" }, Active);
		}

		[Fact]
		public void LibrettaTalksOnTheOpenedMarketAndEndsHerTalk()
		{
			LS market = Enter("LS20#EN_20.10");
			Talk(new Vector2(1450, -140));
			LocationScene.Click(new Vector2(1150, -140));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => OptionsShown));
			PlayerInput.Click(Elements.Single(e => e.descText == "Who are you?").gameObject);
			Assert.True(RunUntil(() => Bubble == "Libretta. Nothing on this market escapes me."));
			Assert.True(RunUntil(() => OptionsShown));
			PlayerInput.Click(Canvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => Bubble == "See you, Libretta."));
			Assert.True(RunUntil(() => Idle(market)));
		}

		/// <summary>
		/// Robert climbs into the cart and leaves the work to Hack; with one dust bunny lured in, the check lets him climb
		/// back out and the cart is empty again.
		/// </summary>
		[Fact]
		public void WithTooFewDustBunniesRobertClimbsBackOutOfTheCart()
		{
			LS market = Enter("LS20#EN_20.10");
			Talk(new Vector2(1450, -140));
			Use(new Vector2(1550, -140), "Right", () => market.actPlayer == market.hack);
			Assert.False(market.robert.Visible);
			Assert.True(Active("GO_20.242") && Active("GO_20.131") && !Active("GO_20.130") && !Active("ACT_20.10"));
			Use(new Vector2(550, -140), "Left", () => Active("GO_20.132"));
			Assert.True(Active("GO_20.132") && !Active("GO_20.131"));
			LocationScene.Click(new Vector2(1250, -140));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => Bubble == "Out, with one dust bunny."));
			Assert.True(RunUntil(() => Idle(market)));
			Assert.True(market.robert.Visible);
			Assert.True(Active("GO_20.130") && Active("ACT_20.10"));
			Assert.DoesNotContain(new[] { "GO_20.131", "GO_20.132", "GO_20.242" }, Active);
		}

		/// <summary>
		/// After the cart ride Robert asks Molly about the cable car: her topics switch to the roof, and the roof, which
		/// shows nothing to use before, opens up with Querolatius.
		/// </summary>
		[Fact]
		public void MollysTalkAboutTheCableCarOpensTheRoof()
		{
			States.GetLSSetForID("LS60").SetLSObjectWithID("GO_60.55", Vector3.zero, "MG", "startState", true);
			Enter("LS60#EN_60.10");
			Assert.True(Active("GO_60.02") && Active("GO_60.55"));
			LocationScene.Click(new Vector2(650, -140));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => OptionsShown));
			Assert.Equal("The cable car", Topics);
			PlayerInput.Click(Elements.Single().gameObject);
			Assert.True(RunUntil(() => OptionsShown && Topics == "The roof"));
			PlayerInput.Click(Canvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => Idle(LocationScene.Screen)));

			Exit(new Vector2(60, -881), "LS20");
			Assert.Same(LocationScene.Screen.robert, LocationScene.Screen.actPlayer);
			Exit(new Vector2(640, -652), "LS30");
			Assert.True(Active("GO_30.40") && Active("GO_30.120"));
			Assert.False(Active("GO_30.110"));
		}

		/// <summary>
		/// The join of the roof and the cable car: Querolatius gives the ticket in his talk, and the barrier, which sends
		/// Robert back without it, opens with it and lets him on to the control panel.
		/// </summary>
		[Fact]
		public void QuerolatiusTicketOpensTheBarrierToTheControlPanel()
		{
			States.SetRealTopicCount("D_600_0_0", 1, "D_600");
			Enter("LS30#EN_30.10");
			Talk(new Vector2(550, -140), "A ticket");
			Assert.True(Active("GO_30.110"));
			Exit(new Vector2(60, -1875), "LS20");
			Exit(new Vector2(1240, -652), "LS40");
			Assert.False(Active("GO_40.910"));
			Use(new Vector2(150, -140), "Right", () => Active("GO_40.910"));
			Assert.False(Active("GO_40.10"));
			Assert.True(Active("GO_40.910") && Active("GO_40.170"));
			Exit(new Vector2(1040, -652), "LS70");
		}

		[Fact]
		public void WithoutATicketTheBarrierStaysShut()
		{
			Enter("LS40#EN_40.10");
			LocationScene.Click(new Vector2(150, -140));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => Bubble == "The barrier only opens with a ticket."));
			Assert.True(RunUntil(() => Idle(LocationScene.Screen)));
			Assert.True(Active("GO_40.10"));
			Assert.False(Active("GO_40.910"));
		}

		/// <summary>
		/// Emil's brother, met once the market is open, names himself a merchant: his wares become a topic and the shop's
		/// hotspots come on.
		/// </summary>
		[Fact]
		public void EmilsBrotherShowsHisWaresInHisTalk()
		{
			States.GetLSSetForID("LS20").SetIAWithID("GO_20.220", true);
			Enter("LS50#EN_50.10");
			Assert.False(Active("GO_50.40"));
			LocationScene.Click(new Vector2(700, -310));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => OptionsShown));
			Assert.Equal("Who are you?", Topics);
			PlayerInput.Click(Elements.Single().gameObject);
			Assert.True(RunUntil(() => OptionsShown && Topics == "Your wares"));
			Assert.True(Active("GO_50.02") && Active("GO_50.05") && Active("GO_50.40") && Active("GO_50.100"));
			PlayerInput.Click(Canvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => Bubble == "Goodbye."));
			Assert.True(RunUntil(() => Idle(LocationScene.Screen)));
		}
	}
}
