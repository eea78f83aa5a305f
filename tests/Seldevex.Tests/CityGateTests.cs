using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.SeldevexObject;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The talks of chapter 4 (LS140 city gate, LS150 basyl graveyard, LS160 wind fountain) and the station's
	/// Foggo (LS110): each talk starts from the partner's hotspot, and the script events its dialog sends are the ones the
	/// screen's code acts on (the partner leaves his talk pose, the screen's block runs); the hotspots the screens switch off
	/// at the first visit come on with the talk that opens each screen's story.
	/// </summary>
	public class CityGateTests : GameTest
	{
		static string Bubble => Regex.Replace(LocationScene.Bubble.text, @"\s+", " ").Trim();

		/// <summary>
		/// Enters a screen in a game that has had its first dialog (chapter 2's), so no dialog tutorial shows.
		/// </summary>
		static LS Enter(string gCheatCode)
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("firstDialog", "done");
			return EnterLocation(gCheatCode);
		}

		/// <summary>
		/// Robert walks to the partner's hotspot and talks to him; returns once the partner has spoken (and so taken his
		/// talk pose), or for a talk with no greeting once it runs.
		/// </summary>
		static CharacterObject Talk(float gX, float gY, string gPartner, bool gGreets = true)
		{
			CharacterObject partner = LocationScene.Screen.GetCharacterByID(gPartner);
			LocationScene.Click(new Vector2(gX, gY));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => LocationScene.Screen.CheckIfDialogueIsRunning() && (partner.InTalkingPos || !gGreets)), gPartner);
			return partner;
		}

		static bool Interactable => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable;

		/// <summary>
		/// Chooses a topic once it is offered; returns once its last line shows (a topic of script sentences only: at once).
		/// </summary>
		static void Choose(string gTopic, string gLastLine = null)
		{
			Assert.True(RunUntil(() => Options().Split(',').Contains(gTopic)), gTopic);
			PlayerInput.Click(DialogElements.Single(e => e.descText == gTopic).gameObject);
			Assert.True(gLastLine == null || RunUntil(() => Bubble == gLastLine), gLastLine);
		}

		/// <summary>
		/// The Exit button: the exit's line, then the script events that end the talk; returns once the talk is over and
		/// the blocks it started have run.
		/// </summary>
		static void ExitTheTalk(string gLine)
		{
			LS screen = LocationScene.Screen;
			Assert.True(RunUntil(() => Interactable));
			PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => Bubble == gLine), gLine);
			Assert.True(RunUntil(() => !screen.CheckIfDialogueIsRunning() && !screen.ActScriptHandler.HandlingScript && !GameContainer.GetGC().ActInterface.dialogeModeOn));
		}

		/// <summary>
		/// The city gate: the twelve hotspots switched off at the first visit stay off until Robert has talked to Konfusius
		/// (D_140); the talk's end (end_Konfusius_Talk, end_Robert_Talk) takes both out of their talk pose and its block
		/// switches the hotspots on, with the objects of the three that have one.
		/// </summary>
		[Fact]
		public void TheTalkWithKonfusiusOpensTheCityGatesHotspots()
		{
			string[] hotspots = { "GO_140.02", "GO_140.05", "GO_140.07", "GO_140.30", "GO_140.42", "GO_140.45", "GO_140.77", "GO_140.80", "GO_140.165", "GO_140.175", "GO_140.185", "GO_140.205" };
			LS gate = Enter("LS140#EN_140.30");
			Assert.All(hotspots, h => Assert.False(Active(h), h));
			Assert.False(gate.GetObjectByID("GO_140.30").Visible);

			CharacterObject konfusius = Talk(880, -285, "CH_260");
			Assert.Equal("Hm? Oh. Hello.", Bubble);
			Choose("The city gate", "The basyl graveyard. And beyond it the wind fountain.");
			ExitTheTalk("Goodbye, Konfusius.");
			Assert.False(konfusius.InTalkingPos);
			Assert.False(gate.robert.inTalkingPos);
			Assert.All(hotspots, h => Assert.True(Active(h), h));
			Assert.All(new[] { "GO_140.30", "GO_140.80", "GO_140.205" }, o => Assert.True(gate.GetObjectByID(o).Visible, o));

			LocationScene.Click(new Vector2(590, -135));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => Bubble == "Nothing special."));
		}

		/// <summary>
		/// The graveyard: Mama Dola stands there when Robert comes; her talk (D_150) starts the ritual (startRitual), which
		/// switches the graveyard's twelve hotspots on and shows GO_150.210, and goes on with the talk; its end
		/// (end_MamaDola_Talk) takes her out of her talk pose.
		/// </summary>
		[Fact]
		public void MamaDolasTalkAtTheGraveyardStartsTheRitual()
		{
			string[] hotspots = { "GO_150.02", "GO_150.05", "GO_150.07", "GO_150.45", "GO_150.50", "GO_150.60", "GO_150.90", "GO_150.100", "GO_150.140", "GO_150.165", "GO_150.200", "GO_150.210" };
			LS graveyard = Enter("LS150#EN_150.10");
			Assert.True(graveyard.GetCharacterByID("CH_40").Visible);
			Assert.All(hotspots, h => Assert.False(Active(h), h));

			CharacterObject mamaDola = Talk(1170, -285, "CH_40");
			Assert.Equal("The ritual", Options());
			Choose("The ritual", "Stand back, all of you.");
			Assert.True(RunUntil(() => Active("GO_150.02")));
			Assert.All(hotspots, h => Assert.True(Active(h), h));
			Assert.True(graveyard.GetObjectByID("GO_150.210").Visible);
			Assert.Equal(1, GameStates.GetSharedGameDataInstance().GetLSSetForID("LS150").GetScriptCountStateForID("LS150-startRitual"));
			ExitTheTalk("See you later, Mama Dola.");
			Assert.False(mamaDola.InTalkingPos);
		}

		/// <summary>
		/// The wind fountain: Stift's talk (D_160) about his chili (talkedAboutChili) switches the fountain's three hotspots
		/// on; its end (end_Stift_Talk) takes him out of his talk pose.
		/// </summary>
		[Fact]
		public void TalkingToStiftAboutHisChiliOpensTheFountainsHotspots()
		{
			string[] hotspots = { "GO_160.02", "GO_160.05", "GO_160.07" };
			Enter("LS160#EN_160.10");
			Assert.All(hotspots, h => Assert.False(Active(h), h));

			CharacterObject stift = Talk(880, -135, "CH_290");
			Choose("Chili", "Chili. The hottest at the wind fountain.");
			Assert.True(RunUntil(() => Active("GO_160.02")));
			Assert.All(hotspots, h => Assert.True(Active(h), h));
			ExitTheTalk("Bye, Stift.");
			Assert.False(stift.InTalkingPos);
		}

		/// <summary>
		/// The bingo (D_916) is left by its Exit, whose end_Bingopony_Talk takes the bingo pony, who has answered a number,
		/// out of its talk pose.
		/// </summary>
		[Fact]
		public void LeavingTheBingoEndsTheBingoPonysTalk()
		{
			Enter("LS160#EN_160.10");
			CharacterObject pony = Talk(1025, -135, "CH_300", false);
			Choose("Play");
			Choose("Three", "Not on my card.");
			Assert.True(pony.InTalkingPos);
			ExitTheTalk("That's enough bingo for today.");
			Assert.False(pony.InTalkingPos);
		}

		/// <summary>
		/// The station: Robert's talk with Foggo (D_113) ends with end_Foggo_Talk, which takes Foggo out of his talk pose.
		/// </summary>
		[Fact]
		public void TheTalkWithFoggoEndsWithHisTalkPose()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("changedScreenWithChar", "CH_00");
			Enter("LS110#EN_110.10");
			CharacterObject foggo = Talk(275, -1800, "CH_150");
			Choose("A moment", "No. I have no time.");
			ExitTheTalk("Then I will not keep you.");
			Assert.False(foggo.InTalkingPos);
		}
	}
}
