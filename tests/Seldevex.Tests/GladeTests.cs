using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Localization;
using RaltaVan.Screen;
using Spine.Unity;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;
using Object = UnityEngine.Object;

namespace Seldevex.Tests
{
	/// <summary>
	/// The glade's jobs as a player meets them. A new game shows the intro tutorial on the glade's first visit;
	/// Hack's first use of the anthill frees Robert (the second hero joins: the character-switch tutorial, scrolling,
	/// the glade's other hotspots);
	/// Robert's first talk with Mama Dola shows the flashback with its movie (MOV_11) before her dialogue D_900.
	/// </summary>
	public class GladeTests : GameTest
	{
		static readonly Vector2 ANTHILL = new Vector2(1400, -1090);

		static readonly Vector2 MAMA_DOLA = new Vector2(2413, -317);

		static GameStates States => GameStates.GetSharedGameDataInstance();

		/// <summary>
		/// Null when there is no tutorial screen, or when it has no child of that name.
		/// </summary>
		static Text TutorialText(string gName)
		{
			TutorialScreen tutorial = Object.FindObjectOfType<TutorialScreen>();
			return tutorial?.transform.Find(gName)?.GetComponent<Text>();
		}

		static void CloseTutorial()
		{
			// The button is clicked only after 40 frames. The extra frame after the click lets the
			// close take effect.
			RunUntil(() => false, 40);
			PlayerInput.Click(Object.FindObjectOfType<TutorialScreen>().transform.Find("Button").gameObject);
			UnityPlayer.RunFrame();
		}

		/// <summary>
		/// The glade as a save made after Robert joined holds it: Robert walks to its right, where the screen has scrolled
		/// to Mama Dola.
		/// </summary>
		static LS EnterGladeWithRobert()
		{
			// These flags match a save made after Robert joined: the switch is on and he is no
			// longer fossilized.
			States.SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			States.SetCustomDataSetEntry("fossilizedRobert", "NO");
			LS glade = EnterLocation("LS10#EN_10.10");
			LocationScene.Click(new Vector2(1800, -700));
			Assert.True(RunUntil(() => glade.robert.x > 1750 && !glade.actWalkContainer.IsCharacterMoving("CH_00"), 600));
			// 2413 - 1920 + 100 = 593. The container must move left of 593, so that Mama Dola lies
			// within a 1920-wide view with 100 to spare.
			Assert.True(RunUntil(() => glade.gfxContainer.x < MAMA_DOLA.x - 1920 + 100, 120), "the screen scrolls to Mama Dola");
			return glade;
		}

		static void TalkToMamaDola()
		{
			LocationScene.Click(MAMA_DOLA);
			Assert.Equal("CH_40", LocationScene.Interface.actCM.ID);
			LocationScene.ClickOption("Right");
		}

		/// <summary>
		/// Waits for the bubble's trimmed text to match exactly.
		/// </summary>
		static bool Says(string gText) => RunUntil(() => LocationScene.Bubble.text.Trim() == gText);

		[Fact]
		public void ANewGameShowsTheIntroTutorialOnTheGladesFirstVisit()
		{
			StartUpScene.Add();
			LocationScene.Add();
			Program.CreateFirstScene();
			Assert.True(RunUntil(() => SeldevexContainer.theSeldevex != null && SeldevexContainer.theSeldevex.actStartScreen != null));
			UnityPlayer.RunFrame();
			StartUpScene.MenuButton("newGameButton").onClick.Invoke();
			UnityPlayer.RunFrame();
			// A new game is started in the first save slot.
			PlayerInput.Click(Object.FindObjectOfType<SaveMenuContainer>().GetComponentsInChildren<SaveMenuObject>()[0].gameObject);
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS10"));
			Assert.True(RunUntil(() => TutorialText("intro_text") != null, 60));
			Assert.Equal("Welcome! Do you want to see how to play?", TutorialText("intro_text").text);
			Assert.True(SeldevexContainer.GetTheSeldevex().actTutorialHandler.isScreenActive);
		}

		[Fact]
		public void HacksFirstUseOfTheAnthillFreesRobertWithTheCharacterSwitchTutorial()
		{
			LS glade = EnterLocation("LS10#EN_10.10");
			Assert.Same(glade.hack, glade.actPlayer);
			// Before the anthill, Robert is locked and GO_10.350 is inactive.
			Assert.True(glade.robert.ActivationLocked);
			Assert.False(Active("GO_10.350"));
			LocationScene.Click(ANTHILL);
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => TutorialText("switch_text") != null, 1200));
			Assert.Equal("ANI_10.410", glade.GetCharacterByID("CH_00B").ActAnimationHandler.GetCurrentPlayingAnim());
			Assert.Equal("YES", States.GetCustomDataSetEntry("characterSwitchEnabled"));
			Assert.Equal("NO", States.GetCustomDataSetEntry("fossilizedRobert"));
			Assert.False(glade.robert.ActivationLocked);
			Assert.True(Active("GO_10.350"), "the glade opens up");
			// Robert's position is kept so the test can show that the second use leaves him where
			// he stands.
			Vector3 robert = glade.robert.transform.localPosition;
			CloseTutorial();

			LocationScene.Click(ANTHILL);
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript, 600));
			RunUntil(() => false, 40);
			Assert.Null(Object.FindObjectOfType<TutorialScreen>());
			Assert.Equal(robert, glade.robert.transform.localPosition);
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find("Robert").gameObject);
			Assert.Same(glade.robert, glade.actPlayer);
		}

		[Fact]
		public void RobertsFirstTalkWithMamaDolaShowsTheFlashbackMovieBeforeHerDialogue()
		{
			LS glade = EnterGladeWithRobert();
			SpriteRenderer hider = GameObject.Find("flashbackHider").GetComponent<SpriteRenderer>();
			float z = glade.robert.z;
			TalkToMamaDola();
			Assert.True(RunUntil(() => SeldevexContainer.GetTheSeldevex().moviePlayer.MovieIsPlaying, 60));
			// While the movie plays, Robert sits at z -2202 behind the fully opaque hider. Both
			// are undone once her line comes (checked below).
			Assert.Equal(-2202f, glade.robert.z);
			Assert.True(RunUntil(() => hider.color.a == 1f, 30));
			Assert.True(Says("Hello, glade."));
			Assert.True(States.GetBoolValForKey("MOV_11", "LSXX"));
			Assert.Equal((0f, z), (hider.color.a, glade.robert.z));
			Assert.True(glade.CheckIfDialogueIsRunning());

			PlayerInput.Click(GameObject.FindGameObjectWithTag("DialogCanvas").transform.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => !glade.CheckIfDialogueIsRunning()));
			TalkToMamaDola();
			// MOV_11 has been set, so the second talk goes straight to the dialogue without the
			// movie.
			Assert.True(Says("Hello, glade."));
			Assert.False(SeldevexContainer.GetTheSeldevex().moviePlayer.MovieIsPlaying);
		}

		/// <summary>
		/// In German a dialogue line moves the mouth by its entry in Data/LipsyncData (LSD_D900, the id the
		/// dialogue gives the line: D900_G10_S01).
		/// </summary>
		[Fact]
		public void AGermanDialogueLineMovesTheMouthByItsLipSyncEntry()
		{
			SeldevexContainer.GetTheSeldevex().LocalizationHandler.Init(Language.GERMAN);
			LS glade = EnterGladeWithRobert();
			TalkToMamaDola();
			Assert.True(Says("Hallo, Lichtung."));
			string mouth = "";
			// Samples 60 frames. A "1" is a frame whose track 2 plays a "_loop" animation, so "01"
			// means the mouth started moving at least once.
			for (int i = 0; i < 60; i++, UnityPlayer.RunFrame())
			{
				mouth += glade.robert.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(2)?.Animation.Name.EndsWith("_loop") == true ? "1" : "0";
			}
			Assert.Contains("01", mouth);
			// Substring(4) drops the four-character prefix, e.g. "LSD_D900" gives "D900".
			Assert.Equal("D900", glade.actLipsyncHandler.filename.Substring(4));
		}

		/// <summary>
		/// The dialogue's Moss topic (opened by Stones) ends Mama Dola's talk: her glow disappears (end_MamaDola_Talk).
		/// </summary>
		[Fact]
		public void MamaDolasDialogueFromHerHotspotEndsHerTalk()
		{
			LS glade = EnterGladeWithRobert();
			TalkToMamaDola();
			Transform canvas = GameObject.FindGameObjectWithTag("DialogCanvas").transform;
			// Waits until the buttons take input and the option is listed, then clicks the one
			// element with that text.
			void Choose(string gOption)
			{
				Assert.True(RunUntil(() => canvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && canvas.Find("Elements").GetComponentsInChildren<RaltaVan.Interface.DialogInterfaceElement>().Any(e => e.descText == gOption)));
				PlayerInput.Click(canvas.Find("Elements").GetComponentsInChildren<RaltaVan.Interface.DialogInterfaceElement>().Single(e => e.descText == gOption).gameObject);
			}
			Choose("Stones");
			Assert.True(Says("And heavy."));
			Choose("Moss");
			Assert.True(Says("Moss is soft."));
			// The glow (CH_40.10) and Mama Dola both play SEQ_20.40 when her talk ends.
			Assert.True(RunUntil(() => glade.GetCharacterByID("CH_40.10").ActAnimationHandler.GetCurrentPlayingAnim() == "SEQ_20.40"));
			Assert.Equal("SEQ_20.40", glade.GetCharacterByID("CH_40").ActAnimationHandler.GetCurrentPlayingAnim());
		}
	}
}
