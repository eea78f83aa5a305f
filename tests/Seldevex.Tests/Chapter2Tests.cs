using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Screen;
using RewiredExtension;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 2 (LS75, LS80, LS90, LS100, Laura alone): the talk with Emil in his headquarters ends in the cell,
	/// whose corridor leads on; the heroes who are not there are locked; Oboe's talk holds Libretta in her talk pose; the
	/// cactus picture given to Libretta ends the chapter in the station LS110.
	/// </summary>
	public class Chapter2Tests : GameTest
	{
		static bool OptionsReady => DialogCanvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && DialogElements.Length > 0;

		static bool On(string gLSID) => LocationScene.InputOn && LocationScene.Screen.lsID == gLSID;

		/// <summary>
		/// A click on a hotspot and on a circle of its menu: "Left" (look or exit) or "Right" (use or talk).
		/// </summary>
		static void Hotspot(float gX, float gY, string gCircle)
		{
			LocationScene.Click(new Vector2(gX, gY));
			LocationScene.ClickOption(gCircle);
		}

		/// <summary>
		/// The first talk of a game shows the dialog tutorial over it; the player closes it with its button.
		/// </summary>
		static void CloseTheTutorial()
		{
			TutorialScreen tutorial = null;
			Assert.True(RunUntil(() => (tutorial = Object.FindObjectOfType<TutorialScreen>()) != null && tutorial.canvasGroup.alpha == 1f));
			PlayerInput.Click(tutorial.transform.Find("Button").gameObject);
		}

		static void ExitTheTalk()
		{
			Assert.True(RunUntil(() => OptionsReady));
			PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
		}

		[Fact]
		public void TheTalkWithEmilEndsInTheCellWhoseCorridorLeadsOn()
		{
			EnterLocation("LS75#EN_75.01");
			Hotspot(1400, -475, "Right");
			CloseTheTutorial();
			ExitTheTalk();
			Assert.True(RunUntil(() => On("LS80"), 1200));
			Assert.Equal("EN_80.10", GameContainer.GetGC().LastEntryPointID);
			Assert.Same(LocationScene.Screen.laura, LocationScene.Screen.actPlayer);
			Hotspot(1450, -475, "Left");
			Assert.True(RunUntil(() => On("LS90"), 1200));
			Assert.Equal("EN_90.10", GameContainer.GetGC().LastEntryPointID);
		}

		[Fact]
		public void InTheCellOnlyLauraIsOfferedAndASwitchKeepsHer()
		{
			EnterLocation("LS80#EN_80.10");
			LS cell = LocationScene.Screen;
			Press((int)RInput.PlayerAction.ChangeCharacter);
			RunUntil(() => false, 30);
			Assert.Same(cell.laura, cell.actPlayer);
			Assert.Equal("", Offered());
		}

		[Fact]
		public void TalkingToOboeHoldsLibrettaInHerTalkPoseUntilTheTalkEnds()
		{
			EnterLocation("LS80#EN_80.10");
			LS cell = LocationScene.Screen;
			RaltaVan.SeldevexObject.CharacterObject libretta = cell.GetCharacterByID("CH_60");
			Assert.False(libretta.InTalkingPos);
			Hotspot(575, -475, "Right");
			Assert.True(RunUntil(() => libretta.InTalkingPos && cell.CheckIfDialogueIsRunning()));
			CloseTheTutorial();
			ExitTheTalk();
			Assert.True(RunUntil(() => !cell.CheckIfDialogueIsRunning()));
			Assert.False(libretta.InTalkingPos);
		}

		[Fact]
		public void TheCactusPosterSeenFromTheCorridorGivesLibrettasTalkThePicture()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("firstDialog", "done");
			EnterLocation("LS90#EN_90.10");
			Hotspot(1675, -400, "Left");
			Assert.True(RunUntil(() => On("LS100"), 1200));
			PlayerInput.Click(GameContainer.GetGC().ActInterface.actCloseUp.exitButton.gameObject);
			Assert.True(RunUntil(() => On("LS90"), 1200));
			Hotspot(100, -475, "Left");
			Assert.True(RunUntil(() => On("LS80"), 1200));
			Hotspot(275, -475, "Right");
			Assert.True(RunUntil(() => OptionsReady));
			Assert.Equal("The cactus picture,Material,Cactus,Take the cactus", string.Join(",", DialogElements.Select(e => e.descText)));
		}

		/// <summary>
		/// From a save made in the cell once the cactus poster (LS100) has been seen: Libretta's talk offers the picture, and
		/// giving it loads chapter 3's station as Robert.
		/// </summary>
		[Fact]
		public void TheCactusPictureGivenToLibrettaEndsTheChapterInTheStationAsRobert()
		{
			GameStates states = GameStates.GetSharedGameDataInstance();
			states.SetCustomDataSetEntry("firstDialog", "done");
			states.SetTopicEnabled("D_810_0_0", true, "D_810");
			EnterLocation("LS80#EN_80.10");
			FreshStart();
			LocationScene.Add();
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => On("LS80"), 600));
			Hotspot(275, -475, "Right");
			Assert.True(RunUntil(() => OptionsReady));
			PlayerInput.Click(DialogElements.Single(e => e.descText == "The cactus picture").gameObject);
			Assert.True(RunUntil(() => On("LS110"), 1200));
			Assert.Equal("EN_110.10", GameContainer.GetGC().LastEntryPointID);
			Assert.Equal("CH_00", LocationScene.Screen.actPlayer.objectID);
			Assert.Equal("Hack", Offered());
		}
	}
}
